/*
 * Runs a slot machine's round cycle in Unity. Start looks up the scene objects, reads the speed
 * setting, registers the login callbacks and launches GameProcess, a coroutine that reads
 * GameState once per frame and runs one state at a time. A normal spin passes through
 * StartSpinning, MakeSlotSpinCall, StoreAndDisplaySpinResult, StopSpinning, CheckWin,
 * LoopThroughWin and ResetSpin; WaitingForAction idles until other code sets a new state. Bonus
 * spins skip the server request and re-read the static result. Server money values are divided by
 * the selected coin size into whole coins, kept in the static win and totBonusWin and in the
 * symbolArr grid that every display step uses.
 */
using Model;
using SlotOnlineControl;
using Slot_Type_SetUp_Control;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using PayLine_Control;
using Symbol_Control;
using Utility.SimpleJSON;
using PlayerControl;

namespace SlotEngineControl
{

    public class SlotGameEngine : MonoBehaviour
    {
        /// <summary>
        /// Moved to a fixed world position in StartGame once the login wait is over.
        /// </summary>
        public GameObject loadingSym;

        /// <summary>
        /// Holds one door per reel, indexed by reel number; Build_CoverDoors fills it and
        /// OpenCoverDoors opens every entry at once.
        /// </summary>
        private OpenCoverDoors[] coverDoorArr = new OpenCoverDoors[5];

        private BonusSoccerKick bonusSoccerKick;
        private ReelFocus reelFocus;

        private Button_Control.Buttons spinBtn;
        private Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;
		private SlotOnlineCalls slotOnlineCalls;
		private Win_Obj win_Obj;
		private Credits_Obj credits_Obj;
		[HideInInspector]
		public Player player;
		private PayLines_SetUp payLineSetUp;
        private BigWin bigWin;
        private Full_Menu fullMenu;
        private FadingSprite blackFade;
        private EnterScreen enterScreen;
        private TextFile textFile;
        private NoticeMenu noticeMenu;

        private Awards awards;

        private Button_Control.Buttons betBtn;
        private Button_Control.Buttons payLineBtn;

        private PayLine_Obj paylineObj;

        private Bet_Obj betObj;

        [HideInInspector]
        public float speedDiv = 1f;

        /// <summary>
        /// Set true once LoopThroughWin has finished with the lines, or when a bonus is entered,
        /// and cleared in MakeSlotSpinCall outside a bonus.
        /// </summary>
        public bool endOfPaylines;
        public bool isInBigWin;
        public bool isAtBonus;
        public bool isInTut;

        /// <summary>
        /// Static JSON spin reply that this class only reads, in StoreAndDisplaySpinResult; during
        /// a bonus that state reads it again without a new request.
        /// </summary>
        public static JSONNode result;

        public static bool animatePayLines;
        /// <summary>
        /// When true, SetCoinSizesToArray replaces coinSizes with the server's list.
        /// </summary>
        public bool usingCoinSizes;
        /// <summary>
        /// Every server amount is divided by coinSizes[player.coinValueSetNum]; e.g. a payout of
        /// 2.5 at coin size 0.5 becomes 5 coins.
        /// </summary>
        public double[] coinSizes;

        private int[,] reelArr;
        private int[,] bonusesArr;

        /// <summary>
        /// StartSpinning and StopSpinning index this with coverReelArr's indices, so it needs at
        /// least one entry per cover reel.
        /// </summary>
        public ScrollTexture[] scollReelArr;
        private CoverReel[] coverReelArr;

        /// <summary>
        /// Grid of symbol components indexed [reel, row], built once in Build_ReelObject; every
        /// display, payline and award step reads it.
        /// </summary>
        private Symbol[,] symbolArr;
        private Symbol[,] bleedSymbolArr;

        [HideInInspector]
        public int[,] holdPaylinesArr;

        /// <summary>
        /// Coins won this round; cleared in MakeSlotSpinCall outside a bonus and added to in
        /// StoreAndDisplaySpinResult.
        /// </summary>
        public static int win;
        /// <summary>
        /// Sum of the bonus picks' payouts in coins, taken from the reply's first attachment.
        /// </summary>
        public static int totBonusWin;
        
		private string playerToken;

        /// <summary>
        /// Reused as a vertical cursor when placing symbols and cover doors.
        /// </summary>
        private float symPos_Y;
        /// <summary>
        /// Local Y of every cover reel: minus the symbols per reel, e.g. -3 for three rows.
        /// </summary>
        private float reelPos_Y;
        private float reel_YScale;
        /// <summary>
        /// True when the first four reels show two or more scatter symbols; StopSpinning then plays
        /// a build-up before the last reel stops.
        /// </summary>
        private bool maybeScatter;

        private Transform scrollReels_Home;
        private Transform coverReels_Home;
        private Transform symbol_Home;

        private GameObject camHolder;
        private GameObject scroll_Reel;
        private GameObject cover_Reel;
        private GameObject symbol;
        private GameObject coverDoors;
        private GameObject paylineWinDis;
        private GameObject scatterBuildUp;
        private GameObject tut;
        private GameObject freeSpinsObj;
        private GameObject quickPass;
        private GameObject buttonLock;
        private GameObject freeSpinsTotalBonusObj;
        private GameObject signalIndi;
        private GameObject animatedGirl;

        private Animation paylineInfoHolder;
        private Animation bonus_BuildUp;
        private Animation logo;
        private Animation spinBtnHold;

        private TextMesh paylineWin_Txt;
        public TextMesh loginStatus_Txt;
        private Animation sword_play;

        private SpriteRenderer bonusGame_ImgTxt;

        [HideInInspector]
        public GameObject confettiParticles;
        [HideInInspector]
        public bool gameHasStarted;
        [HideInInspector]
        public bool isInBonus;
        [HideInInspector]
        public int resultTotBonus;

        public SpriteRenderer game_backdrop;
        public Sprite normalGameBack;
        public Sprite bonusGameBack;

        /// <summary>
        /// Time.time when login began; StartGame keeps the login screen up until five seconds after
        /// it.
        /// </summary>
        private float timeCheck;

        /// <summary>
        /// Copied from slotTypeSetUp in Start; this class only logs them.
        /// </summary>
        private static string _gamePackageName = null;
        private static string _appKey = null;
        private static int _appId = 0;
        private AndroidJavaObject _hwExtension = null;

        /// <summary>
        /// Names the skippable display now running: "isShowingPaylines", "isShowingBonusBuildUp" or
        /// empty; QuickPass switches on it.
        /// </summary>
        public string inActionType;

        /// <summary>
        /// Set by QuickPass to cut the payline display short; LoopThroughWin checks it before and
        /// after drawing each line.
        /// </summary>
        private bool skipPayLines = false;
        /// <summary>
        /// Set by QuickPass so WaitForBonusBuildUp does not start the bonus fade a second time.
        /// </summary>
        private bool skipBonusBuildUp = false;

        private int countTimes = 0;
        private int freeSpinsAmm = 0;
        private int totalFreeSpinsMade = 0;
        private int scatterAmm = 0;
        private int prevPaylines = 0;
        private int prevBet = 0;

