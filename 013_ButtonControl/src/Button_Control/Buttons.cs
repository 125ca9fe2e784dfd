/*
 * Handles every tappable control in the slot game scene through one MonoBehaviour, and the
 * Inspector value button_Type picks the behaviour for each object. Start finds, by scene object
 * name, only the references that type needs. Mouse down, up and drag events are ignored while an
 * ad is showing; otherwise they go to OnTapDown and OnTapUp, which switch on the type to swap
 * sprites, play sounds, write PlayerPrefs settings and call into the bet, payline, menu and engine
 * objects. The Spin instance is the hub: other instances reach it through spin_Btn to stop
 * autospin, and its Update turns a long hold into autospin using spinBtnHoldCount and the autospin
 * bar. RunSpin checks the balance, deducts the stake and moves the engine to StartSpinning, and
 * SetCanSpin and SetSpinAndAutoBtn put the button back in its idle state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Slot_Type_SetUp_Control;
using UnityEngine.UI;

namespace Button_Control
{
	/// <summary>
	/// Instances find each other and their collaborators by fixed scene names such as Spin_Btn,
	/// BetHolderBtn and MinusIndi. Renaming any looked-up object breaks every button type that
	/// resolves it in Start.
	/// </summary>
	public class Buttons : MonoBehaviour 
	{
        #region Object Declarations
        /// <summary>
        /// This reference is looked up in Start for every button type. The references below are
        /// filled only for the types whose handlers use them, so on other instances they stay null.
        /// </summary>
        private Slot_Type_SetUp slotTypeSetup;
        private BonusGame bonusGame;
        private SlotOnlineControl.SlotOnlineCalls slotOnlineCalls;
        private SlotEngineControl.SlotGameEngine slotGameEngine;
        private NoticeMenu noticeMenu;
        private Bet_Obj bet_Obj;
        private Credits_Obj credits_Obj;
        private PlayerControl.Player player;
        private Full_Menu full_Menu;
        private EnterScreen enterScreen;
        private TextFile textFile;
        private BigWin bigWin;
        private Awards awards;
        private ButtonTutDisplay btnTutDis;
        private PayLine_Obj playLineObj;
        #endregion

        #region UnityInspector

        /// <summary>
        /// Set per object in the Inspector. It selects the branch taken in Start, OnTapDown and
        /// OnTapUp, and for the Spin type also the hold logic in Update.
        /// </summary>
        public ButtonType button_Type;
        /// <summary>
        /// The three sprites also act as state markers. Besides the resting, pressed and disabled
        /// looks, the speed button uses btn_Up, btn_Down and btn_Inactive to show x1, x2 and x3.
        /// </summary>
        public Sprite btn_Up;
        public Sprite btn_Down;
        public Sprite btn_Inactive;
        /// <summary>
        /// On the settings toggles, icon_Inactive is shown while the feature is switched off (its
        /// PlayerPrefs key is 1) and icon_Active while it is on.
        /// </summary>
        public Sprite icon_Active;
        public Sprite icon_Inactive;

        /// <summary>
        /// Gates presses. Spin clears it while a spin is under way, and RunSpin's failure path or
        /// SetCanSpin sets it again. OpenBetChoices clears it for the length of an animation. Chest
        /// clears it after one pick, and no code here sets it back for that type.
        /// </summary>
        [HideInInspector] public bool canPress = true;
        /// <summary>
        /// Set by Update when a hold fills the bar. It is cleared by pressing Spin again, by
        /// RunSpin's credit failure, or by the bet, payline and menu buttons through spin_Btn.
        /// </summary>
        [HideInInspector] public bool isAutoSpinning;
        /// <summary>
        /// True from a successful RunSpin until SetCanSpin. SetSpinAndAutoBtn reads it to decide
        /// whether stopping autospin may re-enable the button at once.
        /// </summary>
        [HideInInspector] public bool isSpinning;
        /// <summary>
        /// While true, the payline buttons ignore presses and keep their inactive sprite, and
        /// betBtn ignores presses. It is set and cleared through ActiveDeactivate.
        /// </summary>
        [HideInInspector] public bool locked;
        /// <summary>
        /// Three-state hold tracker for the Spin button: 1 means held and the bar is filling, 0
        /// means the hold completed and autospin should start on the next frame, and -1 means idle.
        /// </summary>
        [HideInInspector] public int spinBtnHoldCount = -1;
		
        private int checkInternet;
        private TextMesh btn_Txt;
        private TextMesh btn_Txt2;
        private Buttons spin_Btn;
        private Buttons betBtn;
        private Buttons minusPayBtn;
        private Transform autoSpin_Bar;
        private GameObject freeSpinParticle;
        private SpriteRenderer spriteRend;
        public SpriteRenderer iconSpriteRend;
        /// <summary>
        /// Inverted meaning on the settings toggles: true means the feature is switched off, which
        /// matches a stored PlayerPrefs value of 1.
        /// </summary>
        [HideInInspector] public bool btnIsActive;
        /// <summary>
        /// Mirrors the autospin bar's x scale. Update steps this value and writes it back to the
        /// bar, rather than reading the transform each time.
        /// </summary>
        private float autoSpinScale = 0;
        private Animation settingsMenu_Anim;
        private Animation betGroup;
        private GameObject sparklesBtn;
        private GameObject freeSpinsTotalBonusObj;
        private GameObject playBtn;
        private GameObject scatterBuildUpParticles;
        private GameObject bigWinParticles;
        /// <summary>
        /// Screen positions in pixels: _1 is recorded on tap down and _2 is read on each drag
        /// frame. Only Android touch and Windows editor mouse input update them.
        /// </summary>
        private Vector3 mouseDragPos_1;
        private Vector3 mouseDragPos_2;
        /// <summary>
        /// Limits each drag to one page turn or one spin. It is set when the threshold is crossed
        /// and cleared on release in OnTapUp.
        /// </summary>
        private bool isDragged;
        /// <summary>
        /// Makes the autospin stat count once per autospin run. It is reset when the player stops
        /// autospin by pressing Spin.
        /// </summary>
        private bool hasAutoSpun;
        /// <summary>
        /// Magnitude of the shared Pay_Holder x scale. The plus button writes it positive and the
        /// minus button negative, which mirrors the one sprite between the two directions.
        /// </summary>
        private float payLineXScale = 0.366128f;

        /// <summary>
        /// For betBtn it records whether the bet choices are open. For bonusSym it is a shown or
        /// hidden flag.
        /// </summary>
        [HideInInspector] public bool toggle;
        /// <summary>
        /// Set when RunSpin refuses a spin for lack of credits. Tap spins and autospin starts stay
        /// blocked until a Notice_OK press clears it on the Spin button.
        /// </summary>
        [HideInInspector] private bool inError;

        /// <summary>
        /// Each value matches one case in Start and usually one in OnTapDown or OnTapUp. Values
        /// with no case in a switch, such as Reset in Start, do nothing there.
        /// </summary>
        public enum ButtonType // type of button
        {
            Spin,
            AddBet,
            MinusBet,
            Notice_OK,
            Chest,
            Payouts,
            Awards,
            Settings,
            Sound,
            Music,
            Vibrate,
            Effects,
            Tutorial,
            Home,
            FullMenuBack,
            PaysMenu_L,
            PaysMenu_R,
            PayOutsDrag,
            ReelsDrag,
            EnterGame,
            BigWin,
            Collect,
            Reset,
            QuickPass,
            bonusSym,
            plusPayline,
            minusPayline,
            betBtn,
            betChoice_1,
            betChoice_2,
            betChoice_3,
            speed,
            ContinueBonusShow,
        };
        
        #endregion

        /// <summary>
        /// Resolves collaborators once when the object starts. Handlers assume the lookups for
        /// their own type succeeded, so a missing or renamed scene object surfaces as a null
        /// reference at the first press.
        /// </summary>
        void Start () 
		{
            slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();

            switch (button_Type)
            {
                // Spin needs the most references because RunSpin, the credit check, the error
                // notice and the label and sparkle changes all run on this instance.
                case ButtonType.Spin:
                    noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                    slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
                    player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                    btn_Txt = transform.Find("Spin_Txt").GetComponent<TextMesh>();
                    btn_Txt2 = transform.Find("HoldForAuto_Txt").GetComponent<TextMesh>();
                    autoSpin_Bar = GameObject.Find("AutoSpin_Bar").transform;
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    sparklesBtn = transform.Find("Sparkles").gameObject;
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();

                    // Labels come from TextFile by key, so the visible text can differ from these
                    // key strings.
                    btn_Txt.text = textFile.GetText("Spin");
                    btn_Txt2.text = textFile.GetText("Hold for autospin");
                    break;
                // A downward drag on the reels starts a spin through spin_Btn, so this type only
                // needs the engine and the Spin button.
                case ButtonType.ReelsDrag:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    break;
                case ButtonType.AddBet:
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    // The bet title is found on the parent rather than on this button, so it sits
                    // beside the add button in the hierarchy.
                    btn_Txt = transform.parent.transform.Find("Bet_Title").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Bet");
                    break;
                case ButtonType.MinusBet:
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    break;
                case ButtonType.Notice_OK:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();
                    noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
                    spriteRend = GetComponent<SpriteRenderer>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Ok");
                    break;
                case ButtonType.Chest:
                    bonusGame = GameObject.Find("Bonus_Game").GetComponent<BonusGame>();
                    break;
                case ButtonType.Payouts:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Payouts");
                    break;
                case ButtonType.Awards:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                case ButtonType.Settings:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                case ButtonType.Sound:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                    // PlayerPrefs.GetInt returns 0 for a key never written, so on a first run the
                    // sound shows as on and btnIsActive stays false. A stored 1 restores the
                    // switched-off look.
                    if (PlayerPrefs.GetInt("Sound") == 1)
                    {
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                    }
                    break;
                case ButtonType.Music:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                    // Same restore pattern as Sound. Start only sets the icon; it does not start
                    // or stop the music here.
                    if (PlayerPrefs.GetInt("Music") == 1)
                    {
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                    }
                    break;
                case ButtonType.Vibrate:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                    if (PlayerPrefs.GetInt("Vibrate") == 1)
                    {
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                    }
                    break;

                // Gathers the particle objects from several menus so that one press can switch all
                // of them off together.
                case ButtonType.Effects:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    iconSpriteRend = transform.Find("Btn_Icon").GetComponent<SpriteRenderer>();
                    autoSpin_Bar = GameObject.Find("AutoSpin_Bar").transform;
                    scatterBuildUpParticles = GameObject.Find("Display").transform.Find("ScatterBuildUp").gameObject;
                    freeSpinParticle = GameObject.Find("Menu").transform.Find("FreeSpins_Obj").transform.Find("Particles").gameObject;
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    bigWinParticles = GameObject.Find("Menu").transform.Find("BigWin_Obj").transform.Find("BigWinParticles").gameObject;

                    // Start restores only the icon and flag; the particle objects keep whatever
                    // active state they already had.
                    if (PlayerPrefs.GetInt("Effects") == 1)
                    {
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                    }
                    break;
                case ButtonType.Tutorial:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    // The tutorial display is found under Visual_Tut by child name, so it can be
                    // found here even while its object is inactive.
                    btnTutDis = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").GetComponent<ButtonTutDisplay>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                case ButtonType.FullMenuBack:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Back");
                    break;
                case ButtonType.PaysMenu_L:
                    spriteRend = GetComponent<SpriteRenderer>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                case ButtonType.PaysMenu_R:
                    spriteRend = GetComponent<SpriteRenderer>();
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    break;
                case ButtonType.PayOutsDrag:
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    slotTypeSetup = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
                    break;
                case ButtonType.EnterGame:
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
                    break;
                case ButtonType.BigWin:
                    bigWin = GameObject.Find("BigWin_Obj").GetComponent<BigWin>();
                    break;
                case ButtonType.Collect:
                    awards = GameObject.Find("Awards").GetComponent<Awards>();
                    textFile = GameObject.Find("Text").GetComponent<TextFile>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();
                    btn_Txt.text = textFile.GetText("Collect");
                    break;
                case ButtonType.QuickPass:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    break;
                case ButtonType.bonusSym:
                    full_Menu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    break;
                case ButtonType.betBtn:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    spriteRend = GetComponent<SpriteRenderer>();
                    betGroup = GameObject.Find("BetChoiceObj").GetComponent<Animation>();
                    betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    break;
                case ButtonType.betChoice_1:
                    player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                    spriteRend = GetComponent<SpriteRenderer>();
                    betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                    break;
                case ButtonType.betChoice_2:
                    player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                    spriteRend = GetComponent<SpriteRenderer>();
                    betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                    break;
                case ButtonType.betChoice_3:
                    player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
                    spriteRend = GetComponent<SpriteRenderer>();
                    betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();
                    bet_Obj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                    break;
                case ButtonType.plusPayline:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    playLineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();
                    // Both payline buttons take the same Pay_Holder renderer, so the sprite they
                    // swap and flip is one shared object rather than their own.
                    spriteRend = GameObject.Find("Pay_Holder").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    // Only the plus button holds the minus button. ActiveDeactivate uses it to
                    // lock and unlock both together when called on the object named PlusIndi.
                    minusPayBtn = GameObject.Find("MinusIndi").GetComponent<Buttons>();
                    break;
                case ButtonType.minusPayline:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    playLineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();
                    spriteRend = GameObject.Find("Pay_Holder").GetComponent<SpriteRenderer>();
                    spin_Btn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
                    break;
                case ButtonType.speed:
                    slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    btn_Txt = transform.Find("Btn_Txt").GetComponent<TextMesh>();

                    // Restores the label and sprite from the stored speed: 0 gives x1, 1 gives x2,
                    // and any other value, including 2, gives x3. slotGameEngine.speedDiv is not
                    // set here.
                    if (PlayerPrefs.GetInt("Speed") == 0)
                    {
                        spriteRend.sprite = btn_Up;
                        btn_Txt.text = "x1";
                    }
                    else if (PlayerPrefs.GetInt("Speed") == 1)
                    {
                        spriteRend.sprite = btn_Down;
                        btn_Txt.text = "x2";
                    }
                    else
                    {
                        spriteRend.sprite = btn_Inactive;
                        btn_Txt.text = "x3";
                    }
                    break;
                case ButtonType.ContinueBonusShow:
                    // Enter_Btn is found as a child of SplashScreen, so it can be reactivated by
                    // the continue press even while it is hidden.
                    playBtn = GameObject.Find("SplashScreen").transform.Find("Enter_Btn").gameObject;
                    freeSpinsTotalBonusObj = GameObject.Find("Full_Menu").transform.Find("FreeSpinsTotalBonus").gameObject;
                    spriteRend = transform.Find("Btn_Img").GetComponent<SpriteRenderer>();
                    break;
            }
        }
		
		// Update is called once per frame
		void Update () 
		{
            // Only the Spin type has per-frame work, and nothing moves while an ad is showing, so
            // a hold in progress pauses with the bar where it is.
            if (!AdController.Showing)
            {
                switch (button_Type)
                {
                    case ButtonType.Spin:
                        // While held, the bar grows by 0.05 each frame. From empty it reaches full
                        // width after about twenty frames, then the count drops to 0 to request
                        // autospin. The rate is per frame, so the hold time depends on the frame
                        // rate.
                        if (spinBtnHoldCount == 1)
                        {
                            if (autoSpin_Bar.localScale.x < 1)
                            {
                                autoSpinScale = autoSpinScale + .05f;
                                autoSpin_Bar.localScale = new Vector3(autoSpinScale, 1, 1);
                            }
                            else
                            {
                                autoSpin_Bar.localScale = new Vector3(1, 1, 1);
                                spinBtnHoldCount = 0;
                            }
                        }
                        else if (spinBtnHoldCount == 0)
                        {
                            if (!isAutoSpinning)
                            {
                                sparklesBtn.SetActive(false);
                                spriteRend.sprite = btn_Up;
                                isAutoSpinning = true;
                                btn_Txt.text = textFile.GetText("Autospin");
                                btn_Txt2.text = textFile.GetText("Press to stop");
                                // After a credit failure the button still switches to its autospin
                                // look, but no spin runs until Notice_OK clears inError.
                                if (!inError)
                                {
                                    if (!hasAutoSpun)
                                    {
                                        StatTracker.instance.AddIntStat("wk5R_autoSpin", 1);
                                        hasAutoSpun = true;
                                    }
                                    RunSpin();
                                }
                            }
                            spinBtnHoldCount = -1;
                        }
                        else
                        {
                            // Idle state. The bar shrinks by 0.025 per frame, half the fill rate,
                            // so a full bar takes about forty frames to empty. An interrupted hold
                            // therefore leaves a partly filled bar that drains slowly.
                            if (!isAutoSpinning)
                            {
                                if (autoSpin_Bar.localScale.x > 0)
                                {
                                    autoSpinScale = autoSpinScale - .025f;
                                    autoSpin_Bar.localScale = new Vector3(autoSpinScale, 1, 1);
                                }
                                else
                                {
                                    autoSpin_Bar.localScale = new Vector3(0, 1, 1);
                                }
                            }
                        }
                        break;
                }
            }
		}
		
		/// <summary>
		/// Unity calls this when the pointer presses on this object's collider. Presses are dropped
		/// while an ad is showing.
		/// </summary>
		void OnMouseDown()
		{
            if (!AdController.Showing)
            {
                // The type passed in comes from this same component; the handlers switch on the
                // button_Type field anyway.
                OnTapDown(GetComponent<Buttons>().button_Type);
            }
		}
		
		void OnMouseUp()
		{
            if (!AdController.Showing)
            {
                OnTapUp(GetComponent<Buttons>().button_Type);
            }
		}

        /// <summary>
        /// Release handler. For most types it only restores the resting sprite. For Spin it is
        /// where a short tap actually starts a spin.
        /// </summary>
        public void OnTapUp(ButtonType type)
        {
            switch (button_Type)
            {
                case ButtonType.Spin:
                    // A tap released before the bar fills arrives here with isAutoSpinning false
                    // and starts one spin. If the hold already filled the bar, Update has set
                    // isAutoSpinning, so the release starts no second spin.
                    if (canPress)
                    {
                        if (!isAutoSpinning)
                        {
                            if (!inError)
                            {
                                StatTracker.instance.AddIntStat("wk5R_spin", 1);
                                sparklesBtn.SetActive(false);
                                spriteRend.sprite = btn_Inactive;
                                spinBtnHoldCount = -1;
                                canPress = false;
                                // canPress is cleared before RunSpin so another tap cannot start a
                                // spin while this one runs. RunSpin sets it back itself if credits
                                // are short.
                                RunSpin();
                            }
                        }
                    }
                    break;
                case ButtonType.AddBet:
                    // After a press, the bet buttons show inactive when bet_Obj reports its limit
                    // flag, so pressing at the limit leaves a disabled look.
                    if (!bet_Obj.addIsFull)
                        spriteRend.sprite = btn_Up;
                    else
                        spriteRend.sprite = btn_Inactive;
                    break;
                case ButtonType.MinusBet:
                    if (!bet_Obj.minusIsFull)
                        spriteRend.sprite = btn_Up;
                    else
                        spriteRend.sprite = btn_Inactive;
                    break;
                case ButtonType.Notice_OK:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Payouts:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Awards:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Settings:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Sound:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Music:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Vibrate:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Effects:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Tutorial:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.FullMenuBack:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PaysMenu_L:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PaysMenu_R:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.PayOutsDrag:
                    // Ending the drag re-arms OnMouseDrag so the next swipe can turn a page or
                    // spin again.
                    if (isDragged)
                        isDragged = false;
                    break;
                case ButtonType.ReelsDrag:
                    if (isDragged)
                        isDragged = false;
                    break;
                case ButtonType.EnterGame:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.Collect:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.bonusSym:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.betChoice_1:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.betChoice_2:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.betChoice_3:
                    spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.plusPayline:
                    // A locked payline button keeps the inactive sprite set by ActiveDeactivate
                    // instead of snapping back to btn_Up.
                    if (!locked)
                        spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.minusPayline:
                    if (!locked)
                        spriteRend.sprite = btn_Up;
                    break;
                case ButtonType.ContinueBonusShow:
                    spriteRend.sprite = btn_Up;
                    break;
            }
        }

        /// <summary>
        /// Press handler and the main action switch. Many cases also stop autospin on the Spin
        /// button so that a bet, payline or menu change cannot happen while spins repeat.
        /// </summary>
        public void OnTapDown(ButtonType type)
        {
            switch (button_Type)
            {
                case ButtonType.Spin:
                    // A press on an idle, pressable Spin button starts the hold (count 1), and
                    // Update grows the bar from there. A press during autospin stops autospin
                    // immediately instead.
                    if (!isAutoSpinning)
                    {
                        if (canPress)
                        {
                            spinBtnHoldCount = 1;
                            spriteRend.sprite = btn_Down;
                            PlaySound("WoodenBtnPress");
                        }
                    }
                    else
                    {
                        PlaySound("MenuAway");
                        btn_Txt2.text = textFile.GetText("Hold for autospin");
                        spinBtnHoldCount = -1;
                        isAutoSpinning = false;
                        // Passing false resets the labels. The button becomes pressable again only
                        // after the current spin ends if one is still running.
                        SetSpinAndAutoBtn(isAutoSpinning);
                        hasAutoSpun = false;
                    }
                    // Every Spin press closes the bet choice group if it is open, even when the
                    // press itself is ignored.
                    AnimBetGroupDown();
                    break;
                case ButtonType.AddBet:
                    // Changes the bet by one step through bet_Obj only when not at the limit.
                    // Autospin is stopped so the new bet is not applied to repeating spins.
                    if (!bet_Obj.addIsFull)
                    {
                        bet_Obj.AddOrMinusBet(true);
                        spriteRend.sprite = btn_Down;
                        StatTracker.instance.AddIntStat("wk5R_addBet", 1);
                        if (spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }
                        PlaySound("WoodenBtnPress");
                    }
                    break;
                case ButtonType.MinusBet:
                    if (!bet_Obj.minusIsFull)
                    {
                        bet_Obj.AddOrMinusBet(false);
                        spriteRend.sprite = btn_Down;
                        StatTracker.instance.AddIntStat("wk5R_minusBet", 1);
                        if (spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }
                        PlaySound("WoodenBtnPress");
                    }
                    break;
                case ButtonType.Notice_OK:
                    spriteRend.sprite = btn_Down;
                    // Clears the Spin button's error flag for every notice type, so a credit
                    // failure stops blocking spins once the notice is acknowledged.
                    spin_Btn.inError = false;
                    if (NoticeMenu.noticeType_Int == 1) // Game Quit
                    {
                        Debug.Log("Game Quit");
                        // Time.time is seconds since startup; Convert.ToInt32 rounds it to the
                        // nearest whole second before it is recorded.
                        StatTracker.instance.AddIntStat("wk5R_playtime", System.Convert.ToInt32(Time.time));
                        StatTracker.instance.OverrideUpload();
                        ParameterScript.Quit();
                    }
                    else if (NoticeMenu.noticeType_Int == 3) // Close Notice Menu
                    {
                        Debug.Log("Close Notice menu");

                        noticeMenu.NoticeMenuOpenAndClose("SlotCall"); // open close notice menu
                        // Closing the notice also clears the online call's failure flag.
                        slotOnlineCalls.spinFailed = false;
                    }
                    else if (NoticeMenu.noticeType_Int == 2)
                    {
                        Debug.Log("RestartGame");
                        // Only the game's own scene is reloaded; the lobby that loaded it stays.
                        SceneManager.UnloadSceneAsync(gameObject.scene);
                        SceneManager.LoadScene("Slot_Game", LoadSceneMode.Additive); // restart the game
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Chest:
                    // A chest can be picked once. canPress is cleared before PickItem so a second
                    // tap on the same chest is ignored.
                    if (canPress)
                    {
                        StatTracker.instance.AddIntStat("wk5R_pickedChest", 1);
                        canPress = false;
                        bonusGame.PickItem(gameObject);
                    }
                    break;
                case ButtonType.Payouts:
                    StatTracker.instance.AddIntStat("wk5R_payout", 1);
                    spriteRend.sprite = btn_Down;
                    // Opening a full menu stops autospin so spins do not keep running behind the
                    // menu.
                    full_Menu.OpenMenu("PayOuts");
                    if (spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Awards:
                    StatTracker.instance.AddIntStat("wk5R_awards", 1);
                    spriteRend.sprite = btn_Down;
                    full_Menu.OpenMenu("Awards");
                    if (spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Settings:
                    StatTracker.instance.AddIntStat("wk5R_sett", 1);
                    spriteRend.sprite = btn_Down;
                    full_Menu.OpenMenu("Settings");
                    if (spin_Btn.isAutoSpinning)
                    {
                        spin_Btn.spinBtnHoldCount = -1;
                        spin_Btn.isAutoSpinning = false;
                        spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Sound:
                    // Sound key 1 means muted. All five audio sources flip together, and PlaySound
                    // reads the same key, so press clicks also go silent while muted.
                    spriteRend.sprite = btn_Down;
                    //sets preferences of this stat in this button and then mutes the sound sources
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Sound", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        slotTypeSetup.soundSource_1.mute = true;
                        slotTypeSetup.soundSource_2.mute = true;
                        slotTypeSetup.soundSource_3.mute = true;
                        slotTypeSetup.soundSource_4.mute = true;
                        slotTypeSetup.soundSource_5.mute = true;
                        StatTracker.instance.AddIntStat("wk5R_soundOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Sound", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        slotTypeSetup.soundSource_1.mute = false;
                        slotTypeSetup.soundSource_2.mute = false;
                        slotTypeSetup.soundSource_3.mute = false;
                        slotTypeSetup.soundSource_4.mute = false;
                        slotTypeSetup.soundSource_5.mute = false;
                        StatTracker.instance.AddIntStat("wk5R_soundOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Music:
                    spriteRend.sprite = btn_Down;
                    // Music off stops music_1 and music on restarts it. Play starts the clip from
                    // the beginning rather than resuming.
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Music", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        slotTypeSetup.music_1.Stop();
                        StatTracker.instance.AddIntStat("wk5R_musicOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Music", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        slotTypeSetup.music_1.Play();
                        StatTracker.instance.AddIntStat("wk5R_musicOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Vibrate:
                    spriteRend.sprite = btn_Down;
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Vibrate", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        StatTracker.instance.AddIntStat("wk5R_vibOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Vibrate", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        // Switching vibration on fires one vibration right away as feedback.
                        // Switching it off only stores the setting.
                        Handheld.Vibrate();
                        StatTracker.instance.AddIntStat("wk5R_vibOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Effects:
                    spriteRend.sprite = btn_Down;
                    // Switching effects off hides every gathered particle object and the engine's
                    // symbol particles. Switching them on restores only some of them: scatter
                    // build-up and symbol particles are not turned back on here.
                    if (!btnIsActive)
                    {
                        PlayerPrefs.SetInt("Effects", 1);
                        iconSpriteRend.sprite = icon_Inactive;
                        btnIsActive = true;
                        scatterBuildUpParticles.SetActive(false);
                        freeSpinParticle.SetActive(false);
                        slotGameEngine.SetSymbolParticlesOff();
                        slotGameEngine.confettiParticles.SetActive(false);
                        bigWinParticles.SetActive(false);
                        slotTypeSetup.grassParticles.SetActive(false);
                        StatTracker.instance.AddIntStat("wk5R_effectOff", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Effects", 0);
                        iconSpriteRend.sprite = icon_Active;
                        btnIsActive = false;
                        freeSpinParticle.SetActive(true);
                        slotTypeSetup.grassParticles.SetActive(true);
                        // Big win and confetti particles come back only if the engine is currently
                        // in that state, so they do not appear out of context.
                        if (slotGameEngine.isInBigWin)
                        {
                            bigWinParticles.SetActive(true);
                        }
                        if (slotGameEngine.isInBonus)
                        {
                            slotGameEngine.confettiParticles.SetActive(true);
                        }
                        StatTracker.instance.AddIntStat("wk5R_effectOn", 1);
                    }
                    PlaySound("BtnPress");
                    break;
                case ButtonType.Tutorial:
                    StatTracker.instance.AddIntStat("wk5R_tut", 1);
                    PlaySound("MenuAway");
                    spriteRend.sprite = btn_Down;
                    // The tutorial object is activated before SetUpAndStart, and the full menu
                    // fades away behind it.
                    btnTutDis.gameObject.SetActive(true);
                    btnTutDis.SetUpAndStart();
                    full_Menu.SetMenuFadeClose();
                    break;
                case ButtonType.FullMenuBack:
                    spriteRend.sprite = btn_Down;
                    full_Menu.SetMenuFadeClose();
                    PlaySound("MenuAway");
                    break;
                case ButtonType.PaysMenu_L:
                    spriteRend.sprite = btn_Down;
                    // Page turns are ignored while the pays menu is still moving, so repeated taps
                    // cannot stack animations. The sprite still shows pressed.
                    if (!full_Menu.menuIsMoving)
                    {
                        StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                        PlaySound("PageFlip");
                    }
                    break;
                case ButtonType.PaysMenu_R:
                    spriteRend.sprite = btn_Down;
                    if (!full_Menu.menuIsMoving)
                    {
                        StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                        PlaySound("PageFlip");
                    }
                    break;
                case ButtonType.PayOutsDrag:
                    // Records the drag start. Only Android touch and the Windows editor mouse are
                    // read, so on any other platform the position keeps its previous value.
                    if (slotTypeSetup.platform == RuntimePlatform.Android)
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    else
                        if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                        mouseDragPos_1 = Input.mousePosition;
                    break;
                case ButtonType.ReelsDrag:
                    if (slotTypeSetup.platform == RuntimePlatform.Android)
                        mouseDragPos_1 = Input.GetTouch(0).position;
                    else
                        if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                        mouseDragPos_1 = Input.mousePosition;
                    break;
                case ButtonType.EnterGame:
                    spriteRend.sprite = btn_Down;
                    enterScreen.OpenGameIncludes();
                    PlaySound("BtnPress");
                    break;
                case ButtonType.BigWin:
                    StatTracker.instance.AddIntStat("wk5R_passBigWin", 1);
                    // Both flags are set before the chest-closing coroutine starts, and the
                    // coroutine receives the engine's static win value.
                    bigWin.endBigWin = true;
                    bigWin.completeNumShow = true;
                    StartCoroutine(bigWin.OpenCloseChest(false, SlotEngineControl.SlotGameEngine.win));
                    break;
                case ButtonType.Collect:
                    spriteRend.sprite = btn_Down;
                    StartCoroutine(awards.CloseMiniMission());
                    break;
                case ButtonType.Reset:
                    // Zeroes the level and XP and the mission and goal levels for indices 0 to 5,
                    // six of each.
                    PlayerPrefs.SetInt("PlayerLevel", 0);
                    PlayerPrefs.SetFloat("PlayerXP", 0);
                    for (int i = 0; i < 6; i++)
                    {
                        PlayerPrefs.SetInt("MissionLevel_" + i, 0);
                        PlayerPrefs.SetInt("GoalLevel_" + i, 0);
                    }
                    break;
                case ButtonType.QuickPass:
                    StartCoroutine(slotGameEngine.QuickPass());
                    break;
                case ButtonType.bonusSym:
                    spriteRend.sprite = btn_Down;
                    // Flips the flag on each press. The stat is counted every time the flag turns
                    // on, not only the first time.
                    if (!toggle)
                    {
                        StatTracker.instance.AddIntStat("wk5R_viewedBonusSym", 1);
                        toggle = true;
                    }
                    else
                        toggle = false;

                    PlaySound("BtnPress");
                    break;
                case ButtonType.betBtn:
                    // Ignored while its own open or close animation runs (canPress false) or while
                    // locked. Autospin stops before the choices open or close.
                    if (canPress)
                    {
                        if (!locked)
                        {
                            if (spin_Btn.isAutoSpinning)
                            {
                                spin_Btn.spinBtnHoldCount = -1;
                                spin_Btn.isAutoSpinning = false;
                                spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                            }
                            // toggle tracks the open state. Open shows the inactive sprite and
                            // plays BetChoiceUp; close restores btn_Up and plays BetChoiceDown.
                            if (!toggle)
                            {
                                toggle = true;
                                spriteRend.sprite = btn_Inactive;
                                StartCoroutine(OpenBetChoices(toggle));
                            }
                            else
                            {
                                toggle = false;
                                spriteRend.sprite = btn_Up;
                                StartCoroutine(OpenBetChoices(toggle));
                            }
                            PlaySound("MenuAway");
                        }
                    }
                    break;
                case ButtonType.betChoice_1:
                    // The three choice buttons set coins per line to 1, 2 or 3. SetBetChoice then
                    // refreshes the bet display and closes the group.
                    player.coinsPerLine = 1;
                    SetBetChoice();
                    break;
                case ButtonType.betChoice_2:
                    player.coinsPerLine = 2;
                    SetBetChoice();
                    break;
                case ButtonType.betChoice_3:
                    player.coinsPerLine = 3;
                    SetBetChoice();
                    break;
                case ButtonType.plusPayline:
                    if (!locked)
                    {
                        if (spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }
                        // Payline count changes go through playLineObj. The press also forces the
                        // shared holder's x scale positive so the sprite faces the plus side.
                        playLineObj.AddOrMinusPaylines(true);
                        spriteRend.sprite = btn_Down;
                        spriteRend.gameObject.transform.localScale = new Vector3(payLineXScale, spriteRend.gameObject.transform.localScale.y, spriteRend.gameObject.transform.localScale.z);
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.minusPayline:
                    if (!locked)
                    {
                        if (spin_Btn.isAutoSpinning)
                        {
                            spin_Btn.spinBtnHoldCount = -1;
                            spin_Btn.isAutoSpinning = false;
                            spin_Btn.SetSpinAndAutoBtn(spin_Btn.isAutoSpinning);
                        }
                        playLineObj.AddOrMinusPaylines(false);
                        spriteRend.sprite = btn_Down;
                        // The negative x scale mirrors the same Pay_Holder sprite toward the minus
                        // side; y and z keep their current values.
                        spriteRend.gameObject.transform.localScale = new Vector3(-payLineXScale, spriteRend.gameObject.transform.localScale.y, spriteRend.gameObject.transform.localScale.z);
                        PlaySound("BtnPress");
                    }
                    break;
                case ButtonType.speed:
                    // Cycles speedDiv through 1, 2, 3 and back to 1, storing 1, 2 and 0 in Speed.
                    // For example, at 2 a press sets 3, shows x3 and stores 2. Any other speedDiv
                    // value matches no branch, and the press only plays a sound.
                    if (slotGameEngine.speedDiv == 1)
                    {
                        slotGameEngine.speedDiv = 2f;
                        spriteRend.sprite = btn_Down;
                        btn_Txt.text = "x2";
                        PlayerPrefs.SetInt("Speed", 1);
                    }
                    else if (slotGameEngine.speedDiv == 2f)
                    {
                        slotGameEngine.speedDiv = 3;
                        spriteRend.sprite = btn_Inactive;
                        btn_Txt.text = "x3";
                        PlayerPrefs.SetInt("Speed", 2);
                    }
                    else if (slotGameEngine.speedDiv == 3)
                    {
                        slotGameEngine.speedDiv = 1;
                        spriteRend.sprite = btn_Up;
                        btn_Txt.text = "x1";
                        PlayerPrefs.SetInt("Speed", 0);
                    }

                    PlaySound("BtnPress");
                    break;
                case ButtonType.ContinueBonusShow:
                    spriteRend.sprite = btn_Down;
                    // Shows the Enter button again and hides the free spins total panel.
                    playBtn.SetActive(true);
                    freeSpinsTotalBonusObj.SetActive(false);
                    PlaySound("BtnPress");
                    break;
            }
        }

        /// <summary>
        /// Shared by the three bet choice buttons after they set coinsPerLine. The order is:
        /// refresh the display, show pressed, then close the group through BetHolderBtn.
        /// </summary>
        void SetBetChoice()
        {
            bet_Obj.DisplayBet();
            spriteRend.sprite = btn_Down;
            AnimBetGroupDown();
            PlaySound("MenuAway");
        }

        /// <summary>
        /// Acts on the BetHolderBtn instance, not on this one. The coroutine runs on the calling
        /// component but changes betBtn's canPress and plays betBtn's animation. It does nothing
        /// when the group is already closed.
        /// </summary>
        public void AnimBetGroupDown()
        {
            if (betBtn.toggle)
            {
                StartCoroutine(betBtn.OpenBetChoices(false));
                betBtn.toggle = false;
                betBtn.spriteRend.sprite = betBtn.btn_Up;
            }
        }

        /// <summary>
        /// canPress stays false for the clip's length, so the bet button ignores presses until the
        /// animation finishes. The clip names must exist on the BetChoiceObj Animation, or the
        /// length lookup fails.
        /// </summary>
        public IEnumerator OpenBetChoices(bool openClose)
        {
            canPress = false;
            if (openClose)
            {
                betGroup.Play("BetChoiceUp");
                yield return new WaitForSeconds(betGroup["BetChoiceUp"].length);
            }
            else
            {
                betGroup.Play("BetChoiceDown");
                yield return new WaitForSeconds(betGroup["BetChoiceDown"].length);
            }

            canPress = true;
        }

        /// <summary>
        /// Unity calls this every frame while the pointer is held after pressing this collider. It
        /// compares the current position with the one saved on tap down.
        /// </summary>
        void OnMouseDrag()
		{
            if (!AdController.Showing)
            {
                switch (button_Type)
                {
                    case ButtonType.PayOutsDrag:
                        if (!isDragged)
                        {
                            if (slotTypeSetup.platform == RuntimePlatform.Android)
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            else
                                if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                                mouseDragPos_2 = Input.mousePosition;

                            // A horizontal move of more than 50 pixels turns one page. For
                            // example, a start at x 300 needs x above 350 to go with false, or
                            // below 250 to go with true.
                            if (mouseDragPos_2.x > mouseDragPos_1.x + 50)
                            {
                                if (!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(false));
                                    isDragged = true;
                                    PlaySound("PageFlip");
                                }
                            }
                            else if (mouseDragPos_2.x < mouseDragPos_1.x - 50)
                            {
                                if (!full_Menu.menuIsMoving)
                                {
                                    StartCoroutine(full_Menu.LoopThroughPayOuts(true));
                                    isDragged = true;
                                    PlaySound("PageFlip");
                                }
                            }
                        }
                        break;
                    case ButtonType.ReelsDrag:
                        if (!isDragged)
                        {
                            if (slotTypeSetup.platform == RuntimePlatform.Android)
                                mouseDragPos_2 = Input.GetTouch(0).position;
                            else
                                if (slotTypeSetup.platform == RuntimePlatform.WindowsEditor)
                                mouseDragPos_2 = Input.mousePosition;
                            // Screen y grows upward, so this fires on a downward swipe of more
                            // than 50 pixels. It starts a spin exactly as a tap on Spin would.
                            if (mouseDragPos_2.y < mouseDragPos_1.y - 50)
                            {
                                // Drag spins are refused while a spin is running, during autospin
                                // and during the bonus game.
                                if (spin_Btn.canPress && !spin_Btn.isAutoSpinning && !slotGameEngine.isInBonus)
                                {
                                    StatTracker.instance.AddIntStat("wk5R_reelDrag", 1);
                                    PlaySound("WoodenBtnPress");
                                    spin_Btn.sparklesBtn.SetActive(false);
                                    spin_Btn.spriteRend.sprite = spin_Btn.btn_Inactive;
                                    spin_Btn.spinBtnHoldCount = -1;
                                    spin_Btn.canPress = false;
                                    spin_Btn.RunSpin();
                                }
                            }
                        }
                        break;
                }
            }
		}

        /// <summary>
        /// Starts one spin. Outside the bonus it charges coinsPerLine times the total paylines
        /// first; inside the bonus it spins without charging.
        /// </summary>
        public void RunSpin()
        {
            if (!slotGameEngine.isInBonus) // if you are not in bonus
            {
                // For example, 2 coins per line on 20 lines costs 40. A balance of 100 passes and
                // MinusBalance is handed 60, the balance after the stake, rather than the stake
                // itself.
                if (PlayerControl.Player.balance >= (player.coinsPerLine * slotTypeSetup.payLinesTot))
                {
                    credits_Obj.DisplayCredits();
                    StartCoroutine(credits_Obj.MinusBalance(PlayerControl.Player.balance - (player.coinsPerLine * slotTypeSetup.payLinesTot)));
                    // The engine picks up the StartSpinning state. isSpinning is set so
                    // SetSpinAndAutoBtn keeps the button disabled until SetCanSpin.
                    slotGameEngine.GameState.State = Model.State.StartSpinning;
                    isSpinning = true;

                    AdController.Bet();
                    AdController.UpdateBalance(PlayerControl.Player.balance);
                }
                else
                {
                    // On short credits the button returns to idle and autospin stops. inError then
                    // blocks further spins until the notice is acknowledged with Notice_OK.
                    sparklesBtn.SetActive(true);
                    spriteRend.sprite = btn_Up;
                    spinBtnHoldCount = -1;
                    canPress = true;
                    isSpinning = false;
                    isAutoSpinning = false;
                    SetSpinAndAutoBtn(isAutoSpinning);
                    inError = true;
                    noticeMenu.SetNoticeType("Not Enough Credits|You do not have enough credits to initiate the transaction.|Error #1001");
                }
            }
            else // in bonus dont deplete balance
            {
                // Only the display is refreshed here; the balance is not checked or reduced during
                // the bonus.
                credits_Obj.DisplayCredits();
                slotGameEngine.GameState.State = Model.State.StartSpinning;
                isSpinning = true;
            }
        }

        /// <summary>
        /// true locks the button and shows it inactive; false unlocks it and shows btn_Up. On the
        /// object named PlusIndi the lock also applies to the minus payline button, whose own
        /// sprite is the same shared Pay_Holder.
        /// </summary>
        public void ActiveDeactivate(bool activeDeactive)
        {
            if (activeDeactive)
            {
                spriteRend.sprite = btn_Inactive;
                locked = true;
                if (gameObject.name == "PlusIndi")
                {
                    minusPayBtn.locked = true;
                }
            }
            else
            {
                spriteRend.sprite = btn_Up;
                locked = false;
                if (gameObject.name == "PlusIndi")
                {
                    minusPayBtn.locked = false;
                }
            }
        }

        /// <summary>
        /// Returns the Spin button to its ready state: sparkles on, not spinning, pressable,
        /// resting sprite.
        /// </summary>
        public void SetCanSpin()
        {
            sparklesBtn.SetActive(true);
            isSpinning = false;
            canPress = true;
            spriteRend.sprite = btn_Up;
        }

        /// <summary>
        /// The parameter shadows the field of the same name; callers pass the field's current
        /// value. true only blocks presses. false restores the labels and re-enables the look only
        /// if no spin is in flight.
        /// </summary>
        public void SetSpinAndAutoBtn(bool isAutoSpinning)
        {
            if (isAutoSpinning)
            {
                canPress = false;
            }
            else
            {
                btn_Txt.text = textFile.GetText("Spin");
                btn_Txt2.text = textFile.GetText("Hold for autospin");
                // With a spin still running the button stays inactive and unpressable, so stopping
                // autospin mid-spin cannot start an overlapping spin. SetCanSpin re-enables it
                // later.
                if (!isSpinning)
                {
                    Debug.Log("GetsIntoSpinBtnReset");
                    spriteRend.sprite = btn_Up;
                }
                else
                {
                    spriteRend.sprite = btn_Inactive;
                    canPress = false;
                }
            }
        }

        /// <summary>
        /// After a 0.01 second wait, a started session reloads Slot_Game in single mode, which
        /// replaces every loaded scene. Otherwise this button's object is hidden.
        /// </summary>
        IEnumerator UpdatePlayerSession()
        {
            yield return new WaitForSeconds(.01f);
            if (slotOnlineCalls.startGame) // if you are verified
            {
                SceneManager.LoadScene("Slot_Game"); // restart the game
            }
            else
            {
                gameObject.SetActive(false); // fade or wait time for animation to finish
            }
        }

        /// <summary>
        /// Plays a named click only while the Sound key is 0. All clicks share soundSource_1, so a
        /// new press cuts off the previous clip. An unknown name replays whatever clip was last
        /// assigned.
        /// </summary>
        void PlaySound(string soundType)
        {
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                switch (soundType)
                {
                    case "BtnPress":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.btnPress;
                        break;
                    case "WoodenBtnPress":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.woodenBtnPress;
                        break;
                    case "PageFlip":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.pageFlip;
                        break;
                    case "MenuAway":
                        slotTypeSetup.soundSource_1.clip = slotTypeSetup.menuAway;
                        break;
                }

                slotTypeSetup.soundSource_1.Play();
            }
        }
    }
}
