/*
 * Handles presses on the slot game's on-screen buttons, with one component per button choosing its
 * behaviour from the GameObject's name in a switch. OnMouseDown runs BtnAction for the press, and
 * OnMouseUp finishes it: ordinary buttons fade their highlight, while the spin button actually
 * starts the reels. The component reads and writes state shared through GameEngine (spin and
 * auto-spin flags, bet amounts, the camera lock) and through PlayerPrefs. Its coroutines animate
 * the btnHit overlay by stepping the alpha field. Paired buttons point at each other through
 * otherBtn, so when one reaches its limit it greys itself, and moving the value away from that
 * limit re-enables the partner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Buttons : MonoBehaviour {

    /// <summary>
    /// Current opacity of the btnHit overlay. The fade coroutines and the press handlers all step
    /// this value and copy it into btnHit.color, so it is shared state between them.
    /// </summary>
    float alpha = 1.0f;
    /// <summary>
    /// Must be set on any button whose case uses payTable (menu scroll, credits, and Info through
    /// CamAnim), because Start only looks up the Paytable when this is true.
    /// </summary>
    public bool forPayTable;
    /// <summary>
    /// True between press and release. FadeOut stops as soon as it sees a new press.
    /// </summary>
    bool btnDown;
    public bool btnCheck;

    public Sprite btnHitSprite;
    public Sprite btnGreySprite;

    public TextMesh textEle;
    public SpriteRenderer btnHit;

    /// <summary>
    /// Selects which PlayerPrefs toggle Start reflects: 1 is Sound, 2 is Music, 3 is Vibrate. Any
    /// other value leaves the colour untouched.
    /// </summary>
    public int settBtns;
    /// <summary>
    /// Partner at the opposite end of a range (up versus down, left versus right). SetOtherBtnReset
    /// re-enables it when this button moves the value off its limit.
    /// </summary>
    public Buttons otherBtn;
    /// <summary>
    /// Set by a spin-button press that is allowed to spin. OnMouseUp requires it before starting
    /// the reels.
    /// </summary>
    public bool canSpin;
    /// <summary>
    /// Marks either limit: up buttons set it at the maximum and down buttons at 1. While it is
    /// true, the highlight does not fade on release.
    /// </summary>
    public bool isAtMax;
    /// <summary>
    /// Latches once a spin or auto-spin has started, so further spin presses are ignored until
    /// Reset clears it.
    /// </summary>
    public bool actionMade;

    public Animation autoSpinEffect;
    /// <summary>
    /// Alternates between 0 and 1 on each AutoSpinAnim pulse.
    /// </summary>
    int effectCount;

    public Animation camAnim;
    public GameObject menu;
    /// <summary>
    /// Counts wizard taps; the Wizard case uses it to pick between the Win and Sad reactions.
    /// </summary>
    int wizardTap;
    public GameObject signalIndi;
    public Transform scrollBar;
    public AutoSpinBar autoSpinBar;


    /// <summary>
    /// When true, the button is disabled and greyed (set by ActivateInactive). For DontShowBtn it
    /// instead holds the checkbox state.
    /// </summary>
    bool activeInactive;
    StartUp startUp;
    NoticeMenu noticeMenu;

    GameEngine gameEngine;
    Paytable payTable;

	// Use this for initialization
	void Start () {
        // Lookups are by GameObject name, so the scene must contain objects named exactly
        // GameEngine, NoticeMenu and StartUp, each carrying its component.
        gameEngine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
        noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();

        if (forPayTable)
            payTable = GameObject.Find("Paytable").GetComponent<Paytable>();

        startUp = GameObject.Find("StartUp").GetComponent<StartUp>();

        if (settBtns == 1)
        {
            // A stored value of 1 is shown as a grey 0.5 tint. The matching BtnAction case flips
            // the pref and the tint together, so the button starts in the last saved state.
            if (PlayerPrefs.GetInt("Sound") == 1)
                btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else if (settBtns == 2)
        {
            if (PlayerPrefs.GetInt("Music") == 1)
                btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else if (settBtns == 3)
        {
            if(PlayerPrefs.GetInt("Vibrate") == 1)
                btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        

	}

    void OnMouseDown()
    {
        // Presses are ignored while an ad is on screen. The same check guards BtnAction and
        // OnMouseUp.
        if (!AdController.Showing)
        {
            btnDown = true;
            BtnAction();
        }


    }

    /// <summary>
    /// Re-enables the partner button if it was sitting at its limit, giving it the normal sprite
    /// and a fully transparent overlay. For example, with the coin value at its maximum the up
    /// button is grey; pressing down calls this, and the up button becomes pressable again.
    /// </summary>
    public void SetOtherBtnReset()
    {
        if (otherBtn.isAtMax)
        {
            otherBtn.btnHit.sprite = otherBtn.btnHitSprite;
            otherBtn.alpha = 0;
            otherBtn.btnHit.color = new Color(1, 1, 1, otherBtn.alpha);
            otherBtn.isAtMax = false;
        }
    }

    /// <summary>
    /// Greys the spin button at full opacity and clears canSpin, so OnMouseUp will not start
    /// another spin.
    /// </summary>
    void SetBtnCantPress()
    {
        btnHit.sprite = btnGreySprite;
        alpha = 1;
        btnHit.color = new Color(1, 1, 1, alpha);

        canSpin = false;
    }

    /// <summary>
    /// Starts auto-spinning by latching actionMade, hiding the auto-spin bar and setting
    /// isAutoSpinning. It then either starts the reels, or sets wantsToSpinAgain when GameEngine is
    /// looping or the reels are already spinning, and begins the AutoSpinAnim pulse. With the reels
    /// idle and an ad showing, it does neither.
    /// </summary>
    public void StartAutoSpin()
    {
            actionMade = true;

            // Only the first auto-spin is counted, because the FirstAutoSpin pref stays 1
            // afterwards.
            if (PlayerPrefs.GetInt("FirstAutoSpin") == 0)
            {
                StatTracker.instance.AddIntStat(startUp.statsID + "_AutoSpin", 1);
                PlayerPrefs.SetInt("FirstAutoSpin", 1);
            }

            startUp.PlaySound(2, "BtnHit", 1);
            Debug.Log("AutoSpin");
            autoSpinBar.gameObject.SetActive(false);
            gameEngine.isAutoSpinning = true;

            autoSpinEffect.Play();

            btnHit.sprite = btnHitSprite;

            // With the reels idle, StartReels runs unless GameEngine is still looping, in which
            // case the request is queued. With the reels spinning, the next spin is queued and the
            // pulse starts at once.
            if (!gameEngine.isSpinning)
            {
                Debug.Log("SpinNow!");
            if (!AdController.Showing)
            {
                if (!gameEngine.islooping)
                {
                    StartCoroutine(gameEngine.StartReels());
                }
                else
                {
                    gameEngine.wantsToSpinAgain = true;
                }

                StartCoroutine(AutoSpinAnim());
            }
        }
            else
            {
                StartCoroutine(AutoSpinAnim());

                gameEngine.wantsToSpinAgain = true;
            }
    }

    /// <summary>
    /// Pulses the overlay while auto-spinning. Alpha falls by 0.02 per step with
    /// GameEngine.Get(0.01f) between steps, so from 1 it takes about 50 steps to reach 0. It then
    /// pauses, rises back the same way, pauses again, replays the effect and starts a fresh copy of
    /// itself. Clearing gameEngine.isAutoSpinning ends both loops and stops the chain.
    /// </summary>
    IEnumerator AutoSpinAnim()
    {
        while (alpha > 0f && gameEngine.isAutoSpinning)
        {
            
                btnHit.color = new Color(1, 1, 1, alpha);
                alpha -= 0.02f;
            
            yield return GameEngine.Get(0.01f);
        }

        yield return GameEngine.Get(0.1f);

        while (alpha < 1f && gameEngine.isAutoSpinning)
        {
            
                btnHit.color = new Color(1, 1, 1, alpha);
                alpha += 0.02f;
            
            yield return GameEngine.Get(0.01f);
        }
        

        yield return GameEngine.Get(0.1f);

        // Each pass starts the next coroutine and then ends, so only one pulse chain runs at a
        // time.
        if (gameEngine.isAutoSpinning)
        {
            if (effectCount == 1)
            {
                effectCount = 0;
            }
            else
            {
                effectCount++;
            }

            autoSpinEffect.Play();
            StartCoroutine(AutoSpinAnim());
        }
    }

	/// <summary>
	/// Handles the press for the button named by this GameObject. Nothing runs while an ad shows or
	/// while CamAnim holds gameEngine.waitingForCam, so other buttons cannot interrupt a camera
	/// move.
	/// </summary>
	void BtnAction () {

        if (!AdController.Showing)
        {
            if (!gameEngine.waitingForCam)
            {
                switch (name)
                {
                    case "SpinBtn":
                        // An idle press lights the button, sets canSpin and shows the auto-spin
                        // bar; the real spin starts on release in OnMouseUp. This is blocked while
                        // ice-wild spins remain or after actionMade has latched.
                        if (!gameEngine.isAutoSpinning && !gameEngine.isSpinning && gameEngine.iceWildTotSpin == 0 && actionMade == false)
                        {
                            alpha = 1;
                            btnHit.color = new Color(1, 1, 1, alpha);
                            btnHit.sprite = btnHitSprite;
                            canSpin = true;
                            // SetNewScroll restarts the bar, and OnMouseUp stops it on release.
                            autoSpinBar.gameObject.SetActive(true);
                            autoSpinBar.SetNewScroll();
                        }
                        else if (gameEngine.isAutoSpinning)
                        {

                            // A press during auto-spin cancels it; the pulse coroutine sees
                            // isAutoSpinning turn false and stops.
                            canSpin = false;
                            gameEngine.isAutoSpinning = false;
                            // If the reels are still turning, the button is greyed at full opacity
                            // until Reset. Otherwise it goes clear, or grey when ice-wild spins
                            // are still pending.
                            if (gameEngine.isSpinning)
                            {
                                autoSpinEffect.Play();
                                btnHit.sprite = btnGreySprite;
                                alpha = 0f;
                                btnHit.color = new Color(1, 1, 1, 1f);
                            }
                            else
                            {
                                autoSpinEffect.Play();
                                if (gameEngine.iceWildTotSpin == 0)
                                {
                                    alpha = 0f;
                                    btnHit.color = new Color(1, 1, 1, alpha);
                                }
                                else
                                {
                                    alpha = 0f;
                                    btnHit.sprite = btnGreySprite;
                                    btnHit.color = new Color(1, 1, 1, 1);
                                }
                            }
                        }
                        break;
                    case "CoinValueUp_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        // At the limit nothing increments and no sound plays, but the button is
                        // still greyed. For example, with a maximum of 10 and a value of 10, the
                        // value stays 10 and isAtMax is set.
                        if (gameEngine.coinValueAmm < gameEngine.maxCoinValueAmm)
                        {
                            gameEngine.coinValueAmm++;
                            scrollBar.localScale = new Vector2(gameEngine.coinValueAmm / gameEngine.maxCoinValueAmm, 1f);
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.coinValueAmm == gameEngine.maxCoinValueAmm)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        // The coin value text is shown with two decimals; SetBetText then
                        // refreshes the bet display from the new amounts.
                        textEle.text = gameEngine.GetCoinValue().ToString("F2");
                        gameEngine.SetBetText();
                        break;
                    case "CoinValueDown_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        // The lower bound is 1, and reaching it sets isAtMax on the down button as
                        // its own limit flag.
                        if (gameEngine.coinValueAmm > 1)
                        {
                            gameEngine.coinValueAmm--;
                            scrollBar.localScale = new Vector2(gameEngine.coinValueAmm / gameEngine.maxCoinValueAmm, 1f);
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.coinValueAmm == 1)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        textEle.text = gameEngine.GetCoinValue().ToString("F2");
                        gameEngine.SetBetText();
                        break;
                    case "CoinPerLineUp_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        if (gameEngine.coinPerLineAmm < gameEngine.maxcoinPerLineAmm)
                        {
                            gameEngine.coinPerLineAmm++;
                            scrollBar.localScale = new Vector2(gameEngine.coinPerLineAmm / gameEngine.maxcoinPerLineAmm, 1f);
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.coinPerLineAmm == gameEngine.maxcoinPerLineAmm)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        // Coins per line are shown as a whole number, unlike the two-decimal coin
                        // value.
                        textEle.text = gameEngine.coinPerLineAmm.ToString();
                        gameEngine.SetBetText();
                        break;
                    case "CoinPerLineDown_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        if (gameEngine.coinPerLineAmm > 1)
                        {
                            gameEngine.coinPerLineAmm--;
                            scrollBar.localScale = new Vector2(gameEngine.coinPerLineAmm / gameEngine.maxcoinPerLineAmm, 1f);
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.coinPerLineAmm == 1)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        textEle.text = gameEngine.coinPerLineAmm.ToString();
                        gameEngine.SetBetText();
                        break;
                    // Taps are ignored while the wizard's state is Spin. Up to three taps each
                    // play Win with a chuckle, and taps made while Win is already playing are not
                    // counted. The fourth tap plays Sad, grumbles and resets the count to 0, or
                    // does nothing if Sad is already playing.
                    case "Wizard":
                        if (gameEngine.wizardAnimState != "Spin")
                        {
                            if (wizardTap < 3)
                            {
                                if (gameEngine.wizardAnimState != "Win")
                                {
                                    startUp.PlaySound(3, "Chuckle", 1);
                                    wizardTap++;

                                    StartCoroutine(gameEngine.PlayWizard("Win"));
                                }
                            }
                            else
                            {
                                if (gameEngine.wizardAnimState != "Sad")
                                {
                                    startUp.PlaySound(3, "Grumble", 1);
                                    wizardTap = 0;
                                    StartCoroutine(gameEngine.PlayWizard("Sad"));
                                }
                            }

                        }
                        break;
                    case "InfoBtn":
                        // Disabled buttons skip the move. CamAnim(0) uses payTable, so this button
                        // needs forPayTable set.
                        if (!activeInactive)
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_Info", 1);
                            btnDown = true;
                            alpha = 1;
                            btnHit.color = new Color(1, 1, 1, alpha);
                            StartCoroutine(CamAnim(0));
                            startUp.PlaySound(2, "SmallBtnHit", 1);
                        }
                        break;
                    case "ReturnBtn":
                        // ReturnBtn has no activeInactive check, so it always runs CamAnim(1) once
                        // BtnAction gets past its guards.
                        btnDown = true;
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        StartCoroutine(CamAnim(1));
                        startUp.PlaySound(2, "SmallBtnHit", 1);
                        break;
                    case "MenuScrollR_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        // Pay table pages run from 1 to 4. The label shows the page as n/4, and
                        // ChangePayTable redraws for gameEngine.scrollInt.
                        if (gameEngine.scrollInt < 4)
                        {
                            gameEngine.scrollInt++;
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.scrollInt == 4)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        textEle.text = gameEngine.scrollInt + "/4";
                        payTable.ChangePayTable();
                        break;
                    case "MenuScrollL_Btn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        SetOtherBtnReset();
                        if (gameEngine.scrollInt > 1)
                        {
                            gameEngine.scrollInt--;
                            startUp.PlaySound(1, "SmallBtnHit", 1);
                        }
                        if (gameEngine.scrollInt == 1)
                        {
                            isAtMax = true;
                            btnHit.sprite = btnGreySprite;
                        }
                        textEle.text = gameEngine.scrollInt + "/4";
                        payTable.ChangePayTable();
                        break;
                    case "SoundBtn":
                        // Toggle: a pref of 1 becomes 0 with a white tint, and 0 becomes 1 with a
                        // grey tint, matching Start. The _SoundOn stat is recorded when the pref
                        // goes to 0 and _SoundOff when it goes to 1.
                        if (PlayerPrefs.GetInt("Sound") == 1)
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_SoundOn", 1);
                            btnHit.color = new Color(1, 1, 1, 1f);
                            PlayerPrefs.SetInt("Sound", 0);
                        }
                        else
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_SoundOff", 1);
                            btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                            PlayerPrefs.SetInt("Sound", 1);
                        }
                        // MuteUnmuteMusicAndSound gets false here and true for the music button.
                        startUp.MuteUnmuteMusicAndSound(false);
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        break;
                    case "MusicBtn":
                        if (PlayerPrefs.GetInt("Music") == 1)
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_MusicOn", 1);
                            btnHit.color = new Color(1, 1, 1, 1f);
                            PlayerPrefs.SetInt("Music", 0);
                        }
                        else
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_MusicOff", 1);
                            btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                            PlayerPrefs.SetInt("Music", 1);
                        }
                        startUp.MuteUnmuteMusicAndSound(true);
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        break;
                    case "VibrateBtn":
                        // Same toggle as the sound button, but only the pref and tint change; no
                        // mute call follows.
                        if (PlayerPrefs.GetInt("Vibrate") == 1)
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_VibOn", 1);
                            btnHit.color = new Color(1, 1, 1, 1f);
                            PlayerPrefs.SetInt("Vibrate", 0);
                        }
                        else
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_VibOff", 1);
                            btnHit.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                            PlayerPrefs.SetInt("Vibrate", 1);
                        }
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        break;
                    case "NoticeOkBtn":
                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        // These coroutines run on this button's component, so Unity stops them if
                        // this button's GameObject is deactivated before they finish.
                        StartCoroutine(noticeMenu.ButtonAction());
                        startUp.PlaySound(2, "MenuBtnHit", 1);
                        break;
                    case "ContinueExplainBtn":

                        alpha = 1;
                        btnHit.color = new Color(1, 1, 1, alpha);
                        StartCoroutine(startUp.EndStartUp());
                        startUp.PlaySound(2, "MenuBtnHit", 1);
                        break;
                    case "DontShowBtn":
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        // Checkbox behaviour: each press flips activeInactive and the SkipFeature
                        // pref, between 1 with the hit sprite and 0 with the grey sprite. While it
                        // is set, release does not fade this button.
                        if (!activeInactive)
                        {
                            StatTracker.instance.AddIntStat(startUp.statsID + "_dontShowFeatures", 1);
                            btnHit.sprite = btnHitSprite;
                            PlayerPrefs.SetInt("SkipFeature", 1);

                            activeInactive = true;
                        }
                        else
                        {
                            btnHit.sprite = btnGreySprite;
                            PlayerPrefs.SetInt("SkipFeature", 0);
                            activeInactive = false;
                        }
                        break;
                    case "CreditsBtn":
                        payTable.ChangeMenu(false);
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        break;
                    case "ReturnToMenuBtn":
                        payTable.ChangeMenu(true);
                        startUp.PlaySound(1, "SmallBtnHit", 1);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Disables (true) or re-enables (false) the button. Re-enabling restores the hit sprite at
    /// alpha 0. Disabling shows a grey sprite at full opacity, except that the spin button keeps
    /// its sprite during auto-spin; for the spin button it also hides the auto-spin bar.
    /// </summary>
    public void ActivateInactive(bool setActiveInactive)
    {
        if (!setActiveInactive)
        {
            activeInactive = false;
            btnHit.sprite = btnHitSprite;
            btnHit.color = new Color(1, 1, 1, 0);
        }
        else
        {
            activeInactive = true;
            if (name == "SpinBtn")
            {
                autoSpinBar.gameObject.SetActive(false);
                if (!gameEngine.isAutoSpinning)
                {
                    btnHit.sprite = btnGreySprite;
                }
            }
            else
            {
                btnHit.sprite = btnGreySprite;
            }
            btnHit.color = new Color(1, 1, 1, 1f);
        }
    }

    /// <summary>
    /// Moves the camera between the game and the menu, holding waitingForCam for the clip's length
    /// so presses and spin releases are ignored meanwhile. Type 0 opens the menu and refreshes the
    /// pay table before playing GameToBonus. Any other value plays BonusToGame and hides the menu
    /// afterwards.
    /// </summary>
    IEnumerator CamAnim(int animType)
    {
        //To B Sc anim
        gameEngine.waitingForCam = true;
        if (animType == 0)
        {
            gameEngine.screenIsWhere = true;
            menu.SetActive(true);
            payTable.UpdatePayTable();
            camAnim.Play("GameToBonus");
            yield return GameEngine.Get(camAnim["GameToBonus"].length);
            // If screenIsWhere was cleared while the clip played, the menu is hidden rather than
            // left open.
            if (!gameEngine.screenIsWhere)
            {
                menu.SetActive(false);
            }
        }
        else
        {
            //To Game From Bonus anim
            gameEngine.screenIsWhere = false;
            camAnim.Play("BonusToGame");
            yield return GameEngine.Get(camAnim["BonusToGame"].length);
            gameEngine.waitingForCam = false;
            menu.SetActive(false);
        }
        gameEngine.waitingForCam = false;
    }

    /// <summary>
    /// Fades the highlight after release in 0.1 steps every 0.1 s, about one second from full. A
    /// new press, reaching a limit or being disabled stops it, leaving the current alpha in place.
    /// </summary>
    IEnumerator FadeOut()
    {
        while (alpha > 0f && !btnDown && !isAtMax && !activeInactive)
        {
            btnHit.color = new Color(1, 1, 1, alpha);
            alpha -= 0.1f;
            yield return GameEngine.Get(0.1f);
        }
    }

    /// <summary>
    /// On release, ordinary buttons fade their highlight unless they are at a limit or disabled,
    /// the wizard does nothing, and the spin button starts the spin armed by the press.
    /// </summary>
    void OnMouseUp()
    {
        if (!AdController.Showing)
        {
            btnDown = false;

            if (name != "SpinBtn")
            {
                if (name != "Wizard")
                {
                    if (!isAtMax && !activeInactive)
                        StartCoroutine(FadeOut());
                }
            }
            else
            {
                // Requires that the press set canSpin, that the reels are idle and that no camera
                // move is running. actionMade then latches, so repeated releases start nothing
                // until Reset.
                if (!gameEngine.isSpinning && canSpin && !gameEngine.waitingForCam)
                {
                    if (actionMade == false)
                    {
                        autoSpinBar.StopScroll();
                        autoSpinBar.gameObject.SetActive(false);
                        actionMade = true;

                        // Greys the button and plays the effect. Alpha is zeroed while the colour
                        // stays opaque, so a later fade starts from 0.
                        if (!gameEngine.isAutoSpinning)
                        {
                            autoSpinEffect.Play();

                            btnHit.sprite = btnGreySprite;
                            alpha = 0f;
                            btnHit.color = new Color(1, 1, 1, 1f);

                            if (!gameEngine.isSpinning)
                            {
                                // Counted once, since FirstSpinHit stays 1 after the first spin.
                                if (PlayerPrefs.GetInt("FirstSpinHit") == 0)
                                {
                                    StatTracker.instance.AddIntStat(startUp.statsID + "_Spin", 1);
                                    PlayerPrefs.SetInt("FirstSpinHit", 1);
                                }
                                // While GameEngine is looping, the spin is requested through
                                // wantsToSpinAgain instead of starting StartReels directly.
                                if (!gameEngine.islooping)
                                {
                                    StartCoroutine(gameEngine.StartReels());
                                }
                                else
                                {
                                    gameEngine.wantsToSpinAgain = true;
                                }
                            }
                            else
                            {
                                if (gameEngine.iceWildTotSpin == 0)
                                {
                                    SetBtnCantPress();
                                    gameEngine.wantsToSpinAgain = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rearms the spin button after a spin by clearing the overlay and the canSpin and actionMade
    /// latches, so the next press and release can spin again. Other buttons are left unchanged.
    /// </summary>
    public void Reset()
    {
        switch (name)
        {
            case "SpinBtn":
                btnHit.color = new Color(1, 1, 1, 0f);
                canSpin = false;
                actionMade = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fades the overlay out (true), or greys it and fades it in (false), in 0.1 steps every 0.05
    /// s, about ten steps from one end to the other.
    /// </summary>
    IEnumerator FadeOutSpin(bool inOut)
    {
        if (inOut)
        {
            while (alpha > 0f)
            {
                btnHit.color = new Color(1, 1, 1, alpha);
                alpha -= 0.1f;
                yield return GameEngine.Get(0.05f);
            }
        }
        else
        {
            btnHit.sprite = btnGreySprite;

            while (alpha < 1f)
            {
                btnHit.color = new Color(1, 1, 1, alpha);
                alpha += 0.1f;
                yield return GameEngine.Get(0.05f);
            }
        }
    }
}