        private int addBonusSpinCount = 0;
        /// <summary>
        /// Counted up once per frame in Update while canWaitSpin, capped at 200; StopSpinning waits
        /// until it reaches 100, so the reels spin for at least 100 frames after the request.
        /// </summary>
        private int waitSpinCount = 0;
        /// <summary>
        /// Records win during a bonus in CheckWin; cleared with the other round totals outside a
        /// bonus.
        /// </summary>
        private int bonusAdd;

        /// <summary>
        /// Award flags read by LoopThroughAwards; all are cleared at the start of each non-bonus
        /// spin.
        /// </summary>
        private bool missionDone_2;
        private bool missionDone_3;
        private bool missionDone_4;
        private bool missionDone_5;
        private bool missionDone_6;

        private bool bonusGameDone = false;
        private bool openedWinObjOnBonus = false;
        private bool canWaitSpin = false;
        /// <summary>
        /// False from StartSpinning until ResetSpin; ShowAd only shows an ad while this is true.
        /// </summary>
        private bool idle = true;

        /// <summary>
        /// Frame counter for each line shown in LoopThroughWin; QuickPass sets it to 100 so the
        /// current wait ends at once.
        /// </summary>
        private int waitCount = 0;
        /// <summary>
        /// Passed to awards as the progress of goals 1 and 2 in LoopThroughAwards.
        /// </summary>
        private int winWithWildCount;
        private int winOnFiveSymbols;
        private int huaweiRetryCount = 0;
        private int coverCount;
        private int maxReels;
        private int maxSymPerReel;
        private int payLinesTot;
        private int paySymbolCount;

        private int winPayline;
        /// <summary>
        /// Running sum of bonus pick payouts in coins; cleared outside a bonus in MakeSlotSpinCall.
        /// </summary>
        private int bonusWinAmm;

        /// <summary>
        /// Kept as the reply's string and compared to "true", so any other text counts as no
        /// scatter.
        /// </summary>
        private string isScatter;
        /// <summary>
        /// Number of lines that paid this spin, and the row count of holdPaylinesArr.
        /// </summary>
        private int resultTotPaylines;
        /// <summary>
        /// Step counter for LoopThroughAwards: steps 1 to 6 map to goals 0 to 5, and past 7 the
        /// round resets.
        /// </summary>
        public int awardCheckInt;

        private Model.GameState gameState;
        /// <summary>
        /// Public access to the state that GameProcess reads each frame; setting State here is how
        /// other components move the machine on.
        /// </summary>
        public Model.GameState GameState
        {
            get { return gameState; }
            set { gameState = value; }
        }

        /// <summary>
        /// Shows an ad only between rounds, and cancels auto spin first so no new spin starts
        /// behind the ad.
        /// </summary>
        public void ShowAd()
        {
            if (idle)
            {
                Debug.Log("Showing Ad Now");
                if (spinBtn.isAutoSpinning)
                {
                    spinBtn.spinBtnHoldCount = -1;
                    spinBtn.isAutoSpinning = false;
                    spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                }
                AdController.ShowAd();
            }
            else
            {
                Debug.Log("Tried To Show Ad");
            }
        }

        /// <summary>
        /// Records the seconds since startup under the game's statsID and forces an upload before
        /// the app exits.
        /// </summary>
        private void OnApplicationQuit()
        {
            StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_playtime", Convert.ToInt32(Time.time));
            StatTracker.instance.OverrideUpload();
        }

        /// <summary>
        /// Collects every scene reference, reads settings and starts both the state machine and the
        /// login flow.
        /// </summary>
        void Start()
        {
            // Keeps the device screen from dimming while the game runs.
            Screen.sleepTimeout = (int)UnityEngine.SleepTimeout.NeverSleep;

            // Each GameObject.Find needs an active object of exactly that name; when none is found
            // it returns null and the GetComponent after it throws a NullReferenceException.
            slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
            payLineSetUp = GameObject.Find("Payline_SetUp").GetComponent<PayLines_SetUp>();
			slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();

            bonusSoccerKick = GameObject.Find("SoccerBonusGame").GetComponent<BonusSoccerKick>();
            enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
            noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();

            textFile = GameObject.Find("Text").GetComponent<TextFile>();

            spinBtnHold = GameObject.Find("Spin_Obj").GetComponent<Animation>();

			paylineWinDis = GameObject.Find("PaylineWinDis_Obj");
            // Hidden only after being found, because GameObject.Find skips inactive objects.
            paylineWinDis.SetActive(false);

			win_Obj = GameObject.Find("Win_Obj").GetComponent<Win_Obj>();
			credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
			player = GameObject.Find("Player").GetComponent<Player>();
		    spinBtn = GameObject.Find("Spin_Btn").GetComponent<Button_Control.Buttons>();
            // transform.Find also returns inactive children, so objects under Menu can stay hidden
            // in the scene.
            bigWin = GameObject.Find("Menu").transform.Find("BigWin_Obj").GetComponent<BigWin>();
            fullMenu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            awards = GameObject.Find("Awards").GetComponent<Awards>();

            blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();

            paylineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();

            betObj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();

            confettiParticles = GameObject.Find("Main Camera").transform.Find("ConfettiParticles").gameObject;
            signalIndi = GameObject.Find("SignalIndi");

            logo = GameObject.Find("MainLogo").GetComponent<Animation>();

            bonus_BuildUp = GameObject.Find("Display").transform.Find("Bonus_BuildUp").GetComponent<Animation>();
            animatedGirl = bonus_BuildUp.transform.Find("AnimatedGirl").gameObject;
            bonusGame_ImgTxt = bonus_BuildUp.transform.Find("BonusGameTxt").GetComponent<SpriteRenderer>();

            camHolder = GameObject.Find("CamHolder");

            coverDoors = slotTypeSetUp.coverDoors;
            scroll_Reel = slotTypeSetUp.scroll_Reel;
            cover_Reel = slotTypeSetUp.cover_Reel;
            symbol = slotTypeSetUp.symbol;

			maxReels = slotTypeSetUp.slot_reels;
			maxSymPerReel = slotTypeSetUp.slot_SymbolsPerReel;
			payLinesTot = slotTypeSetUp.payLinesTot;

            // The grid is sized from the setup object, so all reel and row loops below run to
            // maxReels and maxSymPerReel.
            symbolArr = new Symbol[this.maxReels, this.maxSymPerReel];
            coverReelArr = new CoverReel[slotTypeSetUp.slot_reels];

            // With three symbols per reel, the top symbol sits at local Y 2 and each cover reel at
            // Y -3.
            symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1;
            reelPos_Y = -slotTypeSetUp.slot_SymbolsPerReel;
            reel_YScale = slotTypeSetUp.slot_SymbolsPerReel;

			scrollReels_Home = GameObject.Find("Scroll_Reels").transform;
			coverReels_Home = GameObject.Find("Cover_Reels").transform;
			
            paylineWin_Txt = paylineWinDis.transform.Find("PayDisplayTxt").GetComponent<TextMesh>();

            loginStatus_Txt = enterScreen.transform.Find("LoginStatusDisplay").transform.Find("LoginStatus_Txt").GetComponent<TextMesh>();

            scatterBuildUp = GameObject.Find("Display").transform.Find("ScatterBuildUp").gameObject;
            tut = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").gameObject;
            freeSpinsObj = GameObject.Find("Menu").transform.Find("FreeSpins_Obj").gameObject;
            quickPass = GameObject.Find("QuickPass").gameObject;

			// Cleared here and filled by TokenSetEvent once ParameterScript has a token.
			playerToken = "";
			
            bonusGame_ImgTxt.sprite = textFile.GetSprite("Bonus game");
			
            // Stays hidden until LoopThroughWin shows it, so the skip control appears only while
            // lines are on screen.
            quickPass.SetActive(false);

            _gamePackageName = slotTypeSetUp._gamePackageName;
            _appKey = slotTypeSetUp._appKey;
            _appId = slotTypeSetUp._appId;

            Debug.Log(string.Format("_gamePackageName = {0} : _appKey = {1} : _appId = {2}", _gamePackageName, _appKey, _appId));

            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install plays at normal
            // speed; 1 doubles the speed and any other value triples it.
            if (PlayerPrefs.GetInt("Speed") == 0)
            {
                this.speedDiv = 1f;
            }
            else if (PlayerPrefs.GetInt("Speed") == 1)
            {
                this.speedDiv = 2f;
            }
            else
            {
                this.speedDiv = 3f;
            }

            // Both events lead to CheckCanContinueToRegister, so registration starts as soon as
            // ParameterScript reports it may continue, whichever event arrives first.
            ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);

