/*
 * Runs one slot machine's whole round as a state machine held in GameState and driven by the
 * GameProcess coroutine, which handles the current state once per frame. Start finds the scene
 * objects, builds the cover reels and symbol grid, starts GameProcess and begins player
 * registration. A normal round goes StartSpinning, MakeSlotSpinCall, StoreAndDisplaySpinResult,
 * StopSpinning, CheckWin, LoopThroughWin, LoopThroughAwards and then ResetSpin. Free spins skip
 * the server request and replay the next result from the stored `result` attachments. Other
 * components, such as the spin button, the big-win chest, the fade and QuickPass, resume the
 * machine after it parks in WaitingForAction.
 */
using UnityEngine;
using System;
using System.Collections;
using Button_Control;
using PayLine_Control;
using PlayerControl;
using Symbol_Control;
using Slot_Type_SetUp_Control;
using Utility.SimpleJSON;
using Model;

namespace SlotEngineControl
{
    public class SlotGameEngine : MonoBehaviour
    {
        public TextMesh statusTxt;
        public GameObject loadingSym;
		
		/// <summary>
		/// Fixed at five entries, one per reel; only the Build_CoverDoors state fills it, and
		/// OpenCoverDoors starts a door coroutine on every entry.
		/// </summary>
		private OpenCoverDoors[] coverDoorArr = new OpenCoverDoors[5];
		/// <summary>
		/// Divides most animation waits in GameProcess, so 2.0 halves them; for example, 0.5f /
		/// 2.0f gives a 0.25 s pause.
		/// </summary>
		[HideInInspector]
		public float speedDiv = 1.0f;
        /// <summary>
        /// Frames counted by Update since the spin request, capped at 200; StopSpinning will not
        /// stop the reels until it reaches 50.
        /// </summary>
        private int waitSpinCount = 0;
        /// <summary>
        /// False from StartSpinning until a normal ResetSpin finishes; ShowAd only shows an ad
        /// while this is true.
        /// </summary>
        private bool idle = true;

		ReelFocus reelFocus;
        private Buttons spinBtn;

        public Model.GameState GameState { get; set; }

        private Slot_Type_SetUp slotTypeSetUp;
        private SlotOnlineControl.SlotOnlineCalls slotOnlineCalls;
        private PayLines_SetUp payLineSetUp;
        private Win_Obj win_Obj;
        private Credits_Obj credits_Obj;
        [HideInInspector]
        public Player player;
        private BigWin bigWin;
        private Full_Menu fullMenu;
        private FadingSprite blackFade;
        private EnterScreen enterScreen;
        private TextFile textFile;
        private NoticeMenu noticeMenu;
        private Awards awards;
        private Buttons betBtn;
        private Buttons payLineBtn;
        private PayLine_Obj paylineObj;
        private Bet_Obj betObj;

        /// <summary>
        /// The last server response; StoreAndDisplaySpinResult reads the main game from it, and
        /// each free spin reads the next entry under Attachments[0].Results from the same node.
        /// </summary>
        public static JSONNode result;
        public static bool animatePayLines;
        public bool usingCoinSizes;
        /// <summary>
        /// Filled by SetCoinSizesToArray; every server amount is divided by
        /// coinSizes[player.coinValueSetNum] to get whole coins.
        /// </summary>
        public double[] coinSizes;

        private int[,] reelArr;
        private int[,] bonusesArr;
        public ScrollTexture[] scollReelArr;
        private CoverReel[] coverReelArr;
        private Symbol[,] symbolArr;
        private Symbol[,] bleedSymbolArr;
        /// <summary>
        /// One row per winning payline: column 0 is the payline index, column 1 how many symbols
        /// matched, column 2 the coins that line paid.
        /// </summary>
        [HideInInspector]
        public int[,] holdPaylinesArr;
        private int[] bonusPickArr;

        /// <summary>
        /// Coins won on the current spin, scatter included; inside the bonus it holds only the
        /// current free spin's win.
        /// </summary>
        public static int win;
        /// <summary>
        /// Sum of all free-spin payline and scatter wins in coins, found when the triggering spin
        /// is stored; it is kept in PlayerPrefs as TotBonusWin.
        /// </summary>
        public static int totBonusWin;

        private string playerToken;

        private float symPos_Y;
        private float reelPos_Y;
        private float reel_YScale;

        private Transform scrollReels_Home;
        private Transform coverReels_Home;
        private Transform symbol_Home;

        private GameObject scroll_Reel;
        private GameObject cover_Reel;
        private GameObject symbol;
        private GameObject coverDoors;
        private GameObject paylineWinDis;
        private GameObject quickPass;

        private Animation paylineInfoHolder;
        private Animation bonus_BuildUp;
        private Animation logo;

        private string inActionType;
        private bool skipPayLines;
        private bool skipBonusBuildUp;
        private bool missionDone_2;
        private bool missionDone_3;
        private bool missionDone_4;
        private bool missionDone_5;
        private bool missionDone_6;
        private bool bonusGameDone;

        private int waitCount;
        private int winWithWildCount;
        private int winOnFiveSymbols;
        private int huaweiRetryCount;
        private int coverCount;
        private int maxReels;
        private int maxSymPerReel;
        private int payLinesTot;
        private int paySymbolCount;
        private int winPayline;
        private int bonusWinAmm;
        private string isScatter;
        private int resultTotPaylines;
        /// <summary>
        /// Position in the LoopThroughAwards pass. It is reset to zero only by a non-bonus
        /// MakeSlotSpinCall, so ResetSpin runs the award pass once per paid spin.
        /// </summary>
        public int awardCheckInt;

        private TextMesh paylineWin_Txt;
        public TextMesh loginStatus_Txt;
        private Animation sword_play;

        [HideInInspector]
        public int resultTotBonus;
        [HideInInspector]
        public bool gameHasStarted;
        [HideInInspector]
        public bool isInBonus;

        private static string _gamePackageName;
        private static string _appKey;
        private static int _appId;
        private AndroidJavaObject _hwExtension;

        private int countTimes;
        /// <summary>
        /// Free spins left as shown on the counter; SetUpBonusGame sets it to 10, StartSpinning
        /// takes one off and retriggers add more.
        /// </summary>
        private int freeSpinsAmm;
        /// <summary>
        /// Free spins already played; it is also the index into Attachments[0].Results for the next
        /// free spin's result.
        /// </summary>
        private int totalFreeSpinsMade;
        private int scatterAmm;
        private int prevPaylines;
        private int prevBet;
        /// <summary>
        /// Caps scatter retriggers at three per bonus.
        /// </summary>
        private int addBonusSpinCount;
        /// <summary>
        /// Running total of earlier free-spin wins, so the win display grows across the bonus
        /// instead of showing one spin at a time.
        /// </summary>
        private int bonusAdd;
        /// <summary>
        /// Scatter symbols counted on the first four reels only; above 1, it triggers the suspense
        /// build-up before the last reel stops.
        /// </summary>
        private int scatterCount;
        /// <summary>
        /// While true, Update counts frames into waitSpinCount; StopSpinning clears it.
        /// </summary>
        private bool canWaitSpin;
        private bool openedWinObjOnBonus;
        public bool isInBigWin;
        private float timeCheck;

        private GameObject scatterBuildUp;
        private GameObject tut;
        private GameObject freeSpinsObj;
        private GameObject buttonLock;
        private GameObject freeSpinsTotalBonusObj;
        private GameObject signalIndi;
        [HideInInspector]
        public GameObject confettiParticles;

