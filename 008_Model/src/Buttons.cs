/*
 * Drives the slot machine's on-screen controls from one component whose button_Type picks its
 * behaviour. Start fetches only the scene objects that type needs, so each handler relies on the
 * references its own case filled in and the rest stay null. A press reaches OnTapDown through
 * OnMouseDown unless AdController.Showing is true; OnMouseDrag and the TapDrag coroutine detect a
 * lever pull, and OnTapUp puts back the raised sprite. Spin, bet, lever and pay-table presses
 * clear canPress, and a coroutine sets it again once the matching animation clip ends. Settings
 * toggles keep their state in PlayerPrefs, with 0 meaning on and 1 meaning off.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class Buttons : MonoBehaviour {

    //Class for controlling the buttons of the slot machine and its menus.
    public enum ButtonType { Spin, AddBet, MinusBet, BetOne, BetMax, SpinLever, PayTable, Settings, Sound, Music, Vibrate, Play, NoticeContinue, ExitMenu, QuickPass, Effects, Tut, Movement }
    //'ButtonType' Specifies the type of button that is being pressed.

    public ButtonType button_Type;

    /// <summary>
    /// Raised and pressed sprites: tap-down shows btn_Down on the toggle buttons and the notice
    /// button, and OnTapUp puts btn_Up back.
    /// </summary>
    public Sprite btn_Up, btn_Down;

    /// <summary>
    /// Icon sprites chosen by SetMenuIcons: icon_Active for a stored 0 (on) and icon_Inactive for 1
    /// (off).
    /// </summary>
    public Sprite icon_Active, icon_Inactive;

    //Object References
    private Slots_SetUp slotSetUp;
    private SlotsEngineControl slotEC;
    private SlotOnlineCalls slotOC;
    private NoticeMenu noticeMenu;
    private TextFile text;

    private SpriteRenderer btnRend, iconRend;
    private Animation btnAnim, camAnim;
    /// <summary>
    /// For the pay-table button, true while the camera sits at the pay table; the Tut button reads
    /// and clears this flag on its pay-table button.
    /// </summary>
    [HideInInspector]
    public bool camUpOrDown;

    /// <summary>
    /// Pointer position at press (_1) and at the latest sample (_2); a pull counts only when _2 is
    /// more than 50 units lower than _1.
    /// </summary>
    private Vector3 mouseDragPos_1, mouseDragPos_2;

    private GameObject menu;
    private BloomOptimized bloom;
    private GameObject particles;

    //Additional References
    private Buttons otherBtn;
    private CamMoveScript camMove;
    /// <summary>
    /// Cleared on each accepted press and set again by PlayBtnAnim, PlayLeverAnim or CamMove after
    /// their clip, so repeat taps during an animation are ignored.
    /// </summary>
    [HideInInspector]
    public bool canPress = true;

    //Internal Controls
    [HideInInspector]
    public bool isInOpening = true;
    /// <summary>
    /// True while a TapDrag coroutine is waiting, so a second press cannot start another sampling
    /// run.
    /// </summary>
    private bool isDragingLever = false;

    void Start()
    {
        // Every type needs slotSetUp, because PlaySound plays through its audio source and the
        // lever reads its platform.
        slotSetUp = GameObject.Find("Slots_SetUp").GetComponent<Slots_SetUp>();
        //Finds and Sets all components needed for the script to function correctly.
        switch (button_Type)
        {
            // The six spin, bet and lever types fetch the same two references: the engine, and the
            // Animation that PlayBtnAnim or PlayLeverAnim drives.
            case ButtonType.Spin:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.AddBet:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.MinusBet:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.BetOne:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.BetMax:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.SpinLever:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                btnAnim = GetComponent<Animation>();
                break;

            case ButtonType.PayTable:
                camAnim = GameObject.Find("Main Camera").GetComponent<Animation>();
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("ArrowBot").GetComponent<SpriteRenderer>();
                break;

            case ButtonType.Settings:
                menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
                break;

            // The four toggles and Movement set their icon from the stored value at start;
            // PlayerPrefs.GetInt gives 0 for a missing key, so a fresh install shows every toggle
            // as on.
            case ButtonType.Sound:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                SetMenuIcons(PlayerPrefs.GetInt("Sound"));
                break;

            case ButtonType.Music:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                SetMenuIcons(PlayerPrefs.GetInt("Music"));
                break;

            case ButtonType.Vibrate:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                SetMenuIcons(PlayerPrefs.GetInt("Vibrate"));
                break;

            case ButtonType.Effects:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                SetMenuIcons(PlayerPrefs.GetInt("Effects"));
                bloom = GameObject.Find("Main Camera").GetComponent<BloomOptimized>();
                particles = GameObject.Find("Display").transform.Find("Dust").gameObject;
                break;

            case ButtonType.Tut:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                otherBtn = GameObject.Find("Main Camera").transform.Find("CamBtns").transform.Find("PayTableBtn").GetComponent<Buttons>();
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                break;

            case ButtonType.Movement:
                btnRend = GetComponent<SpriteRenderer>();
                iconRend = transform.Find("Icon").GetComponent<SpriteRenderer>();
                camMove = GameObject.Find("CameraHold").GetComponent<CamMoveScript>();
                SetMenuIcons(PlayerPrefs.GetInt("Move"));
                break;

            case ButtonType.NoticeContinue:
                btnRend = GetComponent<SpriteRenderer>();
                noticeMenu = GameObject.Find("Notice").GetComponent<NoticeMenu>();
                slotOC = GameObject.Find("Slots_OnlineCalls").GetComponent<SlotOnlineCalls>();
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
                break;

            case ButtonType.ExitMenu:
                menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
                btnRend = GetComponent<SpriteRenderer>();
                break;

            case ButtonType.Play:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
                btnRend = GetComponent<SpriteRenderer>();
                break;

            case ButtonType.QuickPass:
                slotEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
                break;
        }
    }

    /// <summary>
    /// Unity calls this when the collider is clicked or touched; the ad check drops input while an
    /// ad is up.
    /// </summary>
    void OnMouseDown()
    {
        if(!AdController.Showing)    OnTapDown(GetComponent<Buttons>().button_Type);
    }

    void OnMouseUp()
    {
        if(!AdController.Showing)    OnTapUp(GetComponent<Buttons>().button_Type);
    }

    /// <summary>
    /// Acts on the press according to this component's own button_Type; each case uses only the
    /// fields Start filled in for that type.
    /// </summary>
    public void OnTapDown(ButtonType type)
    {
        switch (button_Type)
        {
            case ButtonType.Spin:
                // Accepted only when no animation is running and the reels are idle; otherwise the
                // press does nothing.
                if (canPress == true && slotEC.isSpinning == false)
                {
                    StatTracker.instance.AddIntStat("jf3R_spin", 1);
                    slotEC.countInt = 0;
                    StartCoroutine(PlayBtnAnim());
                    canPress = false;
                    // Requests a spin by putting the engine's state machine in StartSpinning.
                    if (slotEC.isSpinning == false) { slotEC.GameState.State = Model.State.StartSpinning; }
                    // Sounds play only while the Sound setting is 0 (on).
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                }
                break;

            case ButtonType.AddBet:
                if (canPress == true && slotEC.isSpinning == false)
                {
                    // The stat counts only presses made while coinsPerLine is below 3; ChangeBet
                    // still runs either way.
                    if (slotEC.coinsPerLine < 3)
                    {
                        StatTracker.instance.AddIntStat("jf3R_addBet", 1);
                    }

                    slotEC.countInt = 0;
                    StartCoroutine(PlayBtnAnim());
                    canPress = false;
                    slotEC.ChangeBet("Add");
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                }
                break;

            case ButtonType.MinusBet:
                if (canPress == true && slotEC.isSpinning == false)
                {
                    // Counted only while coinsPerLine is above 1, the mirror of the add-bet check.
                    if (slotEC.coinsPerLine > 1)
                    {
                        StatTracker.instance.AddIntStat("jf3R_minusBet", 1);
                    }

                    slotEC.countInt = 0;
                    StartCoroutine(PlayBtnAnim());
                    canPress = false;
                    slotEC.ChangeBet("Minus");
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                }
                break;

            case ButtonType.BetOne:
                if (canPress == true && slotEC.isSpinning == false)
                {
                    StatTracker.instance.AddIntStat("jf3R_betOne", 1);
                    slotEC.countInt = 0;
                    StartCoroutine(PlayBtnAnim());
                    canPress = false;
                    slotEC.ChangeBet("BetOne");
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                    // After the bet change, BetOne also starts a spin when the reels are still
                    // idle; BetMax does the same.
                    if (slotEC.isSpinning == false) { slotEC.GameState.State = Model.State.StartSpinning; }
                }
                break;

            case ButtonType.BetMax:
                if (canPress == true && slotEC.isSpinning == false)
                {
                    StatTracker.instance.AddIntStat("jf3R_betMax", 1);
                    slotEC.countInt = 0;
                    StartCoroutine(PlayBtnAnim());
                    canPress = false;
                    slotEC.ChangeBet("BetMax");
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                    if (slotEC.isSpinning == false) { slotEC.GameState.State = Model.State.StartSpinning; }
                }
                break;

            case ButtonType.SpinLever:
                // Records where the lever press began; on WebGL the pull is then judged by TapDrag
                // after a short delay, while on Android and in the editor OnMouseDrag judges it.
                if(slotSetUp.platform == RuntimePlatform.Android || slotSetUp.platform == RuntimePlatform.WebGLPlayer)
                {
                    mouseDragPos_1 = Input.GetTouch(0).position;
                    if(slotSetUp.platform == RuntimePlatform.WebGLPlayer)
                    {
                        if(isDragingLever == false)
                        {
                            if (canPress == true && slotEC.isSpinning == false)
                            {
                                StartCoroutine(TapDrag());
                            }
                        }
                    }
                }

                // In the Windows editor the mouse stands in for the touch position.
                if (slotSetUp.platform == RuntimePlatform.WindowsEditor)
                {
                    mouseDragPos_1 = Input.mousePosition;
                }

                break;

            case ButtonType.PayTable:
                if (canPress == true)
                {
                    // Toggles between two views: false moves the camera to the pay table, hides
                    // the button (alpha 0) and shows the arrow icon; true reverses all three.
                    if (camUpOrDown == false)
                    {
                        StatTracker.instance.AddIntStat("jf3R_payTab", 1);
                        StartCoroutine(CamMove(false));
                        camUpOrDown = true;
                        btnRend.color = new Color(1f, 1f, 1f, 0f);
                        iconRend.gameObject.SetActive(true);
                    }
                    else
                    {
                        StartCoroutine(CamMove(true));
                        camUpOrDown = false;
                        btnRend.color = new Color(1f, 1f, 1f, 1f);
                        iconRend.gameObject.SetActive(false);
                    }
                    canPress = false;
                    if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                }
                break;

            case ButtonType.Settings:
                StatTracker.instance.AddIntStat("jf3R_sett", 1);
                menu.SetActive(true);
                // Opens the settings panel: the menu root is activated and its backdrop faded in
                // before the Settings child is shown.
                menu.GetComponent<FadeBackdrop>().SetFade(true, false);
                menu.transform.Find("Settings").gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                break;

            case ButtonType.Sound:
                btnRend.sprite = btn_Down;
                // Flips the stored value between 0 and 1; the stat names follow the new state, so
                // going from 0 to 1 counts as switching sound off.
                if (PlayerPrefs.GetInt("Sound") == 0) { PlayerPrefs.SetInt("Sound", 1); StatTracker.instance.AddIntStat("jf3R_soundOff", 1); }
                else { StatTracker.instance.AddIntStat("jf3R_soundOn", 1); PlayerPrefs.SetInt("Sound", 0); }
                SetMenuIcons(PlayerPrefs.GetInt("Sound"));
                // Read after the flip, so the click plays only when sound has just been turned on.
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                break;

            case ButtonType.Music:
                btnRend.sprite = btn_Down;
                if (PlayerPrefs.GetInt("Music") == 0) { StatTracker.instance.AddIntStat("jf3R_musicOff", 1); PlayerPrefs.SetInt("Music", 1); }
                else { StatTracker.instance.AddIntStat("jf3R_musicOn", 1); PlayerPrefs.SetInt("Music", 0); }
                SetMenuIcons(PlayerPrefs.GetInt("Music"));
                slotSetUp.MusicOnOff();
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                break;

            case ButtonType.Vibrate:
                btnRend.sprite = btn_Down;
                if (PlayerPrefs.GetInt("Vibrate") == 0) { StatTracker.instance.AddIntStat("jf3R_vibOff", 1); PlayerPrefs.SetInt("Vibrate", 1); }
                else
                {
                    StatTracker.instance.AddIntStat("jf3R_vibOn", 1);
                    PlayerPrefs.SetInt("Vibrate", 0);
                    // Turning vibration back on gives one vibration as feedback; turning it off
                    // stays silent.
                    if (PlayerPrefs.GetInt("Vibrate") == 0)
                    {
                        Handheld.Vibrate();
                    }
                }
                SetMenuIcons(PlayerPrefs.GetInt("Vibrate"));
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                break;

            case ButtonType.Effects:
                btnRend.sprite = btn_Down;
                // The dust particles follow the flag: off hides them, on shows them again.
                if (PlayerPrefs.GetInt("Effects") == 0) { StatTracker.instance.AddIntStat("jf3R_effectsOff", 1); PlayerPrefs.SetInt("Effects", 1);
                    particles.gameObject.SetActive(false);
                }
                else
                {
                    StatTracker.instance.AddIntStat("jf3R_effectsOn", 1);
                    PlayerPrefs.SetInt("Effects", 0);
                    particles.gameObject.SetActive(true);
                }
                SetMenuIcons(PlayerPrefs.GetInt("Effects"));
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                break;

            case ButtonType.Movement:
                btnRend.sprite = btn_Down;
                // Keeps the camera tilt in step with the stored setting through
                // CamMoveScript.canMove.
                if (PlayerPrefs.GetInt("Move") == 0)
                {
                    StatTracker.instance.AddIntStat("jf3R_moveOff", 1);
                    PlayerPrefs.SetInt("Move", 1);
                    camMove.canMove = false;
                }
                else
                {
                    StatTracker.instance.AddIntStat("jf3R_moveOn", 1);
                    PlayerPrefs.SetInt("Move", 0);
                    camMove.canMove = true;
                }
                SetMenuIcons(PlayerPrefs.GetInt("Move"));
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                break;

            case ButtonType.Tut:
                StatTracker.instance.AddIntStat("jf3R_tut", 1);
                // If the pay-table view is up, the tutorial opens with SetOpenTut(true), and the
                // pay-table button's flag is cleared and its arrow icon's X scale reset; otherwise
                // SetOpenTut(false) is used.
                if (otherBtn.camUpOrDown == true)
                {
                    slotEC.SetOpenTut(true);
                    otherBtn.camUpOrDown = false;
                    otherBtn.iconRend.transform.localScale = new Vector3(0.8154799f, otherBtn.iconRend.transform.localScale.y, otherBtn.iconRend.transform.localScale.z);
                }
                else { slotEC.SetOpenTut(false); }
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                break;

            case ButtonType.NoticeContinue:
                btnRend.sprite = btn_Down;
                // noticeType picks the action: 1 quits after uploading stats, 2 reloads the game
                // scene, 3 closes the notice; any other value only shows the pressed sprite.
                switch (noticeMenu.noticeType)
                {
                    case (1):
                        {
                            if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                            // Play time is Time.time in seconds, rounded by Convert.ToInt32 to the
                            // nearest whole number: 125.6 is recorded as 126.
                            StatTracker.instance.AddIntStat("jf3R_playtime", System.Convert.ToInt32(Time.time));
                            StatTracker.instance.OverrideUpload();
                            ParameterScript.Quit();
                            break;
                        }
                    case (2):
                        {
                            if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("BtnHit"); }
                            // Only the game's own scene is reloaded; the lobby that loaded it stays.
                            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(gameObject.scene);
                            UnityEngine.SceneManagement.SceneManager.LoadScene("JuicyFruit_Game", UnityEngine.SceneManagement.LoadSceneMode.Additive);
                            break;
                        }
                    case (3):
                        {
                            // Closes both panels and fades the backdrop out, then clears
                            // failedSpin so the online-call object no longer reports a failed
                            // spin.
                            menu.transform.Find("Settings").gameObject.SetActive(false);
                            menu.transform.Find("Notice").gameObject.SetActive(false);
                            menu.GetComponent<FadeBackdrop>().SetFade(false, false);
                            slotOC.failedSpin = false;
                            if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                            break;
                        }
                }
                break;

            case ButtonType.ExitMenu:
                // Hides the Settings and Notice panels and fades the backdrop; the menu root
                // itself stays active.
                menu.transform.Find("Settings").gameObject.SetActive(false);
                menu.transform.Find("Notice").gameObject.SetActive(false);
                menu.GetComponent<FadeBackdrop>().SetFade(false, false);
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                break;

            case ButtonType.Play:
                // Hides the splash and the whole menu before starting the engine's opening
                // sequence, and plays the coin-drop clip.
                menu.transform.Find("Splash").gameObject.SetActive(false);
                menu.SetActive(false);
                slotEC.StartOpeningSequence();
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("SpinBtnHit"); }
                break;

            case ButtonType.QuickPass:
                // isInOpening picks which stage is skipped: true passes the opening sequence with
                // SetQuickPass(true), false passes the coin drop with SetQuickPass(false).
                if(isInOpening == false) { StatTracker.instance.AddIntStat("jf3R_passCoinDrop", 1); slotEC.SetQuickPass(false); }
                else { StatTracker.instance.AddIntStat("jf3R_passOpenSeq", 1); slotEC.SetQuickPass(true); }
                if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("MenuClose"); }
                break;
        }
    }

    /// <summary>
    /// Lever pull detection for WebGL: samples the touch once, 0.2 seconds after the press, and
    /// treats a drop of more than 50 units as a pull.
    /// </summary>
    IEnumerator TapDrag()
    {
        isDragingLever = true;
        // The delay gives the finger time to move; a press at y 400 that reaches y 340 by then
        // counts as a pull, since 340 is below 350.
        yield return new WaitForSeconds(0.2f);
        // GetTouch(0) needs an active touch at this moment; if the finger has already lifted the
        // press position is reused, so no pull is counted.
        mouseDragPos_2 = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : mouseDragPos_1;
        // On a pull, the lever animation runs, the stat is counted, and a spin is requested if the
        // reels are idle; canPress stays false until the clip ends.
        if (mouseDragPos_2.y < mouseDragPos_1.y - 50f)
        {
            StartCoroutine(PlayLeverAnim());
            StatTracker.instance.AddIntStat("jf3R_spinLever", 1);
            if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("LeverPull"); }
            canPress = false;
            if (slotEC.isSpinning == false) { slotEC.GameState.State = Model.State.StartSpinning; }
        }
        isDragingLever = false;
    }

    /// <summary>
    /// Called by Unity every frame while the pointer is held after pressing this collider; only the
    /// lever reacts.
    /// </summary>
    void OnMouseDrag()
    {
        if (!AdController.Showing)
        {
            switch (button_Type)
            {
                case ButtonType.SpinLever:
                    // Once a pull clears canPress, later drag frames are ignored, so one drag
                    // gives one pull.
                    if (canPress == true && slotEC.isSpinning == false)
                    {
                        if (slotSetUp.platform == RuntimePlatform.Android || slotSetUp.platform == RuntimePlatform.WebGLPlayer)
                        {
                            mouseDragPos_2 = Input.GetTouch(0).position;
                        }

                        if (slotSetUp.platform == RuntimePlatform.WindowsEditor)
                        {
                            mouseDragPos_2 = Input.mousePosition;
                        }

                        // Same 50-unit test as TapDrag: a press at y 400 triggers once the pointer
                        // goes below 350.
                        if (mouseDragPos_2.y < mouseDragPos_1.y - 50f)
                        {
                            StartCoroutine(PlayLeverAnim());
                            StatTracker.instance.AddIntStat("jf3R_spinLever", 1);
                            if (PlayerPrefs.GetInt("Sound") == 0) { PlaySound("LeverPull"); }
                            canPress = false;
                            if (slotEC.isSpinning == false) { slotEC.GameState.State = Model.State.StartSpinning; }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Restores the raised sprite on release for the pay-table button and the toggles; Settings,
    /// Tut and the remaining types change nothing on release.
    /// </summary>
    public void OnTapUp(ButtonType type)
    {
               switch (button_Type)
        {
            case ButtonType.PayTable:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Sound:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Music:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Vibrate:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Effects:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Movement:
                btnRend.sprite = btn_Up;
                break;

            case ButtonType.Settings:
                break;

            case ButtonType.Tut:
                break;
        }
    }

    /// <summary>
    /// Stored 0 means on and shows icon_Active; any other value shows icon_Inactive.
    /// </summary>
    private void SetMenuIcons(int onOff)
    {
        if(onOff == 0)
        {
            iconRend.sprite = icon_Active;
        }
        else
        {
            iconRend.sprite = icon_Inactive;
        }
    }

    /// <summary>
    /// Plays the lever clip and enables presses again only after the clip's full length has passed.
    /// </summary>
    IEnumerator PlayLeverAnim()
    {
        btnAnim.Play("Pull_Lever");
        // Indexing the Animation by clip name gives its AnimationState, whose length is the clip
        // duration in seconds.
        yield return new WaitForSeconds(btnAnim["Pull_Lever"].length);
        canPress = true;
    }

    IEnumerator PlayBtnAnim()
    {
        btnAnim.Play("Btn_DownAndUp");
        yield return new WaitForSeconds(btnAnim["Btn_DownAndUp"].length);
        canPress = true;
    }

    /// <summary>
    /// The parameter shadows the field of the same name: false moves the camera to the pay table
    /// and true moves it back to the reels, each waiting for its clip before re-enabling presses.
    /// </summary>
    IEnumerator CamMove(bool camUpOrDown)
    {
        if (camUpOrDown == false) {  camAnim.Play("Cam_MoveToPaytable"); yield return new WaitForSeconds(camAnim["Cam_MoveToPaytable"].length); }
        else { camAnim.Play("Cam_MoveToReels");  yield return new WaitForSeconds(camAnim["Cam_MoveToReels"].length); }
        canPress = true;
    }

    /// <summary>
    /// Sets the clip on the shared sound1 source, then plays it; a name not listed leaves the
    /// previous clip in place and replays it.
    /// </summary>
    private void PlaySound(string sound)
    {
        switch (sound)
        {
            case "BtnHit":
                slotSetUp.sound1.clip = slotSetUp.buttonClick;
                break;

            case "SpinBtnHit":
                slotSetUp.sound1.clip = slotSetUp.coinDrop;
                break;

            case "LeverPull":
                slotSetUp.sound1.clip = slotSetUp.leverPull;
                break;

            case "MenuClose":
                slotSetUp.sound1.clip = slotSetUp.menuClose;
                break;
        }
        // Play restarts the source, so a new sound cuts off any clip still playing on sound1.
        slotSetUp.sound1.Play();
    }
}
