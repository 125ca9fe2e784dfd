/*
 * Runs a three-reel slot machine scene in Unity and drives its whole game flow from one coroutine.
 * Start looks up the scene objects, gives the reels random resting positions, hooks up the login
 * callbacks, and calls ResetToStart, which creates GameState and starts GameProcess. GameProcess
 * polls GameState.State every frame. A spin moves through StartSpinning, MakeSlotSpinCall,
 * DisplaySpinResult, StopSpinning, CheckWin and then win count-up or coin drop, ending in
 * ResetSpin. Coroutines hand control to each other only by writing GameState.State, and they share
 * creditsAmm, holdCredits, winInt, blink and the static result. The opening runs StartGame, then
 * PlayLogo, then PlayOpeningSequence, and QuickPass can skip it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using SimpleJSON = Utility.SimpleJSON;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Finds its scene objects by exact name or hierarchy path, so renaming any of them makes the
/// lookups in Start return null.
/// </summary>
public class SlotsEngineControl : MonoBehaviour
{
/// <summary>
/// Indexes 0 to 2 are the three playable reels, whose "Reel" child is positioned by SetReelPos.
/// Indexes 3 to 11 are decorative reels, whose "Roller" child is positioned by SetOtherReels.
/// </summary>
private GameObject[] symbolReelArr = new GameObject[12];
/// <summary>
/// Holds the coins spawned by DropCoins at the index of their spawn order. CheckWin destroys every
/// non-null entry at the start of the next win check.
/// </summary>
private GameObject[] coinArr = new GameObject[1000];
private int[] reel_1Arr = new int[] {0,1,0,2,3,4,5,0,0,6,7,8,1,1,0}; //the shape of the symbol reels, basically it is just the symbol pattern displayed on the reels
private int[] reel_2Arr = new int[] {0,1,2,0,3,4,0,0,5,6,7,1,8,1,0};
private int[] reel_3Arr = new int[] {0,1,2,3,0,0,0,4,5,6,1,7,8,0,1};

/// <summary>
/// Win of the latest spin in coins: PaylineWinnings divided by the selected coin size, as set by
/// DisplaySpinResult.
/// </summary>
private int winInt = 0;
/// <summary>
/// Win total shown on the HUD. It is zeroed when a spin starts and raised by AddUpWin.
/// </summary>
private int winAmm = 0;
/// <summary>
/// Balance in coins as shown. It is lowered by the bet when a spin starts and raised by the win in
/// AddCredits.
/// </summary>
public int creditsAmm = 0;
/// <summary>
/// Bet per spin, kept between 1 and 3 by ChangeBet.
/// </summary>
public int coinsPerLine = 1;

Slots_SetUp slotSetUp; //brought in from slot setup, referenced to use the sounds and etc.
SlotOnlineCalls sOC;
TextFile textFile;
NoticeMenu noticeMenu;
FadeBackdrop fadeBackdrop;

public bool usingCoinSizes;
/// <summary>
/// Currency value of one coin for each selectable size. DisplaySpinResult divides server amounts by
/// the entry at coinValueSetNum, so the array must be filled before the first spin result arrives.
/// </summary>
public double[] coinSizes;
public int coinValueSetNum;

/// <summary>
/// Latest server response. DisplaySpinResult, CheckWin and PlayWinFocus read its "GameResult" and
/// "Balance" nodes.
/// </summary>
public static SimpleJSON.JSONNode result;

/// <summary>
/// Starts at 20 and is set to 0 at the end of PlayDashBoardSequence.
/// </summary>
[HideInInspector]
public int countInt = 20;

/// <summary>
/// Reference to our Game State Model, change it to change the way the slot machine behaves.
/// </summary>
public Model.GameState GameState { get; set; }

/// <summary>
/// Frame time smoothed by Update, used to estimate fps for the performance check in GameProcess.
/// </summary>
private float deltaTime = 0.0f;
private string progress = "";

private Transform coinDropPos;

/// <summary>
/// Starts true in Start and becomes false only once the opening finishes or is skipped, or at
/// ResetSpin. PlayDashBoardSequence blinks the buttons only while this is false.
/// </summary>
[HideInInspector]
public bool isSpinning;

private TextMesh creditsText, winText, betText_hud, betText_board, loginStatus_Txt;

private Animation cam, mainLogo;

private GameObject camBtns, menu, buttonsObj, playBtn, coin, quickPass, statusBar, loadingSym, tutorial, winBoard, winFocusObj;

/// <summary>
/// idle is false from the moment a bet is accepted until ResetSpin, and ShowAd checks it.
/// quickPassHit tells DropCoins that QuickPass has already returned the camera. hasSkippedOpening
/// stops PlayOpeningSequence from repeating the setup that QuickPass did.
/// </summary>
private bool idle = true, quickPassHit, hasSkippedOpening;

public string playerToken;

private static string _gamePackageName;
private static string _appKey;
private static int _appId;
private AndroidJavaObject _hwExtension;

private BloomOptimized bloom;

private GameObject particles;

private float fps;

private TextMesh quickPassExplainTxt;

/// <summary>
/// holdCredits is the balance to fall back on when a spin fails. It is set from UpdateCredits or
/// from the server balance in DisplaySpinResult.
/// </summary>
private int countTimes, huaweiRetryCount, holdCredits;

private Transform edgeShadow;

/// <summary>
/// Time.time when login started. PlayLogo uses it to keep the splash up for at least 5 seconds.
/// </summary>
private float timeCheck;

/// <summary>
/// Acts as a blink phase flag. While it is above 0, BlinkWin and AnimWinBoard keep restarting
/// themselves, and the values 1 and 2 alternate BlinkWin's visible and hidden phases. Setting it to
/// 0 in ResetSpin ends both loops.
/// </summary>
private int blink;

/// <summary>
/// Shows the ad only between spins, because idle is false from bet acceptance until ResetSpin.
/// </summary>
public void ShowAd() {
	if(idle) {
		Debug.Log("Showing Ad Now");
		AdController.ShowAd();
	} else {
		Debug.Log("Tried To Show Ad");
	}
}

/// <summary>
/// Keeps the screen awake for the whole session so the device does not dim during play.
/// </summary>
void Start()
{
	Screen.sleepTimeout = SleepTimeout.NeverSleep;
	
	slotSetUp = GameObject.Find("Slots_SetUp").GetComponent<Slots_SetUp>();
	sOC = GameObject.Find("Slots_OnlineCalls").GetComponent<SlotOnlineCalls>();
	textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
	
	fadeBackdrop = GameObject.Find("Main Camera").transform.Find("Menu").GetComponent<FadeBackdrop>();
	noticeMenu = GameObject.Find("Notice").GetComponent<NoticeMenu>();
	
	bloom = GameObject.Find("Main Camera").GetComponent<BloomOptimized>();

	particles = GameObject.Find("Dust");
	
	winBoard = GameObject.Find("WinBoard");
	
	//References To Objects
	creditsText = GameObject.Find("Hud_Obj").transform.Find("CreditsObj").transform.Find("CreditsNum_Txt").GetComponent<TextMesh>();
	winText = GameObject.Find("Hud_Obj").transform.Find("WinObj").transform.Find("WinNum_Txt").GetComponent<TextMesh>();
	
	betText_hud = GameObject.Find("Hud_Obj").transform.Find("BetAmm_Txt").GetComponent<TextMesh>();
	betText_board = GameObject.Find("BetAmm_Obj").transform.Find("BetAmm_Txt").GetComponent<TextMesh>();
	quickPassExplainTxt = GameObject.Find("Main Camera").transform.Find("QuickPassExplainTxt").GetComponent<TextMesh>();

	quickPassExplainTxt.text = textFile.GetText("Tap To Continue");
	
	loginStatus_Txt = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Splash").transform.Find("LoginStatusTxt").GetComponent<TextMesh>();
	
	winFocusObj = GameObject.Find("WinFocusObj");
	edgeShadow = GameObject.Find("EdgeShadow").transform;
	
	cam = GameObject.Find("Main Camera").GetComponent<Animation>();
	mainLogo = GameObject.Find("Main Camera").transform.Find("MainLogoObj").GetComponent<Animation>();
	
	coinDropPos = GameObject.Find("CoinDropPos").transform;
	
	tutorial = GameObject.Find("Visual_Tut").transform.Find("VT_Obj").gameObject;
	camBtns = GameObject.Find("Main Camera").transform.Find("CamBtns").gameObject;
	menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
	buttonsObj = GameObject.Find("Buttons_Obj").gameObject;
	playBtn = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Splash").transform.Find("PlayBtn").gameObject;
	quickPass = GameObject.Find("Main Camera").transform.Find("QuickPass").gameObject;
	statusBar = GameObject.Find("Main Camera").transform.Find("StatusBar").gameObject;
	loadingSym = GameObject.Find("Main Camera").transform.Find("LoadingSymbol").gameObject;
	
	//Set the coin references from the set up.
	coin = slotSetUp.coin;
	
	//Fill in the other arrays
	symbolReelArr[0] = GameObject.Find("Symbol_Reel_0").gameObject;
	symbolReelArr[1] = GameObject.Find("Symbol_Reel_1").gameObject;
	symbolReelArr[2] = GameObject.Find("Symbol_Reel_2").gameObject;
	symbolReelArr[3] = GameObject.Find("Reel_01").gameObject;
	symbolReelArr[4] = GameObject.Find("Reel_11").gameObject;
	symbolReelArr[5] = GameObject.Find("Reel_21").gameObject;
	symbolReelArr[6] = GameObject.Find("Reel_02").gameObject;
	symbolReelArr[7] = GameObject.Find("Reel_12").gameObject;
	symbolReelArr[8] = GameObject.Find("Reel_22").gameObject;
	symbolReelArr[9] = GameObject.Find("Reel_0").gameObject;
	symbolReelArr[10] = GameObject.Find("Reel_1").gameObject;
	symbolReelArr[11] = GameObject.Find("Reel_2").gameObject;
	
	//Ramobmly generate option for the other reels
	int rand = UnityEngine.Random.Range(0,6);
	int rand2 = UnityEngine.Random.Range(0,6);
	int rand3 = UnityEngine.Random.Range(0,6);
	int rand4 = UnityEngine.Random.Range(0,6);
	int rand5 = UnityEngine.Random.Range(0,6);
	int rand6 = UnityEngine.Random.Range(0,6);
	
	//Randomly Select A Reel Pos To Rest, then move them
	int r = UnityEngine.Random.Range(1,63);
	int r2 = UnityEngine.Random.Range(1,63);
	int r3 = UnityEngine.Random.Range(1,63);
	
	SetReelPos(r,0);
	SetReelPos(r2,1);
	SetReelPos(r3,2);
	
	SetOtherReels(rand,3);
	SetOtherReels(rand2,4);
	SetOtherReels(rand3,5);
	SetOtherReels(rand4,6);
	SetOtherReels(rand5,7);
	SetOtherReels(rand6,8);
	
	// The last three decorative reels always start at fixed positions 0, 2 and 5 instead of random
	// ones.
	SetOtherReels(0,9);
	SetOtherReels(2,10);
	SetOtherReels(5,11);
	
	_gamePackageName = slotSetUp._gamePackageName;
	_appKey = slotSetUp._appKey;
	_appId = slotSetUp._appId;
	Debug.Log("_gamePackageName = " + _gamePackageName + " : _appId = " + _appId);
	
	// Set before the opening so that spins and the dashboard blink stay blocked until the opening
	// ends or QuickPass clears it.
	isSpinning = true;
	// Both callbacks and StartLogin end in CheckCanContinueToRegister, so registration is tried
	// whichever of them fires after ParameterScript reports it can continue.
	ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
	// ResetToStart must run before StartLogin, because it creates GameState, and GameProcess reads
	// GameState from its first frame.
	ResetToStart();
	
	StartLogin();
}

void StartLogin() {
	// Stores the login start time so PlayLogo can measure the 5-second minimum splash time from
	// here.
	timeCheck = Time.time;
	loginStatus_Txt.text = textFile.GetText("Huawei login");
	CheckCanContinueToRegister();
}

void EndpointConfigSetEvent() {
	CheckCanContinueToRegister();
}

void TokenSetEvent()
{
	playerToken = ParameterScript.Instance.Token;
	CheckCanContinueToRegister();
}

/// <summary>
/// Called from StartLogin and from both ParameterScript callbacks. It registers only once
/// ContinueToRegister is true, passing the token held by ParameterScript.
/// </summary>
void CheckCanContinueToRegister() {
	if (ParameterScript.Instance.ContinueToRegister)
	{
		loginStatus_Txt.text = textFile.GetText("Register player");
		sOC.RegisterPlayer(ParameterScript.Instance.Token);
	}
}

/// <summary>
/// Sets the coin sizes to the coin size array to be used when bets are placed.
/// </summary>
/// <param name="result">Result.</param>
public void SetCoinSizesToArray(SimpleJSON.JSONNode result){
	// Leaves coinSizes untouched when usingCoinSizes is false, so any sizes set in the Inspector
	// stay in use.
	if(usingCoinSizes){
		var coinsArr = result ["Configuration"] ["CoinSizes"].AsArray;
		coinSizes = new double[coinsArr.Count];
		for (int i = 0; i < coinSizes.Length; i++) {
			// Each size is read as a string and parsed with the invariant culture, so a decimal point
			// parses the same on every device locale.
			coinSizes [i] = double.Parse((string)result ["Configuration"] ["CoinSizes"][i], System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

/// <summary>
/// This sets the number of credits you have and diplays the value on the hud.
/// </summary>
/// <param name="balance">Balance.</param>
public void UpdateCredits(int balance) {
	creditsAmm = balance;
	// Also updates the fallback balance, so a failed spin after this call restores the balance to
	// this value.
	holdCredits = balance;
	creditsText.text = creditsAmm.ToString();
}

void Update() {
	// Exponential moving average with weight 0.1. For example, a smoothed value of 0.02 s and a
	// new frame of 0.03 s give 0.021 s, which is about 47.6 fps.
	deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	fps = 1.0f / deltaTime;
	// On the Escape key, records the elapsed play time in whole seconds, forces the stats upload,
	// then quits.
	if (Input.GetKeyDown(KeyCode.Escape)) {
		StatTracker.instance.AddIntStat("jf3R_playtime", Convert.ToInt32(Time.time));
		StatTracker.instance.OverrideUpload();
		ParameterScript.Quit();
	}
}

/// <summary>
/// System That handles the game flow.
/// </summary>
/// <returns>The process.</returns>
IEnumerator GameProcess()
{
	// Runs for the life of the object and yields one frame per pass, so each state's work starts
	// at most one frame after another coroutine changes GameState.State.
	while (true)
	{
		switch (GameState.State)
		{
			case Model.State.WaitForFPS:
				loginStatus_Txt.text = textFile.GetText("PerformanceCheck");
				// Gives the frame-rate average 3 seconds to settle. Below 20 fps, bloom and dust
				// particles are switched off and the Effects preference is set to 1.
				yield return new WaitForSeconds(3.0f);
				if (fps < 20.0f) {
					PlayerPrefs.SetInt("Effects", 1);
					bloom.enabled = false;
					particles.gameObject.SetActive(false);
				}
				GameState.State = Model.State.WaitingForAction;
				break;
			case Model.State.StartSpinning:
				// Hides all three win-line highlights left over from the previous spin before the
				// new one starts.
				winFocusObj.transform.Find("WinFocus0").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				winFocusObj.transform.Find("WinFocus1").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				winFocusObj.transform.Find("WinFocus2").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				
				// The bet is accepted only when the displayed balance covers it. For example, 2
				// credits with coinsPerLine 3 shows the notice and stays in WaitingForAction.
				if (creditsAmm >= coinsPerLine) {
					idle = false;
					AdController.Bet();
					AdController.UpdateBalance(creditsAmm);

					// The deduction is animated in parallel while the reels play ReelOut one after
					// another, 0.05 s apart.
					StartCoroutine(MinusCredits(coinsPerLine));
					winAmm = 0;
					winText.text = winAmm.ToString();
					winText.color = new Color32(255, 240, 122, 225);
					isSpinning = true;
					for (int i=0;i<3;i++)
					{
						symbolReelArr[i].GetComponent<Animation>().Play("ReelOut");
						yield return new WaitForSeconds(0.05f);
					}
					GameState.State = Model.State.MakeSlotSpinCall;
				} else {
					noticeMenu.DisplayNotice("Not Enough Credits|You do not have enough credits to initiate the transaction.|Error #1001");
					GameState.State = Model.State.WaitingForAction;
				}
				break;
			case Model.State.MakeSlotSpinCall:
				switch (coinsPerLine) {
					case 1: StatTracker.instance.AddIntStat("jf3R_coinPref_1", 1); break;
					case 2: StatTracker.instance.AddIntStat("jf3R_coinPref_2", 1); break;
					case 3: StatTracker.instance.AddIntStat("jf3R_coinPref_3", 1); break;
				}
				// The state is changed before the request is sent so the loop does not send it
				// again on the next frame. DisplaySpinResult later moves on to StopSpinning.
				GameState.State = Model.State.WaitingForAction;
				sOC.GetSpinResult(SlotOnlineCalls._playerToken, 1, coinsPerLine, 0);
				break;
			case Model.State.StopSpinning:
				yield return new WaitForSeconds(0.5f);
				for(int i=0;i<3;i++)
				{
					symbolReelArr[i].GetComponent<Animation>().Play("ReelIn");
					// The reel-drop sound plays only when the Sound preference is 0. The same
					// check guards every sound in this class.
					if (PlayerPrefs.GetInt("Sound") == 0) {
						slotSetUp.sound2.clip = slotSetUp.reelDrop;
						slotSetUp.sound2.Play();
					}
					yield return new WaitForSeconds(0.2f);
				}
				
				// A failed spin undoes the on-screen bet deduction by restoring the balance held
				// before the spin.
				if (sOC.failedSpin) {
					creditsAmm = holdCredits;
					creditsText.text = creditsAmm.ToString();
					GameState.State = Model.State.ResetSpin; 
				} else {
					GameState.State = Model.State.CheckWin;
				}
				break;
			case Model.State.CheckWin:
				// Clears the coin pile from the last coin drop so coins do not build up across
				// wins.
				for (int i=0;i<coinArr.Length;i++) {
					if (coinArr[i] != null) {
						Destroy(coinArr[i].gameObject);
					}
				}
				if (winInt > 0) {
					if (PlayerPrefs.GetInt("Vibrate") == 0) {
						Handheld.Vibrate();
					}
					if (PlayerPrefs.GetInt("Sound") == 0) {
						slotSetUp.sound2.clip = slotSetUp.correct;
						slotSetUp.sound2.Play();
					}
					// If the pay-table button has the camera moved away, resets that button's
					// flags and plays Cam_MoveToReels so the win is shown over the reels.
					if (camBtns.transform.Find("PayTableBtn").GetComponent<Buttons>().camUpOrDown) {
						camBtns.transform.Find("PayTableBtn").GetComponent<Buttons>().camUpOrDown = false;
						camBtns.transform.Find("PayTableBtn").GetComponent<Buttons>().canPress = true;
						cam.Play("Cam_MoveToReels");
					}
					camBtns.SetActive(false);
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(AddUpWin(winInt));
					StartCoroutine(AddCredits(winInt));
					// A big win is one above 50 times the bet. For example, with coinsPerLine 2, a
					// win of 120 passes the 100 threshold and plays the BigWin board.
					if (winInt > coinsPerLine * 50) {
						AdController.BigWin();
						StartCoroutine(AnimWinBoard(1));
					} else {
						StartCoroutine(AnimWinBoard(0));
					}
					// Only the first pay-table index of the result chooses which win lines
					// PlayWinFocus lights.
					int payTableIndi = int.Parse ((string)result ["GameResult"] ["PaytableIndexes"][0]);
					PlayWinFocus(payTableIndi);
					// Waits here until AddUpWin or DropCoins sets ResetSpin.
					GameState.State = Model.State.WaitingForAction;
				} else {
					GameState.State = Model.State.ResetSpin;
				}
				break;
			case Model.State.ResetSpin:
				// Zeroing blink ends the BlinkWin and AnimWinBoard loops on their next tick.
				blink = 0;
				winText.color = new Color32(255, 240, 122, 225);
				quickPass.SetActive(false);
				isSpinning = false;
				StartCoroutine(PlayDashBoardSequence());
				GameState.State = Model.State.WaitingForAction;
				idle = true;
				if(AdController.AdReady) {
					ShowAd();
				}
				break;
			case Model.State.WaitingForAction: break;
			default: break;
		}
		yield return null;
	}
}

/// <summary>
/// Highlights a win line inthe win focus.
/// </summary>
/// <param name="payTableIndi">Pay table indi.</param>
void PlayWinFocus(int payTableIndi) {
	Debug.Log("payTableIndi = " + payTableIndi);
	if (payTableIndi == 0) {
		winFocusObj.transform.Find("WinFocus0").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	} else if (payTableIndi == 1) {
		winFocusObj.transform.Find("WinFocus0").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		winFocusObj.transform.Find("WinFocus1").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	} else if (payTableIndi == 2) {
		string win0 = (string)result["GameResult"]["Display"][0][1];
		string win1 = (string)result["GameResult"]["Display"][1][1];
		string win2 = (string)result["GameResult"]["Display"][2][1];
		if (win0 == "6") {
			winFocusObj.transform.Find("WinFocus0").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		} else if (win1 == "6") {
			winFocusObj.transform.Find("WinFocus1").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		} else if (win2 == "6") {
			winFocusObj.transform.Find("WinFocus2").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	} else {
		winFocusObj.transform.Find("WinFocus0").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		winFocusObj.transform.Find("WinFocus1").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		winFocusObj.transform.Find("WinFocus2").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
}

/// <summary>
/// This produces a cloud of coin models from above, faster for bigger wins.
/// </summary>
/// <param name="amm">Amm.</param>
IEnumerator DropCoins(int amm)
{
	// The default interval of 0.08 s between coins applies to drops under 50 coins.
	float coinSpawnSpeed = 0.08f;
	cam.Play("Cam_MoveToCoinDrop");
	yield return new WaitForSeconds (cam["Cam_MoveToCoinDrop"].length);
	
	{
		// The coin sound is chosen from the uncapped amount: mediumCoinsDrop below 100, coinsWin
		// from 100 up. Applause and trumpet are added when the win exceeds 100 times the bet.
		if (amm < 100) {
			if (PlayerPrefs.GetInt("Sound") == 0) {
				slotSetUp.sound3.clip = slotSetUp.mediumCoinsDrop;
				slotSetUp.sound3.Play ();
			}
		} else {
			if (PlayerPrefs.GetInt("Sound") == 0) {
				slotSetUp.sound3.clip = slotSetUp.coinsWin;
				slotSetUp.sound3.Play ();
			}
		}
		if (amm > coinsPerLine * 100) {
			if (PlayerPrefs.GetInt("Sound") == 0) {
				slotSetUp.sound2.clip = slotSetUp.applause;
				slotSetUp.sound2.Play ();
				slotSetUp.sound1.clip = slotSetUp.trumpet;
				slotSetUp.sound1.Play ();
			}
		}
		quickPassHit = false;
		quickPass.SetActive (true);
		quickPass.GetComponent<Buttons> ().isInOpening = false;
		quickPassExplainTxt.gameObject.SetActive(true);
		// At most 500 coins are spawned, so a win of 800 drops 500 coins at the fastest interval.
		if (amm > 500) {
			amm = 500; //cap on the max coins displayed
		}
		// Bigger drops spawn faster. For example, 300 coins uses 0.01 s and 60 coins uses 0.05 s.
		if (amm >= 400) {
			coinSpawnSpeed = 0.005f;
		} else if (amm >= 250) {
			coinSpawnSpeed = 0.01f;
		} else if (amm >= 150) {
			coinSpawnSpeed = 0.025f;
		} else if (amm >= 50) {
			coinSpawnSpeed = 0.05f;
		}
		for(int i=0;i<amm;i++)
		{
			GameObject newCoin = Instantiate(coin, coinDropPos.transform.position, coin.transform.rotation) as GameObject;
			// Each coin starts at the drop point but at a random x between -2.0 and 2.01.
			float rand = UnityEngine.Random.Range(-2.0f,2.01f);
			newCoin.transform.position = new Vector3(rand, newCoin.transform.position.y, newCoin.transform.position.z);
			newCoin.gameObject.name = "Coin";
			coinArr[i] = newCoin;
			yield return new WaitForSeconds(coinSpawnSpeed);
		}
		slotSetUp.sound3.Stop();
		quickPass.SetActive(false);
		quickPassExplainTxt.gameObject.SetActive(false);
		yield return new WaitForSeconds (1.0f);
		// If QuickPass(false) ran during the drop, it has already moved the camera up and set
		// ResetSpin, so this return is skipped.
		if (!quickPassHit) {
			quickPassExplainTxt.gameObject.SetActive(false);
			cam.Play("Cam_MoveUpToReels");
			yield return new WaitForSeconds (cam["Cam_MoveUpToReels"].length);
			camBtns.SetActive(true);
			GameState.State = Model.State.ResetSpin;
		}
	}
}

/// <summary>
/// Sets the quick pass which the user can use to skip winning animations etc.
/// </summary>
/// <param name="openOrCoins">If set to <c>true</c> open or coins.</param>
public void SetQuickPass(bool openOrCoins) {
	StartCoroutine(QuickPass(openOrCoins));
}


/// <summary>
/// This function is the core logic of the quick pass.
/// </summary>
/// <param name="openOrCoins">If set to <c>true</c> open or coins.</param>
public IEnumerator QuickPass(bool openOrCoins) {
	// Setting quickPassHit first lets a running DropCoins know that the camera return and the
	// ResetSpin are handled here.
	quickPassHit = true;
	quickPass.SetActive (false);
	quickPassExplainTxt.gameObject.SetActive(false);
	quickPassExplainTxt.gameObject.SetActive(false);
	// With true, the opening is skipped. The screen fades to black in 0.1 alpha steps every 0.01
	// s, the camera is snapped to the end pose of Cam_MoveIn, and the same setup as
	// PlayOpeningSequence is applied before fading back in.
	if (openOrCoins) {
		// Tells PlayOpeningSequence, which is still waiting on Cam_MoveIn, not to repeat the
		// end-of-opening setup.
		hasSkippedOpening = true;
		fadeBackdrop.gameObject.SetActive(true);
		while(fadeBackdrop.colorA < 1.0f) {
			fadeBackdrop.colorA += 0.1f;
			fadeBackdrop.backdrop.color = new Color(0.0f, 0.0f, 0.0f, fadeBackdrop.colorA);
			yield return new WaitForSeconds(0.01f);
		}
		cam.Stop("Cam_MoveIn");
		cam.transform.localPosition = new Vector3(0.0f, 3.400002f, 59.8f);
		cam.transform.localEulerAngles = new Vector3(11.3f, 0.0f, 0.0f);
		cam.GetComponent<AudioSource>().mute = true;
		tutorial.SetActive(true);
		if(PlayerPrefs.GetInt("Move") == 0 && PlayerPrefs.GetInt("VisualTutFirstTime") == 1) {
			GameObject.Find("CameraHold").GetComponent<CamMoveScript>().canMove = true;
		}
		camBtns.SetActive(true);
		isSpinning = false;
		edgeShadow.localScale = new Vector3(2.676006f, 2.377773f, 1.0f);
		while(fadeBackdrop.colorA > 0.0f) {
			fadeBackdrop.colorA -= 0.1f;
			fadeBackdrop.backdrop.color = new Color(0.0f, 0.0f, 0.0f, fadeBackdrop.colorA);
			yield return new WaitForSeconds(0.01f);
		}
		fadeBackdrop.gameObject.SetActive(false);
	} else {
		 // With false, the coin drop is cut short. The camera moves back up, all three sound
		 // sources stop, and the spin resets after a short pause.
		 cam.Play ("Cam_MoveUpToReels");
		 yield return new WaitForSeconds (cam["Cam_MoveUpToReels"].length);
		 camBtns.SetActive(true);
		 slotSetUp.sound1.Stop();
		 slotSetUp.sound2.Stop();
		 slotSetUp.sound3.Stop();
		 yield return new WaitForSeconds (0.25f);
		 GameState.State = Model.State.ResetSpin;
	}
}

/// <summary>
/// Sets the paylines and the amount won based on the result brought in by the HTTP requests and is invoked after the win lane finishes
/// its sequence. 
/// </summary>
/// <returns>The spin result.</returns>
public IEnumerator DisplaySpinResult() {
	// Server amounts are in currency and are converted to coins by dividing by the selected coin
	// size. For example, winnings of 2.5 with a coin size of 0.25 give 10. Convert.ToInt32 rounds
	// halves to the nearest even number.
	winInt = Convert.ToInt32(result["GameResult"]["PaylineWinnings"][0].AsDouble / coinSizes [coinValueSetNum]);
	holdCredits = Convert.ToInt32(result["Balance"].AsDouble / coinSizes [coinValueSetNum]);
	int stop1 = int.Parse((string)result["GameResult"]["Stops"][0]);
	int stop2 = int.Parse((string)result["GameResult"]["Stops"][1]);
	int stop3 = int.Parse((string)result["GameResult"]["Stops"][2]);
	// Sets the final stops while the reels are still out of view, so ReelIn in StopSpinning
	// reveals the result.
	SetReelPos(stop1,0);
	SetReelPos(stop2,1);
	SetReelPos(stop3,2);
	yield return new WaitForSeconds(0.3f);
	// Hands control back to GameProcess. StopSpinning then plays the reels in and picks CheckWin
	// or ResetSpin.
	GameState.State = Model.State.StopSpinning;
}

/// <summary>
/// Sets the position of the reels
/// </summary>
/// <param name="pos">Position.</param>
/// <param name="Reel number">Reel.</param>
void SetReelPos(int pos, int reelNum)
{
	// Width selects the reel's strip column: 0 for reel 0, 0.335 for reel 1 and 0.68 for reel 2.
	// Height comes from the stop table and falls by about 0.0155 per stop.
	float width = 0.0f;
	float height = 0.0f;
	if (reelNum == 1)
	{
		width = 0.335f;
	}
	else if (reelNum == 2)
	{
		width = 0.68f;
	}
	 // Covers stops 0 to 63. Any other value leaves height at 0. For example, SetReelPos(10, 1)
	 // sets the offset to (0.335, 0.7772).
	 switch (pos)
		{
			case 0: height = 0.933f; break;
			case 1: height = 0.9179f; break;
			case 2: height = 0.902f; break;
			case 3: height = 0.8865f; break;
			case 4: height = 0.871f; break;
			case 5: height = 0.8554f; break;
			case 6: height = 0.8395f; break;
			case 7: height = 0.824f; break;
			case 8: height = 0.8085f; break;
			case 9: height = 0.7925f; break;
			case 10: height = 0.7772f; break;
			case 11: height = 0.7615f; break;
			case 12: height = 0.746f; break;
			case 13: height = 0.7299f; break;
			case 14: height = 0.7147f; break;
			case 15: height = 0.699f; break;
			case 16: height = 0.6835f; break;
			case 17: height = 0.6679f; break;
			case 18: height = 0.652f; break;
			case 19: height = 0.6365f; break;
			case 20: height = 0.621f; break;
			case 21: height = 0.605f; break;
			case 22: height = 0.5895f; break;
			case 23: height = 0.574f; break;
			case 24: height = 0.5585f; break;
			case 25: height = 0.5425f; break;
			case 26: height = 0.527f; break;
			case 27: height = 0.5117f; break;
			case 28: height = 0.4955f; break;
			case 29: height = 0.48f; break;
			case 30: height = 0.4647f; break;
			case 31: height = 0.449f; break;
			case 32: height = 0.4335f; break;
			case 33: height = 0.418f; break;
			case 34: height = 0.402f; break;
			case 35: height = 0.3864f; break;
			case 36: height = 0.371f; break;
			case 37: height = 0.3555f; break;
			case 38: height = 0.3395f; break;
			case 39: height = 0.324f; break;
			case 40: height = 0.3085f; break;
			case 41: height = 0.2931f; break;
			case 42: height = 0.2773f; break;
			case 43: height = 0.2615f; break;
			case 44: height = 0.2457f; break;
			case 45: height = 0.2304f; break;
			case 46: height = 0.215f; break;
			case 47: height = 0.199f; break;
			case 48: height = 0.1835f; break;
			case 49: height = 0.1676f; break;
			case 50: height = 0.152f; break;
			case 51: height = 0.1364f; break;
			case 52: height = 0.1207f; break;
			case 53: height = 0.105f; break;
			case 54: height = 0.09f; break;
			case 55: height = 0.074f; break;
			case 56: height = 0.058f; break;
			case 57: height = 0.0428f; break;
			case 58: height = 0.027f; break;
			case 59: height = 0.0115f; break;
			case 60: height = -0.004f; break;
			case 61: height = -0.02f; break;
			case 62: height = -0.0355f; break;
			case 63: height = -0.051f; break;	
		}
	symbolReelArr[reelNum].transform.Find("Reel").GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(width,height));
	
}

/// <summary>
/// Only used when displaying the opening sequence
/// </summary>
/// <param name="pos">Position.</param>
/// <param name="reelNum">Reel number.</param>
void SetOtherReels(int pos, int reelNum)
{
	float width = 0.0f;
	float height = 0.0f;
	// Six positions, each about 0.065 lower than the previous one. A pos outside 0 to 5 leaves
	// height at 0.
	switch (pos)
		{
			case 0: height = -0.29f; break;
			case 1: height = -0.355f; break;
			case 2: height = -0.425f; break;
			case 3: height = -0.489f; break;
			case 4: height = -0.557f; break;
			case 5: height = -0.621f; break;
		}
	symbolReelArr[reelNum].transform.Find("Roller").GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(width,height));
}

/// <summary>
/// Resets the state of the slot machine to the start.
/// </summary>
void ResetToStart() {
	// Shows only the splash page of the menu and plays the logo intro.
	menu.SetActive(true);
	menu.transform.Find("Splash").gameObject.SetActive(true);
	menu.transform.Find("Settings").gameObject.SetActive(false);
	menu.transform.Find("Notice").gameObject.SetActive(false);
	mainLogo.gameObject.SetActive(true);
	mainLogo.Play("LogoIn");

	//Start the system that reads the state of the game
	GameState = new Model.GameState(Model.State.WaitForFPS);
	StartCoroutine(GameProcess());
}

/// <summary>
/// Starts the game.
/// </summary>
public void StartGame() {
	loginStatus_Txt.gameObject.SetActive(false);
	// Parks the loading symbol at a fixed local position and hides it before the logo sequence.
	loadingSym.transform.localPosition = new Vector3(0.0f, 2.72f, 13.51f);
	loadingSym.SetActive(false);
	StartCoroutine(PlayLogo());
}

/// <summary>
/// Plays the logo sequence, kind of like an opening.
/// </summary>
IEnumerator PlayLogo() {
	float toWait = 0;
	// Keeps the splash up for at least 5 seconds after login started, rounding the remaining wait
	// to whole seconds. For example, starting at 2.0 and being here at 4.3 leaves 2.7 s, so it
	// waits 3 s.
	if (Time.time < timeCheck + 5.0f) {
		toWait = timeCheck + 5f - Time.time;
		yield return new WaitForSeconds(Mathf.RoundToInt(toWait));
	}
	// Play on the splash has already hidden it and started the opening.
	if (!menu.transform.Find("Splash").gameObject.activeSelf) {
		yield break;
	}
	menu.transform.Find("Splash").gameObject.SetActive(false);
	menu.SetActive(false);
	StartOpeningSequence();
}

/// <summary>
/// Starts the opening sequence.
/// </summary>
public void StartOpeningSequence() {
	StartCoroutine(PlayOpeningSequence());
}

/// <summary>
/// Plays the opening sequence.
/// </summary>
IEnumerator PlayOpeningSequence() {
	// The logo animation finishes before the camera move starts.
	mainLogo.Play("LogoOut");
	yield return new WaitForSeconds(mainLogo["LogoOut"].length);
	mainLogo.gameObject.SetActive(false);
	// The quick pass is offered only to players who have seen the opening before.
	if (PlayerPrefs.GetInt("HasSeenOpening") == 1) {
		quickPass.SetActive (true);
		quickPass.GetComponent<Buttons> ().isInOpening = true;
		quickPassExplainTxt.gameObject.SetActive(true);
	}
	cam.Play("Cam_MoveIn");
	yield return new WaitForSeconds(cam["Cam_MoveIn"].length);
	// Skipped when QuickPass has already done this setup during the camera move.
	if (!hasSkippedOpening) {
		quickPass.SetActive(false);
		quickPassExplainTxt.gameObject.SetActive(false);
		tutorial.SetActive(true);
		if(PlayerPrefs.GetInt("Move") == 0 && PlayerPrefs.GetInt("VisualTutFirstTime") == 1) {
			GameObject.Find("CameraHold").GetComponent<CamMoveScript>().canMove = true;
		}
		camBtns.SetActive(true);
		isSpinning = false;
	}
	PlayerPrefs.SetInt("HasSeenOpening", 1);
}

/// <summary>
/// Plays the dashbaord buttons sequence where all the buttons blink on, and introduces the player to what each one does.
/// </summary>
IEnumerator PlayDashBoardSequence() {
	// The nine flashes take about 0.675 s in total. Nothing flashes while a spin or the opening is
	// in progress.
	if (!isSpinning) {
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetObj").transform.Find("Minus_Button").transform.Find("Minus_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetObj").transform.Find("Minus_Button").transform.Find("Minus_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetObj").transform.Find("Minus_Button").transform.Find("Minus_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetObj").transform.Find("Minus_Button").transform.Find("Minus_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetObj").transform.Find("Add_Button").transform.Find("Add_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("BetOne_Button").transform.Find("BetOne_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		buttonsObj.transform.Find("Spin_Button").transform.Find("Spin_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Light").gameObject.SetActive(true);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		yield return new WaitForSeconds(0.075f);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Light").gameObject.SetActive(false);
		buttonsObj.transform.Find("BetMax_Button").transform.Find("BetMax_BtnObj").transform.Find("Txt").GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	countInt = 0;
}

/// <summary>
/// Changes the coins bet per line from the bet buttons.
/// </summary>
/// <param name="buttonType">Button type.</param>
public void ChangeBet(string buttonType) {
	// coinsPerLine stays within 1 to 3. An unknown buttonType leaves the bet unchanged but still
	// refreshes both bet labels.
	switch (buttonType) {
		case "Add":
			if (coinsPerLine < 3) {
				coinsPerLine++;
			}
			break;
		case "Minus":
			if (coinsPerLine > 1) {
				coinsPerLine--;
			}
			break;
		case "BetOne":
			coinsPerLine = 1;
			break;
		case "BetMax":
			coinsPerLine = 3;
			break;
	}
	betText_hud.text = coinsPerLine.ToString();
	betText_board.text = coinsPerLine.ToString();
}

/// <summary>
/// Blinks the credits win amount on the hud.
/// </summary>
IEnumerator BlinkWin() {
	// Alternates the win text between alpha 0 and 225 every 0.25 s by restarting itself. Once
	// blink is 0, it leaves the text opaque and stops.
	if (blink > 0) {
		if (blink == 1) {
			winText.color = new Color32(255, 240, 122, 0);
			blink = 2;
		} else {
			winText.color = new Color32(255, 240, 122, 225);
			blink = 1;
		}
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(BlinkWin());
	} else {
		winText.color = new Color32(255, 240, 122, 225);
	}
}

/// <summary>
/// Adds up the credits win amount display on screen.
/// </summary>
/// <param name="totalAdd">Total add.</param>
IEnumerator AddUpWin(int totalAdd) {
	// Also starts the win-text blink, which runs until ResetSpin.
	blink = 1;
	StartCoroutine(BlinkWin());
	// The tick interval shrinks as the win grows: 0.01 s below 100, then 0.001, 0.0005 and 0.0001
	// s from 1000 up.
	float count = 0.01f;
	if (winInt >= 1000) {
		count = 0.0001f;
	} else if (winInt >= 500) {
		count = 0.0005f;
	} else if (winInt >= 100) {
		count = 0.001f;
	}
	int setTo = winAmm + totalAdd;
	int oldInt = winAmm;
	// Counts up in steps of 10, then snaps to the exact total. For example, a win of 25 from 0
	// shows 0, 10, 20 and then 25.
	while (oldInt < setTo) {
		yield return new WaitForSeconds(count);
		winText.text = oldInt.ToString();
		oldInt += 10;
	}
	winAmm = setTo;
	winText.text = winAmm.ToString();
	yield return new WaitForSeconds(1.0f);
	// Wins under 30 reset straight away, while larger wins go on to the coin drop, which ends the
	// spin itself.
	if (winInt < 30) {
		camBtns.SetActive(true);
		GameState.State = Model.State.ResetSpin; 
	} else {
		StartCoroutine(DropCoins(winInt));
	}
}

/// <summary>
/// Adds up credits
/// </summary>
/// <param name="totalAdd">Total add.</param>
IEnumerator AddCredits(int totalAdd) {
	float count = 0.01f;
	if (winInt >= 1000) {
		count = 0.0001f;
	} else if (winInt >= 500) {
		count = 0.0005f;
	} else if (winInt >= 100) {
		count = 0.001f;
	}
	// Runs alongside AddUpWin with the same tick interval and steps of 10, and sets the exact
	// balance at the end.
	int setTo = creditsAmm + totalAdd;
	int oldInt = creditsAmm;
	while (oldInt < setTo) {
		yield return new WaitForSeconds(count);
		creditsText.text = oldInt.ToString();
		oldInt += 10;
	}
	creditsAmm = setTo;
	creditsText.text = creditsAmm.ToString();
}

/// <summary>
/// Minuses the credits.
/// </summary>
/// <param name="totalMinus">Total minus.</param>
IEnumerator MinusCredits(int totalMinus) {
	// Counts down one credit every 0.1 s, so the largest bet of 3 takes about 0.3 s. A zero bet
	// skips the loop.
	int setTo = creditsAmm - totalMinus;
	int oldint = creditsAmm;
	
	while (oldint > setTo) {
		yield return new WaitForSeconds(0.1f);
		creditsText.text = oldint.ToString();
		oldint--;
	}
	
	creditsAmm = setTo;
	creditsText.text = creditsAmm.ToString();
}

/// <summary>
/// Opens the visual tutorial.
/// </summary>
/// <param name="camUpOrDown">If set to <c>true</c> cam up or down.</param>
public void SetOpenTut(bool camUpOrDown) {
	StartCoroutine(OpenTut(camUpOrDown));
}

/// <summary>
/// Visual tutorial behaviour, simply accesses the menu and displays the visual tutorial within the menu closing all other options.
/// </summary>
/// <returns>The tut.</returns>
/// <param name="camUpOrDown">If set to <c>true</c> cam up or down.</param>
IEnumerator OpenTut(bool camUpOrDown) {
	// Closes the other menu pages and the backdrop, and moves the camera to the reels first when
	// camUpOrDown is true.
	menu.transform.Find("Settings").gameObject.SetActive(false);
	menu.transform.Find("Notice").gameObject.SetActive(false);
	menu.GetComponent<FadeBackdrop>().SetFade(false, false);
	
	if(camUpOrDown) {
		cam.Play("Cam_MoveToReels");
		yield return new WaitForSeconds(cam["Cam_MoveToReels"].length);
	}
	
	tutorial.SetActive(true);
	tutorial.GetComponent<ButtonTutDisplay>().SetUpAndStart();
}

/// <summary>
/// Animates the win board based on whether it is a normal or big win.
/// </summary>
/// <returns>The win board.</returns>
/// <param name="type">Type.</param>
IEnumerator AnimWinBoard(int type) {
	// Repeats a 0.75 s cycle that swaps the backdrop and win text between grey and white for as
	// long as blink is above 0. Type 0 shows the Win sprite and any other type shows BigWin.
	if (blink > 0) {
		winBoard.transform.Find("WinLogo").gameObject.SetActive(false);
		winBoard.transform.Find("WinTxt").gameObject.SetActive(true);
		winBoard.transform.Find("Backdrop").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		winBoard.transform.Find("WinTxt").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if (type == 0) {
			winBoard.transform.Find("WinTxt").GetComponent<SpriteRenderer>().sprite = textFile.GetSprite("Win");
		} else {
			winBoard.transform.Find("WinTxt").GetComponent<SpriteRenderer>().sprite = textFile.GetSprite("BigWin");
		}
		yield return new WaitForSeconds(0.25f);
		winBoard.transform.Find("Backdrop").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		winBoard.transform.Find("WinTxt").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		yield return new WaitForSeconds(0.25f);
		winBoard.transform.Find("Backdrop").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		winBoard.transform.Find("WinTxt").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(AnimWinBoard(type));
	}
}

}
