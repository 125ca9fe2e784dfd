/*
 * Drives the coin progress bar toward the next gift. Start reads the saved coins and player level
 * from PlayerPrefs, looks up that level's target and shows the fill fraction, or hides the bar
 * from level 5 on. The AddCoins coroutine counts coins up one at a time, levels up and saves the
 * new level whenever the target is reached, stores the leftover coins, and then plays the gift
 * animation and a fade, or sets the game state to ResetGame if no level was gained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrizeBar : MonoBehaviour {

    private Menu_Control mC;
    private Game_Control gC;
    private FadeScript FS;
    private TextFile textFile;
    private SoundManager SM;

    private int maxLevel = 11;
    private bool canGift;
    private float coinsHave;
    private float totCoinsNeeded;
    /// <summary>
    /// Seconds waited per counted coin; AddCoins resets it to 0.034 and halves it on each level up.
    /// </summary>
    private float countSpd = 0.01f;
    
    private Text coinsNeeded;
    private Transform barPivot;
    private GameObject giftImg;
    public Animation giftBuildUp;

    void Start() {
        gC = GameObject.Find("Scripts").transform.Find("Game_Control").GetComponent<Game_Control>();
        mC = GameObject.Find("Scripts").transform.Find("Menu_Control").GetComponent<Menu_Control>();
        FS = GameObject.Find("Canvas").transform.Find("FadeCover").GetComponent<FadeScript>();
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        SM = GameObject.Find("SoundAndMusic").GetComponent<SoundManager>();

        giftBuildUp = GameObject.Find("Canvas").transform.Find("GiftBuildUp").GetComponent<Animation>();

        giftImg = transform.Find("GiftShow").gameObject;
        coinsNeeded = transform.Find("CoinsNeeded_Txt").GetComponent<Text>();
        barPivot = transform.Find("BarPivot");
        coinsHave = PlayerPrefs.GetFloat("PlayerCoinsHave");
    
        SetCoinsTotalNeeded(PlayerPrefs.GetInt("PlayerLevel"));

        // At level 5 or above the whole bar object is switched off.
        if (PlayerPrefs.GetInt("PlayerLevel") < 5) {
            barPivot.transform.localScale = new Vector2(coinsHave/totCoinsNeeded, 1);
            coinsNeeded.text = (totCoinsNeeded - coinsHave) + textFile.GetText("To next gift");
        } else {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary> Sets the number of coins needed to level up </summary>
    private void SetCoinsTotalNeeded(int playerLevel) {
		// Levels not listed leave totCoinsNeeded at its previous value.
		switch (playerLevel) {
            case 0: totCoinsNeeded = 25; 
                break;
            case 1: totCoinsNeeded = 80; 
                break;
            case 2: totCoinsNeeded = 175;
                break;
            case 3: totCoinsNeeded = 300;
                break;
            case 4: totCoinsNeeded = 500;
                break;
            // A target of 0 at level 5 is never divided by in AddCoins, which stops counting once
            // the level reaches 5.
            case 5: totCoinsNeeded = 0;
                coinsNeeded.text = textFile.GetText("Max Gifts Reached");
                break;
            case 6: totCoinsNeeded = 20;
                break;
            case 7: totCoinsNeeded = 20;
                break;
            case 8: totCoinsNeeded = 20;
                break;
            case 9: totCoinsNeeded = 20;
                break;
            case 10: totCoinsNeeded = 20;
                break;
            // Level 11 hides both the bar and the gift image.
            case 11: totCoinsNeeded = 0;
                barPivot.gameObject.SetActive(false);
                coinsNeeded.text = textFile.GetText("Max Gifts Reached");
                giftImg.SetActive(false);
                break;
        }
    }

    /// <summary> Adds coins to the prizebar and increases progression </summary>
    public IEnumerator AddCoins(int amm) {
        // Resetting here means the halving done on level ups in an earlier call does not carry
        // over.
        countSpd = 0.034f;
        // The saved total; on each level up the target is subtracted, so it ends as the leftover
        // coins.
        float newTotalAfterLevelUp = amm + coinsHave;
        gC.winObj.transform.Find("WinShineHold").gameObject.SetActive(false);

        SM.PlaySound("BuildUp");

        float countTo = coinsHave;

        // Count Up to Amount Needed
        for (; countTo <= newTotalAfterLevelUp; countTo++) {
            // Counting stops as soon as the saved level reaches 5, even if coins remain.
            if (PlayerPrefs.GetInt("PlayerLevel") < 5) {
                
                    coinsHave = countTo;

                    coinsNeeded.text = (totCoinsNeeded - coinsHave) + textFile.GetText("To next gift");
                    barPivot.transform.localScale = new Vector2(coinsHave / totCoinsNeeded, 1);

                    // Level Up!
                if (coinsHave >= totCoinsNeeded) {
                    SM.PlaySound("DoubleChime");
                    // Halves the wait, so counting speeds up after each level up.
                    countSpd = countSpd/2;
                    newTotalAfterLevelUp -= totCoinsNeeded;
                    Debug.Log("newTotalAfterLevelUp = " + newTotalAfterLevelUp);
					
                    canGift = true;
                    int currLevel = PlayerPrefs.GetInt("PlayerLevel");
                    currLevel++;
                    PlayerPrefs.SetInt("PlayerLevel", currLevel);
                    SetCoinsTotalNeeded(currLevel);
					
                    // Worked example: 20 coins at level 0 (target 25) plus 10 gives a total of 30.
                    // Counting 20 to 25 levels up, the total drops to 5, and the loop's increment
                    // moves the counter from 0 to 1, so it counts 1 to 5 against the level-1
                    // target of 80.
                    countTo = 0;
                    coinsHave = 0;
                    coinsNeeded.text = (totCoinsNeeded - coinsHave) + textFile.GetText("To next gift");
                    barPivot.transform.localScale = new Vector2(coinsHave / totCoinsNeeded, 1);
                    mC.totPrizesCount += 1;

                    // Count as stat
                    StatTracker.instance.AddIntStat("PrizeCount", 1);
                }
            } else {
                break;
            }
                yield return new WaitForSeconds(countSpd);
        }
        SM.StopSound("BuildUp");

        if (PlayerPrefs.GetInt("PlayerLevel") < 5) {
            yield return new WaitForSeconds(0.5f);
        }
        // Saves the leftover (5 in the example), even when the loop stopped early at level 5.
        PlayerPrefs.SetFloat("PlayerCoinsHave", newTotalAfterLevelUp);

        // Player reaches gift
        if (canGift) {
            // canGift is only set by a level up during this call.
            Debug.Log("Can Gift");

            SM.SetTransitionToSilence();
            giftBuildUp.gameObject.SetActive(true);
            giftBuildUp.Play("GiftBuildUp");
            // Waits the length of the animation clip before starting the fade.
            yield return new WaitForSeconds(giftBuildUp["GiftBuildUp"].length);
            StartCoroutine(FS.FadeInAndOutScript(false, 3));
        } else {
            gC.GameState.State = State.ResetGame;
        }
        // Cleared so the next call starts without a pending gift.
        canGift = false;
    }

    public void TurnMeOff() {
        this.gameObject.SetActive(false);
    }

}