        public SpriteRenderer game_backdrop;
        public Sprite normalGameBack;
        public Sprite bonusGameBack;

        /// <summary>
        /// Shows an ad only between rounds. Auto-spin is cancelled first so that no new spin starts
        /// behind the ad.
        /// </summary>
        public void ShowAd()
        {
            if (idle) {
                Debug.Log("Showing Ad Now");
                if (spinBtn.isAutoSpinning)
                {
                    spinBtn.spinBtnHoldCount = -1;
                    spinBtn.isAutoSpinning = false;
                    spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                }
                AdController.ShowAd();
            } else
            {
                Debug.Log("Tried To Show Ad");
            }
            
        }

		private void Start()
		{
            // Stops the device screen from sleeping while the game runs.
            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

			// Every reference is found by scene object name, so each named object must exist when
			// Start runs or the lookup throws.
			slotTypeSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
            payLineSetUp = GameObject.Find("Payline_SetUp").GetComponent<PayLines_SetUp>();
            slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls>();
			enterScreen = GameObject.Find ("EnterScreen_Hold").GetComponent<EnterScreen>();
            noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
            textFile = GameObject.Find("Text").GetComponent<TextFile>();
			paylineWinDis = GameObject.Find ("PaylineWinDis_Obj");
            win_Obj = GameObject.Find("Win_Obj").GetComponent<Win_Obj>();
			credits_Obj = GameObject.Find ("Credits_Obj").GetComponent<Credits_Obj>();
			player = GameObject.Find ("Player").GetComponent<Player>();
			spinBtn = GameObject.Find ("Spin_Btn").GetComponent<Buttons>();
            bigWin = GameObject.Find ("Menu").transform.Find("BigWin_Obj").GetComponent<BigWin>();
            fullMenu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
            awards = GameObject.Find("Awards").GetComponent<Awards>();
            blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();
            betBtn = GameObject.Find("BetHolderBtn").GetComponent<Buttons>();
            payLineBtn = GameObject.Find("PlusIndi").GetComponent<Buttons>();
            buttonLock = GameObject.Find("Display").transform.Find("ButtonsLock").gameObject;
            paylineObj = GameObject.Find("Payline_Obj").GetComponent<PayLine_Obj>();
            betObj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
            freeSpinsTotalBonusObj = GameObject.Find("Full_Menu").transform.Find("FreeSpinsTotalBonus").gameObject;
            confettiParticles = GameObject.Find("Main Camera").transform.Find("ConfettiParticles").gameObject;
            signalIndi = GameObject.Find("SignalIndi");
            logo = GameObject.Find("MainLogo").GetComponent<Animation>();
            bonus_BuildUp = GameObject.Find("Display").transform.Find("Bonus_BuildUp").GetComponent<Animation>();

			paylineWinDis.SetActive (false);

			coverDoors = slotTypeSetUp.coverDoors;
			scroll_Reel = slotTypeSetUp.scroll_Reel;
			cover_Reel = slotTypeSetUp.cover_Reel;
			symbol = slotTypeSetUp.symbol;
			
			// Reel count, rows per reel and payline count all come from the slot set-up and size
			// every grid loop below.
			maxReels = slotTypeSetUp.slot_reels;
			maxSymPerReel = slotTypeSetUp.slot_SymbolsPerReel;
            payLinesTot = slotTypeSetUp.payLinesTot;
			
			// Starting Y of the top symbol; with 3 rows this is 2, and each row below it steps
			// down by 2.
			symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1;
			reelPos_Y = -slotTypeSetUp.slot_SymbolsPerReel; 
			reel_YScale = slotTypeSetUp.slot_SymbolsPerReel; 
			
			scrollReels_Home = GameObject.Find ("Scroll_Reels").transform;
			coverReels_Home = GameObject.Find ("Cover_Reels").transform;
			
			paylineWin_Txt = paylineWinDis.transform.Find("PayDisplayTxt").GetComponent<TextMesh>();

            loginStatus_Txt = enterScreen.transform.Find("LoginStatusDisplay").transform.Find("LoginStatus_Txt").GetComponent<TextMesh>();

            scatterBuildUp = GameObject.Find("Display").transform.Find("ScatterBuildUp").gameObject;
            tut = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").gameObject;
            freeSpinsObj = GameObject.Find("Menu").transform.Find("FreeSpins_Obj").gameObject;

            quickPass = GameObject.Find("QuickPass").gameObject;
            quickPass.SetActive(false);

            _gamePackageName = slotTypeSetUp._gamePackageName;
            _appKey = slotTypeSetUp._appKey;
            _appId = slotTypeSetUp._appId;
            Debug.Log("_gamePackageName = " + _gamePackageName + " : _appId = " + _appId);

            // Indexed [reel, row]; the reels and rows themselves are built in the Build_ReelObject
            // state.
            symbolArr = new Symbol[maxReels, maxSymPerReel];
			coverReelArr = new CoverReel[slotTypeSetUp.slot_reels];

            playerToken = "";

            // Token and endpoint events both lead back to CheckCanContinueToRegister, as does
            // StartLogin.
            ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);

            // GameProcess starts in Build_ReelObject, so the reels are built while login runs.
            GameState = new Model.GameState(Model.State.Build_ReelObject);
            StartCoroutine(GameProcess());

            StartLogin();
		}

        /// <summary>
        /// Records the login start time; StartGame uses it to keep the entry screen up for at least
        /// 5 seconds.
        /// </summary>
        private void StartLogin()
        {
            timeCheck = Time.time;
            loginStatus_Txt.text = textFile.GetText("Huawei login");
            CheckCanContinueToRegister();
        }

        void EndpointConfigSetEvent()
        {
            CheckCanContinueToRegister();
        }

        void TokenSetEvent()
        {
            playerToken = ParameterScript.Instance.Token;
            CheckCanContinueToRegister();
        }

        /// <summary>
        /// Called from StartLogin and from both callbacks, so registration is sent whichever of
        /// them runs while ContinueToRegister is true.
        /// </summary>
        void CheckCanContinueToRegister()
        {
            if (ParameterScript.Instance.ContinueToRegister)
            {
                loginStatus_Txt.text = textFile.GetText("Register player");
                slotOnlineCalls.RegisterPlayer(ParameterScript.Instance.Token);
            }
        }

		/// <summary>
		/// Escape records total play time in whole seconds, forces the stats upload, then quits.
		/// </summary>
		private void Update()
		{
            // Application Quit
            if (Input.GetKeyDown(KeyCode.Escape)) {
                StatTracker.instance.AddIntStat("wk5R_playtime", Convert.ToInt32 (Time.time));
                StatTracker.instance.OverrideUpload();
                ParameterScript.Quit();
            }

            // Counts frames only while a spin request is outstanding; the cap at 200 keeps it
            // bounded.
            if (canWaitSpin) {
                if (waitSpinCount < 200) {
                    waitSpinCount++;
                } 
                
            }
		}
		
