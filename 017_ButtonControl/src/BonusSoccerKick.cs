/*
 * Runs a three-shot penalty-kick bonus round. The caller resets the round with SetUpBonusGame,
 * then calls SetUpShot with a corner name for each shot the player picks. Whether a shot scores is
 * fixed beforehand by shotsArr, indexed by the running shot count, and the MakeShot coroutine only
 * sequences sounds, mirrored animations and UI around that outcome. A scoring shot counts its
 * prize up on screen through AddUpWin before handing on to ResetShotOrEndGame, while a miss goes
 * there directly; that method either re-arms the corner buttons or, once no shots remain, shows
 * the total. SetVars and CalcDisplayNumbers together draw an integer as up to five digit sprites
 * with a comma.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusSoccerKick : MonoBehaviour {

    /// <summary>
    /// Prize for each shot, in the order the shots are taken. An entry above zero makes that shot
    /// score and is the amount counted up. Its length matches the three shots SetUpBonusGame
    /// grants, and the final total adds all three entries.
    /// </summary>
    public int[] shotsArr = new int[3];
    public Sprite num_0;
    public Sprite num_1;
    public Sprite num_2;
    public Sprite num_3;
    public Sprite num_4;
    public Sprite num_5;
    public Sprite num_6;
    public Sprite num_7;
    public Sprite num_8;
    public Sprite num_9;

    /// <summary>
    /// Scene-wide objects located by name in Start; slotSetUp supplies the audio sources and clips
    /// played during a shot.
    /// </summary>
    private Win_Obj winObj;
    private Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
    private SlotEngineControl.SlotGameEngine slotEngine;
    private TextFile textFile;
    private GameObject bonusBackBtn;

    private GameObject bonusWinHolder;
    private GameObject winNums;
    private GameObject starBtnHold;

    private Animation goalieAnim;
    private Animation shotAnim;
    /// <summary>
    /// Outcome of the latest shot, read again later by ResetShotOrEndGame to choose the prompt
    /// sprite.
    /// </summary>
    bool shotSuccess;

    /// <summary>
    /// Value currently shown during the count-up in AddUpWin.
    /// </summary>
    private int countBonus=0;
    private int bonusWin=0;
    private int shotsLeftInt;
    private int shotsTaken;
    /// <summary>
    /// numSet and minusNum carry state between recursive CalcDisplayNumbers calls: the renderer
    /// index being filled and the divisor for its place value. SetVars resets both before each
    /// render.
    /// </summary>
    private int numSet=0;
    private int minusNum=1;

    private SpriteRenderer pickAShotOrLooseTxt;
    private SpriteRenderer upLSpriteTxt;
    private SpriteRenderer upRSpriteTxt;
    private SpriteRenderer lowLSpriteTxt;
    private SpriteRenderer lowRSpriteTxt;
    private TextMesh shotsLeftTitle;
    private TextMesh shotsLeftnum_Txt;

    /// <summary>
    /// Digit renderers ordered from the ten-thousands place (BNum4) at index 0 down to units
    /// (BNum0) at index 4, matching the place values CalcDisplayNumbers walks through.
    /// </summary>
    private SpriteRenderer[] spriteRendArr=new SpriteRenderer[5];

    /// <summary>
    /// Finds shared scene objects by name and caches child parts. Localized sprites and labels come
    /// from the TextFile component, so it is looked up before the assignments that use it.
    /// </summary>
    private void Start()
    {
        slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
        slotEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
        textFile = GameObject.Find("Text").GetComponent<TextFile>();
        winObj = GameObject.Find("Win_Obj").GetComponent<Win_Obj>();

        starBtnHold = transform.Find("StarBtnHold").gameObject;

        bonusWinHolder = transform.Find("BonusWinHolder").gameObject;
        winNums = bonusWinHolder.transform.Find("WinNums").gameObject;

        bonusBackBtn = transform.Find("BonusBack_Btn").gameObject;

        goalieAnim = transform.Find("GoalieAnimation").GetComponent<Animation>();
        shotAnim = transform.Find("ShotAnimation").GetComponent<Animation>();

        pickAShotOrLooseTxt = transform.Find("PickAShotOrLooseTxt").GetComponent<SpriteRenderer>();
        upLSpriteTxt = starBtnHold.transform.Find("StarBtn_UpLeft").transform.Find("UpperL").GetComponent<SpriteRenderer>();
        upRSpriteTxt = starBtnHold.transform.Find("StarBtn_UpRight").transform.Find("UpperR").GetComponent<SpriteRenderer>();
        lowLSpriteTxt = starBtnHold.transform.Find("StarBtn_LowerLeft").transform.Find("LowerL").GetComponent<SpriteRenderer>();
        lowRSpriteTxt = starBtnHold.transform.Find("StarBtn_LowerRight").transform.Find("LowerR").GetComponent<SpriteRenderer>();

        shotsLeftTitle = transform.Find("ShotsLeft").transform.Find("ShotsLeftTitleTxt").GetComponent<TextMesh>();
        shotsLeftnum_Txt = transform.Find("ShotsLeft").transform.Find("ShotsTxt").GetComponent<TextMesh>();

        bonusWinHolder.transform.Find("BWinTxt").GetComponent<SpriteRenderer>().sprite = textFile.GetSprite("Win");
        pickAShotOrLooseTxt.sprite = textFile.GetSprite("PickAShot");
        upLSpriteTxt.sprite = textFile.GetSprite("UpLeft");
        upRSpriteTxt.sprite = textFile.GetSprite("UpRight");
        lowLSpriteTxt.sprite = textFile.GetSprite("LowLeft");
        lowRSpriteTxt.sprite = textFile.GetSprite("LowRight");
        shotsLeftTitle.text = textFile.GetText("Shots Left");
        bonusBackBtn.transform.Find("Btn_Txt").GetComponent<TextMesh>().text = textFile.GetText("Back");

        spriteRendArr[0] = winNums.transform.Find("BNum4").GetComponent<SpriteRenderer>();
        spriteRendArr[1] = winNums.transform.Find("BNum3").GetComponent<SpriteRenderer>();
        spriteRendArr[2] = winNums.transform.Find("BNum2").GetComponent<SpriteRenderer>();
        spriteRendArr[3] = winNums.transform.Find("BNum1").GetComponent<SpriteRenderer>();
        spriteRendArr[4] = winNums.transform.Find("BNum0").GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Prepares a fresh round: three shots, zeroed counters, buttons and prompt visible, and the
    /// ball, shadows and goalie set to the same starting transforms ResetShotOrEndGame restores
    /// between shots. It must run before the first SetUpShot, since MakeShot reads shotsTaken and
    /// shotsLeftInt.
    /// </summary>
    public void SetUpBonusGame()
    {
        shotsLeftnum_Txt.transform.parent.gameObject.SetActive(true);
        shotsLeftInt = 3;
        shotsTaken = 0;
        bonusWin = 0;
        countBonus = 0;
        shotsLeftnum_Txt.text = shotsLeftInt.ToString();
        starBtnHold.SetActive(true);
        pickAShotOrLooseTxt.gameObject.SetActive(true);
        pickAShotOrLooseTxt.sprite = textFile.GetSprite("PickAShot");

        shotAnim.transform.Find("KickBall").transform.eulerAngles = new Vector3(0, 0, 0);
        shotAnim.transform.Find("KickBall").transform.localPosition = new Vector3(0, -3.33f, -1.6f);
        shotAnim.transform.Find("KickBall").transform.localScale = new Vector3(0.5422905f, 0.5422905f, 0.5422905f);
        shotAnim.transform.Find("BallShadow").transform.localPosition = new Vector3(0, -3.89f, -1.45f);
        shotAnim.transform.Find("BallShadow").transform.localScale = new Vector3(0.7016171f, 0.6068047f, 1f);
        goalieAnim.transform.Find("GoalieStanding").transform.localPosition = new Vector3(0, -1.5f, -0.35f);
        goalieAnim.transform.Find("GoalieShadow").transform.localPosition = new Vector3(0, -2.178f, -0.25f);
        goalieAnim.transform.Find("GoalieShadow").transform.localScale = new Vector3(0.3909512f, 0.219778f, 1f);

        bonusWinHolder.transform.Find("BWinTxt").transform.localPosition = new Vector3(0, 0.467f, 0);
        bonusWinHolder.transform.Find("BWinTxt").transform.localScale = new Vector3(0.9449573f, 0.741143f, 1f);

        bonusWinHolder.transform.Find("WinNums").transform.localPosition = new Vector3(0, -0.32f, 0);
        bonusWinHolder.transform.Find("WinNums").transform.localScale = new Vector3(1f, 1f, 1f);

        bonusWinHolder.SetActive(false);
    }

    /// <summary>
    /// Entry point for a corner button. shotType must be UpperLeft, UpperRight, LowerLeft or
    /// LowerRight; any other value plays no shot animation, though the goalie animation and the
    /// outcome still go ahead.
    /// </summary>
    public void SetUpShot(string shotType)
    {
        StartCoroutine(MakeShot(shotType));
    }

    IEnumerator MakeShot(string shotType)
    {
        int modRanShotSuccess = 2;

        shotsLeftInt--;
        // Random.Range with int arguments excludes the upper bound, so this is 0 or 1. It only
        // decides the goalie's facing on a scoring shot, never the outcome.
        modRanShotSuccess = Random.Range(0, 2);

        // The shot count, buttons and prompt stay hidden for the whole animation and return only
        // in ResetShotOrEndGame.
        shotsLeftnum_Txt.transform.parent.gameObject.SetActive(false);
        starBtnHold.SetActive(false);
        pickAShotOrLooseTxt.gameObject.SetActive(false);

        // Both roots start unmirrored for each shot, so only the chosen corner's flips below
        // apply.
        goalieAnim.transform.localScale = new Vector3(1, 1, 1);
        shotAnim.transform.localScale = new Vector3(1, 1, 1);

        // The outcome is taken from shotsArr at the current shot index, not from chance.
        if (shotsArr[shotsTaken] > 0)
        {   
            shotSuccess = true;
        }
        else
        {
            shotSuccess = false;
        }

        yield return new WaitForSeconds(0.5f);
        // A Sound preference of 0 enables effects, here and at each later sound.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            slotSetUp.soundSource_2.clip = slotSetUp.ballKick;
            slotSetUp.soundSource_2.Play();
        }
        yield return new WaitForSeconds(0.1f);

        // Right-hand shots reuse the left-hand clips by mirroring both animation roots with an x
        // scale of -1. On a miss the goalie is mirrored the same way as the shot. On a goal it is
        // flipped the other way when the random value is 1, so its facing differs from the shot
        // half the time.
        switch (shotType)
        {
            case "UpperLeft":
                if (shotSuccess)
                {
                    shotAnim.Play("Upper_Win");
                    if (modRanShotSuccess == 1)
                    { 
                        goalieAnim.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else
                {
                    shotAnim.Play("Upper_Loose");
                }

                break;
            case "UpperRight":
                goalieAnim.transform.localScale = new Vector3(-1, 1, 1);
                shotAnim.transform.localScale = new Vector3(-1, 1, 1);
                if (shotSuccess)
                {
                    shotAnim.Play("Upper_Win");
                    if (modRanShotSuccess == 1)
                    {
                        goalieAnim.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else
                {
                    shotAnim.Play("Upper_Loose");
                }
                break;
            case "LowerLeft":
                if (shotSuccess)
                {
                    shotAnim.Play("Lower_Win");
                    if (modRanShotSuccess == 1)
                    {
                        goalieAnim.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else
                {
                    shotAnim.Play("Lower_Loose");
                }
                break;
            case "LowerRight":
                goalieAnim.transform.localScale = new Vector3(-1, 1, 1);
                shotAnim.transform.localScale = new Vector3(-1, 1, 1);

                if (shotSuccess)
                {
                    shotAnim.Play("Lower_Win");
                    if (modRanShotSuccess == 1)
                    {
                        goalieAnim.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else
                {
                    shotAnim.Play("Lower_Loose");
                }
                break;
        }

        goalieAnim.Play("GoalieBlock");

        yield return new WaitForSeconds(0.6f);
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            if (shotSuccess)
            {
                slotSetUp.soundSource_3.clip = slotSetUp.crowdApplause;
                slotSetUp.soundSource_3.Play();
            }
            else
            {
                slotSetUp.soundSource_4.clip = slotSetUp.crowdAhh;
                slotSetUp.soundSource_4.Play();
            }
        }

        // Waits out the full GoalieBlock clip, then a further half second, before revealing the
        // result.
        yield return new WaitForSeconds(goalieAnim["GoalieBlock"].length);

        yield return new WaitForSeconds(0.5f);
        if (shotSuccess)
        {
            bonusWinHolder.SetActive(true);
            // AddUpWin runs on its own and calls ResetShotOrEndGame when it finishes. This
            // coroutine therefore continues at once and increments shotsTaken before that happens.
            bonusWin = shotsArr[shotsTaken];
            StartCoroutine(AddUpWin(bonusWin));
        }
        else
        {
            ResetShotOrEndGame();
        }
        // Advances the index into shotsArr for the next SetUpShot. After the third shot it is 3
        // and shotsLeftInt is 0, so ResetShotOrEndGame ends the round instead of allowing another
        // shot.
        shotsTaken++;
    }


    /// <summary>
    /// Called after every shot, either directly on a miss or after the count-up on a goal. While
    /// shots remain it restores the shot UI, choosing the PickAShot prompt after a goal and
    /// TryAgain after a miss. It also puts the ball and goalie back at their starting transforms.
    /// </summary>
    private void ResetShotOrEndGame()
    {
        if (shotsLeftInt > 0)
        {
            shotsLeftnum_Txt.transform.parent.gameObject.SetActive(true);
            shotsLeftnum_Txt.text = shotsLeftInt.ToString();
            bonusWinHolder.SetActive(false);
            pickAShotOrLooseTxt.gameObject.SetActive(true);
            if (shotSuccess)
            {
                pickAShotOrLooseTxt.sprite = textFile.GetSprite("PickAShot");
            }
            else
            {
                pickAShotOrLooseTxt.sprite = textFile.GetSprite("TryAgain");
            }

            shotAnim.transform.Find("KickBall").transform.eulerAngles=new Vector3(0,0,0);
            shotAnim.transform.Find("KickBall").transform.localPosition = new Vector3(0,-3.33f,-1.6f);
            shotAnim.transform.Find("KickBall").transform.localScale = new Vector3(0.5422905f, 0.5422905f, 0.5422905f);
            shotAnim.transform.Find("BallShadow").transform.localPosition = new Vector3(0, -3.89f, -1.45f);
            shotAnim.transform.Find("BallShadow").transform.localScale = new Vector3(0.7016171f, 0.6068047f, 1f);
            goalieAnim.transform.Find("GoalieStanding").transform.localPosition = new Vector3(0, -1.5f, -0.35f);
            goalieAnim.transform.Find("GoalieShadow").transform.localPosition = new Vector3(0, -2.178f, -0.25f);
            goalieAnim.transform.Find("GoalieShadow").transform.localScale = new Vector3(0.3909512f, 0.219778f, 1f);
            starBtnHold.SetActive(true);
        }
        else
        {
            
            // Out of shots: plays the end sound and shows the sum of all three shotsArr entries,
            // whether or not each shot scored. It then plays the win animation and reveals the
            // back button.
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                slotSetUp.soundSource_5.clip = slotSetUp.bonusGameEnd;
                slotSetUp.soundSource_5.Play();
            }
            bonusWinHolder.SetActive(true);
            SetVars(shotsArr[0] + shotsArr[1] + shotsArr[2]);
            bonusWinHolder.GetComponent<Animation>().Play("BonusWinAnim");
            bonusBackBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the displayed win up from 0 in steps of 10 every 0.02 seconds, then shows the exact
    /// amount, so totals that are not multiples of 10 still end correctly. For 25 the display reads
    /// 0, 10, 20, then 25. After a one-second hold it hands off to ResetShotOrEndGame.
    /// </summary>
    IEnumerator AddUpWin(int amm)
    {
        countBonus = 0;
        while (countBonus <= amm)
        {
            SetVars(countBonus);
            countBonus = countBonus + 10;
            yield return new WaitForSeconds(0.02f);
        }
        SetVars(amm);

        yield return new WaitForSeconds(1.0f);
        ResetShotOrEndGame();
    }

    /// <summary>
    /// Every digit starts as an active zero. Each magnitude branch then hides unused leading digits
    /// and spaces the rest, with the comma shown only from 1000 up. The zero prefill matters
    /// because CalcDisplayNumbers stops once the remainder reaches zero and leaves the lower digits
    /// untouched.
    /// </summary>
    private void SetVars(int amm)
    {
        // Resets the recursion state, so the render starts again at the ten-thousands renderer
        // with divisor 1.
        numSet = 0;
        minusNum = 1;
        GameObject num0 = winNums.transform.Find("BNum0").gameObject;
        GameObject num1 = winNums.transform.Find("BNum1").gameObject;
        GameObject num2 = winNums.transform.Find("BNum2").gameObject;
        GameObject num3 = winNums.transform.Find("BNum3").gameObject;
        GameObject num4 = winNums.transform.Find("BNum4").gameObject;
        GameObject comma = winNums.transform.Find("BComma").gameObject;

        num0.GetComponent<SpriteRenderer>().sprite = num_0;
        num1.GetComponent<SpriteRenderer>().sprite = num_0;
        num2.GetComponent<SpriteRenderer>().sprite = num_0;
        num3.GetComponent<SpriteRenderer>().sprite = num_0;
        num4.GetComponent<SpriteRenderer>().sprite = num_0;

        num0.gameObject.SetActive(true);
        num1.gameObject.SetActive(true);
        num2.gameObject.SetActive(true);
        num3.gameObject.SetActive(true);
        num4.gameObject.SetActive(true);
        comma.gameObject.SetActive(true);

        // For example, 750 falls in the below-1000 branch: BNum2, BNum1 and BNum0 sit at -0.6, 0
        // and 0.6, and the comma and two upper digits are hidden.
        if (amm < 10)
        {
            num0.gameObject.transform.localPosition = new Vector3(0.0f, 0f, 0);
            num1.gameObject.SetActive(false);
            num2.gameObject.SetActive(false);
            num3.gameObject.SetActive(false);
            num4.gameObject.SetActive(false);
            comma.gameObject.SetActive(false);

        }
        else if (amm < 100)
        {
            comma.gameObject.SetActive(false);
            num4.gameObject.SetActive(false);
            num3.gameObject.SetActive(false);
            num2.gameObject.SetActive(false);
            num1.gameObject.transform.localPosition = new Vector3(-0.3f, 0f, 0);
            num0.gameObject.transform.localPosition = new Vector3(0.3f, 0f, 0);
        }
        else if (amm < 1000)
        {
            comma.gameObject.SetActive(false);
            num4.gameObject.SetActive(false);
            num3.gameObject.SetActive(false);
            num2.gameObject.transform.localPosition = new Vector3(-0.6f, 0f, 0);
            num1.gameObject.transform.localPosition = new Vector3(0f, 0f, 0);
            num0.gameObject.transform.localPosition = new Vector3(0.6f, 0f, 0);

        }
        else if (amm < 10000)
        {
            num0.gameObject.transform.localPosition = new Vector3(0.958f, 0f, 0); ;
            num1.gameObject.transform.localPosition = new Vector3(0.363f, 0f, 0);
            num2.gameObject.transform.localPosition = new Vector3(-0.237f, 0f, 0);
            num3.gameObject.transform.localPosition = new Vector3(-0.970f, 0f, 0);
            comma.gameObject.transform.localPosition = new Vector3(-0.613f, -0.31f, 0);
            num4.gameObject.SetActive(false);
        }
        else if (amm < 100000)
        {

            num0.gameObject.transform.localPosition = new Vector3(1.246f, 0f, 0); ;
            num1.gameObject.transform.localPosition = new Vector3(0.651f, 0f, 0);
            num2.gameObject.transform.localPosition = new Vector3(0.051f, 0f, 0);
            num3.gameObject.transform.localPosition = new Vector3(-0.682f, 0f, 0);
            num4.gameObject.transform.localPosition = new Vector3(-1.257f, 0f, 0);
            comma.gameObject.transform.localPosition = new Vector3(-0.325f, -0.31f, 0);
        }
        CalcDisplayNumbers(amm);
    }

    /// <summary>
    /// Fills one digit per call, starting at spriteRendArr[numSet]. The thresholds from 90000 down
    /// to 10000, divided by minusNum, give that place's multiples; the largest fitting digit is
    /// chosen and subtracted, and the call recurses into the next lower place while a remainder is
    /// left. Tracing 1250: place 10000 gets 0, place 1000 gets 1 leaving 250, place 100 gets 2
    /// leaving 50, and place 10 gets 5 leaving 0. Recursion then stops, and BNum0 keeps the zero
    /// SetVars put there.
    /// </summary>
    private void CalcDisplayNumbers(int amm)
    {
        SpriteRenderer spriRend = null;
        // The loop body runs at most once; it fetches the renderer for the current index when that
        // index is in range.
        while (numSet < spriteRendArr.Length)
        {
            spriRend = spriteRendArr[numSet];
            break;
        }

        if (amm >= 90000 / minusNum)
        {
            spriRend.sprite = num_9;
            amm = amm - (90000 / minusNum);
        }
        else if (amm >= 80000 / minusNum)
        {
            spriRend.sprite = num_8;
            amm = amm - (80000 / minusNum);
        }                        
        else if (amm >= 70000 / minusNum)
        {
            spriRend.sprite = num_7;
            amm = amm - (70000 / minusNum);
        }
        else if (amm >= 60000 / minusNum)
        {
            spriRend.sprite = num_6;
            amm = amm - (60000 / minusNum);
        }
        else if (amm >= 50000 / minusNum)
        {
            spriRend.sprite = num_5;
            amm = amm - (50000 / minusNum);
        }
        else if (amm >= 40000 / minusNum)
        {
            spriRend.sprite = num_4;
            amm = amm - (40000 / minusNum);
        }
        else if (amm >= 30000 / minusNum)
        {
            spriRend.sprite = num_3;
            amm = amm - (30000 / minusNum);
        }
        else if (amm >= 20000 / minusNum)
        {
            spriRend.sprite = num_2;
            amm = amm - (20000 / minusNum);
        }
        else if (amm >= 10000 / minusNum)
        {
            spriRend.sprite = num_1;
            amm = amm - (10000 / minusNum);
        }
        else
        {
            spriRend.sprite = num_0;
        }

        // Recursion ends when nothing is left or the units renderer has been filled, so there are
        // at most five calls per render.
        if (amm > 0 && numSet < spriteRendArr.Length - 1)
        {
            numSet++;
            minusNum = minusNum * 10;
            CalcDisplayNumbers(amm);
        }
       
    }
}