            // The machine begins by building the reels in its first pass, while login runs at the
            // same time.
            GameState = new Model.GameState(Model.State.Build_ReelObject);
            StartCoroutine(GameProcess());

            StartLogin();
        }

        private void StartLogin()
        {
            // Marks the start of the minimum login screen time that StartGame waits out.
            timeCheck = Time.time;
            loginStatus_Txt.text = textFile.GetText("Huawei login");
            CheckCanContinueToRegister();
        }

        private void EndpointConfigSetEvent()
        {
            CheckCanContinueToRegister();
        }

        private void TokenSetEvent()
        {
            playerToken = ParameterScript.Instance.Token;
            CheckCanContinueToRegister();
        }

        /// <summary>
        /// Shows the registration text and sends the token to the server only when ParameterScript
        /// allows it; otherwise it does nothing until a later event calls it again.
        /// </summary>
        private void CheckCanContinueToRegister()
        {
            if (ParameterScript.Instance.ContinueToRegister)
            {
                loginStatus_Txt.text = textFile.GetText("Register player");
                slotOnlineCalls.RegisterPlayer(ParameterScript.Instance.Token);
            }
        }

        void Update()
        {
            // Escape is also the Android back key; the play time is saved and uploaded before
            // quitting.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_playtime", Convert.ToInt32(Time.time));
                StatTracker.instance.OverrideUpload();
                ParameterScript.Quit();
            }