		// main game process
		IEnumerator GameProcess()
		{
			// Each pass handles the current state and then yields one frame. A state that leaves
			// GameState unchanged runs again on the next frame, which is how StopSpinning polls,
			// and WaitingForAction does nothing until another component changes the state.
			while (true)
			{
			switch (GameState.State) 
			{
			// Builds the cover reels and the symbol grid once, records which paylines pass through
			// each symbol, then hands over to the next set-up state.
			case Model.State.Build_ReelObject :
				
				statusTxt.text = "Build Reel Object";
				
				float xPos_1 = 1.0f; 
				float halfReelPos_2 = 0.0f;
				int symNum = 0; 
				
				GameObject reel_2 = this.gameObject; 
				GameObject symbol = this.gameObject; 
				
				
				// ScrollReels
				for (int i = 0; i < scollReelArr.Length; i++) {
					// Staggers the scroll textures by half a unit each (0, 0.5, 1.0, ...), so
					// neighbouring reels do not scroll in step.
					scollReelArr[i].offset = halfReelPos_2; 
					halfReelPos_2 += 0.5f; 
				}
				
				// CoverReel
				statusTxt.text = "CoverReels";

			
				xPos_1 = 1.0f;

                reel_YScale = slotTypeSetUp.slot_SymbolsPerReel + 0.4f;
				for (int i = 0; i < coverReelArr.Length; i++) {
					
					reel_2 = (GameObject)Instantiate (cover_Reel, coverReels_Home.transform.position, cover_Reel.transform.rotation);
					reel_2.transform.parent = coverReels_Home;
					reel_2.name = "Cover_Reel_" + i;    
					// Reels are placed 2.10 units apart from x = 1.0: reel 0 at 1.0, reel 1 at
					// 3.1, reel 2 at 5.2.
					reel_2.transform.localPosition = new Vector3 (xPos_1, reelPos_Y, 0); 
					reel_2.transform.Find ("Cover_Reel_Obj").transform.Find ("Cover_Reel_Img").gameObject.transform.localScale = new Vector3 (1.1f, 1.275f, 1); 
					reel_2.transform.localScale = new Vector3 (1.06f, 1, 1);
					xPos_1 += 2.10f;
					
					coverReelArr [i] = reel_2.GetComponent<CoverReel> (); 
				}
				
				statusTxt.text = "Symbols On Reels";
				
				for (int slotID = 0; slotID < maxReels; slotID++) {
					symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1;
					
					for (int i = 0; i < maxSymPerReel; i++) {
						
						// Symbols are parented under the cover reel made above, found by its
						// generated name Cover_Reel_<reel>.
						symbol_Home = GameObject.Find ("Cover_Reel_" + slotID).transform.Find ("Cover_Reel_Obj");
						
						symbol = (GameObject)Instantiate (this.symbol, symbol_Home.transform.position, this.symbol.transform.rotation); 
						symbol.transform.parent = symbol_Home;
						symbol.name = "Symbol_" + i;    
						symbol.transform.localPosition = new Vector3 (0, symPos_Y, -0.1f);
						
						symbol.transform.localScale = new Vector3 (1, 1, 1);
						
						// Rows are 2 units apart; with 3 rows the symbols sit at Y = 2, 0 and -2,
						// which matches the cover door positions.
						symPos_Y -= 2;
						
						symbolArr [slotID, i] = symbol.GetComponent<Symbol>(); 
						symbolArr [slotID, i].reelID = slotID; 
						symbolArr [slotID, i].positionOnReel = i; 
						
						Debug.Log (payLinesTot);
						// A payline passes one row per reel, so a symbol can lie on at most
						// payLinesTot lines; unused slots stay -1.
						symbol.GetComponent<Symbol>().payLines = new int[payLinesTot]; 
						
						for (int j = 0; j < symbol.GetComponent<Symbol>().payLines.Length; j++ ) {
							symbol.GetComponent<Symbol>().payLines [j] = -1; 
						}
						
						symNum = 0; 
						
						// Adding PayLines ID to Symbols
						for (int j = 0; j < payLinesTot; j++) {
							for (int k = 0; k < maxReels; k++) {
								
								if ((symbolArr [slotID, i].reelID == k) && (symbolArr [slotID, i].positionOnReel == PayLines_SetUp.payLineArr [j, k])) {
									symbolArr [slotID, i].payLines [symNum] = j;  
									symNum++;
								}   
							}   
						}                       
					}
				}

                GameState.State = Model.State.Init_Huawei;


                break;
            // Puts one cover door on each reel at a random row: 0, 1 or 2 maps to Y = 2, 0 or -2.
            case Model.State.Build_CoverDoors:

                GameObject coverDoors_2 = this.gameObject;
                int randomPosition = 0;

                for (int i = 0; i < maxReels; i++)
                {
                    randomPosition = UnityEngine.Random.Range(0, 3);

                    switch (randomPosition)
                    {
                        case 0:
                            symPos_Y = 2.0f;
                            break;
                        case 1:
                            symPos_Y = 0.0f;
                            break;
                        case 2:
                            symPos_Y = -2.0f;
                            break;
                    }

                    Transform coverDoors_Home = GameObject.Find("Cover_Reel_" + i).transform.Find("Cover_Reel_Obj");

                    coverDoors_2 = (GameObject)Instantiate(coverDoors, coverDoors_Home.transform.position, coverDoors.transform.rotation);
                    coverDoors_2.transform.parent = coverDoors_Home;
                    coverDoors_2.name = "Cover_Door_" + i;
                    coverDoors_2.transform.localPosition = new Vector3(0, symPos_Y, -0.2f);

                    coverDoors_2.transform.localScale = new Vector3(1, 1, 1);

                    coverDoorArr[i] = coverDoors_2.GetComponent<OpenCoverDoors>();


                }
                break;
			// Locks bet and payline buttons, spins the reels, then either requests a result from
			// the server or, in the bonus, goes straight to the stored free-spin result.
			case Model.State.StartSpinning : 
				idle = false;
				statusTxt.text = "StartSpinning";

				// ScrollReels
				float halfReelPos_3 = 0; 
				
				win_Obj.DeactivatePreviousWin ();  
				
                betBtn.ActiveDeactivate(true);
                payLineBtn.ActiveDeactivate(true);
                buttonLock.SetActive(true);

                // The first free spin waits an extra second; each free spin then takes one off the
                // counter and bounces it.
                if (isInBonus)
                {
                    statusTxt.text = "StartSpinningFreeSpins";
                    if (totalFreeSpinsMade == 0)
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                    freeSpinsAmm--;
                    freeSpinsObj.GetComponent<FreeSpins>().SetUpFreeSpinsCount(freeSpinsAmm);
                    freeSpinsObj.transform.Find("Numbers").GetComponent<Animation>().Play("FreeSpinsNumsBounce");
                }
                // A Sound pref of 0 means sound is on; the same check guards every clip in this
                // coroutine.
                if (PlayerPrefs.GetInt("Sound") == 0) { 
					slotTypeSetUp.soundSource_4.clip = slotTypeSetUp.reelHum; 
					slotTypeSetUp.soundSource_4.Play (); 
				}
				
				statusTxt.text = "ScrollReelsStart";
				for (int i = 0; i < scollReelArr.Length; i++) {
					scollReelArr[i].offset = halfReelPos_3; 
					halfReelPos_3 += 0.5f; 
				}
				
				statusTxt.text = "CoverReelsStart";
				
				// CoverReel I
				for (int i = 0; i < coverReelArr.Length; i++) {
					
					// Reels start one after another, startReelPause / speedDiv apart.
					coverReelArr [i].StartReelAnim (Slot_Type_SetUp.slotSpinType); 
					StartCoroutine(scollReelArr [i].PlayDrop());
					
					yield return new WaitForSeconds (slotTypeSetUp.startReelPause / speedDiv);
				}
				
				yield return new WaitForSeconds (0.5f / speedDiv);
				
				
				
				
				// Free spins use results already in `result`, so no request is made; the extra
				// second stands in for the server wait.
				if (!isInBonus) {
					GameState.State = Model.State.MakeSlotSpinCall; 
				} else {
					yield return new WaitForSeconds (1.0f / speedDiv);
					
					GameState.State = Model.State.StoreAndDisplaySpinResult; 
				}
				break;
			// Stops the reels once enough frames have passed since the request; until then the
			// state is left unchanged and re-checked each frame.
			case Model.State.StopSpinning :
				statusTxt.text = "StopSpinning";
                betBtn.AnimBetGroupDown();


                // At least 50 frames must have passed since MakeSlotSpinCall, so the reels spin
                // visibly even on a fast response.
                if (waitSpinCount >= 50)
                {
                    // ScrollReels
                    canWaitSpin = false;
                    statusTxt.text = "CoverReelsEnd";
                    // CoverReel I
                    for (int i = 0; i < coverReelArr.Length; i++)
                    {

                        coverReelArr[i].EndReelAnim(Slot_Type_SetUp.slotSpinType);

                        yield return new WaitForSeconds(0.1f); 

                        scollReelArr[i].PlayExit();

                        if (PlayerPrefs.GetInt("Sound") == 0)
                        { 
                            slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.dropReel;
                            slotTypeSetUp.soundSource_2.Play();
                        }

                        // A failed spin stops every reel at the normal pace, with no scatter
                        // build-up.
                        if (slotOnlineCalls.spinFailed)
                        {
                            yield return new WaitForSeconds(slotTypeSetUp.endReelPause / speedDiv);
                        }
                        else
                        {

                            // With 5 reels this runs after the fourth reel stops and 2 or more
                            // scatters are showing: other symbols fade, scatters animate and the
                            // build-up plays for endReelPause + 2 seconds before the last reel.
                            if (scatterCount > 1 && i == coverReelArr.Length - 2)
                            {
                                yield return new WaitForSeconds(0.25f / speedDiv);

                                for (int j = 0; j < 4; j++)
                                {
                                    for (int k = 0; k < maxSymPerReel; k++)
                                    {

                                        if (!symbolArr[j, k].isScatter) {
                                            symbolArr[j, k].FadeTo(false);
                                        } else {
                                            symbolArr[j, k].AnimateSymbol();
                                        }

                                        yield return new WaitForSeconds(0.01f);

                                    }
                                }

                                if (PlayerPrefs.GetInt("Sound") == 0)
                                {
                                    slotTypeSetUp.soundSource_6.clip = slotTypeSetUp.buildUp;
                                    slotTypeSetUp.soundSource_6.Play();
                                }

                                if (PlayerPrefs.GetInt("Effects") == 0)
                                {
                                    scatterBuildUp.SetActive(true);
                                }

                                yield return new WaitForSeconds((slotTypeSetUp.endReelPause + 2) / speedDiv);
                                scatterBuildUp.SetActive(false);
                            }
                            else
                            {
                                yield return new WaitForSeconds(slotTypeSetUp.endReelPause / speedDiv);
                            }
                        }
                    }
                    // Ends the build-up sound, then restores the faded symbols on the first four
                    // reels and turns the scatter particles off.
                    slotTypeSetUp.soundSource_6.Stop();
                    statusTxt.text = "TurnScatterOff";
                    if (scatterCount > 1)
                    {
                        yield return new WaitForSeconds(0.5f / speedDiv);

                        for (int j = 0; j < 4; j++)
                        {
                            for (int k = 0; k < maxSymPerReel; k++)
                            {

                                if (!symbolArr[j, k].isScatter) {
                                    symbolArr[j, k].FadeTo(true);
                                } else
                                {
                                    symbolArr[j, k].SetParticlesOff();
                                }
                                    

                                    yield return new WaitForSeconds(0.01f);

                            }
                        }
                    }

                    if (PlayerPrefs.GetInt("Sound") == 0)
                    {
                        slotTypeSetUp.soundSource_4.Stop();
                        slotTypeSetUp.soundSource_5.Stop();
                    }

                    // A failed request skips win checks, cancels auto-spin and goes straight to
                    // ResetSpin, which also skips the award pass.
                    if (!slotOnlineCalls.spinFailed)
                    {
                        GameState.State = Model.State.CheckWin;
                    }
                    else
                    {
                        statusTxt.text = "SpinFailed";
                        if (spinBtn.isAutoSpinning) {
                            spinBtn.spinBtnHoldCount = -1;
                            spinBtn.isAutoSpinning = false;
                            spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                        }
                        GameState.State = Model.State.ResetSpin;
                    }

                }
                break; 

			// Clears the per-round counters, records stats and stake, starts the frame counter and
			// sends the spin request.
			case Model.State.MakeSlotSpinCall :

				statusTxt.text = "MakeSlotCall";

				// Counters reset only outside the bonus, so free spins keep adding to the same
				// bonus totals and award flags.
				if (!isInBonus) {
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
				}

				StatTracker.instance.AddIntStat("wk5R_playTotPL_" + slotTypeSetUp.payLinesTot, 1);

				// The stake is kept so that SetUpBonusGame can put the same paylines and bet back
				// when the bonus opens.
				prevPaylines = slotTypeSetUp.payLinesTot;
				prevBet = player.coinsPerLine;

				switch (player.coinsPerLine) {
				case 1:
					StatTracker.instance.AddIntStat("wk5R_coinPref_1", 1);
					break;
				case 2:
					StatTracker.instance.AddIntStat("wk5R_coinPref_2", 1);
					break;
				case 3:
					StatTracker.instance.AddIntStat("wk5R_coinPref_3", 1);
					break;
				}

				waitSpinCount = 0;
				canWaitSpin = true;

				// Set before the request so that any state change made while the request is
				// handled is not overwritten by this assignment.
				GameState.State = Model.State.WaitingForAction;

				slotOnlineCalls.GetSpinResult(SlotOnlineControl.SlotOnlineCalls._playerToken, slotTypeSetUp.payLinesTot, player.coinsPerLine, 0.0);

				break;
			// Turns the server result into coins, symbols on the reels, scatter counts and
			// holdPaylinesArr rows, then hands over to StopSpinning.
			case Model.State.StoreAndDisplaySpinResult :

				statusTxt.text = "StorePLayResult";

				// Room for 25 winning lines; winPaylineCount indexes both arrays together.
				int[] winPaylineIds = new int[25];
				int[] winSymbolCounts = new int[25];
				int winPaylineCount = 0;
				int bonusScatterWin = 0;
				// Server amounts are money; dividing by the coin size and rounding gives coins,
				// for example 1.20 / 0.10 gives 12 coins.
				double coinSize = coinSizes[player.coinValueSetNum];

				scatterCount = 0;

				if (!isInBonus) {
					totBonusWin = 0;
					resultTotBonus = 0;
					totalFreeSpinsMade = 0;
					addBonusSpinCount = 0;

					// HasAttachments "true" means free spins were won; all their payline and
					// scatter wins are totalled now into totBonusWin.
					string hasAttachments = result["HasAttachments"];

					if (hasAttachments == "true") {
						resultTotBonus = result["Attachments"][0]["Results"].Count;
						Debug.Log("resultTotBonus = " + resultTotBonus);

						statusTxt.text = "ResultBonus";

						for (int i = 0; i < resultTotBonus; i++) {
							for (int j = 0; j < slotTypeSetUp.payLinesTot; j++) {
								totBonusWin += Convert.ToInt32(result["Attachments"][0]["Results"][i]["PaylineWinnings"][j].AsDouble / coinSize);
							}
							bonusScatterWin += Convert.ToInt32(result["Attachments"][0]["Results"][i]["ScatterWin"].AsDouble / coinSize);
						}

						totBonusWin += bonusScatterWin;
						Debug.Log("bonusScatterWin = " + bonusScatterWin);
						Debug.Log("bonusWin = " + totBonusWin);
						PlayerPrefs.SetInt("TotBonusWin", totBonusWin);
					}

					// Free-spin winnings are taken out of the shown balance, then added back one
					// free spin at a time in the bonus branch.
					Player.balance = Convert.ToInt32(result["Balance"].AsDouble / coinSize) - totBonusWin;

					statusTxt.text = "paylineWin";

					// Sums every line's coins into win and records each paying line with its
					// symbol count from SymbolCounts.
					for (int i = 0; i < slotTypeSetUp.payLinesTot; i++) {
						int lineWin = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][i].AsDouble / coinSize);
						win += lineWin;

						if (lineWin > 0) {
							winPaylineIds[winPaylineCount] = i;
							winSymbolCounts[winPaylineCount] = int.Parse(result["GameResult"]["SymbolCounts"][i]);
							winPaylineCount++;
							resultTotPaylines += 1;
						}
					}

					isScatter = result["GameResult"]["HasScatter"];

					if (isScatter == "true") {
						win += Convert.ToInt32(result["GameResult"]["ScatterWin"].AsDouble / coinSize);
					}

					statusTxt.text = "SetSymbolOnReels";

					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							symbolArr[j, k].SetSymbol(int.Parse(result["GameResult"]["Display"][j][k]));
						}
					}

