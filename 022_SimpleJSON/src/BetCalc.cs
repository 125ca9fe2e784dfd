using UnityEngine;
using UnityEngine.UI;

public class BetCalc : MonoBehaviour {

    public ItemCountScript Coins;
    public ItemCountScript Paylines;
    public Text BetText;

    /// <summary>
    /// Bet equals multiplier times coins times paylines; for example 0.01 × 2 × 25 gives "0.50".
    /// </summary>
    public void ReCalc() {
        double betValue = Multipliers.Instance.GetValue()
            * Coins.GetValue()
            * Paylines.GetValue();

        BetText.text = betValue.ToString("F2");
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
