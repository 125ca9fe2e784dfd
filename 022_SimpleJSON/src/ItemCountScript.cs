/*
 * Steps a selection index forward or back through a fixed list of counts, wrapping around at both
 * ends, and records each step as a stat named after pref. GetValue returns the selected count;
 * BetCalc multiplies coins and paylines read this way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCountScript : MonoBehaviour {

    public int[] Counts;
    public int CurrentIndex;
    public string pref;

    public void NextSize() {
        StatTracker.instance.AddIntStat("wsm_inc_" + pref, 1);
        CurrentIndex++;
        if (CurrentIndex >= Counts.Length) {
            CurrentIndex = 0;
        }
    }

    public void PreviousSize() {
        StatTracker.instance.AddIntStat("wsm_dec_" + pref, 1);
        CurrentIndex--;
        if (CurrentIndex < 0) {
            CurrentIndex = Counts.Length - 1;
        }
    }

    public int GetValue() {
        return Counts[CurrentIndex];
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
