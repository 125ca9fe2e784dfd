/*
 * Keeps an ordered log of placed bets and keeps the board, the bet and credit totals on
 * Roulette_Control, and the Menu_Control buttons in step with it. AddToHistory appends an entry
 * and moves its value from credits into the bet, UndoDecision pops the newest entry and reverses
 * it, and ClearHistory and ClearBoard empty the log and reset the grid cells. The references
 * cached in Start must be set before any of these are called. Setting canDeleteChips makes Update
 * remove objects named BetChip_Field, one per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetHistory_Control : MonoBehaviour
{
    private Menu_Control menuCont;
    private Roulette_Control rouletteCont;

    /// <summary>
    /// Only the first historyCount slots are live; entries beyond it are ignored rather than
    /// erased.
    /// </summary>
    public HistoryObject[] betHistory = new HistoryObject[100000];
    public int historyCount;
    public int historyTotal;
    public bool canDeleteChips;

    // Start is called before the first frame update
    void Start()
    {
        menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy takes effect at the end of the frame, so each frame removes one BetChip_Field
        // found by name; once none is found the flag turns itself off.
        if(canDeleteChips == true)
        {
            if (GameObject.Find("BetChip_Field") != null)
            {
                Destroy(GameObject.Find("BetChip_Field").gameObject);
            }
            else
            {
                canDeleteChips = false;
            }
        }
    }

    public void AddToHistory(TouchGridObject betObj, double value)
    {
        // The local is filled field by field, which C# allows only for a struct, so each slot
        // holds its own copy.
        HistoryObject hisObj;
        hisObj.value = value;
        hisObj.gridObject = betObj;
        betHistory[historyCount] = hisObj;

        historyCount = historyCount + 1;
        historyTotal = historyTotal + 1;

        // Any placed bet enables spin, clear and undo and hides rebet until the log empties again.
        menuCont.SetButtonActiveInactive(menuCont.spinBtn, true);
        menuCont.SetButtonActiveInactive(menuCont.clearBtn, true);
        menuCont.SetButtonActiveInactive(menuCont.undoBtn, true);
        menuCont.SetButtonActiveInactive(menuCont.rebetBtn, false);

        // Example: with 100 credits and a bet of 0, adding 5 gives a bet of 5 and 95 credits.
        rouletteCont.betNum = rouletteCont.betNum + value;
        rouletteCont.creditsNum = rouletteCont.creditsNum - value;
    }

    public void ClearHistory()
    {
        for (int x = 0; x < historyCount; x++)
        {
            if (betHistory[x].gridObject != null)
            {
                betHistory[x].gridObject.chipCount = 0;
                betHistory[x].gridObject.totalBetAmm = 0.0;
                
                Destroy(betHistory[x].gridObject.betChip.gameObject);
            }
        }

        historyCount = 0;
        historyTotal = 0;

        rouletteCont.betNum = 0.0;
        // Credits return to the value saved before betting instead of adding back each entry.
        rouletteCont.creditsNum = rouletteCont.creditsBeforeBet;

        menuCont.SetButtonActiveInactive(menuCont.clearBtn, false);
        menuCont.SetButtonActiveInactive(menuCont.undoBtn, false);
        menuCont.SetButtonActiveInactive(menuCont.spinBtn, false);
        if(rouletteCont.hasSpun == true)
        {
            menuCont.SetButtonActiveInactive(menuCont.rebetBtn, true);
        }
    }

    /// <summary>
    /// Unlike ClearHistory, this leaves betNum, credits and the buttons unchanged.
    /// </summary>
    public void ClearBoard()
    {
        for (int x = 0; x < historyCount; x++)
        {
            if (betHistory[x].gridObject != null)
            {
                bool pastBet = false;
                for(int y = 0; y < rouletteCont.payOutsArr.Length; y++)
                {
                    // A cell whose ID appears in payOutsArr keeps its chip on the table, although
                    // its counts are still zeroed.
                    if(betHistory[x].gridObject.ID == rouletteCont.payOutsArr[y])
                    {
                        pastBet = true;
                    }
                }
                
                betHistory[x].gridObject.chipCount = 0;
                betHistory[x].gridObject.totalBetAmm = 0.0;

                if (!pastBet)
                {
                    Destroy(betHistory[x].gridObject.betChip.gameObject);
                }
            }
        }

        // The entries are set to -1 only after the loop above has used them to decide which chips
        // to keep.
        for(int x = 0; x < rouletteCont.payOutsArr.Length; x++)
        {
            rouletteCont.payOutsArr[x] = -1.0;
        }

        historyCount = 0;
        historyTotal = 0;
    }

    public void UndoDecision()
    {
        // Example: bets of 5 then 10 on one cell give totalBetAmm 15; one undo leaves 5 and
        // redraws the chip, and a second reaches 0 and destroys it.
        if(historyCount != 0)
        {
            historyCount = historyCount - 1;
            betHistory[historyCount].gridObject.chipCount = betHistory[historyCount].gridObject.chipCount - 1;
            betHistory[historyCount].gridObject.totalBetAmm = betHistory[historyCount].gridObject.totalBetAmm - betHistory[historyCount].value;
            rouletteCont.betNum = rouletteCont.betNum - betHistory[historyCount].value;
            rouletteCont.creditsNum = rouletteCont.creditsNum + betHistory[historyCount].value;
            if (betHistory[historyCount].gridObject.totalBetAmm != 0.0)
            {
                betHistory[historyCount].gridObject.SetBetChip();
            }
            else
            {
                Destroy(betHistory[historyCount].gridObject.betChip.gameObject);
            }
        }

        // This also runs when the log was already empty, so the buttons are reset either way.
        if (historyCount == 0)
        {
            menuCont.SetButtonActiveInactive(menuCont.undoBtn, false);
            menuCont.SetButtonActiveInactive(menuCont.clearBtn, false);
            menuCont.SetButtonActiveInactive(menuCont.spinBtn, false);
            if (rouletteCont.hasSpun == true)
            {
                menuCont.SetButtonActiveInactive(menuCont.rebetBtn, true);
            }
        }
    }
}
