/*
 * Runs a pick-three chest bonus round on its own view. The caller opens it with three preset
 * amounts, each chest click reveals the next amount in order, and the round fades out after the
 * third click. PickItem adds the next amount to totalWin, draws it in digit sprites on the clicked
 * chest through SetUpNumArr, SetVars and CalcDisplayNumbers, and starts the coin spray and the win
 * counter. DisplayWin counts the shown total up to totalWin and then calls CheckForEndOfBonus.
 * CloseBonus undoes the camera, effects and music changes and may reset the spin state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusGame : MonoBehaviour {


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
    TextFile textFile;
    FadingSprite blackFade;
    SlotEngineControl.SlotGameEngine slotGameEngine;
    Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;
    /// <summary>
    /// Filled in Awake from the PickGroup children Chest_0 to Chest_4, so the length of 5 must
    /// match the chests in the scene.
    /// </summary>
    Button_Control.Buttons[] chestBtnArr = new Button_Control.Buttons[5];
    bool[] chestChosenArr = new bool[5];
    /// <summary>
    /// These picks and counters are shared by every PickItem and DisplayWin call, and
    /// SetAndOpenBonusGame zeroes them at the start of each round.
    /// </summary>
    int bonusPick_1, bonusPick_2, bonusPick_3, winCount, totalWin, pickCount;
    TextMesh winTxt, win_Title, bonusDesc;
    /// <summary>
    /// coinTotal is the number of coins sprayed per pick. DisplayWin adds addToWinCount to the
    /// shown win every winCountWait seconds.
    /// </summary>
    public int coinTotal, addToWinCount;
    public float winCountWait;
    public GameObject coin;
    int coinCount;
    Animation cam;
    /// <summary>
    /// These hold the state of the digit walk. numSet indexes spriteRendArr, which runs from the
    /// thousands image Num_3 to the units image Num_0, and minusNum scales the thousands thresholds
    /// down to the current place.
    /// </summary>
    int minusNum, numSet;
    SpriteRenderer[] spriteRendArr = new SpriteRenderer[4];
    GameObject music, numImg_0, numImg_1, numImg_2, numImg_3, comma, dustParticles;



    void Awake() {
        // GameObject.Find only finds active objects, so these scene objects must be active when
        // Awake runs.
        textFile = GameObject.Find("Text").GetComponent<TextFile>();
        slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
        blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();
        slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
        bonusDesc = transform.Find("BonusGame_Desc").GetComponent<TextMesh>();
        winTxt = transform.Find("Win_Obj").transform.Find("WinNum_Txt").GetComponent<TextMesh>();
        win_Title = transform.Find("Win_Obj").transform.Find("Win_Title").GetComponent<TextMesh>();
        cam = GameObject.Find("Main Camera").GetComponent<Animation>();
        dustParticles = transform.Find("Particle System").gameObject;
        music = transform.Find("Bonus Music").gameObject;

        win_Title.text = textFile.GetText("Total bonus win");

        for (int i = 0; i < chestBtnArr.Length; i++) {
            chestBtnArr[i] = transform.Find("PickGroup").transform.Find("Chest_" + i).GetComponent<Button_Control.Buttons>();
            chestChosenArr[i] = false;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, and these settings treat 0 as on. So
        // Effects 1 hides the dust, and an unset key leaves it shown.
        if (PlayerPrefs.GetInt("Effects") == 1) {
            dustParticles.SetActive(false);
        }
        else {
            dustParticles.SetActive(true);
        }

    }



    public IEnumerator SetAndOpenBonusGame(int pick_1, int pick_2, int pick_3) {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(1, 1, 1);
        // Moves the camera's parent to x 25, where the bonus view sits. CloseBonus puts it back at
        // x 0.
        cam.transform.parent.transform.position = new Vector3(25, 0, -50);
        yield return new WaitForSeconds(0.1f);

        // The amounts are fixed before any chest is picked, so the nth click gets pick n whichever
        // chest it hits.
        bonusPick_1 = pick_1;
        bonusPick_2 = pick_2;
        bonusPick_3 = pick_3;
        winCount = 0;
        totalWin = 0;
        pickCount = 0;
        for (int i = 0; i < chestBtnArr.Length; i++) {
            chestBtnArr[i].canPress = true;
            chestBtnArr[i].gameObject.GetComponent<Animation>().Play("BonusChestReset");
        }
        bonusDesc.text = textFile.GetText("Pick chests 3");
        winTxt.text = "0";

        // With music on, the bonus track replaces both main tracks, and CloseBonus restarts them.
        if (PlayerPrefs.GetInt("Music") == 0) {
            music.transform.Find("Music_1").GetComponent<AudioSource>().Play();
            slotTypeSetUp.music_1.Stop();
            slotTypeSetUp.music_2.Stop();
        }
    }



    /// <summary>
    /// Each step adds addToWinCount to winCount and clamps the last step to totalWin; for example,
    /// a totalWin of 250 with a step of 100 shows 100, 200, 250. Once the two are equal, it starts
    /// CheckForEndOfBonus and stops after one more text update and wait. Each pick starts its own
    /// copy, and all copies share winCount and totalWin.
    /// </summary>
    IEnumerator DisplayWin(bool canAddWinCount) {
        while (canAddWinCount) {
            if (winCount < totalWin) {
                winCount += addToWinCount;
                if (winCount > totalWin) {
                    winCount = totalWin;
                }
            }
            else {
                StartCoroutine(CheckForEndOfBonus());
                canAddWinCount = false;
            }
            winTxt.text = winCount.ToString();

            yield return new WaitForSeconds(winCountWait);
        }
    }



    public void PickItem(GameObject selectedChest) {
        int amm = 0;
        // Clicks after the third pick do nothing, because pickCount stops at 3.
        if (pickCount < 3) {
            pickCount++;
            // The switch uses the count after the increment, so the first click adds bonusPick_1
            // and sets the prompt to two chests left.
            switch (pickCount) {
                case 1:
                    totalWin += bonusPick_1;
                    amm = bonusPick_1;
                    bonusDesc.text = textFile.GetText("Pick chests 2");
                    break;
                case 2:
                    totalWin += bonusPick_2;
                    amm = bonusPick_2;
                    bonusDesc.text = textFile.GetText("Pick chests 1");
                    break;
                case 3:
                    totalWin += bonusPick_3;
                    amm = bonusPick_3;
                    bonusDesc.text = textFile.GetText("Complete");
                    break;
            }
            if (PlayerPrefs.GetInt("Sound") == 0) {
                slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.chestOpen;
                slotTypeSetUp.soundSource_2.Play();
            }                
            if (PlayerPrefs.GetInt("Vibrate") == 0) {
                Handheld.Vibrate();
            }
            SetUpNumArr(selectedChest, amm);
            cam.Play("Cam_Shake");
            selectedChest.GetComponent<Animation>().Play("BonusChestOpen");
            StartCoroutine(DisplayWin(true));
            StartCoroutine(MakeCoins(selectedChest));
        }
    }



    /// <summary>
    /// Coins spawn 0.05 seconds apart, each 0.5 above the chest. Random.Range on ints excludes the
    /// upper bound, so the sideways force is 0 to 5000 and the upward force is 7000 to 10000.
    /// justToggle flips the sideways sign on each coin, so the spray alternates right and left.
    /// </summary>
    IEnumerator MakeCoins(GameObject home) {
        bool justToggle = false;
        coinCount = 0;
        while (coinCount < coinTotal) {
            coinCount++;
            GameObject newCoin = (GameObject)Instantiate(coin, 
            home.transform.position, coin.transform.rotation);
            newCoin.transform.localPosition = new Vector3(
                newCoin.transform.localPosition.x,
                newCoin.transform.localPosition.y+0.5f,
                newCoin.transform.localPosition.z);
            newCoin.GetComponent<Coin_Obj>().bonusGame = true;
            int randNum = Random.Range(0, 5001);
            int randNum_2 = Random.Range(7000, 10001);
            if (!justToggle) {
                newCoin.GetComponent<Rigidbody>().AddForce(randNum, randNum_2, 0);
                justToggle = true;
            }
            else {
                newCoin.GetComponent<Rigidbody>().AddForce(-randNum, randNum_2, 0);
                justToggle = false;
            }

            yield return new WaitForSeconds(0.05f);
        }
    }



    /// <summary>
    /// Does nothing before the third pick. After that, it waits 4 seconds and then shows the fade
    /// sprite fully opaque at z -35 with its fade mode strings set.
    /// </summary>
    IEnumerator CheckForEndOfBonus() {
        if (pickCount == 3) {
            yield return new WaitForSeconds(4);

            blackFade.gameObject.SetActive(true);
            blackFade.fadeMax = 1;
            blackFade.gameObject.transform.localPosition = new Vector3(0, 0, -35);
            blackFade.fadeType = "FadeInAndOut";
            blackFade.fadeInOutType = "BonusGame";
        }
    }



    public void CloseBonus() {
        transform.localScale = new Vector3(0, 0, 0);
        gameObject.SetActive(false);
        cam.transform.parent.transform.position = new Vector3(0, 0, -50);

        // Rain and mist come back only when Effects is 0, which means effects are on.
        if (PlayerPrefs.GetInt("Effects") == 0) {
            slotTypeSetUp.rain.SetActive(true);
            slotTypeSetUp.mist.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Music") == 0) {
            music.transform.Find("Music_1").GetComponent<AudioSource>().Stop();

            slotTypeSetUp.music_1.Play();
            slotTypeSetUp.music_2.Play();
        }

        // The engine state goes to ResetSpin only when the static win is below the total bet,
        // which is coins per line times pay lines. For example, 5 coins on each of 20 lines is a
        // bet of 100, so a win of 80 resets.
        if (SlotEngineControl.SlotGameEngine.win < slotGameEngine.player.coinsPerLine * slotTypeSetUp.payLinesTot) {
            slotGameEngine.GameState.State = Model.State.ResetSpin;
        }
    }



    /// <summary>
    /// Caches the chosen chest's digit images and comma, hides everything except the units image,
    /// and starts the digit walk at the thousands place.
    /// </summary>
    void SetUpNumArr(GameObject selectedChest, int amm) {
        spriteRendArr[0] = selectedChest.transform.Find("Win_Num_Imgs").transform.Find("Num_3").GetComponent<SpriteRenderer>();
        spriteRendArr[1] = selectedChest.transform.Find("Win_Num_Imgs").transform.Find("Num_2").GetComponent<SpriteRenderer>();
        spriteRendArr[2] = selectedChest.transform.Find("Win_Num_Imgs").transform.Find("Num_1").GetComponent<SpriteRenderer>();
        spriteRendArr[3] = selectedChest.transform.Find("Win_Num_Imgs").transform.Find("Num_0").GetComponent<SpriteRenderer>();
        numImg_0 = spriteRendArr[3].gameObject;
        numImg_1 = spriteRendArr[2].gameObject;
        numImg_2 = spriteRendArr[1].gameObject;
        numImg_3 = spriteRendArr[0].gameObject;
        comma = selectedChest.transform.Find("Win_Num_Imgs").transform.Find("Comma").gameObject;
        numImg_0.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        numImg_1.SetActive(false);
        numImg_2.SetActive(false);
        numImg_3.SetActive(false);
        comma.gameObject.SetActive(false);
        numSet = 0;
        minusNum = 1;

        SetVars(amm);
    }



    /// <summary>
    /// Every digit is set to 0 first, because CalcDisplayNumbers stops once the remainder is 0 and
    /// leaves the lower places as they are. Then the unused places are hidden and the rest are
    /// spaced by size. An amount of 10000 or more matches no branch, so all four digits and the
    /// comma stay shown where they are.
    /// </summary>
    void SetVars(int amm) {
        numImg_0.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_1.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_2.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_3.GetComponent<SpriteRenderer>().sprite = num_0;
        numImg_0.SetActive(true);
        numImg_1.SetActive(true);
        numImg_2.SetActive(true);
        numImg_3.SetActive(true);
        comma.SetActive(true);

        if (amm < 10) {
            numImg_0.transform.localPosition = new Vector3(0, 0, 0);
            numImg_1.SetActive(false);
            numImg_2.SetActive(false);
            numImg_3.SetActive(false);
            comma.SetActive(false);

        }
        else if (amm < 100) {
            comma.SetActive(false);
            numImg_3.SetActive(false);
            numImg_2.SetActive(false);
            numImg_1.transform.localPosition = new Vector3(-0.352f, 0, 0);
            numImg_0.transform.localPosition = new Vector3(0.218f, 0, 0);
        }
        else if (amm < 1000) {
            comma.SetActive(false);
            numImg_3.SetActive(false);
            numImg_2.transform.localPosition = new Vector3(-0.669f, 0, 0);
            numImg_1.transform.localPosition = new Vector3(-0.068f, 0, 0);
            numImg_0.transform.localPosition = new Vector3(0.527f, 0, 0);
        }

        else if(amm<10000) {
            numImg_0.transform.localPosition = new Vector3(0.868f, 0, 0);
            numImg_1.transform.localPosition = new Vector3(0.273f, 0, 0);
            numImg_2.transform.localPosition = new Vector3(-0.328f, 0, 0);
            numImg_3.transform.localPosition = new Vector3(-1.086f, 0, 0);
            comma.transform.localPosition = new Vector3(-0.708f, -0.307f, 0);
        }

        CalcDisplayNumbers(amm);
    }



    /// <summary>
    /// Each call fills one place, and integer division shifts the thresholds to that place. With
    /// minusNum 10 they run from 900 down to 100, with 100 from 90 to 10, and with 1000 from 9 to
    /// 1. The largest threshold not above amm picks the sprite and is subtracted, and any remainder
    /// recurses one place lower.
    /// </summary>
    void CalcDisplayNumbers(int amm) {
        SpriteRenderer tmpSprRend = null;

        // The loop runs at most once and takes the renderer only while numSet is inside the array.
        while (numSet < spriteRendArr.Length) {
            tmpSprRend = spriteRendArr[numSet];
            break;
        }

        // For example, 250 gives 0 in the thousands place. In the hundreds place 250 is at least
        // 200, giving 2 and leaving 50. In the tens place 50 gives 5 and leaves 0, so the units
        // digit keeps the 0 set by SetVars.
        if (amm >= 9000 / minusNum) {
            tmpSprRend.sprite = num_9;
            amm = amm - (9000 / minusNum);
        }
        else if (amm >= 8000 / minusNum) {
            tmpSprRend.sprite = num_8;
            amm = amm - (8000 / minusNum);
        }
        else if (amm >= 7000 / minusNum) {
            tmpSprRend.sprite = num_7;
            amm = amm - (7000 / minusNum);
        }
        else if (amm >= 6000 / minusNum) {
            tmpSprRend.sprite = num_6;
            amm = amm - (6000 / minusNum);
        }
        else if (amm >= 5000 / minusNum) {
            tmpSprRend.sprite = num_5;
            amm = amm - (5000 / minusNum);
        }
        else if (amm >= 4000 / minusNum) {
            tmpSprRend.sprite = num_4;
            amm = amm - (4000 / minusNum);
        }
        else if (amm >= 3000 / minusNum) {
            tmpSprRend.sprite = num_3;
            amm = amm - (3000 / minusNum);
        }
        else if (amm >= 2000 / minusNum) {
            tmpSprRend.sprite = num_2;
            amm = amm - (2000 / minusNum);
        }
        else if (amm >= 1000 / minusNum) {
            tmpSprRend.sprite = num_1;
            amm = amm - (1000 / minusNum);
        }
        else { tmpSprRend.sprite = num_0; }

        if (amm > 0) {
            numSet++;
            minusNum *= 10;

            CalcDisplayNumbers(amm);
        }
    }

}
