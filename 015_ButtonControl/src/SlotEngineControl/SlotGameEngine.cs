/*
 * Runs a reel slot machine as a state machine that advances once per frame. Start wires up scene
 * objects and login callbacks, then launches GameProcess, which reads GameState.State each frame
 * and either works through that state or idles in WaitingForAction. A spin moves through
 * StartSpinning, MakeSlotSpinCall, StoreAndDisplaySpinResult, Build_CoverDoors, StopSpinning,
 * OpenCoverDoors, CheckWin, LoopThroughWin and ResetSpin. Nothing in this class sets
 * StartSpinning, StoreAndDisplaySpinResult or LoopThroughAwards; those are assigned through the
 * public GameState. Per-spin results live in shared fields (win, holdPaylinesArr, bonusPickArr,
 * isScatter, the missionDone flags), which later states and QuickPass read, so each state relies
 * on the earlier ones having run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Utility.SimpleJSON;
using UnityEngine.UI;
using Button_Control;
using Symbol_Control;
using Model;
using PayLine_Control;
using Slot_Type_SetUp_Control;
using PlayerControl;
using SlotOnlineControl;
namespace SlotEngineControl{
public class SlotGameEngine : MonoBehaviour 
{
	//======================
	//- GAME ENGINE CONTROL -
	//======================
	public GameObject loadingSym;

	private ReelFocus reelFocus; 
	private Buttons spinBtn;
	private Slot_Type_SetUp slotTypeSetUp;
	private SlotOnlineCalls slotOnlineCalls;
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
	/// <summary>
	/// Latest server response. StoreAndDisplaySpinResult reads Balance, GameResult and Attachments
	/// from it, so it must be filled before that state runs.
	/// </summary>
	public static JSONNode result;
	public static bool animatePayLines;
	public bool usingCoinSizes;
	/// <summary>
	/// Divisors that turn money into coins, indexed by player.coinValueSetNum. Every amount taken
	/// from result is divided by the selected entry; for example, a payout of 1.5 with a size of
	/// 0.5 becomes 3 coins.
	/// </summary>
	public double[] coinSizes;
	
	//- SCROLL REELS ARRAY's------- 
	private int[,] reelArr; 
	private int[,] bonusesArr;
	public ScrollTexture[] scollReelArr;	
	//- COVER REEL ARRAY's --------	
	private CoverReel[] coverReelArr;
	
	//- SYMBOL ARRAY's ------------
	private Symbol_Control.Symbol[, ] symbolArr;
	private Symbol_Control.Symbol[, ] bleedSymbolArr;	
	[HideInInspector]	
	public int[,] holdPaylinesArr;
	/// <summary>
	/// Coin payout of each bonus pick. The bonus fade setup reads its first three entries.
	/// </summary>
	private int[]bonusPickArr;
	
	/// <summary>
	/// Has five slots, one door per reel, so Build_CoverDoors needs maxReels of at most five.
	/// </summary>
	private OpenCoverDoors[] coverDoorArr = new OpenCoverDoors[5];
	
	/// <summary>
	/// Frames that Update has counted since the spin request while canWaitSpin is set, capped at
	/// 200. StopSpinning waits until this reaches 100 before it lands the reels.
	/// </summary>
	private int waitSpinCount = 0;
	/// <summary>
	/// True only between spins: StartSpinning clears it and the end of ResetSpin sets it. ShowAd
	/// does nothing while it is false.
	/// </summary>
	private bool idle = true;
	
	//- GLOBAL VARIABLE's ---------	
	public static int win;
	public Model.GameState GameState { get; set; }
	private string playerToken;
	//-SLOT SETUP---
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
	
	//-PAYLINE INFO---
	private GameObject paylineWinDis;
	private GameObject quickPass;
	private Animation paylineInfoHolder;
	private Animation bonus_BuildUp;
	
	//-PAYLINE CHECK---
	private string inActionType;
	
	
	private bool skipPayLines;
 	private bool skipBonusBuildUp;
	private bool missionDone_2;
	private bool missionDone_3;
	private bool missionDone_4;
	private bool missionDone_5;
	private bool missionDone_6;
	private bool bonusGameDone;
	
	/// <summary>
	/// Progress of the pause after each payline in LoopThroughWin. QuickPass sets it to 100 to end
	/// that pause at once.
	/// </summary>
	private int waitCount;
	private int winWithWildCount;
	private int winOnFiveSymbols;
	private int huaweiRetryCount;
	private int coverCount;
	//hold properties sent back from the server
	private int maxReels;
	private int maxSymPerReel;
    private int payLinesTot;
	private int paySymbolCount;
	private int winPayline;
	private int bonusWinAmm;
	private string isScatter;
	private int resultTotPaylines;
	/// <summary>
	/// Step counter for LoopThroughAwards. CheckWin resets it to 0 every time it runs.
	/// </summary>
	public int awardCheckInt;
	private TextMesh paylineWin_Txt;
	public TextMesh loginStatus_Txt;
	private Animation sword_play;
	[HideInInspector]
	public int resultTotBonus;
	[HideInInspector]
	public bool gameHasStarted;
	private static string _gamePackageName;
	private static string _appKey;
	private static int _appId;
	
	// - Huawei Methods - 

	private AndroidJavaObject _hwExtension;
	private int countTimes;
	private bool canWaitSpin;
	
	/// <summary>
	/// Shows an ad only between spins. If auto-spin is on, it is switched off first (hold count set
	/// to -1 and the buttons refreshed), so CheckForAutoSpin later re-enables the spin button
	/// instead of spinning again.
	/// </summary>
	public void ShowAd()
	{	
		if(idle)
		{
			Debug.Log("Showing Ad Now");
			
			if(spinBtn.isAutoSpinning)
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
	
	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
		payLineSetUp = GameObject.Find("Payline_SetUp").GetComponent<PayLines_SetUp>();
		slotOnlineCalls = GameObject.Find("SlotOnlineCalls").GetComponent<SlotOnlineCalls>();
		enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
		noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
		textFile = GameObject.Find("Text").GetComponent<TextFile>();
		paylineWinDis = GameObject.Find("PaylineWinDis_Obj");
		paylineInfoHolder = GameObject.Find("PayLines_Info").GetComponent<Animation>();
		
        win_Obj = GameObject.Find("Win_Obj").GetComponent<Win_Obj>();		
        credits_Obj = GameObject.Find("Credits_Obj").GetComponent<Credits_Obj>();
        player = GameObject.Find("Player").GetComponent<Player>();
        spinBtn = GameObject.Find("Spin_Btn").GetComponent<Buttons>();
		bigWin =  GameObject.Find("Menu").transform.Find("BigWin_Obj").GetComponent<BigWin>();
		fullMenu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>(); 
		awards = GameObject.Find("Awards").GetComponent<Awards>(); 
		blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();
		bonus_BuildUp = GameObject.Find("Display").transform.Find("Bonus_BuildUp").GetComponent<Animation>();
		sword_play = GameObject.Find("Display").transform.Find("Sword_Play_Hold").GetComponent<Animation>();
		paylineWinDis.SetActive(false);
		
		coverDoors = slotTypeSetUp.coverDoors;
		scroll_Reel = slotTypeSetUp.scroll_Reel;
		cover_Reel = slotTypeSetUp.cover_Reel;
		symbol = slotTypeSetUp.symbol;
		maxReels = slotTypeSetUp.slot_reels;
		maxSymPerReel = slotTypeSetUp.slot_SymbolsPerReel;
		payLinesTot = Slot_Type_SetUp.payLinesTot;
		// With three symbols per reel, the top symbol sits at local y 2, the scroll reels sit at y
		// -3 and their y scale is 3.
		symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1;
		reelPos_Y = -slotTypeSetUp.slot_SymbolsPerReel;
		reel_YScale = slotTypeSetUp.slot_SymbolsPerReel;
		scrollReels_Home = GameObject.Find("Scroll_Reels").transform;
		coverReels_Home = GameObject.Find("Cover_Reels").transform;
		paylineWin_Txt = paylineWinDis.transform.Find("PayDisplayTxt").GetComponent<TextMesh>();	
		loginStatus_Txt = enterScreen.transform.Find("LoginStatusDisplay").transform.Find("LoginStatus_Txt").GetComponent<TextMesh>();	
		quickPass = GameObject.Find("QuickPass").gameObject;
		quickPass.SetActive(false);
		_gamePackageName = slotTypeSetUp._gamePackageName;
		
		_appKey = slotTypeSetUp._appKey;
		
		_appId = slotTypeSetUp._appId;
		Debug.Log("_gamePackageName = " + _gamePackageName + " : _appKey = " + (string.IsNullOrEmpty(_appKey) ? "" : "<hidden>") + " : _appId = " + _appId);
		//- Create 2D Arrays for slot --------
		symbolArr = new Symbol_Control.Symbol[maxReels, maxSymPerReel];
		coverReelArr =new CoverReel[slotTypeSetUp.slot_reels];
		
		playerToken = "";
		// Registration can start from StartLogin, the token event or the endpoint event. Each of
		// these calls that finds ContinueToRegister true sends a RegisterPlayer request.
		ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);

		// The state machine must begin at Build_ReelObject so that symbolArr is filled before any
		// later state touches it.
		GameState = new GameState(State.Build_ReelObject);
		StartCoroutine(GameProcess());
		
		StartLogin();
	}
	
	void StartLogin()
	{
		// Marks when login began. StartGame uses it to keep the entry screen up for at least five
		// seconds.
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
		playerToken =  ParameterScript.Instance.Token;
		
		CheckCanContinueToRegister();
	}
	
	void CheckCanContinueToRegister()
	{
		if(ParameterScript.Instance.ContinueToRegister)
		{
			loginStatus_Txt.text = textFile.GetText("Register player");	
			slotOnlineCalls.RegisterPlayer(ParameterScript.Instance.Token);
		}
	}

	private float timeCheck;
	// Update is called once per frame
	void Update () {
		// Escape records the total play time in whole seconds as a stat, forces the upload, then
		// quits.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StatTracker.instance.AddIntStat("si5R_playtime", System.Convert.ToInt32(Time.time));
			StatTracker.instance.OverrideUpload();
			
			ParameterScript.Quit();
			
						
		}
	
		// The count is per frame, not per second, so the minimum spin length depends on frame
		// rate: 100 frames is about 1.7 s at 60 fps.
		if(canWaitSpin)
		{
			if(waitSpinCount < 200)
			{
				waitSpinCount++;	
			}	
		}
	}
	
	//- MAIN GAME PROCESS LOOP ---------------------
	IEnumerator  GameProcess (){	
		//- Build REEL Object - - - - - - - - - - - 
		while(true)
        {
        // Exactly one state body runs per pass, then the loop yields a frame. A state that yields
        // inside keeps the loop busy until it finishes. WaitingForAction idles until some other
        // code assigns a new state.
        switch ( GameState.State ) 
        {
        case State.Build_ReelObject:
			
			// Scroll reels are laid out from x 1.0 in steps of 2.1. Each strip's offset is 0.2
			// larger than the previous one's (0, 0.2, 0.4, ...).
			float xPos = 1.0f, xPos_V = .188f, stripSpeed = 0;
			int reelSpd = 0;
			GameObject reelHolder;
			GameObject cover_ReelHolder;
			GameObject symbolHolder;
			
		 for(int reel = 0; reel < scollReelArr.Length; reel ++)
         {
			scollReelArr[reel].transform.localPosition = new Vector3(xPos, reelPos_Y, 0f	);
			scollReelArr[reel].transform.localScale = new Vector3(1.06f, reel_YScale, 1f);
			xPos += 2.1f;
			scollReelArr[reel].offset = stripSpeed;	
			stripSpeed += 0.2f; 
		 }
		 
		 xPos = 1.0f;
		 reel_YScale = slotTypeSetUp.slot_SymbolsPerReel + .4f;
		 
		 for(int reel = 0; reel < coverReelArr.Length; reel ++)
         {
			// Cover reels get the same x spacing and are named Cover_Reel_0, Cover_Reel_1 and so
			// on. The symbol and door loops look them up by those names.
			cover_ReelHolder = (GameObject)Instantiate(cover_Reel, coverReels_Home.transform.position, cover_Reel.transform.rotation);
			cover_ReelHolder.transform.parent = coverReels_Home.transform; 
			cover_ReelHolder.name = "Cover_Reel_" + reel;
			cover_ReelHolder.transform.localPosition = new Vector3(xPos, reelPos_Y, 0f);
			cover_ReelHolder.transform.Find("Cover_Reel_Obj").transform.Find("Cover_Reel_Img").gameObject.transform.localScale = new Vector3(1.1f, 1.275f, 1f);
			cover_ReelHolder.transform.localScale = new Vector3(1.06f, 1f, 1f);
			
			xPos += 2.1f;	
			coverReelArr[reel] = cover_ReelHolder.GetComponent<CoverReel>();
			
			
		 }
		 
		 // Each symbol is parented under its cover reel and placed 2 units below the previous one,
		 // starting at symbols-per-reel minus 1: rows at 2, 0 and -2 for three symbols.
		 for(int reel = 0; reel < maxReels; reel ++)
         {
			 symPos_Y = slotTypeSetUp.slot_SymbolsPerReel - 1;
			 for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
             {
				
				symbol_Home = GameObject.Find("Cover_Reel_"+ reel).transform.Find("Cover_Reel_Obj");	
				symbolHolder = (GameObject)Instantiate(symbol, symbol_Home.transform.position, symbol.transform.rotation);
				symbolHolder.transform.parent = symbol_Home; 
				symbolHolder.name ="Symbol_" + reelPos;
				symbolHolder.transform.localPosition = new Vector3(0f, symPos_Y, -.1f);
				symbolHolder.transform.localScale = new Vector3(1f, 1f, 1f);
				
				symPos_Y -= 2f;
				symbolArr[reel, reelPos] = symbolHolder.GetComponent<Symbol_Control.Symbol>();
		 	 	symbolArr[reel, reelPos].reelID = reel;
		 	 	symbolArr[reel, reelPos].positionOnReel = reelPos;
				// payLines lists the payline indexes this cell belongs to, packed from index 0 and
				// padded with -1.
				symbolHolder.GetComponent<Symbol_Control.Symbol>().payLines = new int[payLinesTot];
				
				for(int paylinesPerSym= 0; paylinesPerSym < symbolHolder.GetComponent<Symbol_Control.Symbol>().payLines.Length; paylinesPerSym++)
				 {
				    symbolHolder.GetComponent<Symbol_Control.Symbol>().payLines[paylinesPerSym] = -1;	
				 }
				 reelSpd = 0;
	 		
				 // Only rl equal to reel can match, so a payline is recorded when its row on this
				 // reel equals the symbol's position. For example, if payline 4 uses row 1 on reel
				 // 2, the symbol at [2,1] gets 4 in its list. reelSpd counts the filled slots.
				 for(int payl = 0; payl < payLinesTot; payl++)
		         {
		     		for(int rl = 0; rl < maxReels; rl++)
					 {
				        if(symbolArr[reel, reelPos].reelID == rl && symbolArr[reel, reelPos].positionOnReel == PayLines_SetUp.payLineArr[payl,  rl])
				        {
				             symbolArr[reel, reelPos].payLines[reelSpd] = payl;
				             reelSpd++;
				        	
				        }
				     }
				 }
				
			 }
		 }
        
        GameState.State =  State.WaitingForAction; break;  

        case State.Build_CoverDoors:
			GameObject doorHolder = gameObject;
			int rndSym = 0;
			//- add cover doors - - - - - - - - - -
			for(int reel = 0; reel < maxReels; reel ++)
            {
				// Each reel's door is placed on one of three rows at random, local y 2, 0 or -2,
				// matching the symbol rows of a three-symbol reel.
				rndSym = UnityEngine.Random.Range(0, 3);
				
				switch(rndSym)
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
				
				Transform doorHome = GameObject.Find("Cover_Reel_"+ reel).transform.Find("Cover_Reel_Obj");
				doorHolder = (GameObject)Instantiate(coverDoors, doorHome.transform.position, coverDoors.transform.rotation);
				doorHolder.transform.parent = doorHome;
				doorHolder.name = "Cover_Door_" + reel;
				doorHolder.transform.localPosition = new Vector3(0f, symPos_Y, -.2f);
				doorHolder.transform.localScale = new Vector3(1f, 1f, 1f);
			
				coverDoorArr[reel] = doorHolder.GetComponent<OpenCoverDoors>();
            }
		
		
		// The doors are in place before StopSpinning lands the reels.
		GameState.State =  State.StopSpinning; break;
        
		case State.StartSpinning:
		idle = false;
		//- Preparing for the Win
		win_Obj.DeactivatePreviousWin();
		
		// A stored Sound value of 0 means sound is on. Every audio branch in this class uses the
		// same test.
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			
			slotTypeSetUp.soundSource_4.clip = slotTypeSetUp.reelHum;
			slotTypeSetUp.soundSource_4.Play();
		}
		
		//- Rolling Reels
		for(int reel = 0; reel < scollReelArr.Length; reel ++)
         {
			scollReelArr[reel].canScroll = true;
			
			switch(Slot_Type_SetUp.scroll_Reel_SpinType)
			{
				case "Down":
				 scollReelArr[reel].scrollSpeed = scollReelArr[reel].scrollSpeed;
				break;
				
				case "Up":
				 scollReelArr[reel].scrollSpeed = -scollReelArr[reel].scrollSpeed;
				break;
			}
        }
		
		// Reel animations start one after another, startReelPause apart, followed by a half-second
		// pause before the spin request goes out.
		for(int reel = 0; reel < coverReelArr.Length; reel ++)
        {
			coverReelArr[reel].StartReelAnim(Slot_Type_SetUp.slotSpinType);
			yield return new WaitForSeconds(slotTypeSetUp.startReelPause);	
		}
		yield return new WaitForSeconds(0.5f);
		GameState.State = State.MakeSlotSpinCall; break;
		
		case State.MakeSlotSpinCall:
		
		// Counts spins per coins-per-line choice. Values outside 1 to 3 are not counted.
		switch(player.coinsPerLine)
		{
			case 1:
				StatTracker.instance.AddIntStat("si5R_coinPref_1", 1);
			break;
			
			case 2:
				StatTracker.instance.AddIntStat("si5R_coinPref_2", 1);
			break;
			
			case 3:
				StatTracker.instance.AddIntStat("si5R_coinPref_3", 1);
			break;
		}
		
		// The frame counter is reset so StopSpinning measures from this request. The state is set
		// to WaitingForAction before the call, so a state assigned during or after GetSpinResult
		// is not overwritten by this case.
		waitSpinCount = 0;
		canWaitSpin = true;
		GameState.State = State.WaitingForAction;
		slotOnlineCalls.GetSpinResult(SlotOnlineCalls._playerToken, Slot_Type_SetUp.payLinesTot, player.coinsPerLine, 0d);
		break;
		
		//- Stop the Reels - - - - - - - - - - - - - - -
		case State.StopSpinning:
		
		// Until 100 frames have passed, this case does nothing and is re-entered on the next
		// frame.
		if(waitSpinCount >= 100)
		{
			canWaitSpin = false;
			
			// Reels land one by one, and spinFailed is re-read for each reel.
			for(int reel = 0; reel < coverReelArr.Length; reel ++)
			{
				coverReelArr[reel].EndReelAnim(Slot_Type_SetUp.slotSpinType);
				
				if(PlayerPrefs.GetInt("Sound") == 0)
				{
					
					slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.dropReel;
					slotTypeSetUp.soundSource_2.Play();
				}
				
				if(!slotOnlineCalls.spinFailed)
				{
					// When the result has a scatter, the anticipation animation plays after the
					// second-to-last reel lands (after reel 3 of 5). It adds endReelPause + 3 s,
					// plus the length of the Sword_Play_Down clip, before the last reel stops.
					if(isScatter == "true" && reel == coverReelArr.Length - 2)
					{
						sword_play.gameObject.SetActive(true);
						
						if(PlayerPrefs.GetInt("Sound") == 0)
						{
							slotTypeSetUp.soundSource_5.clip = slotTypeSetUp.buildUp;
							slotTypeSetUp.soundSource_5.Play();
							sword_play.gameObject.transform.Find("Sword_PlayAnim").transform.Find("Sword_SoundEffects_1").GetComponent<AudioSource>().mute = false; 
							sword_play.gameObject.transform.Find("Sword_PlayAnim").transform.Find("Sword_SoundEffects_2").GetComponent<AudioSource>().mute = false; 
						}
						else
						{
							sword_play.gameObject.transform.Find("Sword_PlayAnim").transform.Find("Sword_SoundEffects_1").GetComponent<AudioSource>().mute = true; 
							sword_play.gameObject.transform.Find("Sword_PlayAnim").transform.Find("Sword_SoundEffects_2").GetComponent<AudioSource>().mute = true; 	
						}
						
						sword_play.Play("Sword_Play_Up");
						yield return new WaitForSeconds(slotTypeSetUp.endReelPause + 3);
						sword_play.Play("Sword_Play_Down");
						yield return new WaitForSeconds(sword_play["Sword_Play_Down"].length);
						sword_play.gameObject.SetActive(false);
						
					}
					else
					{
						yield return new WaitForSeconds(slotTypeSetUp.endReelPause);	
					}
				}
				else
				{	
					yield return new WaitForSeconds(slotTypeSetUp.endReelPause);	
				}
				
			}
			
			
			// The scrolling strips stop only after every cover reel has landed.
			for(int reel = 0; reel < scollReelArr.Length; reel ++)
			{
				scollReelArr[reel].canScroll = false;
			}
			
			if(PlayerPrefs.GetInt("Sound") == 0)
			{
				slotTypeSetUp.soundSource_4.Stop();
			}
			if(!slotOnlineCalls.spinFailed)
			{
				GameState.State = State.OpenCoverDoors;
			}
			else
			{
				// On a failed spin, auto-spin is cancelled so that ResetSpin ends with the spin
				// button re-enabled rather than another spin.
				if(spinBtn.isAutoSpinning)
				{
					spinBtn.spinBtnHoldCount = -1;
					spinBtn.isAutoSpinning = false;
					spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
				}
				GameState.State = State.ResetSpin;
			}
		}
			
		break;
		
		case State.OpenCoverDoors:
		
		yield return new WaitForSeconds(0.5f);
		
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			slotTypeSetUp.soundSource_3.clip = slotTypeSetUp.hideDoorsOpen;
			slotTypeSetUp.soundSource_3.Play();
		}
		// All doors open together, each in its own coroutine.
		for(int reel = 0; reel < coverDoorArr.Length; reel ++)
        {
			StartCoroutine(coverDoorArr[reel].OpenDoors());
		}
		yield return new WaitForSeconds(0.25f);
		GameState.State = State.CheckWin; break;
		
		case State.StoreAndDisplaySpinResult:
		// Amounts arrive as money. They are divided by the selected coin size and rounded with
		// Convert.ToInt32, to nearest with ties to even, so 2.5 coins becomes 2.
		win = 0;
		resultTotPaylines = 0;
		
		// Room for 25 winning paylines. payArr keeps each line's index and symArr its matching
		// symbol count, in payline order.
		int[] payArr = new int[25];
		int[] symArr = new int[25];
		int arrIndex  = 0;
		
		bonusWinAmm = 0;
		
		Debug.Log(result["Balance"]);
		
		Player.balance =  Convert.ToInt32(result["Balance"].AsDouble/coinSizes[player.coinValueSetNum]);	
		Debug.Log(Player.balance);
		
		for(int p = 0; p < Slot_Type_SetUp.payLinesTot; p++)
		{
			win += Convert.ToInt32(result["GameResult"]["PaylineWinnings"][p].AsDouble/coinSizes[player.coinValueSetNum]);
			
			// For example, PaylineWinnings[7] = 1.2 with a coin size of 0.4 gives pWin 3, so the
			// next payArr slot gets 7.
			int pWin = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][p].AsDouble/coinSizes[player.coinValueSetNum]);
			
			if(pWin > 0)
			{
				payArr[arrIndex] = p;
				symArr[arrIndex] = int.Parse((string)result["GameResult"]["SymbolCounts"][p]);
	
				arrIndex++;
			}
			
			resultTotPaylines = arrIndex;
		}
		//- scatter
		isScatter = (string)result["GameResult"]["HasScatter"]; 
		
		if(isScatter == "true")
		{
			win += Convert.ToInt32(result["GameResult"]["ScatterWin"].AsDouble/coinSizes[player.coinValueSetNum]);
		}
		
		//- Bonus
		if(result["Attachments"] != null)
		{
			resultTotBonus = result["Attachments"][0]["Picks"].Count;
			bonusPickArr = new int[resultTotBonus];
		}
		
		// bonusWinAmm sums only the first three picks, so a bonus result must contain at least
		// three.
		if(resultTotBonus != 0)
		{
			for(int b = 0; b < 3; b++)
			{
				bonusWinAmm +=  Convert.ToInt32(result["Attachments"][0]["Picks"][b]["Payout"].AsDouble/coinSizes[player.coinValueSetNum]);
			} 
			win += bonusWinAmm;
		}
		
		//- Setup Symbols	
		for(int reel = 0; reel < maxReels; reel ++)
		{
			for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
            {
				// Display[reel][reelPos] holds each cell's symbol number as a string.
				symbolArr[reel, reelPos].SetSymbol(int.Parse((string)result["GameResult"]["Display"][reel][reelPos]));
			}
		}
		
		if(resultTotPaylines > 0)
		{
			holdPaylinesArr = new int[resultTotPaylines, 3];
			
			for(int sp = 0; sp < resultTotPaylines; sp++)
			{
				holdPaylinesArr[sp, 0] =  payArr[sp]; 
				holdPaylinesArr[sp, 1] =  symArr[sp]; 
				// Column 2 re-reads the payout of the line stored in column 0; the earlier example
				// yields the row {7, 3, 3}.
				holdPaylinesArr[sp, 2] =  Convert.ToInt32(result["GameResult"]["PaylineWinnings"][payArr[sp]].AsDouble/coinSizes[player.coinValueSetNum]);
			}
		}
		
		if(bonusWinAmm > 0)
		{
			for(int b = 0; b < bonusPickArr.Length; b++)
			{
				bonusPickArr[b] = Convert.ToInt32(result["Attachments"][0]["Picks"][b]["Payout"].AsDouble/coinSizes[player.coinValueSetNum]);
			}
			Debug.Log("bonusWinAmm = " + bonusWinAmm);
		}
		
		// The next state builds the doors, then StopSpinning lands the reels showing this result.
		GameState.State = State.Build_CoverDoors; break;
		
		//- Check For Wins - - - - - - -
		case State.CheckWin:
		
		// Mission flags and counters are cleared on every check, so award results never carry over
		// from a previous spin.
		awardCheckInt = 0;
		missionDone_2 = false;
		missionDone_3 = false;
		missionDone_4 = false;
		missionDone_5 = false;
		missionDone_6 = false;
		winWithWildCount = 0;
		winOnFiveSymbols = 0;
		waitCount = 0;
		if(win > 0)
		{
			CheckIfMenuOpen();
			
			StartCoroutine(win_Obj.OpenWinObj());
			// When there is a bonus, the win and balance shown now exclude bonusWinAmm. For
			// example, a win of 120 with a bonus of 40 shows 80, and the balance minus 40.
			if(bonusWinAmm == 0)
			{
				SetWinAndBalance();
			}
			else
			{
				win_Obj.AddWin(win - bonusWinAmm);
				StartCoroutine(credits_Obj.AddBalance(Player.balance - bonusWinAmm));
			}
			
			
			paylineInfoHolder.Play("PaylineInfoOut");
			//- Build bleed reels
			for(int reel = 0; reel < maxReels; reel ++)
			{
				// Dims the symbols 0.02 s apart, about 0.3 s for a 5×3 grid.
				for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
				{
					symbolArr[reel, reelPos].SetSymbolAsInactive();	
					yield return new WaitForSeconds(0.02f);
				}
			}
			
			if(PlayerPrefs.GetInt("Sound") == 0)
			{
				slotTypeSetUp.soundSource_1.clip = slotTypeSetUp.win;
				slotTypeSetUp.soundSource_1.Play();
			}
			
			if(resultTotPaylines > 1)
			{
				missionDone_4 = true;
			}
			
			// Must run after holdPaylinesArr is built, which StoreAndDisplaySpinResult does.
			CheckForSymbolAndPayLineAwards();
			quickPass.SetActive(true);
			GameState.State = State.LoopThroughWin;
		}
		else
		{
			if(PlayerPrefs.GetInt("Sound") == 0)
			{
			}
			yield return new WaitForSeconds(0.05f);
			GameState.State = State.ResetSpin;
		}
			
		break;
		
		case State.LoopThroughWin:
		
		// A stored Vibrate value of 0 means vibration is on.
		if(PlayerPrefs.GetInt("Vibrate") == 0)
		{
			Handheld.Vibrate();
		}
		
		inActionType = "isShowingPaylines";
		
		for(int reel = 0; reel < maxReels; reel ++)
		{
			for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
			{
				symbolArr[reel, reelPos].SetSymbolAsInactive();	
			}
		}
		
		if(resultTotPaylines > 0)
		{
			for(int sp = 0; sp < resultTotPaylines; sp++)
			{
				// Once QuickPass sets skipPayLines, the remaining lines are skipped entirely.
				if(!skipPayLines)
				{
					yield return new WaitForSeconds(.05f);	
					paySymbolCount = 0;
					paylineWinDis.SetActive(false);
					payLineSetUp.DeletePaylines();
					
					for(int reel = 0; reel < maxReels; reel ++)
					{
						for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
						{
							symbolArr[reel, reelPos].SetSymbolAsInactive();	
						}
					}
					
					yield return new WaitForSeconds(0.1f);
					
					// Scans reels left to right, so with holdPaylinesArr[sp,1] = 3, only the
					// symbols on the first three reels of that line animate.
					for(int reel = 0; reel < maxReels; reel ++)
						{	
							for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
							{
								for(int paylinesPerSym= 0; paylinesPerSym < symbolArr[reel, reelPos].payLines.Length; paylinesPerSym++)
								 {
								 if(symbolArr[reel, reelPos].payLines[paylinesPerSym] == holdPaylinesArr[sp, 0] 
									&& paySymbolCount < holdPaylinesArr[sp, 1])
								 	{
										symbolArr[reel, reelPos].AnimateSymbol();
										paySymbolCount++;
									 
									}
								 
								 }	
							}
					  }
								
					paylineWinDis.SetActive(true);
					payLineSetUp.CreateFullPayline(holdPaylinesArr[sp, 0]);
					payLineSetUp.CreateDrawPayline(holdPaylinesArr[sp, 0], holdPaylinesArr[sp, 1], holdPaylinesArr[sp, 2]);
					// Payline labels are 1-based: index 0 shows "1".
					paylineWin_Txt.text = (holdPaylinesArr[sp, 0] + 1).ToString();
				
					// The label sits at the height of the line's row on the first reel.
					float winPos = PayLines_SetUp.paylineYPosArr[PayLines_SetUp.payLineArr[holdPaylinesArr[sp, 0], 0]];
					
					paylineWinDis.transform.localPosition = new Vector3(-0.5f, winPos, 0f);
					
					if(!skipPayLines)
					{
						// Each line is shown for about 1.5 s (100 steps of 0.015 s, plus frame
						// time). QuickPass ends this early by setting waitCount to 100.
						while(waitCount < 100)
						{
							waitCount ++;
							yield return new WaitForSeconds(0.015f);
						}
						
						waitCount = 0;
					}
				}
			}
		}	
		
		inActionType = "";
		if(isScatter == "true")
		{
			missionDone_5 = true;

			paylineWinDis.SetActive(false);
			payLineSetUp.DeletePaylines();
		
			for(int reel = 0; reel < maxReels; reel ++)
			{
				for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
				{
					symbolArr[reel, reelPos].SetSymbolAsInactive();	
				}
			}
		
			yield return new WaitForSeconds(0.1f);
		
			for(int reel = 0; reel < maxReels; reel ++)
			{	
				for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
				{
					if(symbolArr[reel, reelPos].isScatter)
					{
						symbolArr[reel, reelPos].AnimateSymbol();
					}
				}
			}
			
				yield return new WaitForSeconds(0.25f);
				
				if(PlayerPrefs.GetInt("Sound") == 0)
				{
					slotTypeSetUp.soundSource_3.clip = slotTypeSetUp.trumpet;
					slotTypeSetUp.soundSource_3.Play();
				}
				
				// bonusGameDone stops the bonus lead-in from starting twice in one spin. ResetSpin
				// clears it.
				if(!bonusGameDone)
				{
					if(bonusWinAmm > 0)
					{
						missionDone_6 = true;
						yield return new WaitForSeconds(0.1f);
						
						bonus_BuildUp.gameObject.SetActive(true); 
						slotTypeSetUp.rain.SetActive(false);
						slotTypeSetUp.mist.SetActive(false);
						
						if(PlayerPrefs.GetInt("Sound") == 1) 
						{
						} 
						else
						{
						}
						
						// A stored Effects value of 1 hides the particles.
						if(PlayerPrefs.GetInt("Effects") == 1)
						{
							bonus_BuildUp.gameObject.transform.Find("Particle Effects").gameObject.SetActive(false);
						}
						else
						{
							bonus_BuildUp.gameObject.transform.Find("Particle Effects").gameObject.SetActive(true);
						}
						
						bonus_BuildUp.Play("Bonus_BuildUp");
						inActionType = "isShowingBonusBuildUp";
					
						// QuickPass may fire during this 5 s wait. If it does, skipBonusBuildUp
						// prevents the fade from being set up a second time.
						yield return new WaitForSeconds(5.0f);
						
						if(!skipBonusBuildUp)
						{
						// The fade is given the first three bonus pick payouts, so bonusPickArr
						// must have at least three entries.
						blackFade.gameObject.SetActive(true);
						blackFade.fadeMax = 1;
						blackFade.transform.localPosition = new Vector3(0, 0, -25);
						blackFade.fadeType = "FadeInAndOut";
						blackFade.fadeInOutType = "BonusGame";
						blackFade.bonusPick_1 = bonusPickArr[0];
						blackFade.bonusPick_2 = bonusPickArr[1];
						blackFade.bonusPick_3 = bonusPickArr[2];
						inActionType = "";
						CheckIfMenuOpen();
						
						// Parks the machine while the bonus game runs. It stays parked, because
						// bonusGameDone skips the ResetSpin branch below.
						GameState.State = State.WaitingForAction;
						
						bonusGameDone = true;
							
						if(spinBtn.isAutoSpinning)
						{
							spinBtn.spinBtnHoldCount = -1;
							spinBtn.isAutoSpinning = false;
							spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
						}
						
						yield return new WaitForSeconds(2f);	
						bonus_BuildUp.gameObject.SetActive(false);  
						}
					}
				}	
		}
		
		yield return new WaitForSeconds(0.5f);
		
		//- big Win
		if(bonusWinAmm == 0 && win >= player.coinsPerLine * Slot_Type_SetUp.payLinesTot * 10)
		{
			if(spinBtn.isAutoSpinning)
			{
				spinBtn.spinBtnHoldCount = -1;
				spinBtn.isAutoSpinning = false;
				spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
			}
			CheckIfMenuOpen();
			
			bigWin.gameObject.SetActive(true);
			StartCoroutine(bigWin.OpenCloseChest(true, win));
			GameState.State = State.WaitingForAction;
		}
		else if(!bonusGameDone)
		{
			GameState.State = State.ResetSpin;
		}
			
		break;
		
		case State.ResetSpin:
		
		paylineWinDis.SetActive(false);
		payLineSetUp.DeletePaylines();
		
		// win still holds this spin's total, so the win display closes only after a winning,
		// successful spin.
		if(win > 0)
		{
			if(!slotOnlineCalls.spinFailed)
			{
				paylineInfoHolder.Play("PaylineInfoIn");
				StartCoroutine(win_Obj.CloseWinObj());
			}
		}
		for(int reel = 0; reel < maxReels; reel ++)
		{
			for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
			{
				// Symbols are reset 0.02 s apart.
				symbolArr[reel, reelPos].ResetSymbols();
				yield return new WaitForSeconds(0.02f);
	 		}
		}
		
		bonusGameDone = false;
		quickPass.SetActive(false);
		skipPayLines = false;
		skipBonusBuildUp = false;
		
		// Set before the yield so the next pass does not re-enter ResetSpin.
		GameState.State = State.WaitingForAction;
		
		yield return new WaitForSeconds(.01f);
		
		idle = true;
		
		// If an ad is ready, auto-spin is cancelled first, so CheckForAutoSpin only re-enables the
		// spin button.
		if(AdController.AdReady)
		{
			if(spinBtn.isAutoSpinning)
			{
				spinBtn.spinBtnHoldCount = -1;
				spinBtn.isAutoSpinning = false;
				spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
			}
			
			ShowAd();
		}
		CheckForAutoSpin();
		
		break;
		
		case State.LoopThroughAwards:
		
		// Each pass advances one step. A step whose goal applies reports it and parks the machine;
		// other steps leave the state alone, so the next frame tries the next step. Example with
		// only goals 0 and 3 due: pass 1 reports goal 0. When the state is set back to
		// LoopThroughAwards, steps 2 and 3 skip and step 4 reports goal 3. On the next return,
		// steps 5 to 7 skip and step 8 moves to ResetSpin.
		awardCheckInt += 1;
			switch(awardCheckInt)
			{
				case 1 :
					GameState.State = State.WaitingForAction;
					awards.UpdateGoal(0, 1);
				break;
				
				case 2 :
					if(missionDone_2)
					{
						GameState.State = State.WaitingForAction;
						awards.UpdateGoal(1, winWithWildCount);
					}
				break;
				
				case 3 :
					if(missionDone_3)
					{
						GameState.State = State.WaitingForAction;
						awards.UpdateGoal(2, winOnFiveSymbols);
					}
				break;
				
				case 4 :
					if(missionDone_4)
					{
						GameState.State = State.WaitingForAction;
						awards.UpdateGoal(3, 1);
					}
				break;
				
				case 5 :
					if(missionDone_5)
					{
						GameState.State = State.WaitingForAction;
						awards.UpdateGoal(4, 1);
					}
				break;
				
				case 6 : 
					if(missionDone_6)
					{
						GameState.State = State.WaitingForAction;
						awards.UpdateGoal(5, 1);
					}
				break;
				
			}
			
		// Step 7 has no case, so ResetSpin is reached on the eighth step.
		if(awardCheckInt > 7)
		{
			GameState.State = State.ResetSpin;
		}
		
		break;
		
		case State.WaitingForAction:	
			//- Dont Do Anything
			break;
        }
		//- Wait until next frame
		yield return null;
		}
	}
	
	/// <summary>
	/// Replaces coinSizes with the server's list only when usingCoinSizes is set; otherwise the
	/// values set in the Inspector stay.
	/// </summary>
	public void SetCoinSizesToArray(JSONNode result)
	{
		if(usingCoinSizes)
		{
			// Coin sizes come as strings in the configuration. They are parsed with double.Parse,
			// using the invariant culture.
			JSONArray jarr = result["Configuration"]["CoinSizes"].AsArray;
			coinSizes = new double[jarr.Count ];

			for(int g = 0; g < coinSizes.Length ; g++)
			{
				// The invariant culture keeps "0.25" parsing as 0.25 on devices whose locale uses
				// a decimal comma.
				coinSizes[g] = double.Parse((string)result["Configuration"]["CoinSizes"][g], System.Globalization.CultureInfo.InvariantCulture);
			}
			
		}
		
		
	}

	void CheckIfMenuOpen()
	{
		if(fullMenu.menuIsOpen)
		{
			fullMenu.SetMenuFadeClose();
		}
	}

	/// <summary>
	/// Uses the same threshold as LoopThroughWin but with a strict comparison, so exactly 500 coins
	/// in the earlier example is not a big win here. It also notifies AdController.
	/// </summary>
	public void CheckForBigWin()
	{
		//- BIG WIN!!
		if(win > player.coinsPerLine * Slot_Type_SetUp.payLinesTot * 10)
		{
			if(spinBtn.isAutoSpinning)
			{
				spinBtn.spinBtnHoldCount = -1;
				spinBtn.isAutoSpinning = false;
				spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
			}
			
			bigWin.gameObject.SetActive(true);
			StartCoroutine(bigWin.OpenCloseChest(true, win));
			AdController.BigWin();
		}
	}
	
	/// <summary>
	/// Shows the full win and the balance taken from the server result.
	/// </summary>
	public void SetWinAndBalance()
	{
		win_Obj.AddWin(win);
		StartCoroutine(credits_Obj.AddBalance(Player.balance));
	}
	
	/// <summary>
	/// Called when a spin finishes: it continues auto-spin or re-enables the spin button.
	/// </summary>
	public void CheckForAutoSpin()
	{
				
		if(spinBtn.isAutoSpinning)
		{
			spinBtn.RunSpin();
		}
		
		else
		{
			spinBtn.SetCanSpin();
		}
	}
		
	//- Start Game -----------------------------
	public IEnumerator StartGame()
	{
		credits_Obj.transform.Find("Credits_Num_Txt").GetComponent<TextMesh>().text = Player.balance.ToString();
		enterScreen.transform.Find("LoginStatusDisplay").gameObject.SetActive(false);
		loadingSym.transform.position = new Vector3(0, 3.737f, -7.53f);
		
		float checkTime = 0;
		
		// Keeps the entry screen up for at least 5 s after StartLogin. The remaining time is
		// rounded to whole seconds: 2.6 s left waits 3 s, and 0.4 s left waits none.
		if(Time.time < timeCheck + 5)
		{
			checkTime = timeCheck + 5 - Time.time;
			yield return new WaitForSeconds(Mathf.RoundToInt(checkTime));
		}
		
		gameHasStarted = true;
		
		enterScreen.OpenGameIncludes();
	}

	
	//- Check for Awards
	void CheckForSymbolAndPayLineAwards()
	{
		// For each winning line, walks the grid in reel order up to that line's symbol count,
		// covering the same cells LoopThroughWin animates. Symbols there with isSymNum 15 set
		// missionDone_2 and raise winWithWildCount, and five-symbol lines set missionDone_3.
		for(int sp = 0; sp < resultTotPaylines; sp++)
		{
			int symCount = 0;
			
			for(int reel = 0; reel < maxReels; reel ++)
			{
				for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
				{
					for(int paylinesPerSym= 0; paylinesPerSym < symbolArr[reel, reelPos].payLines.Length; paylinesPerSym++)
					{
						if(symbolArr[reel, reelPos].payLines[paylinesPerSym] == holdPaylinesArr[sp, 0] 
						&& symCount < holdPaylinesArr[sp, 1])
						{
							symCount++;
							if(symbolArr[reel, reelPos].isSymNum == 15)
							{
								missionDone_2 = true;
								winWithWildCount++;
							}
						}
					}	
				}
			}
			
			if(holdPaylinesArr[sp, 1] == 5)
			{
				missionDone_3 = true;
				winOnFiveSymbols++;
			}
		}	
	}
	
	//- Skip Paylines
	public IEnumerator QuickPass()
	{
		// Acts only on what inActionType says is showing, then clears it, so a second tap in the
		// same phase does nothing.
		switch(inActionType)
		{
			//- Skip Pay Lines
			case "isShowingPaylines":
				StatTracker.instance.AddIntStat("si5R_passPayline", 1);
				
				inActionType = "";
				skipPayLines = true;
				
				paylineWinDis.SetActive(false);
				payLineSetUp.DeletePaylines();
				
				for(int reel = 0; reel < maxReels; reel ++)
				{
					for(int reelPos = 0; reelPos < maxSymPerReel; reelPos ++)
					{
						symbolArr[reel, reelPos].SetSymbolAsInactive();	
						yield return new WaitForSeconds(0.01f);
					}
				}
				
				// skipPayLines stops the remaining lines, and setting waitCount to 100 ends the
				// pause of the current one.
				waitCount = 100;
				
				break;
				
				case "isShowingBonusBuildUp":
				StatTracker.instance.AddIntStat("si5R_passBonBuildUp", 1);
				
				inActionType = "";
				// skipBonusBuildUp keeps LoopThroughWin from setting up the fade again after its 5
				// s wait. The fade setup here mirrors that path.
				skipBonusBuildUp = true;
						
				blackFade.gameObject.SetActive(true);
				blackFade.fadeMax = 1;
				blackFade.transform.localPosition = new Vector3(0, 0, -25);
				blackFade.fadeType = "FadeInAndOut";
				blackFade.fadeInOutType = "BonusGame";
				blackFade.bonusPick_1 = bonusPickArr[0];
				blackFade.bonusPick_2 = bonusPickArr[1];
				blackFade.bonusPick_3 = bonusPickArr[2];
						
				CheckIfMenuOpen();
				
				GameState.State = State.WaitingForAction;
				
				bonusGameDone = true;
				
				if(spinBtn.isAutoSpinning)
				{
					spinBtn.spinBtnHoldCount = -1;
					spinBtn.isAutoSpinning = false;
					spinBtn.SetSpinAndAutoBtn(spinBtn.isAutoSpinning);	
				}
				
				yield return new WaitForSeconds(2f);	
				bonus_BuildUp.gameObject.SetActive(false); 
				
				break;
			default: break;
		}
	}
}
}
