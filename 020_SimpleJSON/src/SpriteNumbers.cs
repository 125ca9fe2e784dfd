/*
 * Shows a number of up to five digits as sprite images next to a coin image, and plays a bounce
 * animation. ResetNums is the entry point. It caches this transform and the parent's child named
 * Coin_Img, sets every slot to zero and hides all but the first slot. SetVars then picks how many
 * slots to show from the amount's size, spaces them 60 units apart and moves the coin further left
 * for each extra digit. Last, CalcDisplayNumbers writes the digits from slot 0 onward by
 * recursion, using numSet and minusNum as shared state that is reset before each pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteNumbers : MonoBehaviour {

	/// <summary>
	/// Digit slots, with the leftmost first. The code indexes slots 0 to 4 directly, so at least
	/// five must be assigned. With five slots, slot 4 holds the ones digit.
	/// </summary>
	public Image[] imageNums = new Image[5];
	/// <summary>
	/// numSprites[d] is the sprite drawn for digit d, from 0 to 9.
	/// </summary>
	public Sprite[] numSprites = new Sprite[10];

    private Animation thisAnim;
    /// <summary>
    /// Index of the slot CalcDisplayNumbers is filling. It starts at 0 and rises by one per
    /// recursion.
    /// </summary>
    private int numSet;
    /// <summary>
    /// Divisor for the ten-thousands thresholds: 1, 10, 100, 1000 and 10000 for slots 0 to 4. For
    /// example, slot 2 compares against 900, 800 and so on down to 100.
    /// </summary>
    private int minusNum = 1;
    private Transform thisTransForm;
    private Transform coinImg;

    /// <summary>
    /// Puts in slot numSet the largest digit d whose threshold d*10000/minusNum fits in amm,
    /// subtracts that threshold and recurses on the rest. Example for 347: slots 0 and 1 get 0
    /// because 347 is below 1000. Slot 2 gets 3, leaving 47, slot 3 gets 4, leaving 7, and slot 4
    /// gets 7.
    /// </summary>
    void CalcDisplayNumbers(float amm) {

        Image thisNum = null;

        // Runs at most once and only picks the slot for numSet.
        while (numSet < imageNums.Length)
        {
            thisNum = imageNums[numSet];
            break;
        }

        // The thresholds use integer division, and they divide evenly because minusNum is a power
        // of ten no larger than 10000.
        if (amm >= (90000 / minusNum))
        {
            thisNum.sprite = numSprites[9];
            amm -= (90000 / minusNum);
        }
        else if (amm >= (80000 / minusNum))
        {
            thisNum.sprite = numSprites[8];
            amm -= (80000 / minusNum);
        }
        else if (amm >= (70000 / minusNum))
        {
            thisNum.sprite = numSprites[7];
            amm -= (70000 / minusNum);
        }
        else if (amm >= (60000 / minusNum))
        {
            thisNum.sprite = numSprites[6];
            amm -= (60000 / minusNum);
        }
        else if (amm >= (50000 / minusNum))
        {
            thisNum.sprite = numSprites[5];
            amm -= (50000 / minusNum);
        }
        else if (amm >= (40000 / minusNum))
        {
            thisNum.sprite = numSprites[4];
            amm -= (40000 / minusNum);
        }
        else if (amm >= (30000 / minusNum))
        {
            thisNum.sprite = numSprites[3];
            amm -= (30000 / minusNum);
        }
        else if (amm >= (20000 / minusNum))
        {
            thisNum.sprite = numSprites[2];
            amm -= (20000 / minusNum);
        }
        else if (amm >= (10000 / minusNum))
        {
            thisNum.sprite = numSprites[1];
            amm -= (10000 / minusNum);
        }
        else
        {
            thisNum.sprite = numSprites[0];
        }

        // Any whole remainder moves to the next slot, until the last. An amount under 10000 first
        // fills slot 0 with a zero and carries the full amount down, which is why SetVars hides the
        // unused leading slots; 100000 or more shows 99999.
        if (amm >= 1 && numSet < imageNums.Length - 1)
        {
            numSet++;
            minusNum *= 10;

            CalcDisplayNumbers(amm);
        }

        return;
    }

    public void ResetNums(float amm)
    {
        // Cached here because SetVars moves both this transform and the coin. SetVars is only
        // called from ResetNums, so both are always set before it runs.
        thisTransForm = transform;
        // Transform.Find searches only the parent's children by name. If none is named Coin_Img,
        // coinImg is null and SetVars throws when it moves it.
        coinImg = transform.parent.transform.Find("Coin_Img");

        numSet = 0;
        minusNum = 1;

        imageNums[0].gameObject.SetActive(true);

        // All five slots are reset to zero because CalcDisplayNumbers can stop before reaching the
        // later slots.
        imageNums[0].sprite = numSprites[0];
        imageNums[1].sprite = numSprites[0];
        imageNums[2].sprite = numSprites[0];
        imageNums[3].sprite = numSprites[0];
        imageNums[4].sprite = numSprites[0];

        imageNums[0].gameObject.transform.localPosition = new Vector2(0, 0);

        imageNums[1].gameObject.SetActive(false);
        imageNums[2].gameObject.SetActive(false);
        imageNums[3].gameObject.SetActive(false);
        imageNums[4].gameObject.SetActive(false);

        SetVars(amm);

        return;
    }


    void SetVars(float amm) {

        // Needs an Animation component on the same object with a clip named WinNumsBounce. The
        // clip is replayed on every call.
        thisAnim = GetComponent<Animation>();
        thisAnim.Play("WinNumsBounce");

        numSet = 0;
        minusNum = 1;
        imageNums[4].gameObject.SetActive(true);
        imageNums[3].gameObject.SetActive(true);
        imageNums[2].gameObject.SetActive(true);
        imageNums[1].gameObject.SetActive(true);
        imageNums[0].gameObject.SetActive(true);

        // The visible slots are always the rightmost ones, one per digit: 5 shows slot 4 alone,
        // and 347 shows slots 2 to 4 at x -60, 0 and 60.
        if (amm < 10)
        {
            imageNums[4].gameObject.transform.localPosition = new Vector2(0, 0);

            imageNums[3].gameObject.SetActive(false);
            imageNums[2].gameObject.SetActive(false);
            imageNums[1].gameObject.SetActive(false);
            imageNums[0].gameObject.SetActive(false);

            thisTransForm.localPosition = new Vector2(32, -140);
            coinImg.localPosition = new Vector2(-33, -140);
        }
        else if (amm < 100)
        {
            imageNums[0].gameObject.SetActive(false);
            imageNums[1].gameObject.SetActive(false);
            imageNums[2].gameObject.SetActive(false);

            imageNums[3].gameObject.transform.localPosition = new Vector2(-30, 0);
            imageNums[4].gameObject.transform.localPosition = new Vector2(30, 0);

            thisTransForm.localPosition = new Vector2(32, -140);
            coinImg.localPosition = new Vector2(-63, -140);
        }
        else if(amm < 1000)
        {
            imageNums[0].gameObject.SetActive(false);
            imageNums[1].gameObject.SetActive(false);

            imageNums[2].gameObject.transform.localPosition = new Vector2(-60, 0);
            imageNums[3].gameObject.transform.localPosition = new Vector2(0, 0);
            imageNums[4].gameObject.transform.localPosition = new Vector2(60, 0);

            thisTransForm.localPosition = new Vector2(32, -140);
            coinImg.localPosition = new Vector2(-96, -140);
        }else if(amm < 10000)
        {
            imageNums[0].gameObject.SetActive(false);

            imageNums[1].gameObject.transform.localPosition = new Vector2(-90, 0);
            imageNums[2].gameObject.transform.localPosition = new Vector2(-30, 0);
            imageNums[3].gameObject.transform.localPosition = new Vector2(30, 0);
            imageNums[4].gameObject.transform.localPosition = new Vector2(90, 0);

            thisTransForm.localPosition = new Vector2(32, -140);
            coinImg.localPosition = new Vector2(-123, -140);
        }
        else
        {
            imageNums[0].gameObject.transform.localPosition = new Vector2(-120, 0);
            imageNums[1].gameObject.transform.localPosition = new Vector2(-60, 0);
            imageNums[2].gameObject.transform.localPosition = new Vector2(0, 0);
            imageNums[3].gameObject.transform.localPosition = new Vector2(60, 0);
            imageNums[4].gameObject.transform.localPosition = new Vector2(120, 0);

            thisTransForm.localPosition = new Vector2(32, -140);
            coinImg.localPosition = new Vector2(-150, -140);
        }


        // numSet and minusNum were just reset to 0 and 1, so this pass starts at slot 0 and the
        // ten-thousands place.
        CalcDisplayNumbers(amm);

        return;

    }


}