					statusTxt.text = "CheckForScatter";

					// Only the first four reels are counted, matching the build-up in StopSpinning
					// that happens before the fifth reel stops.
					for (int j = 0; j < 4; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							if (symbolArr[j, k].isScatter) {
								scatterCount += 1;
							}
						}
					}

					statusTxt.text = "PaylineResult";

					if (resultTotPaylines > 0) {
						// Rebuilt only when at least one line paid; LoopThroughWin and
						// CheckForSymbolAndPayLineAwards both read it for the same spin.
						holdPaylinesArr = new int[resultTotPaylines, 3];

						for (int i = 0; i < resultTotPaylines; i++) {
							holdPaylinesArr[i, 0] = winPaylineIds[i];
							holdPaylinesArr[i, 1] = winSymbolCounts[i];
							holdPaylinesArr[i, 2] = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][winPaylineIds[i]].AsDouble / coinSize);
						}
					}
				} else {
					statusTxt.text = "IsBonusPay";

					win = 0;
					resultTotPaylines = 0;
					bonusWinAmm = 0;

					// Reads the entry for this free spin; the index goes up only after the spin is
					// stored, so spin n reads Results[n].
					JSONNode freeSpinResult = result["Attachments"][0]["Results"][totalFreeSpinsMade];

					statusTxt.text = "bonusPaylines";

					for (int i = 0; i < slotTypeSetUp.payLinesTot; i++) {
						int lineWin = Convert.ToInt32(freeSpinResult["PaylineWinnings"][i].AsDouble / coinSize);
						win += lineWin;

						if (lineWin > 0) {
							winPaylineIds[winPaylineCount] = i;
							winSymbolCounts[winPaylineCount] = int.Parse(freeSpinResult["SymbolCounts"][i]);
							winPaylineCount++;
							resultTotPaylines += 1;
						}
					}

					isScatter = freeSpinResult["HasScatter"];

					if (isScatter == "true") {
						win += Convert.ToInt32(freeSpinResult["ScatterWin"].AsDouble / coinSize);
						// ScatterSymbols decides retriggers in LoopThroughWin: 3 or more can add
						// free spins.
						scatterAmm = int.Parse(freeSpinResult["ScatterSymbols"]);
					}

					statusTxt.text = "bonusSetSymsbolsOnReels";

					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							symbolArr[j, k].SetSymbol(int.Parse(freeSpinResult["Display"][j][k]));
						}
					}

					statusTxt.text = "bonusScatterCount";

					for (int j = 0; j < 4; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							if (symbolArr[j, k].isScatter) {
								scatterCount += 1;
							}
						}
					}

					statusTxt.text = "bonusPaylinesWin";

					if (resultTotPaylines > 0) {
						holdPaylinesArr = new int[resultTotPaylines, 3];

						for (int i = 0; i < resultTotPaylines; i++) {
							holdPaylinesArr[i, 0] = winPaylineIds[i];
							holdPaylinesArr[i, 1] = winSymbolCounts[i];
							holdPaylinesArr[i, 2] = Convert.ToInt32(freeSpinResult["PaylineWinnings"][winPaylineIds[i]].AsDouble / coinSize);
						}
					}

					// Adds this free spin's coins back to the balance that was reduced by
					// totBonusWin.
					Player.balance += win;
					totalFreeSpinsMade++;
				}

				GameState.State = Model.State.StopSpinning;

				break;
			// Waits, plays the door sound and starts every door's opening coroutine, leaving the
			// state unchanged.
			case Model.State.OpenCoverDoors :

				yield return new WaitForSeconds (0.5f / speedDiv);
				
				if(PlayerPrefs.GetInt("Sound") == 0) 
				{ 
					slotTypeSetUp.soundSource_3.clip = slotTypeSetUp.hideDoorsOpen; 
					slotTypeSetUp.soundSource_3.Play (); 
				}
				
				for (int j = 0; j < coverDoorArr.Length; j++ ) {
					 StartCoroutine(coverDoorArr[j].OpenDoors()); 
				}
				
				yield return new WaitForSeconds (0.5f);
				
				break;
			// On a win: closes any open menu, shows and adds the win, animates the balance, dims
			// symbols and checks awards before showing paylines. With no win it goes to ResetSpin.
			case Model.State.CheckWin :

				yield return new WaitForSeconds (0.5f);

				betBtn.AnimBetGroupDown();

				if (win > 0) {
					statusTxt.text = "Win > 0";

					CheckIfMenuOpen();

					// During the bonus the win panel opens only once; openedWinObjOnBonus is
					// cleared when the bonus ends in ResetSpin.
					if (!isInBonus) {
						StartCoroutine(win_Obj.OpenWinObj());
					} else {
						if (!openedWinObjOnBonus) {
							StartCoroutine(win_Obj.OpenWinObj());
							openedWinObjOnBonus = true;
						}
					}

					win_Obj.DeactivatePreviousWin();

					// In the bonus the display shows the running total: free-spin wins of 5 then 8
					// show 5, then 13.
					if (!isInBonus) {
						win_Obj.AddWin(win);
					} else {
						win_Obj.AddWin(win + bonusAdd);
						bonusAdd += win;
					}

					StartCoroutine(credits_Obj.AddBalance(Player.balance));

					statusTxt.text = "checkwinSetSymInactive";

					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							symbolArr[j, k].SetSymbolAsInactive();
							yield return new WaitForSeconds (0.01f);
						}
					}

					if (PlayerPrefs.GetInt("Sound") == 0) {
						slotTypeSetUp.soundSource_1.clip = slotTypeSetUp.win;
						slotTypeSetUp.soundSource_1.Play();
					}

					// Award goal 4 needs more than one paying line in the same spin.
					if (resultTotPaylines > 1) {
						missionDone_4 = true;
					}

					CheckForSymbolAndPayLineAwards();
					skipPayLines = false;
					quickPass.SetActive(true);

					GameState.State = Model.State.LoopThroughWin;
				} else {
					statusTxt.text = "No Win";

					yield return new WaitForSeconds (0.1f);

					GameState.State = Model.State.ResetSpin;
				}

				break;
			// Shows each winning payline, then scatters, then either starts the bonus build-up,
			// opens the big win, or goes to ResetSpin.
			case Model.State.LoopThroughWin : 
				
				statusTxt.text = "loopthroughWin"; 
				
				if (PlayerPrefs.GetInt("Vibrate") == 0) {
					Handheld.Vibrate (); 
				} 
                
				inActionType = "isShowingPaylines";
				statusTxt.text = "loop setInactive"; 
				
				for (int j = 0; j < maxReels; j++) {
					for (int k = 0; k < maxSymPerReel; k++) {
						symbolArr [j, k].SetSymbolAsInactive();
					}
				}
			
				
				if (resultTotPaylines > 0) {
					
					statusTxt.text = "loop showWins"; 
					
					// Each line is drawn and its symbols animated for at least 0.75 s; once
					// QuickPass sets skipPayLines, the remaining lines are skipped.
					for (int i = 0; i < resultTotPaylines; i++) {
						
						if (!skipPayLines) {
						
							yield return new WaitForSeconds (0.1f / speedDiv);
							
							int w = 0;
						
							paylineWinDis.SetActive(false);
						
							payLineSetUp.DeletePaylines();
						
							for (int j = 0; j < maxReels; j++) {
								for (int k = 0; k < maxSymPerReel; k++) {
									symbolArr [j, k].SetSymbolAsInactive();
								}
							}
							
							yield return new WaitForSeconds (0.1f / speedDiv);
						
							for (int j = 0; j < maxReels; j++) {
								for (int k = 0; k < maxSymPerReel; k++) {
									
									for (int l = 0; l < symbolArr [j, k].payLines.Length; l++) {
										
										// Symbols are scanned reel by reel and w stops at the
										// matched count, so only the leftmost N symbols on the
										// line animate.
										if ((symbolArr [j, k].payLines [l] == holdPaylinesArr [i, 0]) && (w < holdPaylinesArr [i, 1])) {
										              
											symbolArr [j, k].AnimateSymbol();
										
											w++; 
										}
									}                   
									
								}   // maxSymPerReel
							}   // maxReels
							
							paylineWinDis.SetActive (true); 
						
							payLineSetUp.CreateDrawPayline (holdPaylinesArr [i, 0], holdPaylinesArr [i, 1], holdPaylinesArr [i, 2]);
						
							paylineWin_Txt.text = (holdPaylinesArr[i, 0] + 1).ToString (); 
						
							// The win label is placed at the height of the row this payline uses
							// on the first reel.
							float pos = PayLines_SetUp.paylineYPosArr [PayLines_SetUp.payLineArr [holdPaylinesArr [i, 0], 0]]; 
						
							paylineWinDis.transform.localPosition = new Vector3 (-0.506f, pos, 0);
                        
							if (!skipPayLines) {
								// 75 waits of 0.01 s; QuickPass sets waitCount to 100 so this loop
								// ends at once.
								while(waitCount < 75)
								{
									waitCount++; 
									yield return new WaitForSeconds (0.01f);
								}
								
								waitCount = 0; 
							}
						
						}
						
					}
				}
				
				statusTxt.text = "loop showScatter"; 
			
				inActionType = ""; 
				
				// After showing scatters, a bonus result either adds free spins inside the bonus
				// or starts the bonus build-up from the base game.
				if (isScatter == "true") {
					
					missionDone_5 = true;
					
					paylineWinDis.SetActive (false); 
	
					payLineSetUp.DeletePaylines ();
					
					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							
							symbolArr [j, k].SetSymbolAsInactive();
							
						}   
					}
					
					yield return new WaitForSeconds (0.1f / speedDiv);
					
					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							
							if (symbolArr [j, k].isScatter) {
								symbolArr [j, k].AnimateSymbol();
							}
							
						}  
					}
					
					yield return new WaitForSeconds (1 / speedDiv);
				
					if (resultTotBonus > 0) {
						
						statusTxt.text = "loop showBonus"; 
						
						if (isInBonus) {
							
							statusTxt.text = "loop inBOnusaddFreeSpins"; 
							
							// Adds 10 free spins but never more than the stored results left: with
							// 25 results and 18 played, 28 > 25, so only 7 are added.
							if ((scatterAmm >= 3) && (addBonusSpinCount < 3)) {
								addBonusSpinCount += 1; 
								if ((totalFreeSpinsMade + 10) > resultTotBonus) {
									freeSpinsAmm += resultTotBonus - totalFreeSpinsMade;
								} else {
									freeSpinsAmm += 10; 
								}
								
								freeSpinsObj.transform.Find("Numbers").GetComponent<Animation>().Play("FreeSpinsNumsBounce"); 
								
								freeSpinsObj.GetComponent<FreeSpins>().SetUpFreeSpinsCount(freeSpinsAmm);
							}
						} else {
							// Triggers the bonus: dims the reels, plays the build-up with the
							// effects and sound prefs applied, and marks the bonus as started in
							// PlayerPrefs.
							for (int j = 0; j < maxReels; j++) {
								for (int k = 0; k < maxSymPerReel; k++) {
									
									symbolArr [j, k].SetSymbolAsInactive(); 
									yield return new WaitForSeconds (0.01f);
									
								}
							}
						
							missionDone_6 = true; 
						
							yield return new WaitForSeconds(0.5f / speedDiv);
							
							bonus_BuildUp.gameObject.SetActive(true);
							
							if (PlayerPrefs.GetInt("Effects") == 1) {
								bonus_BuildUp.transform.Find("Particle Effects").gameObject.SetActive(false);
							} else 
							{
								bonus_BuildUp.transform.Find("Particle Effects").gameObject.SetActive(true);
							}

							if (PlayerPrefs.GetInt("Sound") == 1) {
								bonus_BuildUp.gameObject.GetComponent<AudioSource>().mute = true;
							} else {
								bonus_BuildUp.gameObject.GetComponent<AudioSource>().mute = false;
							}
							bonus_BuildUp.Play("Bonus_BuildUp"); 
							
							// bonus_BuildUp
							inActionType = "isShowingBonusBuildUp";
							
							// The IsInBonus pref is read by StartGame, which then shows the stored
							// TotBonusWin after a restart.
							isInBonus = true;
							PlayerPrefs.SetInt ("IsInBonus", 1);
							
							StartCoroutine (WaitForBonusBuildUp ());
	                        
							GameState.State = Model.State.WaitingForAction;
						
							statusTxt.text = "loop endBonusShow"; 
						}
					}
				}
				
				yield return new WaitForSeconds (0.1f / speedDiv);
			
			
							
				if (!isInBonus) {
					
					// Big-win threshold is ten times the stake in coins: coinsPerLine times
					// payLinesTot. For example, 2 coins on 20 lines gives 40 * 10 = 400.
					if (win >= player.coinsPerLine * slotTypeSetUp.payLinesTot * 10) {
						 
						statusTxt.text = "loop showBigWin"; 
						
						yield return new WaitForSeconds (0.5f / speedDiv);
                        
						// Auto-spin stops before the big-win chest opens; the machine then waits
						// for the chest to resume it.
						if(spinBtn.isAutoSpinning){
							spinBtn.spinBtnHoldCount = -1;
							spinBtn.isAutoSpinning = false;
							spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
						}
                        CheckIfMenuOpen();
                        bigWin.gameObject.SetActive(true); 
                        StartCoroutine(bigWin.OpenCloseChest(true, win));
                        GameState.State = Model.State.WaitingForAction;
                    } else {
                            statusTxt.text = "loop noBigWin";
                            GameState.State = Model.State.ResetSpin;
                    }
					
				} else {
					// Free spins after the first move straight to ResetSpin.
					if (totalFreeSpinsMade > 0) {
						GameState.State = Model.State.ResetSpin;
					}
				}
				
				break; 
			case Model.State.ResetSpin : 
				
				// A spin's award goals are counted once, before it is reset: LoopThroughAwards hands
				// back to ResetSpin when awardCheckInt has passed the last goal.
				if (awardCheckInt == 0 && !slotOnlineCalls.spinFailed) {
					GameState.State = Model.State.LoopThroughAwards;
					break;
				}

				statusTxt.text = "reset spin";

				paylineWinDis.SetActive(false);
				payLineSetUp.DeletePaylines();
				quickPass.SetActive(false);

				// Symbol resets and closing the win panel happen only for spins that came back
				// with a result.
				if (!slotOnlineCalls.spinFailed) {

					if (win > 0) {
						yield return new WaitForSeconds (0.5f);

						if (!isInBonus) {
							StartCoroutine (win_Obj.CloseWinObj ());
						} else {
							
							if (totalFreeSpinsMade == 0) {
								StartCoroutine (win_Obj.CloseWinObj ());
							}
						}
					}
					
					statusTxt.text = "reset resetSym";
					
					for (int j = 0; j < maxReels; j++) {
						for (int k = 0; k < maxSymPerReel; k++) {
							
							symbolArr [j, k].ResetSymbols();
							
							yield return new WaitForSeconds (0.02f);
						}
					}
				}
				
				
				// Base game: clears the skip flags, marks the game idle, shows a ready ad
				// (cancelling auto-spin first), then starts the next auto spin or unlocks the
				// buttons.
				if (!isInBonus) {
					statusTxt.text = "reset noBonusReset"; 
					
					bonusGameDone = false; 
					
					skipPayLines = false; 
					skipBonusBuildUp = false; 

                    GameState.State = Model.State.WaitingForAction;
                    yield return new WaitForSeconds(0.1f);
                    
					idle = true;

                    if(AdController.AdReady){
                        if(spinBtn.isAutoSpinning){
                            spinBtn.spinBtnHoldCount = -1;
                            spinBtn.isAutoSpinning = false;
                            spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                        }
                        ShowAd();
                    }

                    CheckForAutoSpin ();
					
				} else {
					statusTxt.text = "reset bonusReset";

                    // Free spins continue while stored results remain; RunSpin starts the next one
                    // from the spin button.
                    if (totalFreeSpinsMade < resultTotBonus) {
                       GameState.State = Model.State.WaitingForAction;
                        spinBtn.RunSpin ();
					} else {
						
						// The bonus is over: its flags and running total are cleared and the chest
						// opens with totBonusWin.
						bonusGameDone = false; 
						
						skipPayLines = false; 
						skipBonusBuildUp = false; 
						
						bonusAdd = 0; 
						
						openedWinObjOnBonus = false; 
						
						StartCoroutine (win_Obj.CloseWinObj ());

                        confettiParticles.SetActive(false);
                        CheckIfMenuOpen();
                        bigWin.gameObject.SetActive(true);
						StartCoroutine (bigWin.OpenCloseChest (true, totBonusWin)); 
						
						GameState.State = Model.State.WaitingForAction;

						yield return new WaitForSeconds (0.25f / speedDiv);
                    }
					
					
				}
				
				break; 
			// Steps awardCheckInt through goals 1 to 6, one per frame. A goal that is met updates
			// Awards and parks the machine so something else can resume it; an unmet goal is
			// skipped on the next frame.
			case Model.State.LoopThroughAwards :

				awardCheckInt++;

				switch (awardCheckInt) {
				// Goal 0 is updated for every spin that reaches this pass.
				case 1:
					GameState.State = Model.State.WaitingForAction;
					awards.UpdateGoal(0, 1);
					break;
				case 2:
					if (missionDone_2) {
						GameState.State = Model.State.WaitingForAction;
						awards.UpdateGoal(1, winWithWildCount);
					}
					break;
				case 3:
					if (missionDone_3) {
						GameState.State = Model.State.WaitingForAction;
						awards.UpdateGoal(2, winOnFiveSymbols);
					}
					break;
				case 4:
					if (missionDone_4) {
						GameState.State = Model.State.WaitingForAction;
						awards.UpdateGoal(3, 1);
					}
					break;
				case 5:
					if (missionDone_5) {
						GameState.State = Model.State.WaitingForAction;
						awards.UpdateGoal(4, 1);
					}
					break;
				case 6:
					if (missionDone_6) {
						GameState.State = Model.State.WaitingForAction;
						awards.UpdateGoal(5, 1);
					}
					break;
				}

				// Leaves only once the counter passes 7, so there is always one frame after goal 6
				// before ResetSpin.
				if (awardCheckInt > 7) {
					GameState.State = Model.State.ResetSpin;
				}

				break;
			// The machine idles here; other components set the next state.
			case Model.State.WaitingForAction:
				
				break; 
			default :
				break;
			}
			
			yield return null; 
			}
		}

        /// <summary>
        /// Parses CoinSizes from the configuration using the invariant culture, so a "." decimal
        /// point is read the same on every device locale. Nothing changes when usingCoinSizes is
        /// false.
        /// </summary>
        public void SetCoinSizesToArray(JSONNode result)
        {
            if (usingCoinSizes == true)
            {
                JSONArray csArray = result["Configuration"]["CoinSizes"].AsArray;

                coinSizes = new double[csArray.Count];


                for (int i = 0; i < coinSizes.Length; i++)
                {
                    coinSizes[i] = double.Parse(result["Configuration"]["CoinSizes"][i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Lets the build-up run for 4 seconds, then starts the fade into the bonus game unless
        /// QuickPass has already started it.
        /// </summary>
        IEnumerator WaitForBonusBuildUp() {

            yield return new WaitForSeconds(4.0f); 
            
            if (!skipBonusBuildUp) {
                blackFade.gameObject.SetActive(true);
                blackFade.fadeMax = 1.0f; 
                blackFade.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -25); 
                blackFade.fadeType = "FadeInAndOut";
                blackFade.fadeInOutType = "BonusGame";
                inActionType = ""; 
                CheckIfMenuOpen(); 
            }
        }
		
		public void SetSymbolParticlesOff() {
            for (int i = 0; i < maxReels; i++)
            {
                for (int j = 0; j < maxSymPerReel; j++)
                {
                    symbolArr[i, j].SetParticlesOff();
                }
            }
		}
		
		/// <summary>
		/// Passes the opposite flag on: true calls SetSymCol(false) on every symbol, and false
		/// calls SetSymCol(true).
		/// </summary>
		public void SetSymbolsOnOff(bool onOff) {
			if (onOff) {
				for (int i = 0; i < maxReels; i++) {
					for (int j = 0; j < maxSymPerReel; j++) {
						
						symbolArr[i, j].SetSymCol(false);
						
					}   // maxSymPerReel
				}	// maxReels
			} else {
				for (int i = 0; i < maxReels; i++) {
					for (int j = 0; j < maxSymPerReel; j++) {
						
						symbolArr[i, j].SetSymCol(true);
						
					}   // maxSymPerReel
				}	// maxReels
			}
		}
		
		// onOff = true == open; onOff = false == close
		public void SetUpBonusGame(bool onOff) {
			// Opening cancels auto-spin, resets the symbols, restores the triggering stake, shows
			// the free-spin counter at 10 and moves the spin button.
			if (onOff) {

                if (spinBtn.isAutoSpinning) {
                    spinBtn.spinBtnHoldCount = -1;
                    spinBtn.isAutoSpinning = false;
                    spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);
                }

                for (int i = 0; i < maxReels; i++) {
					for (int j = 0; j < maxSymPerReel; j++) {
						symbolArr[i, j].ResetSymbols(); 
					}
				}
				
                quickPass.SetActive(false);
				
                paylineObj.SetPaylinesAmm(prevPaylines);
                betObj.SetBet(prevBet);
                buttonLock.SetActive(true);
                betBtn.ActiveDeactivate(true);
                payLineBtn.ActiveDeactivate(true);
                bonus_BuildUp.gameObject.SetActive(false);

                spinBtn.transform.parent.transform.localPosition = new Vector3(12.76f, -0.04f, 0.0f);
                freeSpinsObj.SetActive(true);
                freeSpinsAmm = 10;
                freeSpinsObj.GetComponent<FreeSpins>().SetUpFreeSpinsCount(freeSpinsAmm);
                freeSpinsObj.transform.Find("Numbers").GetComponent<Animation>().Play("FreeSpinsNumsBounce");
                // awardCheckInt is still zero from the triggering spin, so ResetSpin first runs
                // that spin's award pass, then starts the first free spin.
                GameState.State = Model.State.ResetSpin;

            } else {
				// Closing clears the bonus flag and pref, unlocks the buttons and puts the spin
				// button back in its normal place.
				PlayerPrefs.SetInt("IsInBonus", 0);
				isInBonus = false;
                betBtn.ActiveDeactivate(false);
                payLineBtn.ActiveDeactivate(false);
               buttonLock.SetActive(false);
                
                spinBtn.transform.parent.transform.localPosition = new Vector3(4.53f, -0.04f, 0.0f);
                freeSpinsObj.SetActive(false);
                win_Obj.DeactivatePreviousWin();
            }
		}

        /// <summary>
        /// Closes the full menu if it is open, so that win, big-win and fade screens are not hidden
        /// behind it.
        /// </summary>
        void CheckIfMenuOpen() {
            if (fullMenu.menuIsOpen) {
                fullMenu.SetMenuFadeClose(); 
            }
        }
		
		/// <summary>
		/// Shows the current win and animates the credits to Player.balance.
		/// </summary>
		public void SetWinAndBalance() {
			win_Obj.AddWin (win);
			StartCoroutine(credits_Obj.AddBalance (Player.balance));
		}
		
		/// <summary>
		/// Auto-spin starts the next spin at once; otherwise the spin button is re-enabled and bet
		/// and payline controls are unlocked.
		/// </summary>
		public void CheckForAutoSpin() {
			
			if (spinBtn.isAutoSpinning) {
				
				spinBtn.RunSpin();
				
			} else {
				
				spinBtn.SetCanSpin();

                betBtn.ActiveDeactivate(false);
                payLineBtn.ActiveDeactivate(false);
                buttonLock.SetActive(false);
            }
			
		}

        /// <summary>
        /// Sets the credits text, plays the logo drop, then either opens the game after the minimum
        /// wait or, after a restart during a bonus, shows the saved bonus total and clears the
        /// flag.
        /// </summary>
        public IEnumerator StartGame()
        {
            credits_Obj.transform.Find("Credits_Num_Txt").GetComponent<TextMesh>().text = Player.balance.ToString();
            enterScreen.transform.Find("LoginStatusDisplay").gameObject.SetActive(false);

            logo.Play("LogoFallIn");
            yield return new WaitForSeconds(logo["LogoFallIn"].length);

            if (PlayerPrefs.GetInt("IsInBonus") == 0)
            {
                float tempWait = 0;

                // Keeps the entry screen up until 5 s after StartLogin: reaching here at 2.4 s
                // waits 2.6 s, rounded to 3.
                if (Time.time < timeCheck + 5)
                {
                    tempWait = (timeCheck + 5) - Time.time;
                    yield return new WaitForSeconds(Mathf.RoundToInt(tempWait));
                }
                enterScreen.OpenGameIncludes();
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                freeSpinsTotalBonusObj.SetActive(true);
                freeSpinsTotalBonusObj.GetComponent<BonusFreeSpinsTotAmm>().ShowAmm(PlayerPrefs.GetInt("TotBonusWin"));
                PlayerPrefs.SetInt("IsInBonus", 0);
            }

            // Moves the loading symbol and signal indicator to their in-game positions.
            loadingSym.transform.position = new Vector3(0.0f, 3.3f, -7.53f);
            signalIndi.transform.localPosition = new Vector3(7.01f, 4.65f, 47.55f);

            gameHasStarted = true;
        }

		public void SetTut() {
			tut.SetActive (true); 
		}
		
		// check for mission success
		private void CheckForSymbolAndPayLineAwards() {
			// For each winning line, counts symbols whose number is 15 among the line's first N
			// matches, and counts lines that matched all five symbols; these feed award goals 2
			// and 3.
			int winAmm = 0; 
			
			for (int i = 0; i < resultTotPaylines; i++) {
				
				winAmm = 0; 
				
				for (int j = 0; j < maxReels; j++) {
					for (int k = 0; k < maxSymPerReel; k++) {
						
						for (int l = 0; l < symbolArr[j, k].payLines.Length; l++) {
							
							if ((symbolArr[j, k].payLines [l] == holdPaylinesArr [i, 0]) && (winAmm < holdPaylinesArr [i, 1])) {
								
								winAmm += 1; 
								
								if (symbolArr[j, k].isSymNum == 15) {
									missionDone_2 = true; 
									winWithWildCount++; 
								}
							}
						}                   
						
					}   // maxSymPerReel
				}   // maxReels
				
				if (holdPaylinesArr [i, 1] == 5) {
					missionDone_3 = true; 
					winOnFiveSymbols ++; 
				}
			}
		}

        /// <summary>
        /// Skips the current presentation: payline display or bonus build-up. With any other
        /// inActionType it does nothing.
        /// </summary>
        public IEnumerator QuickPass() {

            switch (inActionType) {
                case "isShowingPaylines": 

                    StatTracker.instance.AddIntStat("wk5R_passPayline", 1);

                    inActionType = "";
                    skipPayLines = true; 
                    paylineWinDis.SetActive(false);
                    payLineSetUp.DeletePaylines();

                    for (int j = 0; j < maxReels; j++) {
                        for (int k = 0; k < maxSymPerReel; k++) {
                            symbolArr[j, k].SetSymbolAsInactive();
                            yield return new WaitForSeconds(0.01f);
                        }
                    }

                    // Any value of 75 or more ends the wait loop in LoopThroughWin.
                    waitCount = 100;

                    break;
                // Starts the bonus fade at once. skipBonusBuildUp stops WaitForBonusBuildUp from
                // starting the fade a second time.
                case "isShowingBonusBuildUp":
                    StatTracker.instance.AddIntStat("wk5R_passBonBuildUp", 1);
                    inActionType = "";

                    skipBonusBuildUp = true; 
                    blackFade.gameObject.SetActive(true);
                    blackFade.fadeMax = 1.0f;
                    blackFade.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -25);
                    blackFade.fadeType = "FadeInAndOut";
                    blackFade.fadeInOutType = "BonusGame";
                    CheckIfMenuOpen();
                    GameState.State = Model.State.WaitingForAction;
                   if(!isInBonus){ bonusGameDone = true; }

                    break;
            }
            
            
        }
    }
}
