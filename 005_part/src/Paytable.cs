/*
 * Fills the paytable pages with payouts scaled to the current bet, and switches pages and the
 * paytable and credits panels. Start finds the nine symbol payout texts by child name on pages 3
 * and 4, loads the base amounts and coin values, then calls UpdatePayTable once. UpdatePayTable
 * copies the bet settings from gameEngine each time it runs, so the shown amounts follow a bet
 * change only if it is called again. ChangePayTable shows the page that matches
 * gameEngine.scrollInt.
 */
using UnityEngine;

public class Paytable : MonoBehaviour
{
    public GameEngine gameEngine;

    public GameObject paytable;
    public GameObject credits;

    public GameObject payTablePg1;
    public GameObject payTablePg2;
    public GameObject payTablePg3;
    public GameObject payTablePg4;

    /// <summary>
    /// Start replaces this with five values; coinValueAmm is a 1-based index into it.
    /// </summary>
    float[] coinValueArr = new float[10];

    public TextMesh[] coinValueAndPerLine = new TextMesh[3];

    /// <summary>
    /// Row i holds three base amounts, largest first, for the text at paytableArr[i], so both
    /// arrays must keep the same order.
    /// </summary>
    float[,] winHoldBaseAmmArr = new float[9, 3];
    float[] scatterHoldBaseAmmArr = new float[3];
    TextMesh[] paytableArr = new TextMesh[9];

    public float coinValueAmm;
    public float maxCoinValueAmm;

    public float coinPerLineAmm;
    public float maxcoinPerLineAmm;

    public TextMesh scatterAmms;

    // Start is called before the first frame update
    void Start()
    {
        // Each chain needs a child with exactly this name that holds a SymbolPayout_Txt child with
        // a TextMesh; the order gives rows 0 (Dragon) to 8 (Jack) of winHoldBaseAmmArr.
        paytableArr = new TextMesh[]{
            payTablePg3.transform.Find("Dragon").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg3.transform.Find("Tiger").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg3.transform.Find("Pheonix").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg3.transform.Find("Fairy").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg3.transform.Find("Unicorn").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),

            payTablePg4.transform.Find("Ace").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg4.transform.Find("King").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg4.transform.Find("Queen").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
            payTablePg4.transform.Find("Jack").transform.Find("SymbolPayout_Txt").GetComponent<TextMesh>(),
        };

        winHoldBaseAmmArr = new float[,] {
            {300, 200 , 100},
            {150, 100, 50 },
            {120, 80, 40},
            {60, 40, 20},
            {42, 28, 14},
            {36, 24, 12},
            {24, 16, 8},
            {12, 8, 4},
            {6, 4, 2},
        };

        scatterHoldBaseAmmArr = new float[]{ 15, 10, 5};

        coinValueArr = new float[] {0.1f,0.2f,0.3f,0.5f,1 };

        UpdatePayTable();

    }


    public void UpdatePayTable()
    {
        coinValueAmm = gameEngine.coinValueAmm;
        maxCoinValueAmm = gameEngine.maxCoinValueAmm;

        coinPerLineAmm = gameEngine.coinPerLineAmm;
        maxcoinPerLineAmm = gameEngine.maxcoinPerLineAmm;

        for (int i = 0; i < coinValueAndPerLine.Length; i++)
        {
            // coinValueAmm must be 1 to 5; a value of 3 selects index 2, which is 0.3 and shows as
            // "0.30".
            string tmp = (coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2");

            // Every text in coinValueAndPerLine gets the same line.
            coinValueAndPerLine[i].text = "(Coin value " + tmp + ")  " + "(Coins per line " + coinPerLineAmm + ")";
        }


        for (int i = 0; i < paytableArr.Length; i++)
        {
            TextMesh tmp = paytableArr[i];

            // Each amount is coins per line × base amount × coin value; with 2 coins per line and
            // coin value 0.3, the top Dragon line is 2 × 300 × 0.3 = 180.00.
            tmp.text =
          (coinPerLineAmm * winHoldBaseAmmArr[i, 0] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" +
             (coinPerLineAmm * winHoldBaseAmmArr[i, 1] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" +
             (coinPerLineAmm * winHoldBaseAmmArr[i, 2] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2");
        }

        // Uses the same formula with the scatter bases 15, 10 and 5, so that bet shows 9.00, 6.00
        // and 3.00.
        scatterAmms.text =
        (coinPerLineAmm * scatterHoldBaseAmmArr[0] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" +
        (coinPerLineAmm * scatterHoldBaseAmmArr[1] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2") + "\n" +
        (coinPerLineAmm * scatterHoldBaseAmmArr[2] * coinValueArr[(int)(coinValueAmm - 1)]).ToString("F2");


    }


    public void ChangePayTable()
    {
        payTablePg1.SetActive(false);
        payTablePg2.SetActive(false);
        payTablePg3.SetActive(false);
        payTablePg4.SetActive(false);

        // Any scrollInt outside 1 to 4 leaves all four pages hidden.
        switch (gameEngine.scrollInt)
        {
            case 1:
                payTablePg1.SetActive(true);
                break;
            case 2:
                payTablePg2.SetActive(true);
                break;
            case 3:
                payTablePg3.SetActive(true);
                break;
            case 4:
                payTablePg4.SetActive(true);
                break;
        }
    }

    public void ChangeMenu(bool menuSet)
    {
        //if menuSet == false, change to credits
        if (!menuSet)
        {
            credits.SetActive(true);
            paytable.SetActive(false);
        }
        else    //else change to paytable
        {
            credits.SetActive(false);
            paytable.SetActive(true);
        }
    }
}
