/*
 * Fills the paytable pages with payout amounts for the current bet and switches which page and
 * panel is shown. Start finds the nine symbol payout text meshes on pages 3 and 4, loads the base
 * multipliers and coin values, then calls UpdatePayTable. UpdatePayTable copies the bet settings
 * from GameEngine and writes each payout as coins per line × base multiplier × coin value.
 * ChangePayTable shows only the page that matches GameEngine.scrollInt, and ChangeMenu swaps the
 * credits and paytable panels.
 */
using UnityEngine;

// ||||||||||||||||||||||||||||||||||||||||||||||| Paytable |||||||||||||||||||||||||||||||||||||||||||||||

public class Paytable : MonoBehaviour
{
	public GameEngine gameEngine;

	public TextMesh[] coinValueAndPerLine = new TextMesh[3];
	public GameObject paytable;
	public GameObject credits;
	public GameObject payTablePg1;
	public GameObject payTablePg2;
	public GameObject payTablePg3;
	public GameObject payTablePg4;

	public float coinValueAmm;
	public float maxCoinValueAmm;
	public float coinPerLineAmm;
	public float maxcoinPerLineAmm;

	public float[] coinValueArr = new float[10];
	public float[,] winHoldBaseAmmArr = new float[9, 3];
	public float[] scatterHoldBaseAmmArr = new float[3];
	
	/// <summary>
	/// The order matches the rows of winHoldBaseAmmArr: row 0 is Jack and row 8 is Hat.
	/// </summary>
	TextMesh[] paytableArr = new TextMesh[9];
	public TextMesh scatterAmms;

	// ***************************** Value Arr Stuff *****************************
	public void Start ()
	{
		paytableArr = new TextMesh[]{
			payTablePg4.transform.Find("Jack").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg4.transform.Find("Queen").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg4.transform.Find("King").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg4.transform.Find("Ace").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg3.transform.Find("Book").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg3.transform.Find("Potion").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg3.transform.Find("Pumpkin").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg3.transform.Find("Pot").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
			payTablePg3.transform.Find("Hat").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
		};

		// Each row holds three payouts for one symbol, written as the three lines of its text, and
		// every row is in the ratio 3:2:1.
		winHoldBaseAmmArr = new float[9, 3]{ {6.0f,4.0f,2.0f},
											 {12.0f,8.0f,4.0f},
											 {24.0f,16.0f,8.0f},
											 {36.0f,24.0f,12.0f},
											 {42.0f,28.0f,14.0f},
											 {60.0f,40.0f,20.0f},
											 {120.0f,80.0f,40.0f},
											 {150.0f,100.0f,50.0f},
											 {300.0f,200.0f,100.0f}};

		scatterHoldBaseAmmArr = new float[]{ 15.0f, 10.0f, 5.0f};
		// This five-value array replaces the ten-slot default, so coinValueAmm works as a 1-based
		// index from 1 to 5; any other value makes the lookups below throw.
		coinValueArr = new float[]{ 0.1f, 0.2f, 0.3f, 0.5f, 1.0f};
		UpdatePayTable();
	}

	public void UpdatePayTable ()
	{
		coinValueAmm = gameEngine.coinValueAmm;
		maxCoinValueAmm = gameEngine.maxCoinValueAmm;
		coinPerLineAmm = gameEngine.coinPerLineAmm;
		maxcoinPerLineAmm = gameEngine.maxcoinPerLineAmm;

		for (int i = 0; i < coinValueAndPerLine.Length; i++)
		{
			// coinValueAmm is cast to int before the 1 is subtracted; for example, 3 selects 0.3,
			// shown as "0.30". The same text is written to all three meshes.
			string startStat = coinValueArr[(int)(coinValueAmm - 1)].ToString("F2");
			coinValueAndPerLine[i].text = "(Coin value " + startStat + ")  (Coins per line " + coinPerLineAmm + ")";
		}

		for (int i = 0; i < paytableArr.Length; i++)
		{
			TextMesh thisTM = paytableArr[i];
			// With coin value index 2 (0.2) and 2 coins per line, the Hat row gives 2×300×0.2 =
			// "120.00", then "80.00" and "40.00".
			thisTM.text = (coinPerLineAmm * winHoldBaseAmmArr[i,0] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" + (coinPerLineAmm * winHoldBaseAmmArr[i,1] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" + (coinPerLineAmm * winHoldBaseAmmArr[i,2] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2");
		}

		// Scatter payouts use the same formula; at 1 coin per line and coin value 1.0 they read
		// 15.00, 10.00 and 5.00.
		scatterAmms.text = (coinPerLineAmm * scatterHoldBaseAmmArr[0] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" + (coinPerLineAmm * scatterHoldBaseAmmArr[1] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" + (coinPerLineAmm * scatterHoldBaseAmmArr[2] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2");
	}

	// ***************************** Show payTable page *****************************
	public void ChangePayTable ()
	{
		// All four pages are hidden first, so a scrollInt outside 1 to 4 leaves none visible.
		payTablePg1.SetActive(false);
		payTablePg2.SetActive(false);
		payTablePg3.SetActive(false);
		payTablePg4.SetActive(false);

		switch (gameEngine.scrollInt)
		{
			case 1: payTablePg1.SetActive(true); break;
			case 2: payTablePg2.SetActive(true); break;
			case 3: payTablePg3.SetActive(true); break;
			case 4: payTablePg4.SetActive(true); break;
		}
	}

	// **************************** Menu button ******************************
	public void ChangeMenu (bool menuSet)
	{
		// false shows the credits panel and true shows the paytable.
		if (!menuSet)
		{
			credits.SetActive(true);
			paytable.SetActive(false);
		}
		else
		{
			credits.SetActive(false);
			paytable.SetActive(true);
		}
	}
}
