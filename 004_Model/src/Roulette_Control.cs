/*
 * Runs a roulette round in a Unity scene. Start finds the scene objects it needs, sets up audio,
 * hooks the token and endpoint callbacks, starts the GameProcess coroutine and begins login.
 * Registration goes ahead once ParameterScript reports ContinueToRegister. GameProcess is a state
 * machine that checks GameState.State once per frame. It waits in WaitingForAction until the state
 * becomes SpinWheel, then moves through MakeRouletteSpinCall, WheelSpinning, EndWheel,
 * StoreSpinResult, CheckAndDisplayWin and Reset before waiting again. The static result node holds
 * the server's spin response, and several states read it. BuildBetString and StoreRebet both walk
 * the board's 37 single cells, 36 other elements and 84 multi cells in the same order. The first
 * feeds the spin request, and the second saves a snapshot that Rebet replays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Model;
using UnityEngine.UI;
using Utility.SimpleJSON;


public class Roulette_Control : MonoBehaviour
{
    public string _rouletteID;
    public string _gamePackageName;
    public string _appKey;
    public int _appId;

    private AndroidJavaObject _hwExtension;


    /// <summary>
    /// Spin response read by EndWheel, StoreSpinResult and Reset for Landing, Win, PayOuts and
    /// Balance. It is never assigned here, so it must already hold the current response when the
    /// wheel reaches EndWheel.
    /// </summary>
    public static JSONNode result;


    public Transform statusBar;
    /// <summary>
    /// Replaced by SetCoinSizesToArray with one parsed value per entry of Configuration.CoinSizes.
    /// </summary>
    public double[] coinSizes;

    /// <summary>
    /// Has five slots; SetCoinSizesToArray writes one label per configured coin size at the same
    /// index as coinSizes.
    /// </summary>
    public string[] coinDisplays = new string[5];
    /// <summary>
    /// Per-cell bet snapshot written by StoreRebet at indices 0–156 (37 singles, then 36 other
    /// elements, then 84 multi cells) and read back by Rebet in the same order.
    /// </summary>
    public   PrevHistoryInfo[] prevBetHistory = new PrevHistoryInfo[10000];
    /// <summary>
    /// Start fills every slot with -1 to mean no payout read. StoreSpinResult then overwrites only
    /// the slots whose PayOuts entry has an Id, so the other slots keep their earlier values.
    /// </summary>
    public double[] payOutsArr = new double[1000];
    string betString;
    [HideInInspector] public Bet_Obj betObj;
    /// <summary>
    /// Starts at 100 and is replaced by one tenth of the configured maxBet; a MaxBet of 500 gives
    /// 50.
    /// </summary>
    public double maxBetForArea = 100;
    NoticeSlider noticeSlider;
    TouchGrid touchGrid;
    BetHistory_Control betHistory;
    PreviousWinHistory prevWinHisDisplay;
    Menu_Control menuCont;
    /// <summary>
    /// Player balance, overwritten from the response's Balance field in the Reset state and passed
    /// to AdController when a spin starts.
    /// </summary>
    TopBar topBar; public double creditsNum = 10000;
    Roulette_OnlineCalls onlineCalls;
    TextFile textFile;
    TouchBoxBehaviour touchBox;
    SplashScreen splashScreen;

    public GameObject loadingSym;
    public bool hasSpun;
    public bool isSpinning;
    public bool finishedSpin;

    public GameObject betChip;
    public GameObject coin;
    public Transform betObj_BetChip;

    public double minBet;
    public double maxBet;
    /// <summary>
    /// Balance snapshot that SpinWheel compares against betNum; Reset sets it to the new balance
    /// after every round.
    /// </summary>
    public double creditsBeforeBet;

    public double winNum;
    public double betNum;
    /// <summary>
    /// Bet total of the last spun round, saved in Reset before betNum is zeroed so that Rebet can
    /// check the player can afford to repeat it.
    /// </summary>
    double  totalStoredBetNum;

    Animation cam;
    SpriteRenderer winLooseTxt;
    /// <summary>
    /// Winning pocket from the response's Landing field. It indexes touchGrid.touchGridArr, so it
    /// must be 0–36.
    /// </summary>
    int landNum;
    int randomNum;
    GameObject playBtn;
    TextMesh logIn_Txt;
    TextMesh winNum_Txt;
    TextMesh maxBet_Txt;
    TextMesh minBet_Txt;
    SpriteRenderer loadingImg;
    Animation innerWheelAnim;
    Transform rouletteWheel;
    Transform miniMenu;

    public GameState GameState { get; set; }

    [HideInInspector]
    public RuntimePlatform platform = Application.platform;

    int huaweiRetryCount;
    /// <summary>
    /// Time.time when StartLogin ran; StartGame uses it to keep the splash visible for at least
    /// five seconds.
    /// </summary>
    float timeCheck;
    int countTimes;

    [Header("Bet Chips")]
    public Texture chip_1, chip_2, chip_5, chip_10, chip_20, chip_30;

    [Header("Tut Images")]
    public Sprite tut_1, tut_2, tut_3, tut_4;

    [Header("Sounds")]

    public AudioClip coinDrop;
    public AudioClip chipWhoosh;
    public AudioClip ballHit1;
    public AudioClip ballHit2;
    public AudioClip ballRoll;
    public AudioClip btnClick;
    public AudioClip trumpet;
    public AudioClip applause;
    public AudioClip menuSwipe;
    public AudioClip menuUp;
    public AudioClip menuClose;
    public AudioClip error;

    [HideInInspector] public bool inMenu;
    [HideInInspector] public AudioSource audioSource1;
    [HideInInspector] public AudioSource audioSource2;
    [HideInInspector] public AudioSource audioSource3;
    [HideInInspector] public AudioSource musicSource1;
    [HideInInspector] public AudioSource musicSource2;

    [Header("Music")]
    public AudioClip sceneMusic;
    public AudioClip menuMusic;

    /// <summary>
    /// False from the start of a spin until Reset; while it is false, ShowAd only logs.
    /// </summary>
    bool idle = true;

    public void ShowAd()
    {
        if (idle)
        {
            Debug.Log("Showing Ad Now");
            AdController.ShowAd();

        }
        else
        {
            Debug.Log("Tried To Show Ad");
        }
    }

    /// <summary>
    /// Every lookup must run before GameProcess and StartLogin are started, because both use these
    /// references straight away. GameObject.Find throws NullReferenceException on GetComponent if a
    /// named object is missing.
    /// </summary>
    void Start()
    {

     
        

        // Stops the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();

        onlineCalls = GameObject.Find("Roulette_OnlineCalls").GetComponent<Roulette_OnlineCalls>();
        noticeSlider = GameObject.Find("Camera").transform.Find("NoticeSlider").GetComponent<NoticeSlider>();
        betHistory = GameObject.Find("BetHistory_Control").GetComponent<BetHistory_Control>();
        prevWinHisDisplay = GameObject.Find("PreviousWinHolder").GetComponent<PreviousWinHistory>();
        menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
        touchGrid = GameObject.Find("Touch_Grid").GetComponent<TouchGrid>();
        betObj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
        topBar = GameObject.Find("Camera").transform.Find("TopBar").GetComponent<TopBar>();
        touchBox = GameObject.Find("TouchBox").GetComponent<TouchBoxBehaviour>();
        splashScreen = GameObject.Find("SplashScreen").GetComponent<SplashScreen>();

        betObj_BetChip = betObj.gameObject.transform.Find("BetChip_Obj");
        cam = GameObject.Find("Main Camera").GetComponent<Animation>();
        winLooseTxt = GameObject.Find("Main Camera").transform.Find("WinLooseTxt").GetComponent<SpriteRenderer>();
        innerWheelAnim = GameObject.Find("InnerWheelAnimation").GetComponent<Animation>();
        rouletteWheel = GameObject.Find("InnerWheelAnimation").transform;
        loadingImg = GameObject.Find("Roulette_Scene").transform.Find("Loading_Txt").GetComponent<SpriteRenderer>();
        playBtn = GameObject.Find("SplashScreen").transform.Find("Play_Btn").gameObject;

        logIn_Txt = GameObject.Find("SplashScreen").transform.Find("LogIn_Txt").GetComponent<TextMesh>();
        winNum_Txt = GameObject.Find("WinAmmTxt").GetComponent<TextMesh>();
        maxBet_Txt = GameObject.Find("MaxBet_Txt").GetComponent<TextMesh>();
        minBet_Txt = GameObject.Find("MinBet_Txt").GetComponent<TextMesh>();

        winNum_Txt.gameObject.SetActive(true);

        miniMenu = GameObject.Find("Main Camera").transform.Find("MiniMenu").transform;

        loadingImg.sprite = textFile.GetSprite("Loading");

        


        audioSource1 = GameObject.Find("AudioSource1").GetComponent<AudioSource>();
        audioSource2 = GameObject.Find("AudioSource2").GetComponent<AudioSource>();
        audioSource3 = GameObject.Find("AudioSource3").GetComponent<AudioSource>();

        musicSource1 = GameObject.Find("MusicSource1").GetComponent<AudioSource>();
        musicSource1.clip = menuMusic;


        // PlayerPrefs.GetInt returns 0 for an unset key, so music plays unless the preference was
        // stored as non-zero; the Sound and Vibrate checks below follow the same rule.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            musicSource1.Play();
        }

        // Marks every payout slot as empty before any spin result has been read.
        for (int i = 0; i < payOutsArr.Length; i++)
        {
            payOutsArr[i] = -1;
        }

        inMenu = true;

        // Registered before StartLogin, so a token or endpoint event arriving later runs the
        // registration check again.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);

		GameState = new GameState(State.WaitingForAction);
		// Must start before any state change so the SpinWheel request is picked up on the next
		// frame.
		StartCoroutine(GameProcess());

        StartLogin();
    }

    public string _playerToken = "";

    /// <summary>
    /// Records the start time for StartGame's minimum splash delay and tries to register right away
    /// in case the parameters are already ready.
    /// </summary>
    void StartLogin()
    {
        timeCheck = Time.time;
        logIn_Txt.text = textFile.GetText("Huawei login");
        CheckCanContinueToRegister();
    }

    private void EndpointConfigSetEvent()
    {
        CheckCanContinueToRegister();
    }
    
    private void TokenSetEvent()
    {
        _playerToken = ParameterScript.Instance.Token;
        CheckCanContinueToRegister();
    }
    
    /// <summary>
    /// Called from StartLogin and from both ParameterScript callbacks. Each call that finds
    /// ContinueToRegister true updates the splash text and calls RegisterPlayer with the current
    /// token.
    /// </summary>
    private void CheckCanContinueToRegister() {
        if (ParameterScript.Instance.ContinueToRegister)
        {
            logIn_Txt.text = textFile.GetText("Register player");
            onlineCalls.RegisterPlayer(ParameterScript.Instance.Token);
        }
    }

    /// <summary>
    /// Reads MaxBet, MinBet, CoinSizes and CoinDisplays from the Configuration node, updates the
    /// limit labels and then calls betObj.SetStart. SetStart runs last so that it sees the new
    /// sizes and limits.
    /// </summary>
    public void SetCoinSizesToArray(JSONNode result)
    {
        JSONArray jsonArr = result["Configuration"]["CoinSizes"].AsArray;
        coinSizes = new double[jsonArr.Count];

        // double.Parse uses the invariant culture and throws FormatException on missing or
        // non-numeric values.
        maxBet = double.Parse((string)result["Configuration"]["MaxBet"], CultureInfo.InvariantCulture);
        minBet = double.Parse((string)result["Configuration"]["MinBet"], CultureInfo.InvariantCulture);

        // Limit for a single board area. For example, MaxBet "100" gives maxBet 100 and
        // maxBetForArea 10.
        maxBetForArea = maxBet / 10d;

        for (int i = 0; i < coinSizes.Length; i++)
        {
            // CoinSizes and CoinDisplays are read at the same index, so label i describes size i.
            coinSizes[i] = double.Parse((string)result["Configuration"]["CoinSizes"][i], CultureInfo.InvariantCulture);
            coinDisplays[i] = (string)result["Configuration"]["CoinDisplays"][i];
        }

        // F2 formats with two decimals in the current culture, so 5 shows as "MAX    5.00".
        maxBet_Txt.text = "MAX    " + maxBet.ToString("F2");
        minBet_Txt.text = "MIN    " + minBet.ToString("F2");

        betObj.SetStart();
    }

    /// <summary>
    /// Escape (also sent by the Android back button) records whole seconds of play under
    /// cr_playtime, uploads the stats and quits.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)){
            StatTracker.instance.AddIntStat("cr_playtime", System.Convert.ToInt32(Time.time));
            StatTracker.instance.OverrideUpload();
            ParameterScript.Quit();
        }
    }

    /// <summary>
    /// Each pass runs the case for the current state and then yields at least one frame. Cases that
    /// wait add their own delays, and a state change only takes effect on the next pass.
    /// </summary>
    IEnumerator GameProcess()
    {
        while (true)
        {
            switch (GameState.State)
            {
                // On success this locks the board and buttons, saves and serializes the bets,
                // starts the spin visuals and moves to MakeRouletteSpinCall. On failure the state
                // stays SpinWheel, so the insufficient-credits notice is shown or refreshed on
                // every frame until the state changes elsewhere.
                case State.SpinWheel:
                    // The credits before betting must cover the bet now on the board.
                    if (creditsBeforeBet >= betNum)
                    {
                        // The float overload of Random.Range is used because one bound is a float,
                        // giving a random starting rotation between 0 and 360.1 degrees inclusive.
                        float wheelStartAngle = Random.Range(0, 360.1f);                     
                        rouletteWheel.localEulerAngles = new Vector3(0, wheelStartAngle, 0);
                        loadingImg.gameObject.SetActive(true);
                        finishedSpin = false;
                        statusBar.localPosition = new Vector3(0, (float)2.92, (float)3.61);
                        topBar.canShowWinNum = false;
                        // The board is saved before any chips are cleared, so the rebet snapshot
                        // matches the bet being spun.
                        StoreRebet();
                        isSpinning = true;
                        hasSpun = true;
                        menuCont.SetButtonActiveInactive(menuCont.spinBtn, false);
                        menuCont.SetButtonActiveInactive(menuCont.undoBtn, false);
                        menuCont.SetButtonActiveInactive(menuCont.clearBtn, false);
                        menuCont.SetSettingBtnActiveInactive(false);
                        betObj.gameObject.SetActive(false);

                        // betString must be built here, because the next state sends it to the
                        // server.
                        BuildBetString();
                        yield return new WaitForSeconds(0.25f);
						if(PlayerPrefs.GetInt("Vibrate") == 0){
							Handheld.Vibrate();
						}
						loadingImg.gameObject.SetActive(false);
                        innerWheelAnim.Play("RotWheel");
                        if (PlayerPrefs.GetInt("Sound") == 0)
                        {
                            audioSource3.clip = ballRoll;
                            audioSource3.Play();
                        }
                        cam.Play("MoveCamToWheel");
                        GameState.State = State.MakeRouletteSpinCall;
                        idle = false;
						AdController.Bet();
						// Reports creditsNum as it was before this spin; Reset replaces it with
						// the server balance at the end of the round.
						AdController.UpdateBalance((float)creditsNum);
                    }
                    else
                    {
                        if (!noticeSlider.isShowing)
                        {
                            StartCoroutine(noticeSlider.ShowSliderNotice("Insufficient credits"));
                        }
                        else
                        {
                            noticeSlider.SetText("Insufficient credits");
                        }

                    }
                    break;
                // The state is advanced before the request is made, so this case sends only one
                // request per spin. The token comes from onlineCalls, not from this class's
                // _playerToken.
                case State.MakeRouletteSpinCall:
                    GameState.State = State.WheelSpinning;
                    onlineCalls.GetSpinResult(onlineCalls._playerToken, betString);
                    break;
                // Replays the full RotWheel animation and checks finishedSpin only after each
                // complete cycle. Landing therefore begins up to one animation length after
                // finishedSpin becomes true.
                case State.WheelSpinning:
                    if (!finishedSpin)
                    {
                        innerWheelAnim.Play("RotWheel");
                        yield return new WaitForSeconds(innerWheelAnim["RotWheel"].length);
                    }
                    else
                    {
                        GameState.State = State.EndWheel;
                    }
                    break;
                case State.EndWheel:
                    // The landing clip is chosen by name from the response; Landing "17" plays
                    // "Land_17". The wait below uses that clip's length.
                    innerWheelAnim.Play("Land_" + (string)result["Body"]["Landing"]);
                    yield return new WaitForSeconds(innerWheelAnim["Land_" + (string)result["Body"]["Landing"]].length);
                    GameState.State = State.StoreSpinResult;
                    break;
                case State.StoreSpinResult:
                    // int.Parse and double.Parse throw FormatException on a missing or non-numeric
                    // Landing or Win.
                    landNum = int.Parse((string)result["Body"]["Landing"]);
                    winNum = double.Parse((string)result["Body"]["Win"], CultureInfo.InvariantCulture);
                    // Checks all 1000 slots against PayOuts by index.
                    for (int i = 0; i < payOutsArr.Length; i++)
                    {
                        if (result["Body"]["PayOuts"][i]["Id"] != null)
                        {
                            payOutsArr[i] = double.Parse((string)result["Body"]["PayOuts"][i]["Id"]);
                        }
                    }
                    yield return new WaitForSeconds(1f);
                    GameState.State = State.CheckAndDisplayWin;
                    break;
                // Moves the camera back, records the history entry, clears the board's chips and
                // then shows the result. A win of at least ten times the bet counts as big: with a
                // bet of 5, a win of 50 gets the BigWin sprite and 25 coins, while 45 gets Win and
                // 10 coins. A win of 0 gets the Loose sprite and the error sound.
                case State.CheckAndDisplayWin:
                    cam.Play("MoveCamToBoard");
                    yield return new WaitForSeconds(cam["MoveCamToBoard"].length);
                    yield return new WaitForSeconds(.1f);
                    SetHistory();
                    yield return new WaitForSeconds(1.5f);

                    betHistory.ClearBoard();
                    yield return new WaitForSeconds(1f);
                    if (winNum > 0)
                    {

                        winNum_Txt.gameObject.SetActive(true);
                        winNum_Txt.text = winNum.ToString("F2");
                        if (winNum >= betNum * 10)
                        {
                            AdController.BigWin();
                            winLooseTxt.sprite = textFile.GetSprite("BigWin");
                            StartCoroutine(MakeCoins(25));
                            if (PlayerPrefs.GetInt("Sound") == 0)
                            {
                                audioSource2.clip = trumpet;
                                audioSource1.clip = applause;
                                audioSource2.Play();
                                audioSource1.Play();
                            }

                        }
                        else
                        {
                            winLooseTxt.sprite = textFile.GetSprite("Win");
                            StartCoroutine(MakeCoins(10));
                            if (PlayerPrefs.GetInt("Sound") == 0)
                            {
                                audioSource2.clip = trumpet;
                                audioSource2.Play();
                            }
                        }
						if (PlayerPrefs.GetInt("Vibrate") == 0)
						{
							Handheld.Vibrate();
						}
                    }
                    else
                    {
                        winNum_Txt.gameObject.SetActive(false);
                        winLooseTxt.sprite = textFile.GetSprite("Loose");
                        if (PlayerPrefs.GetInt("Sound") == 0)
                        {
                            audioSource2.clip = error;
                            audioSource2.Play();
                        }
                    }
                    winLooseTxt.gameObject.GetComponent<Animation>().Play("WinLooseInOut");

                    topBar.canShowWinNum = true;
                    yield return new WaitForSeconds(1f);
                    Debug.Log("WinNum = " + winNum);
                    // Points the previous-win indicator at the board cell of the winning pocket.
                    prevWinHisDisplay.SetPrevWinIndiStartAndEnd(touchGrid.touchGridArr[landNum].transform);
                    yield return new WaitForSeconds(1f);
                    GameState.State = State.Reset;
                    break;
                // Takes the server Balance as the new credit total and saves the round's bet for
                // Rebet. It then zeroes bet and win, re-enables the board and rebet button, and
                // returns to waiting. An ad is shown if one is ready.
                case State.Reset:
                    touchBox.firstTouch = false;
                    creditsNum = double.Parse((string)result["Body"]["Balance"], CultureInfo.InvariantCulture);                   
                    topBar.canShowBetNum = false;
                    topBar.canShowWinNum = false;
                    // Must be read before betNum is zeroed on the next line, or Rebet would
                    // compare against 0.
                    totalStoredBetNum = betNum;
                    betNum = 0;
                    winNum = 0;
                    creditsBeforeBet = creditsNum;
                    isSpinning = false;
                    betObj.gameObject.SetActive(true);
                    menuCont.SetButtonActiveInactive(menuCont.rebetBtn, true);
                    menuCont.SetSettingBtnActiveInactive(true);
                    GameState.State = State.WaitingForAction;
                    idle = true;
                    if (AdController.AdReady)
                    {
                        ShowAd(); 
                    }
                    break;
                // Nothing happens here; the loop just yields each frame until another state is
                // set.
                case State.WaitingForAction:
               
                    break;
            }

            yield return null;
        } 
    }

    /// <summary>
    /// Hides the login text and loading symbol, then waits so the splash lasts at least five
    /// seconds from StartLogin. The wait is rounded to whole seconds: login at 2.0 s and a call at
    /// 4.3 s gives 2.7, so it waits 3 seconds.
    /// </summary>
    public IEnumerator StartGame()
    {
        logIn_Txt.gameObject.SetActive(false);
        loadingSym.SetActive(false);

        float waitTime = 0;
        if (Time.time < timeCheck + 5)
        {
            waitTime = timeCheck + 5 - Time.time;
            yield return new WaitForSeconds(Mathf.RoundToInt(waitTime));
        }

        StatTracker.instance.AddIntStat("cr_play", 1);
        splashScreen.openGame = true;
        StartSwitchMusic();
        inMenu = false;
    }

    /// <summary>
    /// Builds "ID:amount" pairs separated by commas for every cell with a positive total, using the
    /// invariant culture so 2.5 is always written "2.5". The final Substring strips the trailing
    /// comma, so at least one cell must hold a bet; with none, betString is empty and Substring(0,
    /// -1) throws ArgumentOutOfRangeException.
    /// </summary>
    public void BuildBetString()
    {

        bool newSet = false;
        bool newSetNum = false;
        bool newCol = false;
        bool new2To1 = false;
        bool newLines =false;
        bool newOddEven = false;
        betString = "";
        for (int i = 0; i < 37; i++)
        {
            if (touchGrid.touchGridArr[i].totalBetAmm > 0)
            {
                betString = betString + touchGrid.touchGridArr[i].ID + ":" + touchGrid.touchGridArr[i].totalBetAmm.ToString(CultureInfo.InvariantCulture) + ",";
                newSet = true;
            }
        }

        // Index ranges of otherGridEle set the stat flags: 0–4 set cr_plcNumBun, 5–6 set
        // cr_plcOddEven, 7–8 set cr_plcCol, 9–11 set cr_plc2To1, and 12 and up set cr_plcLines.
        for (int i = 0; i < 36; i++)
        {
            if (touchGrid.otherGridEle[i].totalBetAmm > 0)
            {
                betString = betString + touchGrid.otherGridEle[i].ID + ":" + touchGrid.otherGridEle[i].totalBetAmm.ToString(CultureInfo.InvariantCulture) + ",";
                if (i >= 0 && i <= 4)
                {
                    newSetNum = true;
                }
                if (i == 5 || i == 6)
                {
                    newOddEven = true;
                }
                if (i == 7 || i == 8)
                {
                    newCol = true;
                }
                if(i == 9 || i == 10 || i == 11)
                {
                    new2To1 = true;
                }
                if(i>= 12)
                {
                    newLines = true;
                }
            }
        }

        // Multi cells set the same flag as single cells (cr_plcNum).
        for (int i = 0; i < 84; i++)
        {
            if (touchGrid.multipleTouchGridArr[i].totalBetAmm > 0)
            {
                betString = betString + touchGrid.multipleTouchGridArr[i].ID + ":" + touchGrid.multipleTouchGridArr[i].totalBetAmm.ToString(CultureInfo.InvariantCulture) + ",";
                newSet = true;
            }
        }

        betString = betString.Substring(0, betString.Length - 1);
        // Each stat goes up by at most 1 per spin, however many cells of that kind hold bets.
        if (newSet) { StatTracker.instance.AddIntStat("cr_plcNum", 1); }
        if (newSetNum){ StatTracker.instance.AddIntStat("cr_plcNumBun", 1); }
        if (newCol){ StatTracker.instance.AddIntStat("cr_plcCol", 1); }
        if (new2To1){ StatTracker.instance.AddIntStat("cr_plc2To1", 1); }
        if (newLines){ StatTracker.instance.AddIntStat("cr_plcLines", 1); }
        if (newOddEven){ StatTracker.instance.AddIntStat("cr_plcOddEven", 1); }
        Debug.Log(betString);
    }

    /// <summary>
    /// Spawns a chip at the bet object's chip marker and gives it the target cell, amount, label,
    /// end marker and ID. The chip has no parent, so localPosition is its world position, and the
    /// second assignment moves it 0.5 units below the marker. When the cell's chipCount is 1 the
    /// chip becomes the cell's main betChip; otherwise it is flagged extraChip.
    /// </summary>
    public void MoveBetChipToBoard(TouchGridObject betHome)
    {
        GameObject betChipIns = null;
        betChipIns = Instantiate(betChip, new Vector3(betObj_BetChip.position.x,betObj_BetChip.position.y,betObj_BetChip.position.z), betChip.transform.rotation);
        betChipIns.name = "BetChip";
        betChipIns.transform.localPosition = new Vector3(betObj_BetChip.position.x, betObj_BetChip.position.y-0.5f, betObj_BetChip.position.z);
        betChipIns.GetComponent<BetChip>().betHome = betHome;
        betChipIns.GetComponent<BetChip>().betAmm = betObj.betAmmount;
        betChipIns.GetComponent<BetChip>().betAmmString = betObj.betNumber.text;
        betChipIns.GetComponent<BetChip>().endMarker = touchGrid.chipEndPoint;
        betChipIns.GetComponent<BetChip>().ID = betHome.ID;
        if(betHome.chipCount == 1)
        {
            betHome.betChip = betChipIns.GetComponent<BetChip>();
        }
        else{
            betChipIns.GetComponent<BetChip>().extraChip = true;
        }
        
    }

    /// <summary>
    /// Copies each cell's total and chip count into prevBetHistory in board order, so that Rebet
    /// can read it back with the same running index. The same PrevHistoryInfo variable is assigned
    /// for every slot.
    /// </summary>
    void StoreRebet()
    {
        PrevHistoryInfo prevhistoryinfo = new PrevHistoryInfo();

        int arrayCount = 0;
        for (int i = 0; i < 37; i++)
        {

            prevhistoryinfo.value = touchGrid.touchGridArr[i].totalBetAmm;
            prevhistoryinfo.chipCount = touchGrid.touchGridArr[i].chipCount;

            prevBetHistory[arrayCount] = prevhistoryinfo;
            arrayCount += 1;
        }

        for (int i = 0; i < 36; i++)
        {
            prevhistoryinfo.value = touchGrid.otherGridEle[i].totalBetAmm;
            prevhistoryinfo.chipCount = touchGrid.otherGridEle[i].chipCount;

            prevBetHistory[arrayCount] = prevhistoryinfo;
            arrayCount += 1;
        }

        for (int i = 0; i < 84; i++)
        {

            prevhistoryinfo.value= touchGrid.multipleTouchGridArr[i].totalBetAmm;
            prevhistoryinfo.chipCount = touchGrid.multipleTouchGridArr[i].chipCount;
            prevBetHistory[arrayCount] =  prevhistoryinfo;
            arrayCount += 1;
        }
    }

    /// <summary>
    /// Public entry point that starts the Rebet coroutine.
    /// </summary>
    public void SetRebet()
    {
        StartCoroutine(Rebet());
    }

    /// <summary>
    /// Sets canDeleteChips and waits 0.5 s, then repeats the last round's bet if creditsNum covers
    /// totalStoredBetNum. Otherwise it shows the insufficient-credits notice.
    /// </summary>
    IEnumerator Rebet()
    {
        betHistory.canDeleteChips = true;
        yield return new WaitForSeconds(0.5f);

        winNum = 0;
        topBar.canShowWinNum = true;

        int arrayCount = 0;
        if (creditsNum >= totalStoredBetNum)
        {
            for (int i = 0; i < 37; i++)
            {
                // Only cells that had chips are restored: each is logged through AddToHistory,
                // given its saved total and chip count, and then asked to redraw its chip.
                if (prevBetHistory[arrayCount].chipCount > 0)
                {
                    betHistory.AddToHistory(touchGrid.touchGridArr[i], prevBetHistory[arrayCount].value);
                    touchGrid.touchGridArr[i].totalBetAmm = prevBetHistory[arrayCount].value;
                    touchGrid.touchGridArr[i].chipCount = prevBetHistory[arrayCount].chipCount;

                    touchGrid.touchGridArr[i].RebetSetChip();
                }


                // arrayCount advances for every cell, including empty ones, so it stays aligned
                // with StoreRebet. For example, otherGridEle[3] reads slot 37 + 3 = 40.
                arrayCount += 1;
            }

            for (int i = 0; i < 36; i++)
            {
                if (prevBetHistory[arrayCount].chipCount > 0)
                {
                    betHistory.AddToHistory(touchGrid.otherGridEle[i], prevBetHistory[arrayCount].value);
                    touchGrid.otherGridEle[i].totalBetAmm = prevBetHistory[arrayCount].value;
                    touchGrid.otherGridEle[i].chipCount = prevBetHistory[arrayCount].chipCount;
                   
                    touchGrid.otherGridEle[i].RebetSetChip();
                }

                arrayCount += 1;

            }

            for (int i = 0; i < 84; i++)
            {
                if (prevBetHistory[arrayCount].chipCount > 0)
                {
                    betHistory.AddToHistory(touchGrid.multipleTouchGridArr[i], prevBetHistory[arrayCount].value);
                    touchGrid.multipleTouchGridArr[i].totalBetAmm = prevBetHistory[arrayCount].value;
                    touchGrid.multipleTouchGridArr[i].chipCount = prevBetHistory[arrayCount].chipCount;
                   
                    touchGrid.multipleTouchGridArr[i].RebetSetChip();
                }

                arrayCount += 1;

            }
        }
        else
        {
            if (!noticeSlider.isShowing)
            {
                StartCoroutine(noticeSlider.ShowSliderNotice("Insufficient credits"));
            }
            else
            {
                noticeSlider.SetText("Insufficient credits");
            }
        }

    }

    /// <summary>
    /// Maps the winning pocket to a colour name for the history display: 0 is Green, 19 is Red and
    /// 10 is Black. A number in none of these lists leaves the colour as an empty string.
    /// </summary>
    void SetHistory()
    {
        string displayCol = "";

        if (landNum == 0)
        {
            displayCol = "Green";

        }
        else if (landNum == 1 || landNum == 3 || landNum == 5 || landNum == 7 || landNum == 9 || landNum == 12
          || landNum == 14 || landNum == 16 || landNum == 18 || landNum == 19 || landNum == 21 || landNum == 23
          || landNum == 25 || landNum == 27 || landNum == 30 || landNum == 32 || landNum == 34 || landNum == 36)
        {
            displayCol = "Red";

        }
        else if (landNum == 2 || landNum == 4 || landNum == 6 || landNum == 8 || landNum == 10 || landNum == 11
          || landNum == 13 || landNum == 15 || landNum == 17 || landNum == 20 || landNum == 22 || landNum == 24
          || landNum == 26 || landNum == 28 || landNum == 29 || landNum == 31 || landNum == 33 || landNum == 35)
        {
            displayCol = "Black";

        }

        prevWinHisDisplay.SetNewWin(landNum,displayCol);

        Debug.Log(touchGrid.touchGridArr[landNum]);
        prevWinHisDisplay.SetPrevWinIndiStartAndEnd(touchGrid.touchGridArr[landNum].gameObject.transform);
    }

    /// <summary>
    /// Waits 0.5 s and then spawns amm coins at the win text, 0.3 units further along z, at most
    /// one per frame. Each coin gets a random sideways force in [-9000, 9000) and an upward force
    /// in [18000, 19000); the integer overload of Random.Range excludes the upper bound.
    /// </summary>
    IEnumerator MakeCoins(int amm)
    {
        yield return new WaitForSeconds(0.5f);

        GameObject coinInst = null;

        int coinX = 0;
        int coinY = 0;

        for (int i = 0; i < amm; i++)
        {
            coinInst = Instantiate(coin, winLooseTxt.gameObject.transform.position, coin.transform.rotation);

            coinInst.transform.position = new Vector3(coinInst.transform.position.x, coinInst.transform.position.y, coinInst.transform.position.z + 0.3f);

            coinX = UnityEngine.Random.Range(-9000, 9000);
            coinY = UnityEngine.Random.Range(18000, 19000);
            coinInst.GetComponent<Rigidbody>().AddForce(coinX, coinY, 0);

            yield return new WaitForSeconds(0.01f);

        }


    }

	/// <summary>
	/// Shows the top bar and notice slider before starting SwitchMusic.
	/// </summary>
	public void StartSwitchMusic(){
		topBar.gameObject.SetActive(true);
		noticeSlider.gameObject.SetActive(true);
	    StartCoroutine(SwitchMusic());
	}
	
    /// <summary>
    /// Counts minSet up by 0.01 every 0.05 s until it reaches 0.1, which takes about ten steps, or
    /// roughly half a second.
    /// </summary>
    IEnumerator SwitchMusic()
    {
        float minSet = 0;

        while (minSet < .1f)
        {
            minSet += .01f;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
