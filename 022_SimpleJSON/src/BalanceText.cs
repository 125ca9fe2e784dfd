/*
 * Keeps a balance figure and shows it with two decimals. Other scripts reach it through the static
 * Instance set in Start, and can add to the figure, subtract from it or overwrite it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalanceText : MonoBehaviour {

    public Text BalanceDisplayText;
    public Text WinDisplayText;
    public Text BetDisplayText;

    public static BalanceText Instance;

    /// <summary>
    /// This is the displayed figure only. AddBalance and SubBalance change it without touching
    /// GameState.Balance, until SetBalance overwrites it.
    /// </summary>
    private double lastBalance;

    // Use this for initialization
    void Start () {
        Instance = this;
    }

    public void AddBalance(double amount) {
        lastBalance += amount;
        BalanceDisplayText.text = lastBalance.ToString("F2");
    }

    public void SetBalance(double bal)
    {
        lastBalance = bal;
        BalanceDisplayText.text = lastBalance.ToString("F2");
    }

    public void SubBalance(double amount)
    {
        lastBalance -= amount;
        BalanceDisplayText.text = lastBalance.ToString("F2");
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
