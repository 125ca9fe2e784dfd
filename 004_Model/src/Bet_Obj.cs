/*
 * Tracks which of five chip denominations is chosen for the next bet and keeps two displays of it
 * in step: the chip on the table and the chip under the touch control. SetStart must run first,
 * since it resolves the Roulette_Control, the chip's BetAmm text and the starting amount from
 * index 0 of coinSizes and coinDisplays. AddOrMinusBet then moves a wrapping index through those
 * same arrays, swaps which chip objects are visible, and rescales both labels by the size of the
 * amount.
 */
using UnityEngine;

public class Bet_Obj : MonoBehaviour
{
    /// <summary>
    /// Resolved by scene name in SetStart; every later step reads coinSizes and coinDisplays from
    /// it, so both arrays need entries for indexes 0 to 4.
    /// </summary>
    Roulette_Control rouletteCont;
    Animation betChip;
    [HideInInspector]
    public bool waitForAddOrMinusToEnd;
    [HideInInspector]
    public double betAmmount;
    public TextMesh betNumber;
    /// <summary>
    /// Index from 0 to 4 into the coin arrays and into the five chip pairs below; AddOrMinusBet
    /// wraps it in both directions, so it stays in that range.
    /// </summary>
    public int betCount;
    public TextMesh touchBetChipAmm_Txt;
    /// <summary>
    /// Each touch chip pairs with the table chip of the same suffix below, and exactly one pair is
    /// shown after AddOrMinusBet.
    /// </summary>
    public GameObject touchBetChip_1;
    public GameObject touchBetChip_2;
    public GameObject touchBetChip_5;
    public GameObject touchBetChip_10;
    public GameObject touchBetChip_20;
    public GameObject betChip_1;
    public GameObject betChip_2;
    public GameObject betChip_5;
    public GameObject betChip_10;
    public GameObject betChip_20;

    // Use this for initialization
    public void SetStart()             
    {
        // Looks up the scene object named Roulette_Control and the BetChip_Obj child with its
        // BetAmm text; if either is missing, the following GetComponent call fails with a null
        // reference.
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();

        betChip = transform.Find("BetChip_Obj").GetComponent<Animation>();
        betNumber = transform.Find("BetChip_Obj").transform.Find("BetAmm").GetComponent<TextMesh>();

        // Seeds from index 0 without reading betCount, so the amount and the visible chip agree
        // only while betCount is still 0.
        betAmmount = rouletteCont.coinSizes[0];
        betNumber.text = rouletteCont.coinDisplays[0];

        touchBetChipAmm_Txt.text = rouletteCont.coinDisplays[0];

        // The label scale is picked by the amount's size band: below 10, below 100, below 1000,
        // below 10000. An amount of 10000 or more matches no band and keeps whatever scale the
        // labels already have.
        if (betAmmount < 10)
        {
            betNumber.transform.localScale = new Vector2(-0.06479735f, 0.05699598f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.1342745f, 0.1342745f);
        }
        else if (betAmmount < 100)
        {
            betNumber.transform.localScale = new Vector2(-0.05762785f, 0.05068966f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.09641787f, 0.09641784f);
        }
        else if (betAmmount < 1000)
        {
            betNumber.transform.localScale = new Vector2(-0.04361606f, 0.03836484f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.07468218f, 0.07468215f);
        }
        else if (betAmmount < 10000)
        {
            betNumber.transform.localScale = new Vector2(-0.0363977f, 0.03201554f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.05981586f, 0.05981584f);
        }
    }

    /// <summary>
    /// "Add" moves the index up and "Minus" moves it down, with wrapping: Add at 4 gives 0, Minus
    /// at 0 gives 4. Any other string leaves the index as is, but the chips and labels are still
    /// refreshed.
    /// </summary>
    public void AddOrMinusBet(string betAction)
    {
        waitForAddOrMinusToEnd = true;

        if(betAction == "Add")
        {
            if(betCount < 4)
            {
                betCount++;
            }
            else
            {
                betCount = 0;
            }
        }
        else if(betAction == "Minus")
        {
            if (betCount > 0)
            {
                betCount--;
            }
            else
            {
                betCount = 4;
            }
        }

        // All ten chip objects are hidden first, so only the pair chosen by the switch is left
        // visible.
        betChip_1.SetActive(false);
        betChip_2.SetActive(false);
        betChip_5.SetActive(false);
        betChip_10.SetActive(false);
        betChip_20.SetActive(false);

        touchBetChip_1.SetActive(false);
        touchBetChip_2.SetActive(false);
        touchBetChip_5.SetActive(false);
        touchBetChip_10.SetActive(false);
        touchBetChip_20.SetActive(false);

        switch(betCount)
        {
            case 0:
                betChip_1.SetActive(true);
                touchBetChip_1.SetActive(true);
                break;
            case 1:
                betChip_2.SetActive(true);
                touchBetChip_2.SetActive(true);
                break;
            case 2:
                betChip_5.SetActive(true);
                touchBetChip_5.SetActive(true);
                break;
            case 3:
                betChip_10.SetActive(true);
                touchBetChip_10.SetActive(true);
                break;
            case 4:
                betChip_20.SetActive(true);
                touchBetChip_20.SetActive(true);
                break;
        }

        // Same size bands as in SetStart; for example, moving from a size of 5 to a size of 10
        // switches from the first band to the second.
        betAmmount = rouletteCont.coinSizes[betCount];
        if (betAmmount < 10)
        {
            betNumber.transform.localScale = new Vector2(-0.06479735f, 0.05699598f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.1342745f, 0.1342745f);
        }
        else if (betAmmount < 100)
        {
            betNumber.transform.localScale = new Vector2(-0.05762785f, 0.05068966f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.09641787f, 0.09641784f);
        }
        else if (betAmmount < 1000)
        {
            betNumber.transform.localScale = new Vector2(-0.04361606f, 0.03836484f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.07468218f, 0.07468215f);
        }
        else if(betAmmount < 10000)
        {
            betNumber.transform.localScale = new Vector2(-0.0363977f, 0.03201554f);
            touchBetChipAmm_Txt.transform.localScale = new Vector2(-0.05981586f, 0.05981584f);
        }

        // The text comes from coinDisplays rather than being formatted from betAmmount, so the two
        // arrays must stay aligned by index.
        betNumber.text = rouletteCont.coinDisplays[betCount];
        touchBetChipAmm_Txt.text = rouletteCont.coinDisplays[betCount];

        waitForAddOrMinusToEnd = false;
    }
}
