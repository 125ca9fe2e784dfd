/*
 * Runs a three-door pick bonus: ResetBonus stores the win and closes and hides every door and
 * prize, then ShowPick opens the chosen door with that win, has SetPicks fill the other two with
 * random decoy amounts, reveals them after a pause and starts a backdrop fade. ResetBonus must run
 * before ShowPick, since the shown amounts all come from bonusAmm.
 */
using UnityEngine;
using System.Collections;

public class FreePickBonus : MonoBehaviour {

    public StartUp startUp;
    public GameEngine gameEngine;

    public Color textSelectCol;

    public Sprite openDoor;
    public Sprite closedDoor;

    public Sprite[] winImgs = new Sprite[3];

    public PickObj[] pickObj = new PickObj[3];
    public SpriteRenderer[] wins = new SpriteRenderer[3];
    public TextMesh[] winText = new TextMesh[3];

    public SpriteNumbers bonusWinNums;

    public AnimateSymbol[] fireIndi = new AnimateSymbol[2];

    public TextMesh explainTxt;

    public float bonusAmm;
	// Use this for initialization
	void Start () {
	
	}
	
	public void ResetBonus(float bonusWin)
    {
        gameEngine.scatterWinInThisSpin = false;

        bonusAmm = bonusWin;

        for (int i = 0; i < pickObj.Length; i++)
        {
            pickObj[i].canTap = false;
            pickObj[i].GetComponent<SpriteRenderer>().sprite = closedDoor;
            pickObj[i].GetComponent<Animation>().Play("PickIndicate");

            winText[i].text = "0";
            winText[i].color = Color.white;
            // Alpha 0 hides the shadow, amount holder and prize sprite while the doors are closed.
            wins[i].transform.Find("Shadow").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            wins[i].transform.Find("AmmHold").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            wins[i].transform.Find("AmmHold").transform.Find("Amm_Txt").gameObject.SetActive(false);
            wins[i].color = new Color(1f, 1f, 1f, 0f);
        }

        explainTxt.text = "PICK A DOOR";

        // The fire indicator stays hidden until ShowPick positions it for the chosen pick.
        fireIndi[0].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// pickNum must be 0, 1 or 2: the branches below derive the two unpicked indexes, e.g. pick 1
    /// gives 0 and 2, and other values fail when winText is indexed.
    /// </summary>
    public IEnumerator ShowPick(int pickNum)
    {
        startUp.PlaySound(1, "ChestOpen", 1.0f);

        for (int i = 0; i < pickObj.Length; i++)
        {
            pickObj[i].canTap = true;
            pickObj[i].GetComponent<Animation>().Stop("PickIndicate");
            pickObj[i].GetComponent<SpriteRenderer>().color = Color.white;
        }

        int otherNum1 = 0;
        int otherNum2 = 0;

        fireIndi[0].transform.parent.gameObject.SetActive(true);

        if (pickNum == 0)
        {
            otherNum1 = 1;
            otherNum2 = 2;
            fireIndi[0].transform.parent.transform.localPosition = new Vector2(-5f, 0f);
        }
        else if (pickNum == 1)
        {
            otherNum1 = 0;
            otherNum2 = 2;
            fireIndi[0].transform.parent.transform.localPosition = new Vector2(0f, 0f);
        }
        else if (pickNum == 2)
        {
            otherNum1 = 0;
            otherNum2 = 1;
            fireIndi[0].transform.parent.transform.localPosition = new Vector2(5f, 0f);
        }

        fireIndi[0].StartAnimate();
        fireIndi[1].StartAnimate();

        explainTxt.text = "BONUS WIN";

        // The picked door always shows the real win, to two decimals.
        winText[pickNum].text = bonusAmm.ToString("F2");
        winText[pickNum].color = textSelectCol;

        pickObj[pickNum].GetComponent<SpriteRenderer>().sprite = openDoor;

        SetPicks(pickNum, otherNum1, otherNum2);

        wins[pickNum].GetComponent<Animation>().Play("ShowPrizes");
        
        startUp.PlaySound(2, "Coin1", 1.0f);

        // The picked door is revealed first; the other two open only after this pause.
        yield return GameEngine.Get(0.5f);

        pickObj[otherNum1].GetComponent<SpriteRenderer>().sprite = openDoor;
        pickObj[otherNum2].GetComponent<SpriteRenderer>().sprite = openDoor;

        wins[otherNum1].GetComponent<Animation>().Play("ShowPrizes");
        wins[otherNum2].GetComponent<Animation>().Play("ShowPrizes");

        yield return GameEngine.Get(0.5f);
        yield return GameEngine.Get(2.5f);
        

        // The fade is started as a separate coroutine, so this one ends without waiting for it.
        StartCoroutine(gameEngine.FadeBackdrop(true, GameEngine.faderType.bonusFade, gameEngine.forDrop, 1f));

        yield break;
    }

    /// <summary>
    /// Picks one of three layouts at random, deciding each door's prize image and the unpicked
    /// doors' decoy amounts.
    /// </summary>
    void SetPicks(int pickNum, int otherNum1, int otherNum2)
    {
        // The integer overload excludes the upper bound, so randWin is 0, 1 or 2 and exactly one
        // branch runs.
        int randWin = Random.Range(0, 3);

        if (randWin == 0)
        {
            wins[pickNum].sprite = winImgs[0];
            wins[otherNum1].sprite = winImgs[2];
            wins[otherNum2].sprite = winImgs[1];

            // With bonusAmm 10 the decoys read 20.00 and 15.00 here, 5.00 and 25.00 in the next
            // layout, and 6.67 and 4.00 in the last.
            winText[otherNum1].text = (bonusAmm * 2f).ToString("F2");
            winText[otherNum2].text = (bonusAmm * 1.5f).ToString("F2");
        }
        else if (randWin == 1)
        {
            wins[pickNum].sprite = winImgs[1];
            wins[otherNum1].sprite = winImgs[0];
            wins[otherNum2].sprite = winImgs[2];

            winText[otherNum1].text = (bonusAmm / 2f).ToString("F2");
            winText[otherNum2].text = (bonusAmm * 2.5f).ToString("F2");
        }
        else if (randWin == 2)
        {
            wins[pickNum].sprite = winImgs[2];
            wins[otherNum1].sprite = winImgs[1];
            wins[otherNum2].sprite = winImgs[0];

            winText[otherNum1].text = (bonusAmm / 1.5f).ToString("F2");
            winText[otherNum2].text = (bonusAmm / 2.5f).ToString("F2");
        }
    }
}
