/*
 * Steps cyclically through a list of coin-size multipliers, recording a stat on each step and
 * showing the chosen value with one decimal. Other code reads the choice through GetValue or
 * GetIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class Multipliers : MonoBehaviour
{
    public static Multipliers Instance;
    public double[] Multiplier;
    public int CurrentIndex;
    public Text Display;

    public void NextSize()
    {
        StatTracker.instance.AddIntStat("wsm_inc_coinsize", 1);
        CurrentIndex++;
        // Wraps to the first entry, so with four entries index 3 becomes 0.
        if (CurrentIndex >= Multiplier.Length)
            CurrentIndex = 0;
        Display.text = Multiplier[CurrentIndex].ToString("F1");
    }

    public void PrevSize()
    {
        StatTracker.instance.AddIntStat("wsm_dec_coinsize", 1);
        CurrentIndex--;
        if (CurrentIndex < 0)
            CurrentIndex = Multiplier.Length - 1;
        Display.text = Multiplier[CurrentIndex].ToString("F1");
    }

    public double GetValue()
    {
        return Multiplier[CurrentIndex];
    }

    public int GetIndex()
    {
        return CurrentIndex;
    }

    public void Refresh()
    {
        Display.text = Multiplier[CurrentIndex].ToString("F1");
    }

	// Use this for initialization
	void Start ()
    {
	
	}

    /// <summary>
    /// Set in Awake so Instance exists before any Start method reads it.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