            // Gives StopSpinning its minimum spin time in frames; the cap at 200 keeps the counter
            // small while it waits.
            if (canWaitSpin)
            {
                if (waitSpinCount < 200)
                {
                    waitSpinCount += 1;
                }
            }
        }

		/// <summary>
		/// Loops forever, handling one state per pass; the yield null at the end puts at least a
		/// frame between passes, and states that yield WaitForSeconds hold the loop until they
		/// finish.
		/// </summary>
		IEnumerator GameProcess()
		{
            while (true)
            {
                switch (GameState.State)
                {
                    case State.Build_ReelObject:
                        // Runs once: it builds the cover reels and symbols, gives each symbol its
                        // paylines, then leaves this state.
                        float coverReelPos_X = 1;

                        float scrollReelPos_Y = 0f;

                        GameObject coverReel;
                        GameObject symbol;

                        // Offsets go 0, 0.5, 1.0 and so on, so the scrolling textures do not move
                        // in step.
                        for (int i = 0; i < scollReelArr.Length; i++)
                        {
                            scollReelArr[i].offset = scrollReelPos_Y;
                            scrollReelPos_Y += 0.5f;
                        }

                        coverReelPos_X = 1f;
                        this.reel_YScale = slotTypeSetUp.slot_SymbolsPerReel + 0.4f;

                        // Cover reels are placed 2.1 units apart starting at x = 1: 1, 3.1, 5.2
                        // and on.
                        for (int i = 0; i < coverReelArr.Length; i++)
                        {
                            coverReel = (GameObject)Instantiate(cover_Reel, coverReels_Home.transform.position, cover_Reel.transform.rotation);
                            coverReel.transform.parent = coverReels_Home;
                            coverReel.name = "Cover_Reel_" + i;
                            coverReel.transform.localPosition = new Vector3(coverReelPos_X, reelPos_Y, 0);
                            coverReel.transform.localScale = new Vector3(1.06f, 1f, 1f);
                            coverReelPos_X += 2.1f;

                            this.coverReelArr[i] = coverReel.GetComponent<CoverReel>();
                        }

                        for (int i = 0; i < maxReels; i++)
                        {
                            // Reset for each reel, so rows go down from the top in steps of 2:
                            // with three rows, Y is 2, 0 and -2.
                            symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1f;

                            for (int j = 0; j < maxSymPerReel; j++)
                            {
                                // Found by the name given just above, so the cover reels must be
                                // built before this loop.
                                symbol_Home = GameObject.Find("Cover_Reel_" + i).transform.Find("Cover_Reel_Obj");
                                symbol = (GameObject)Instantiate(this.symbol, symbol_Home.transform.position, this.symbol.transform.rotation);
                                symbol.transform.parent = symbol_Home;
                                symbol.name = "Symbol_" + j;
                                symbol.transform.localPosition = new Vector3(0f, symPos_Y, -0.1f);
                                symbol.transform.localScale = new Vector3(1f, 1f, 1f);
                                symPos_Y -= 2.0f;

                                this.symbolArr[i, j] = symbol.GetComponent<Symbol_Control.Symbol>();

                                this.symbolArr[i, j].reelID = i;
                                this.symbolArr[i, j].positionOnReel = j;

                                // Every slot starts as -1, meaning no line; the loop below packs
                                // the indices of the lines through this cell at the front.
                                symbol.GetComponent<Symbol_Control.Symbol>().payLines = new int[payLinesTot];

                                for (int tz = 0; tz < symbol.GetComponent<Symbol_Control.Symbol>().payLines.Length; tz++)
                                {
                                    symbol.GetComponent<Symbol_Control.Symbol>().payLines[tz] = -1;
                                }

                                int getInt = 0;
                                for (int k = 0; k < payLinesTot; k++)
                                {
                                    for (int q = 0; q < maxReels; q++)
                                    {
                                        if (symbolArr[i, j].reelID == q && symbolArr[i, j].positionOnReel == PayLines_SetUp.payLineArr[k, q])
                                        {
                                            symbolArr[i, j].payLines[getInt] = k;
                                            getInt += 1;
                                        }
                                    }
                                }
                            }
                        }

                        // Leaving this state keeps the build from repeating; the next state has no
                        // case in this switch, so the loop idles until other code sets one.
                        GameState.State = State.Init_Huawei;
                        break;
                    // Adds one door per reel at a random row offset; Random.Range with int bounds
                    // excludes 3, so getPegPos is 0, 1 or 2, giving Y 2, 0 or -2.
                    case State.Build_CoverDoors:
                        GameObject coverDoor;
                        Transform posInReel;

                        coverDoor = this.gameObject;
                        int getPegPos = 0;

                        for (int i = 0; i < maxReels; i++)
                        {
                            getPegPos = UnityEngine.Random.Range(0, 3);

                            switch (getPegPos)
                            {
                                case 0:
                                    symPos_Y = 2f;
                                    break;
                                case 1:
                                    symPos_Y = 0f;
                                    break;
                                case 2:
                                    symPos_Y = -2f;
                                    break;
                            }

                            posInReel = GameObject.Find("Cover_Reel_" + i).transform.Find("Cover_Reel_Obj");
                            coverDoor = (GameObject)Instantiate(coverDoors, posInReel.transform.position, coverDoors.transform.rotation);
                            coverDoor.transform.parent = posInReel;
                            coverDoor.name = "Cover_Door_" + i;
                            coverDoor.transform.localPosition = new Vector3(0.0f, symPos_Y, -0.2f);
                            coverDoor.transform.localScale = new Vector3(1f, 1f, 1f);

                            this.coverDoorArr[i] = coverDoor.GetComponent<OpenCoverDoors>();
                        }
                        break;
                    // Starts each reel's animation and texture drop in turn, then either requests
                    // a result or, in a bonus, uses the stored one.
                    case State.StartSpinning:
                        this.idle = false;
                        // A "Sound" value of 0 means sound on here; SetUpBonusBuildUp mutes on 1.
                        if (PlayerPrefs.GetInt("Sound") == 0)
                        {
                            slotTypeSetUp.soundSource_4.clip = slotTypeSetUp.reelHum;
                            slotTypeSetUp.soundSource_4.Play();
                        }

                        for (int i = 0; i < coverReelArr.Length; i++)
                        {
                            coverReelArr[i].StartReelAnim(Slot_Type_SetUp_Control.Slot_Type_SetUp.slotSpinType);
                            StartCoroutine(scollReelArr[i].PlayDrop());
                            // Staggers the start: each reel begins startReelPause / speedDiv
                            // seconds after the one before.
                            yield return new WaitForSeconds((float)(slotTypeSetUp.startReelPause / speedDiv));
                        }
                        

                        yield return new WaitForSeconds((float)(0.5f / speedDiv));
                        // Bonus spins make no request and go straight to StoreAndDisplaySpinResult
                        // with the result already held.
                        if (isInBonus)
                        {
                            yield return new WaitForSeconds((float)(1f / speedDiv));
                            GameState.State = State.StoreAndDisplaySpinResult;
                        }
                        else
                        {
                            GameState.State = State.MakeSlotSpinCall;
                        }
                        break;
                    // Until waitSpinCount reaches 100 this case does nothing, and the loop checks
                    // again next frame.
                    case State.StopSpinning:
                        if (waitSpinCount >= 100)
                        {
                            canWaitSpin = false;

                            for (int i = 0; i < coverReelArr.Length; i++)
                            {
                                coverReelArr[i].EndReelAnim(Slot_Type_SetUp_Control.Slot_Type_SetUp.slotSpinType);
                                scollReelArr[i].PlayExit();

                                if (PlayerPrefs.GetInt("Sound") == 0)
                                {
                                    slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.dropReel;
                                    slotTypeSetUp.soundSource_2.Play();
                                }

                                // After a failed request the reels still stop one by one, but no
                                // scatter build-up is played.
                                if (!slotOnlineCalls.spinFailed)
                                {
                                    // Runs after the second to last reel stops (i == 3 with five
                                    // reels): it fades non-scatter symbols on the first four
                                    // reels, animates the scatters and holds for endReelPause + 3
                                    // s before the last reel.
                                    if (maybeScatter && (i == (coverReelArr.Length - 2)))
                                    {
                                        yield return new WaitForSeconds((float)(0.25f / speedDiv));

                                        for (int l = 0; l < 4; l++)
                                        {
                                            for (int j = 0; j < maxSymPerReel; j++)
                                            {
                                                if (!symbolArr[l, j].isScatter)
                                                {
                                                    symbolArr[l, j].FadeTo(false);
                                                }
                                                else
                                                {
                                                    symbolArr[l, j].AnimateSymbol();
                                                }

                                                yield return new WaitForSeconds(0.01f);
                                            }
                                        }

                                        if (PlayerPrefs.GetInt("Sound") == 0)
                                        {
                                            slotTypeSetUp.soundSource_4.clip = slotTypeSetUp.buildUp;
                                            slotTypeSetUp.soundSource_4.Play();
                                        }
                                        scatterBuildUp.SetActive(true);

                                        yield return new WaitForSeconds((float)((this.slotTypeSetUp.endReelPause + 3f) / speedDiv));
                                        scatterBuildUp.SetActive(false);
                                    }
                                    else
                                    {
                                        yield return new WaitForSeconds((float)(this.slotTypeSetUp.endReelPause / speedDiv));
                                    }
                                }
                                else
                                {
                                    yield return new WaitForSeconds((float)(this.slotTypeSetUp.endReelPause / speedDiv));
                                }
                            }

                            // Restores the faded symbols and stops the scatter particles on the
                            // first four reels once every reel has stopped.
                            if (isScatter == "true")
                            {
                                yield return new WaitForSeconds((float)(0.75f / speedDiv));

                                for (int l = 0; l < 4; l++)
                                {
                                    for (int j = 0; j < maxSymPerReel; j++)
                                    {
                                        if (!symbolArr[l, j].isScatter)
                                        {
                                            symbolArr[l, j].FadeTo(true);
                                        }
                                        else
                                        {
                                            symbolArr[l, j].SetParticlesOff();
                                        }
                                        yield return new WaitForSeconds(0.01f);
                                    }
                                }
                            }

                            // Scrolling stops only after every reel has dropped, so no reel
                            // freezes early.
                            for (int i = 0; i < scollReelArr.Length; i++)
                            {
                                scollReelArr[i].canScroll = false;
                            }
                            if (PlayerPrefs.GetInt("Sound") == 0)
                            {
                                slotTypeSetUp.soundSource_4.Stop();
                                slotTypeSetUp.soundSource_5.Stop();
                            }

                            yield return new WaitForSeconds((float)(0.25f / speedDiv));

                            // A failed spin cancels auto spin so the request is not repeated in a
                            // loop, then skips the win check.
                            if (!slotOnlineCalls.spinFailed)
                                GameState.State = State.CheckWin;
                            else
                            {
                                if (spinBtn.isAutoSpinning)
                                {
                                    spinBtn.spinBtnHoldCount = -1;
                                    spinBtn.isAutoSpinning = false;
                                    spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                                }
                                GameState.State = State.ResetSpin;
                            }
                        }
                        break;
                    // Clears the per-round totals only outside a bonus, so bonus spins keep adding
                    // to the same round.
                    case State.MakeSlotSpinCall:
                        if (isInBonus == false)
                        {
                            endOfPaylines = false;
                            totBonusWin = 0;
                            resultTotBonus = 0;
                            totalFreeSpinsMade = 0;
                            addBonusSpinCount = 0;
                            awardCheckInt = 0;
                            missionDone_2 = false;
                            missionDone_3 = false;
                            missionDone_4 = false;
                            missionDone_5 = false;
                            missionDone_6 = false;
                            winWithWildCount = 0;
                            winOnFiveSymbols = 0;
                            waitCount = 0;
                            win = 0;
                            resultTotPaylines = 0;
                            bonusWinAmm = 0;
                            bonusAdd = 0;
                        }

                        // Counts plays per payline setting and per coins per line; only 1, 2 and 3
                        // coins have a stat key.
                        StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_playTotPL_" + slotTypeSetUp.payLinesTot, 1);
                        prevPaylines = slotTypeSetUp.payLinesTot;
                        prevBet = player.coinsPerLine;
                        switch (player.coinsPerLine)
                        {
                            case 1:
                                StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_coinPref_1", 1);
                                break;
                            case 2:
                                StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_coinPref_2", 1);
                                break;
                            case 3:
                                StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_coinPref_3", 1);
                                break;
                        }
                        
                        // Restarts the minimum spin timer that StopSpinning waits on.
                        waitSpinCount = 0;
                        canWaitSpin = true;

                        // Set before the request, so any state the request sets stays in place.
                        GameState.State = State.WaitingForAction;
                        slotOnlineCalls.GetSpinResult(SlotOnlineCalls._playerToken, slotTypeSetUp.payLinesTot, player.coinsPerLine, 0);
                        break;
                    // Reads the reply: bonus picks, balance, line wins, scatter win and the symbol
                    // grid, and converts amounts to coins.
                    case State.StoreAndDisplaySpinResult:
                        // Holds at most 25 winning lines, so payLinesTot must not exceed 25.
                        int[] winPayLinesTemp = new int[25];
                        int[] winSymNumTemp = new int[25];
                        int amountOfPayline = 0;
                        resultTotPaylines = 0;

                        maybeScatter = false;
                        int scatterCount = 0;

                        totBonusWin = 0;
                        resultTotBonus = 0;
                        totalFreeSpinsMade = 0;
                        addBonusSpinCount = 0;

                        // Flags in the reply are strings, so only the exact text "true" counts.
                        string isAttachment = (string)result["HasAttachments"];

                        if (isAttachment == "true")
                        {
                            // Each pick's payout becomes a shot value in coins; Convert.ToInt32
                            // rounds a double to the nearest whole number, with halves going to
                            // the even one, so 2.5 becomes 2.
                            resultTotBonus = result["Attachments"][0]["Picks"].Count;
                            Debug.Log("resultTotBonus = " + resultTotBonus);
                            for (int i = 0; i < resultTotBonus; i++)
                            {
                                bonusWinAmm += (Convert.ToInt32(result["Attachments"][0]["Picks"][i]["Payout"].AsDouble / coinSizes[player.coinValueSetNum]));
                                bonusSoccerKick.shotsArr[i] = Convert.ToInt32(result["Attachments"][0]["Picks"][i]["Payout"].AsDouble / coinSizes[player.coinValueSetNum]);
                            }

                            totBonusWin = bonusWinAmm;
                            Debug.Log("bonusWin = " + totBonusWin);
                            // Stored so the bonus total survives in PlayerPrefs.
                            PlayerPrefs.SetFloat("TotBonusWin", totBonusWin);

                        }

                        Debug.Log(result["Balance"]);
                        // The balance is converted to coins like every other amount.
                        Player.balance = Convert.ToInt32(result["Balance"].AsDouble / coinSizes[player.coinValueSetNum]);
                        Debug.Log(Player.balance);

                        for (int i = 0; i < slotTypeSetUp.payLinesTot; i++)
                        {
                            win += Convert.ToInt32(result["GameResult"]["PaylineWinnings"][i].AsDouble / coinSizes[player.coinValueSetNum]);
                            int checkWin = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][i].AsDouble / coinSizes[player.coinValueSetNum]);
                            if (checkWin > 0)
                            {
                                winPayLinesTemp[amountOfPayline] = i;
                                // SymbolCounts entries are parsed from strings; int.Parse throws
                                // on text that is not a number.
                                winSymNumTemp[amountOfPayline] = int.Parse((string)result["GameResult"]["SymbolCounts"][i]);

                                amountOfPayline++;
                                // resultTotPaylines is reset each spin, like winPayLinesTemp;
                                // holdPaylinesArr below relies on the two counts matching.
                                resultTotPaylines++;
                            }
                        }
                        isScatter = (string)result["GameResult"]["HasScatter"];

                        if (isScatter == "true")
                        {
                            // The scatter win adds to win but does not add a line to
                            // holdPaylinesArr.
                            win += Convert.ToInt32(result["GameResult"]["ScatterWin"].AsDouble / coinSizes[player.coinValueSetNum]);
                        }

                        for (int i = 0; i < maxReels; i++)
                        {
                            for (int j = 0; j < maxSymPerReel; j++)
                            {
                                // Display[i][j] is reel i, row j; setting each symbol also sets
                                // the isScatter flags used below.
                                symbolArr[i, j].SetSymbol(int.Parse((string)result["GameResult"]["Display"][i][j]));
                            }
                        }

                        // Rebuilt only when a line paid; otherwise the old array stays, but every
                        // loop over it stops at resultTotPaylines, which is 0.
                        if (resultTotPaylines > 0)
                        {
                            holdPaylinesArr = new int[resultTotPaylines, 3];

                            for (int i = 0; i < resultTotPaylines; i++)
                            {
                                holdPaylinesArr[i, 0] = winPayLinesTemp[i];
                                holdPaylinesArr[i, 1] = winSymNumTemp[i];
                                holdPaylinesArr[i, 2] = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][winPayLinesTemp[i]].AsDouble / coinSizes[player.coinValueSetNum]);
                            }
                        }

                        // Counts scatters on the first four reels only; e.g. scatters on reels 1
                        // and 3 give 2, which turns the stopping build-up on.
                        for (int i = 0; i < 4; i++)
                        {
                            for (int j = 0; j < maxSymPerReel; j++)
                            {
                                if (symbolArr[i, j].isScatter)
                                {
                                    scatterCount++;
                                }

                                if (scatterCount >= 2)
                                {
                                    maybeScatter = true;
                                }
                            }
                        }
                        
                        // StopSpinning still waits for the minimum spin time before the reels
                        // land.
                        GameState.State = State.StopSpinning;
                        break;
                    // Starts every door's opening coroutine together, with the door sound when
                    // sound is on.
                    case State.OpenCoverDoors:
                        yield return new WaitForSeconds((float)(0.5f / speedDiv));

                        if (PlayerPrefs.GetInt("Sound") == 0)
                        {
                            slotTypeSetUp.soundSource_3.clip = slotTypeSetUp.hideDoorsOpen;
                            slotTypeSetUp.soundSource_3.Play();
                        }

                        for (int i = 0; i < coverDoorArr.Length; i++)
                        {
                            StartCoroutine(coverDoorArr[i].OpenDoors());
                        }

                        yield return new WaitForSeconds(0.5f);
                        break;
                    // On a win it updates the displays and awards, then shows the lines; with no
                    // win it resets the win display and ends the round.
                    case State.CheckWin:
                        if (win > 0)
                        {
                            // Closes the menu so it does not cover the win display.
                            CheckIfMenuOpen();
                            if (!isInBonus)
                            {
                                win_Obj.AddWin(win);
                            }
                            else
                            {
                                // In a bonus win already includes what earlier bonus spins added
                                // up, and bonusAdd keeps that running total.
                                win_Obj.AddWin(win);
                                bonusAdd = win;
                            }

					        // Animates the credits toward the balance the server sent.
					        StartCoroutine(credits_Obj.AddBalance(Player.balance));

                            // Dims symbols one at a time, 0.02 s each; a 5 by 3 grid takes 0.3 s.
                            for (int i = 0; i < maxReels; i++)
                            {
                                for (int j = 0; j < maxSymPerReel; j++)
                                {
                                    symbolArr[i, j].SetSymbolAsInactive();
                                    yield return new WaitForSeconds(0.02f);
                                }
                            }

                            if (PlayerPrefs.GetInt("Sound") == 0)
                            {
                                slotTypeSetUp.soundSource_1.clip = slotTypeSetUp.win;
                                slotTypeSetUp.soundSource_1.Play();
                            }

                            // More than one paying line completes goal 3.
                            if (resultTotPaylines > 1)
                            {
                                missionDone_4 = true;
                            }

                            // Award counts are taken before the lines are shown.
                            CheckForSymbolAndPayLineAwards();
                            skipPayLines = false;
                            GameState.State = State.LoopThroughWin;
                        }
                        else
                        {
                            win_Obj.SetWinReset();
                            
                            yield return new WaitForSeconds(0.1f);
                            GameState.State = State.ResetSpin;
                        }
                        break;
                    // Shows each paying line in turn: it dims all symbols, animates the ones on
                    // the line, draws it with its label, and waits about 60 short steps unless
                    // skipped.
                    case State.LoopThroughWin:
                        inActionType = "isShowingPaylines";
                        quickPass.SetActive(true);

                        for (int i = 0; i < maxReels; i++)
                        {
                            for (int j = 0; j < maxSymPerReel; j++)
                            {
                                symbolArr[i, j].SetSymbolAsInactive();
                            }
                        }

                        if (resultTotPaylines > 0)
                        {
                            for (int j = 0; j < resultTotPaylines; j++)
                            {
                                if (skipPayLines)
                                {
                                    break;
                                }

                                int symCount = 0;
                                paylineWinDis.SetActive(false);
                                payLineSetUp.DeletePaylines();
                                for (int i = 0; i < maxReels; i++)
                                {
                                    for (int k = 0; k < maxSymPerReel; k++)
                                    {
                                        symbolArr[i, k].SetSymbolAsInactive();
                                    }
                                }

                                for (int i = 0; i < maxReels; i++)
                                {
                                    for (int k = 0; k < maxSymPerReel; k++)
                                    {
                                        for (int l = 0; l < symbolArr[i, k].payLines.Length; l++)
                                        {
                                            // Only the first holdPaylinesArr[j, 1] matches in reel
                                            // order light up, so a three-symbol win on a line
                                            // lights reels 0 to 2.
                                            if (symbolArr[i, k].payLines[l] == holdPaylinesArr[j, 0] && symCount < holdPaylinesArr[j, 1])
                                            {
                                                symbolArr[i, k].AnimateSymbol();
                                                symCount += 1;
                                            }
                                        }
                                    }
                                }

                                paylineWinDis.SetActive(true);
                                payLineSetUp.CreateDrawPayline(holdPaylinesArr[j, 0], holdPaylinesArr[j, 1], holdPaylinesArr[j, 2]);
                                // Line numbers are shown counting from 1.
                                paylineWin_Txt.text = (holdPaylinesArr[j, 0] + 1).ToString();

                                // The label's height is taken from the line's row on the first
                                // reel.
                                float posInNum = PayLines_SetUp.paylineYPosArr[PayLines_SetUp.payLineArr[holdPaylinesArr[j, 0], 0]];
                                paylineWinDis.transform.localPosition = new Vector3(-0.62f, posInNum, 1.81f);

                                if (skipPayLines)
                                {
                                    break;
                                }
                                else
                                {
                                    // Each step waits at least 0.01 s, so a line stays about 0.6
                                    // s; QuickPass setting waitCount to 100 ends the wait at once.
                                    while (waitCount < 60)
                                    {
                                        waitCount += 1;
                                        yield return new WaitForSeconds(0.01f);
                                    }

                                    waitCount = 0;
                                }
                            }
                        }

                        // After the lines, the scatter symbols are shown alone and goal 4 is
                        // completed.
                        if (isScatter == "true")
                        {
                            missionDone_5 = true;
                            paylineWinDis.SetActive(false);
                            payLineSetUp.DeletePaylines();
                            for (int i = 0; i < maxReels; i++)
                            {
                                for (int k = 0; k < maxSymPerReel; k++)
                                {
                                    symbolArr[i, k].SetSymbolAsInactive();
                                }
                            }
                            yield return new WaitForSeconds((float)(0.2f / speedDiv));
                            for (int i = 0; i < maxReels; i++)
                            {
                                for (int k = 0; k < maxSymPerReel; k++)
                                {
                                    if (symbolArr[i, k].isScatter)
                                    {
                                        symbolArr[i, k].AnimateSymbol();
                                    }
                                }
                            }

                            // Bonus picks in the reply start the bonus: the machine idles, and the
                            // build-up starts here only when win_Obj reports its count-up has
                            // finished.
                            if (resultTotBonus > 0)
                            {
                                endOfPaylines = true;
                                isInBonus = true;
                                GameState.State = State.WaitingForAction;

                                if (win_Obj.endOFCountUp)
                                {
                                    StartCoroutine(SetUpBonusBuildUp());
                                }
                            }
                        }
                        yield return new WaitForSeconds((float)(0.5f / speedDiv));

                        // Outside a bonus the round ends here; in a bonus the build-up path moves
                        // the state on instead.
                        if (isInBonus == false)
                        {
                            endOfPaylines = true;
                            GameState.State = State.ResetSpin;
                        }

                        break;
                    // Idle state: nothing runs until other code sets a new state.
                    case State.WaitingForAction:
                        break;
                    // Clears the display, resets the symbols after a good spin, frees the machine
                    // and then starts the next auto spin or re-enables the spin button.
                    case State.ResetSpin:
                        inActionType = "";
                        paylineWinDis.SetActive(false);
                        payLineSetUp.DeletePaylines();
                        quickPass.SetActive(false);

                        if (!slotOnlineCalls.spinFailed)
                        {
                            // Keeps this round's win visible as the previous win.
                            if (win > 0)
                                win_Obj.SetPrevWinOn(win);

                            for (int i = 0; i < maxReels; i++)
                            {
                                for (int j = 0; j < maxSymPerReel; j++)
                                {
                                    symbolArr[i, j].ResetSymbols();
                                    yield return new WaitForSeconds(0.02f);
                                }
                            }
                        }

                        // Inside a bonus the skip flags stay set until the bonus is over.
                        if(isInBonus == false)
                        {
                            bonusGameDone = false;
                            skipPayLines = false;
                            skipBonusBuildUp = false;
                        }

                        GameState.State = State.WaitingForAction;
                        
                        idle = true;
                        // Auto spin is cancelled before the ad, so CheckForAutoSpin below only
                        // re-enables the button.
                        if (AdController.AdReady)
                        {
                            if (spinBtn.isAutoSpinning)
                            {
                                spinBtn.spinBtnHoldCount = -1;
                                spinBtn.isAutoSpinning = false;
                                spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                            }
                            ShowAd();
                        }
                        CheckForAutoSpin();

                        break;
                    // One award step per pass: a step whose goal applies updates it and idles
                    // until other code sets this state again; a step whose flag is off leaves the
                    // state, so the next pass tries the next step. Step 1 always updates goal 0,
                    // step 7 does nothing, and step 8 ends in ResetSpin.
                    case State.LoopThroughAwards:
                        awardCheckInt += 1;

                        switch (awardCheckInt)
                        {
                            case 1:
                                GameState.State = State.WaitingForAction;
                                awards.UpdateGoal(0, 1);
                                break;
                            case 2:
                                if (missionDone_2)
                                {
                                    GameState.State = State.WaitingForAction;
                                    awards.UpdateGoal(1, winWithWildCount);
                                }
                                break;
                            case 3:
                                if (missionDone_3)
                                {
                                    GameState.State = State.WaitingForAction;
                                    awards.UpdateGoal(2, winOnFiveSymbols);
                                }
                                break;
                            case 4:
                                if (missionDone_4)
                                {
                                    GameState.State = State.WaitingForAction;
                                    awards.UpdateGoal(3, 1);
                                }
                                break;
                            case 5:
                                if (missionDone_5)
                                {
                                    GameState.State = State.WaitingForAction;
                                    awards.UpdateGoal(4, 1);
                                }
                                break;
                            case 6:
                                if (missionDone_6)
                                {
                                    GameState.State = State.WaitingForAction;
                                    awards.UpdateGoal(5, 1);
                                    break;
                                }
                                break;
                        }

                        if (awardCheckInt > 7)
                        {
                            GameState.State = State.ResetSpin;
                        }
                        break;
                }
                yield return null;
            }
		}

        #region PublicMethodsForOtherClasses

        /// <summary>
        /// Leaves coinSizes as it was when usingCoinSizes is false.
        /// </summary>
        public void SetCoinSizesToArray(JSONNode result)
        {
            if (usingCoinSizes)
            {
                JSONArray coinArr = result["Configuration"]["CoinSizes"].AsArray;
                coinSizes = new double[coinArr.Count];

                for (int i = 0; i < coinSizes.Length; i++)
                {
                    // Each value is parsed with the invariant culture, so a dot decimal
                    // separator reads the same on every device.
                    coinSizes[i] = double.Parse(result["Configuration"]["CoinSizes"][i], CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Starts the bonus introduction: it cancels auto spin, dims the symbols, completes goal 5,
        /// picks a character variant, shows the build-up and resets the reels.
        /// </summary>
        public IEnumerator SetUpBonusBuildUp()
        {
            if (spinBtn.isAutoSpinning)
            {
                spinBtn.spinBtnHoldCount = -1;
                spinBtn.isAutoSpinning = false;
                spinBtn.isSpinning = false;
                spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
            }

            for (int i = 0; i < maxReels; i++)
            {
                for (int j = 0; j < maxSymPerReel; j++)
                {
                    symbolArr[i, j].SetSymbolAsInactive();
                    yield return new WaitForSeconds(0.02f);
                }
            }

            missionDone_6 = true;

            yield return new WaitForSeconds((float)(0.25f / speedDiv));

            animatedGirl.transform.Find("GirlNormal").gameObject.SetActive(false);
            animatedGirl.transform.Find("GirlAngry").gameObject.SetActive(false);
            animatedGirl.transform.Find("GirlWin").gameObject.SetActive(false);

            // Rotates through three variants using "AnimGirlCount": 0 shows normal, 1 angry, 2 win
            // and then returns to 0. A stored value above 2 matches no branch, so no variant shows
            // and the count stays as it is.
            if (PlayerPrefs.GetInt("AnimGirlCount") == 0)
            {
                animatedGirl.transform.Find("GirlNormal").gameObject.SetActive(true);
                PlayerPrefs.SetInt("AnimGirlCount", (PlayerPrefs.GetInt("AnimGirlCount") + 1));
            }
            else if (PlayerPrefs.GetInt("AnimGirlCount") == 1)
            {
                animatedGirl.transform.Find("GirlAngry").gameObject.SetActive(true);
                PlayerPrefs.SetInt("AnimGirlCount", (PlayerPrefs.GetInt("AnimGirlCount") + 1));
            }
            else if (PlayerPrefs.GetInt("AnimGirlCount") == 2)
            {
                animatedGirl.transform.Find("GirlWin").gameObject.SetActive(true);
                PlayerPrefs.SetInt("AnimGirlCount", 0);
            }
            
            // Follows the sound setting: 1 mutes the build-up's audio.
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                bonus_BuildUp.gameObject.GetComponent<AudioSource>().mute = true;
            }
            else
            {
                bonus_BuildUp.gameObject.GetComponent<AudioSource>().mute = false;
            }

            CheckIfMenuOpen();
            inActionType = "isShowingBonusBuildUp";
            bonus_BuildUp.gameObject.SetActive(true);

            // The fade starts three seconds later, while ResetSpin below resets the reels behind
            // the build-up.
            StartCoroutine(WaitForBonusBuildUp());

            GameState.State = State.ResetSpin;
        }

        /// <summary>
        /// Starts the fade into the bonus game after three seconds, unless QuickPass has already
        /// started it.
        /// </summary>
        private IEnumerator WaitForBonusBuildUp()
        {
            yield return new WaitForSeconds(3f);

            if (!skipBonusBuildUp)
            {
                blackFade.gameObject.SetActive(true);
                blackFade.fadeMax = 1f;
                blackFade.gameObject.transform.localPosition = new Vector3(0f, 0f, -25f);
                blackFade.fadeType = "FadeInAndOut";
                blackFade.fadeInOutType = "BonusGame";

                inActionType = "";
            }
        }

        /// <summary>
        /// Closes the full menu with its fade if it is open, so game displays are not hidden behind
        /// it.
        /// </summary>
        private void CheckIfMenuOpen()
        {
            if (fullMenu.menuIsOpen)
            {
                fullMenu.SetMenuFadeClose();
            }
        }

        public void SetSymbolParticlesOff()
        {
        }

        /// <summary>
        /// Passes the opposite of onOff to every symbol's SetSymCol.
        /// </summary>
        public void SetSymbolsOnOff(bool onOff)
        {
            if (onOff)
            {
                for (int i = 0; i < maxReels; i++)
                {
                    for (int k = 0; k < maxSymPerReel; k++)
                    {
                        symbolArr[i, k].SetSymCol(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < maxReels; i++)
                {
                    for (int k = 0; k < maxSymPerReel; k++)
                    {
                        symbolArr[i, k].SetSymCol(true);
                    }
                }
            }
        }

        /// <summary>
        /// True moves into the bonus: symbols reset, the camera moves to x = 20 and the soccer
        /// bonus is set up. False moves the camera back and clears the bonus flags and the
        /// "IsInBonus" preference.
        /// </summary>
        public void SetUpBonusGame(bool onOff)
        {
            if (onOff)
            {
                for (int i = 0; i < maxReels; i++)
                {
                    for (int k = 0; k < maxSymPerReel; k++)
                    {
                        symbolArr[i, k].ResetSymbols();
                    }
                }

                isAtBonus = true;
                quickPass.SetActive(false);
                bonusSoccerKick.SetUpBonusGame();
                camHolder.transform.localPosition = new Vector3(20, 0, -50f);
                bonus_BuildUp.gameObject.SetActive(false);
                // ResetSpin then ends the round and checks auto spin while the bonus scene is
                // shown.
                GameState.State = Model.State.ResetSpin;
            }
            else
            {
                camHolder.transform.localPosition = new Vector3(0, 0, -50);
                PlayerPrefs.SetInt("IsInBonus", 0);
                isInBonus = false;
                isAtBonus = false;
            }
        }

        /// <summary>
        /// Shows the base win plus the bonus total as the previous win and animates the credits
        /// toward the balance.
        /// </summary>
        public void SetWinAndBalance()
        {
            win_Obj.SetPrevWinOn(win + totBonusWin);
            StartCoroutine(credits_Obj.AddBalance(Player.balance));
        }

        /// <summary>
        /// Continues auto spin by starting the next spin; otherwise the player can press spin
        /// again.
        /// </summary>
        public void CheckForAutoSpin()
        {
            if (spinBtn.isAutoSpinning)
            {
                spinBtn.RunSpin();
            }
            else
            {
                spinBtn.SetCanSpin();
            }
        }

        public void OpenSpinBtn()
        {
            spinBtnHold.Play("SpinBtnIn");
        }

        /// <summary>
        /// Called after login: shows the balance, hides the login status and keeps the login screen
        /// up until five seconds after StartLogin before opening the game.
        /// </summary>
        public IEnumerator StartGame()
        {
            credits_Obj.transform.Find("Credits_Num_Txt").GetComponent<TextMesh>().text = Player.balance.ToString();
            enterScreen.transform.Find("LoginStatusDisplay").gameObject.SetActive(false);

            int timeCheckNow = 5;
            float timer = 0;

            if (Time.time < timeCheck + timeCheckNow)
            {
                // The remainder is rounded to whole seconds: login began at 2.0, now 4.3, so 2.7 s
                // remain and Mathf.RoundToInt gives a 3 s wait.
                timer = (timeCheck + timeCheckNow) - Time.time;
                yield return new WaitForSeconds(Mathf.RoundToInt(timer));
            }

            loadingSym.transform.position = new Vector3(0f, 3.86f, -7.53f);
            signalIndi.transform.localPosition = new Vector3(7.01f, 4.65f, 47.55f);

            gameHasStarted = true;
            enterScreen.OpenGameIncludes();
        }

        /// <summary>
        /// Opens the spin button and shows the visual tutorial.
        /// </summary>
        public void SetTut()
        {
            OpenSpinBtn();
            tut.SetActive(true);
        }

        #endregion

        #region LocalMethodsForThisClass

        /// <summary>
        /// Uses the same matching as LoopThroughWin: within the first holdPaylinesArr[i, 1] symbols
        /// of each paying line, every symbol with isSymNum 15 adds to winWithWildCount, and each
        /// five-symbol line adds to winOnFiveSymbols.
        /// </summary>
        private void CheckForSymbolAndPayLineAwards()
        {
            for (int i = 0; i < resultTotPaylines; i++)
            {
                int symCount = 0;

                for (int r = 0; r < maxReels; r++)
                {
                    for (int j = 0; j < maxSymPerReel; j++)
                    {
                        for (int k = 0; k < symbolArr[r, j].payLines.Length; k++)
                        {
                            if (symbolArr[r, j].payLines[k] == holdPaylinesArr[i, 0] && symCount < holdPaylinesArr[i, 1])
                            {
                                symCount += 1;

                                if (symbolArr[r, j].isSymNum == 15)
                                {
                                    missionDone_2 = true;
                                    winWithWildCount += 1;
                                }
                            }
                        }
                    }
                }

                if (holdPaylinesArr[i, 1] == 5)
                {
                    missionDone_3 = true;
                    winOnFiveSymbols += 1;
                }
            }
        }

        /// <summary>
        /// Skips whichever display inActionType names; with an empty or unknown value it does
        /// nothing.
        /// </summary>
        public IEnumerator QuickPass()
        {
            switch (inActionType)
            {
                case "isShowingPaylines":
                    StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_passPayline", 1);
                    inActionType = "";
                    // Ends the payline display: LoopThroughWin sees skipPayLines, and waitCount at
                    // 100 ends its current wait.
                    skipPayLines = true;
                    paylineWinDis.SetActive(false);
                    payLineSetUp.DeletePaylines();
                    for (int i = 0; i < maxReels; i++)
                    {
                        for (int j = 0; j < maxSymPerReel; j++)
                        {
                            symbolArr[i, j].SetSymbolAsInactive();
                            yield return new WaitForSeconds(0.01f);
                        }
                    }

                    waitCount = 100;

                    // If the bonus is already on, the build-up starts here because the line
                    // display was cut short.
                    if (isInBonus)
                    {
                        StartCoroutine(SetUpBonusBuildUp());
                    }

                    break;

                case "isShowingBonusBuildUp":
                    StatTracker.instance.AddIntStat(slotTypeSetUp.statsID + "_passBonBuildUp", 1);
                    inActionType = "";
                    // Starts the bonus fade at once; skipBonusBuildUp stops WaitForBonusBuildUp
                    // from starting it again three seconds later.
                    skipBonusBuildUp = true;
                    blackFade.gameObject.SetActive(true);
                    blackFade.fadeMax = 1f;
                    blackFade.gameObject.transform.localPosition = new Vector3(0f, 0f, -25f);
                    blackFade.fadeType = "FadeInAndOut";
                    blackFade.fadeInOutType = "BonusGame";
                    GameState.State = State.WaitingForAction;

                    // Outside a bonus, bonusGameDone is set so the skipped build-up is marked as
                    // finished.
                    if (!isInBonus)
                    {
                        bonusGameDone = true;
                    }

                    break;
            }
        }

        #endregion
    }
}
