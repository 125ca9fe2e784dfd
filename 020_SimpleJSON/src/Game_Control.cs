/*
 * Runs a multi-hand draw-poker round with an optional card-doubling bonus on a Unity UI canvas.
 * The GameProcess coroutine reads the shared GameState once per frame and plays the matching step:
 * dealing, drawing, showing wins, doubling or resetting. Each step ends by choosing the next
 * state, often WaitingForAction until a server reply comes in. Server replies go through
 * StoreResponse, which stores the card and win arrays and then picks the next state from phase and
 * isDoubleing. Start must run first: it looks up every scene object these steps touch, turns all
 * cards face down, starts GameProcess and begins the login that leads to StartGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class Game_Control : MonoBehaviour {

    #region Declarations

    public string gameName;

    /// <summary>
    /// Number of hands played at once, from 1 to 5. UpdateHands cycles it, and it multiplies the
    /// per-hand coin size to give the bet.
    /// </summary>
    public int handsCount = 1;
    /// <summary>
    /// Round stage. 0 is betting and dealing, 1 is holding and drawing, 2 is showing the result or
    /// doubling, and 3 is collecting. SettingPhaseButtons advances it, and SettingNewPhase sets it
    /// to 3 when leaving phase 2.
    /// </summary>
    public int phase;
    /// <summary>
    /// Moves from 1 to 5 in step with payIndex in UpdateCoins and is sent to the server with each
    /// new game.
    /// </summary>
    public int coinCount = 1;
    public int coinValueSetNum;

    //Tells us if we are using Coin Size settings
    public bool usingCoinSizes;

    //Cards
    private GameObject[,] cardArr = new GameObject[5, 5];
    /// <summary>
    /// Result banner (the WinShow child of each CardSetHold) for each hand, filled in by ShowWin.
    /// </summary>
    private GameObject[] winLooseArr = new GameObject[5];
    /// <summary>
    /// Cards of the doubling round. Index 0 is the card to beat, and indexes 1 to 4 are the ones
    /// the player can pick.
    /// </summary>
    private GameObject[] dblCardArr = new GameObject[5];
    /// <summary>
    /// Suits of the last server reply, indexed [hand, position]. StoreResponse replaces the whole
    /// array. During doubling, row 0 holds the double cards.
    /// </summary>
    private int[,] cardSuitHold = new int[5, 5];
    private int[,] cardRankHold = new int[5, 5];
    /// <summary>
    /// Per card marker from the server. ShowWin dims every card whose value is -1 with a
    /// translucent black cover.
    /// </summary>
    private int[,] winCardsHold = new int[5, 5];
    /// <summary>
    /// Per slot flag. 1 means the card stays face up through the draw because its position is held,
    /// and 0 means it is dealt face down and revealed in Drawing. ResetGame sets every slot to 0.
    /// </summary>
    private int[,] cardsUpOrDown = new int[5, 5];
    /// <summary>
    /// Hold flag per position of the first hand, 1 for held and 0 for not. HoldCards toggles it and
    /// DrawAction sends it to the server.
    /// </summary>
    private int[] cardsHeld = new int[5];
    /// <summary>
    /// Win per hand from the last reply. During doubling only index 0 is written.
    /// </summary>
    private float[] winHeld = new float[5];
    /// <summary>
    /// Bet value per hand for each coin step, indexed by payIndex. SetCoinSizesToArray can replace
    /// it with server configuration. Index 0 is also the divisor for win size titles and prize-bar
    /// coins.
    /// </summary>
    public float[] coinSizes;
    /// <summary>
    /// Button labels for each coin size. The array is fixed at five slots, so a configuration with
    /// more than five sizes makes SetCoinSizesToArray throw IndexOutOfRangeException.
    /// </summary>
    public string[] coinDisplays = new string[5];
    private string[] trophysHold = new string[5];

    /// <summary>
    /// Row container of each hand. It is moved, shown or hidden, and animated with CardSetMove and
    /// CardSetMoveBack.
    /// </summary>
    private RectTransform[] cardSetHold = new RectTransform[5];
    private RectTransform[] cardShadowHold = new RectTransform[5];
    /// <summary>
    /// "New item" badges. Indexes 0 to 3 sit on the settings button of each phase button bar and
    /// index 4 on the menu trophy button. SetNewTrophIndi toggles them together.
    /// </summary>
    private GameObject[] newTrophShow = new GameObject[5];

    //Sprites
    public Sprite winBanner;
    public Sprite looseBanner;

    //Server Interaction Script
    private ServerInteraction SI;
    //CardSprite Script
    private CardSpriteManager cSM;
    //PrizeBar Script
    private PrizeBar prizeBar;
    //Menu Controls Script
    private Menu_Control mC;
    //Fade Control Script
    private FadeScript FS;
    //Notice Control Script
    private Notice_Control NC;
    //Text File Script
    private TextFile textFile;
    //SpriteNumbers Script
    private SpriteNumbers SN;
    //SpriteHolder Script
    private SpriteHolder SH;
    //Exit Page Script
    private ExitGame EG;
    //Sound Manager Script
    private SoundManager SM;
    //Shine Arr Script
    private object shineObjArr;

    //Credits
    public float credits;
    //Chosen Double Card
    public int chosenDblCardInt;

    //Huawei Extension
    private AndroidJavaObject _hwExtension;
    private static string _gamePackageName = "hwgame.HWExtensionClass";
    private static int _appId = 0;
    private static string _appKey = "YOUR_APP_KEY";

    //Works Out If We Are Doubling
    public int isDoubleing;
    //Check If Game Is Running
    public bool isInPlay;
    //Check If Double Game Is Running
    public bool isInDoubleing;
    //Check If Can Tap Double Card
    public bool canTapDoubleCard;

    //Temp Variables
    private int[] payIndexHold;
    /// <summary>
    /// Balance reported in the last server reply. MinusOrAddToCredits snaps credits to it once its
    /// counting animation ends.
    /// </summary>
    private float newCreditsStored;
    /// <summary>
    /// Sum of the winnings in the last reply. Only the first hand counts at deal time, and only
    /// index 0 counts while doubling.
    /// </summary>
    private float win;
    /// <summary>
    /// Copy of win used for the collect or double texts and for choosing between the win and loss
    /// button bars.
    /// </summary>
    private float totWin;
    /// <summary>
    /// Amount to pay out. It is captured when phase 2 moves to 3, and StoreResponse pays it when
    /// the collect reply arrives.
    /// </summary>
    private float holdTotWin;
    private int winCountUp;

    //GameObjects
    public Transform signalIndi1;
    public Transform loadingSym1;

    //Additions
    public Transform signalIndi2;
    public Transform loadingSym2;

    private GameObject game;
    private GameObject cardHolder;
    private GameObject cardSpaceHolder;
    private GameObject doubleHolder;
    private GameObject firstPhaseBtns;
    private GameObject secondPhaseBtns;
    private GameObject thirdPhaseWinBtns;
    private GameObject thirdPhaseLooseBtns;
    private GameObject splashBtn;
    /// <summary>
    /// Light effects shown only while the bonus view is faded in.
    /// </summary>
    private GameObject gameShowLightsHolder;
    private GameObject gameShowLightsHolder2;
    public GameObject winObj;
    private GameObject tutBtn;

    //UI Text
    private Text winTot_Txt;
    private Text credits_Txt;
    private Text bet_Txt;
    private Text details_Txt;
    public Text coinsBtn_Txt;
    private Text handsBtn_Txt;
    private Text loginStatus_Txt;
    private Text explain_Txt;
    private Text dblDetails_Txt;

    //UI Images
    private Image winTitle_Txt;
    private Image fingerPrint;
    /// <summary>
    /// Dark overlay over the cards. Its alpha is faded by AnimDetailsMenu and
    /// AnimDetailsVisibleAndInvisible.
    /// </summary>
    private Image fadeOverCards;
    private Image bonusField;
    private Image bonusView;
    private Image view;
    private Image field;

    //Animations
    private Animation detailsHolder;
    private Animation winShine;

    //Animated Objects
    public Animation cardsHolderAnim;


    //Temp
    private int payIndex;

    //Variables
    private int isInternet;
    private int countTimes;
    private int huaweiRetryCount;
    /// <summary>
    /// Win carried into doubling. It is used for the doubling texts when totWin is 0, and ResetGame
    /// clears it.
    /// </summary>
    private float previousWin;

    /// <summary>
    /// Deck number picked last time, so SetGameImages never picks the same random deck twice in a
    /// row.
    /// </summary>
    private int prevRandom;

    /// <summary>
    /// Set from the server in StoreResponse. After a doubling reveal it chooses the win or the loss
    /// button bar and sound.
    /// </summary>
    private bool canDouble;
    public bool isInExit;
    /// <summary>
    /// True between the deal (phase becomes 1) and the draw request.
    /// </summary>
    public bool isInHoldPhase;
    //Login Time Check
    private float timeCheck;

    private GameState state;
    /// <summary>
    /// True between rounds. It is cleared once a bet is placed and set again in ResetGame, and
    /// ShowAd only shows an ad while it is true.
    /// </summary>
    bool idle = true;
    string playerToken;

    /// <summary>
    /// GameProcess reads State from this object on every frame, so setting GameState.State from any
    /// code schedules the next step of the round.
    /// </summary>
    public GameState GameState {
        get => state;
        set => state = value;
    }

    #endregion

    #region Show Ad

    /// <summary>
    /// Shows an ad only between rounds. During play the request is just logged.
    /// </summary>
    public void ShowAd() {
        if (idle == true) {
            Debug.Log("Showing Ad Now");
            AdController.ShowAd();
        }
        else {
            Debug.Log("Tried To Show Ad");
        }
    }

    #endregion

    #region Game Scripting

    /// <summary>
    /// Unity entry point. Lookups must come before the card loops and before SetGameImages, because
    /// those use cardHolder, doubleHolder and cSM. The bet text reads coinSizes[0], so coinSizes
    /// must already have at least one entry from the Inspector.
    /// </summary>
    void Start() {
        //Set Achievements New To 0
        PlayerPrefs.SetInt("NewTroph", 0);

        // Keeps the device screen from dimming or locking during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SI = GameObject.Find("ServerInteraction").GetComponent<ServerInteraction> ();
        cSM = GameObject.Find("CardSpriteManager").GetComponent<CardSpriteManager> ();
        mC = GameObject.Find ("Menu_Control").GetComponent<Menu_Control> ();
        FS = GameObject.Find ("FadeCover").GetComponent<FadeScript> ();
        NC = GameObject.Find("Scripts").transform.Find("Notice_Control").GetComponent<Notice_Control>();
        EG = GameObject.Find("Canvas").transform.Find("ExitPage").GetComponent<ExitGame>();
        SM = GameObject.Find("SoundAndMusic").GetComponent<SoundManager>();
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();

        game = GameObject.Find ("Canvas").transform.Find ("Game").gameObject;
        SN = game.transform.Find ("WinHolder").transform.Find ("WinNumbers").GetComponent<SpriteNumbers> ();
        SH = GameObject.Find("Scripts").transform.Find("SpriteHolder").GetComponent<SpriteHolder>();

        prizeBar = game.transform.Find ("TopHolder").transform.Find ("PrizeBar").GetComponent<PrizeBar>();

        //Animated Objects
        cardsHolderAnim = game.transform.Find ("CardsHolder").GetComponent<Animation> ();

        cardHolder = game.transform.Find ("CardsHolder").transform.Find ("CardHolder").gameObject;
        doubleHolder = game.transform.Find ("CardsHolder").transform.Find ("DoubleHolder").gameObject;

        splashBtn = GameObject.Find("Canvas").transform.Find("Splash").transform.Find("SplashBtns").gameObject;

        //GameObject TransformFinds
        signalIndi1 = GameObject.Find("Canvas").transform.Find ("SignalIndi1").transform;
        loadingSym1 = GameObject.Find("Canvas").transform.Find("Splash").transform.Find("LoadingSym1").transform;

        signalIndi2 = GameObject.Find ("Canvas").transform.Find ("SignalIndi2").transform;
        loadingSym2 = GameObject.Find ("Canvas").transform.Find ("LoadingSym2").transform;
        gameShowLightsHolder = game.transform.Find("CharHolder").transform.Find("Mask").transform.Find("GameShowLightsHolder").gameObject;
        gameShowLightsHolder2 = game.transform.Find("GameShowLightsHolder2").gameObject;

        tutBtn = game.transform.Find("CharHolder").transform.Find("Mask").transform.Find("TutHolder").transform.Find("TutBtn").gameObject;

        detailsHolder = game.transform.Find("DetailsHolder").GetComponent<Animation>();

        //Texts
        winTot_Txt = game.transform.Find ("WinHolder").transform.Find ("WinTot_Txt").GetComponent<Text>();
        credits_Txt = game.transform.Find ("BottomHolder").transform.Find ("Credits_Txt").GetComponent<Text>();
        bet_Txt = game.transform.Find ("BottomHolder").transform.Find ("Bet_Txt").GetComponent<Text>();
        details_Txt = game.transform.Find ("DetailsHolder").transform.Find ("Details_Txt").GetComponent<Text>();

        firstPhaseBtns = game.transform.Find ("FirstPhaseBtns").gameObject;
        secondPhaseBtns = game.transform.Find ("SecondPhaseBtns").gameObject;
        thirdPhaseWinBtns = game.transform.Find ("ThirdPhaseWinBtns").gameObject;
        thirdPhaseLooseBtns = game.transform.Find ("ThirdPhaseLooseBtns").gameObject;

        //Coins
        coinsBtn_Txt = firstPhaseBtns.transform.Find("Coins_Btn").transform.Find("Coins_Txt").GetComponent<Text>();
        handsBtn_Txt = firstPhaseBtns.transform.Find("Hands_Btn").transform.Find("Hands_Txt").GetComponent<Text>();

        winObj = game.transform.Find("WinHolder").gameObject;
        winTitle_Txt = game.transform.Find("WinHolder").transform.Find("WinTitle_Txt").GetComponent<Image>();
        loginStatus_Txt = GameObject.Find("Canvas").transform.Find("Splash").transform.Find("BotHolder").transform.Find("LoginStatusText").GetComponent<Text>();
        explain_Txt = game.transform.Find("CharHolder").transform.Find("Mask").transform.Find("TutHolder").transform.Find("HoldExplain").transform.Find("Explain_Txt").GetComponent<Text>();
        winShine = winObj.transform.Find("WinShineHold").GetComponent<Animation>();

        fingerPrint = game.transform.Find("BottomHolder").transform.Find ("FingerPrint").GetComponent<Image>();
        fadeOverCards = game.transform.Find("FadeOverCards").GetComponent<Image>();
        bonusField = game.transform.Find("BonusField").GetComponent<Image>();
        bonusView = game.transform.Find("WindowHolder").transform.Find("BonusView").GetComponent<Image>();

        field = game.transform.Find("Field").GetComponent<Image>();
        view = game.transform.Find("WindowHolder").transform.Find("MainWinBanner").GetComponent<Image>();
        dblDetails_Txt = doubleHolder.transform.Find("DblWinShow").transform.Find("dblDetails_Txt").GetComponent<Text>();

        newTrophShow[0] = firstPhaseBtns.transform.Find("Sett_Btn").transform.Find("NewItemShow").gameObject;
        newTrophShow[1] = secondPhaseBtns.transform.Find("Sett_Btn").transform.Find("NewItemShow").gameObject;
        newTrophShow[2] = thirdPhaseWinBtns.transform.Find("Sett_Btn").transform.Find("NewItemShow").gameObject;
        newTrophShow[3] = thirdPhaseLooseBtns.transform.Find("Sett_Btn").transform.Find("NewItemShow").gameObject;
        newTrophShow[4] = GameObject.Find("Canvas").transform.Find("Menu").transform.Find("MenuBtns").transform.Find("Trophy_Btn").transform.Find("NewItemShow").gameObject;

        // A stored Tuts of 0 means the tutorial is on: the help button is drawn dimmed and the
        // guide character stays in. Any other value animates the character out.
        if(PlayerPrefs.GetInt("Tuts") == 0){
            tutBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            tutBtn.transform.Find("QuestionMark").GetComponent<Image>().color = new Color(1, 1, 1, 0.75f);
        }else{
            explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutOut");
        }

        //Game The Components For Arrays
        for (int n = 0; n < 5; n++) {
            for (int i = 0; i < 5; i++) {
                cardArr [n, i] = cardHolder.transform.Find ("CardSetHold_" + n).transform.Find ("CardSet_" + n).transform.Find ("Card_" + i).gameObject;
            }
        }

        for (int i = 0; i < 5; i++) {
            winLooseArr [i] = cardHolder.transform.Find ("CardSetHold_" + i).transform.Find ("WinShow").gameObject;
            cardSetHold [i] = cardHolder.transform.Find ("CardSetHold_" + i) as RectTransform;
            cardShadowHold [i] = cardHolder.transform.Find ("CardSetHold_" + i).transform.Find ("CardShadow_" + i) as RectTransform;
        }

        for (int k = 0; k < 5; k++) {
            dblCardArr [k] = doubleHolder.transform.Find ("DblCardSet").transform.Find ("DblCard_" + k).gameObject;
        }

        // Localized title sprite shown above the win total.
        winTitle_Txt.sprite = textFile.GetSprite("Win");

        credits_Txt.text = textFile.GetText("Credits") + credits.ToString ("F2");
        bet_Txt.text = textFile.GetText("Bet") + (coinSizes [payIndex] * handsCount).ToString ("F2");

        // Turns all 25 main cards to their backs so the table starts with no faces showing.
        for (int i = 0; i < 5; i++) {
            cardArr [0,i] = RemoveCardElements (cardArr [0,i]);
            cardArr [1,i] = RemoveCardElements (cardArr [1,i]);
            cardArr [2,i] = RemoveCardElements (cardArr [2,i]);
            cardArr [3,i] = RemoveCardElements (cardArr [3,i]);
            cardArr [4,i] = RemoveCardElements (cardArr [4,i]);
        }

        SetGameImages();

        // The state must exist before GameProcess starts, because its first pass reads
        // state.State. WaitingForAction makes it idle until login and the first bet.
        GameState = new GameState(State.WaitingForAction);
        StartCoroutine(GameProcess());

        StartCoroutine (StartUp ());
    }

    /// <summary>
    /// Waits, registers the parameter callbacks, waits again and then starts login. The two
    /// half-second waits space these steps over time.
    /// </summary>
    IEnumerator StartUp(){
        //Waity Wait To Start Up
        yield return new WaitForSeconds (0.5f);

        // Both callbacks and StartLogin call CheckCanContinueToRegister, so a registration attempt
        // is made every time any of them finds ContinueToRegister true.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);

        yield return new WaitForSeconds (0.5f);

        StartLogin ();
    }

    /// <summary>
    /// Records the login start for the minimum splash time in StartGame.
    /// </summary>
    void StartLogin() {
        timeCheck = Time.time;
        loginStatus_Txt.text = textFile.GetText("Login");

        CheckCanContinueToRegister();
    }

    private void EndpointConfigSetEvent()
    {
        CheckCanContinueToRegister();
    }
    private void TokenSetEvent()
    {
        // Keeps the token locally before checking whether registration can go ahead.
        playerToken = ParameterScript.Instance.Token;
        CheckCanContinueToRegister();
    }

    private void CheckCanContinueToRegister()
    {
        // Registration only goes ahead once ParameterScript reports that everything it needs is
        // set.
        if (ParameterScript.Instance.ContinueToRegister == true)
        {
            loginStatus_Txt.text = textFile.GetText("Register player");
            SI.RegisterPlayer(ParameterScript.Instance.Token);
        }
    }

    /// <summary>
    /// The Escape key (the back button on Android) opens the exit page. isInExit stops repeated
    /// presses from reopening it until other code clears the flag.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape) && isInExit == false) {
            isInExit = true;
            EG.gameObject.SetActive (true);
            EG.OpenCloseExitPg (false);
        }
    }

    #endregion

    #region Game Process

    /// <summary>
    /// Endless state machine. Each pass runs the case for the current state, and the closing yield
    /// null means a new case can begin at most once per frame. Cases that yield take many frames.
    /// Every case except WaitingForAction ends by choosing a new state, so it does not run again on
    /// the next pass.
    /// </summary>
    IEnumerator GameProcess(){
        while (true) {

            switch (state.State) {
            case State.SettingNewPhase:
                // Phase 0: place the bet. For example, a coin size of 0.5 with 3 hands costs 1.5
                // and needs credits of at least 1.5. The deal itself waits for the server reply,
                // which StoreResponse turns into Dealing.
                if (phase == 0) {
                    float costReq = coinSizes [payIndex] * handsCount;

                    if (credits >= costReq) {

                        tutBtn.gameObject.SetActive (false);
                        if (PlayerPrefs.GetInt ("Tuts") == 0) {
                            explain_Txt.transform.parent.transform.parent.GetComponent<Animation> ().Play ("CharTutOut");
                        }
                        firstPhaseBtns.SetActive (false);

                        AdController.Bet ();
                        AdController.UpdateBalance (credits);
                        idle = false;

                        SI.NewGameAction (coinCount, handsCount, payIndex);
                    }else{
                        // Not enough credits: a title|body|code notice is shown through the fade
                        // script and the phase stays at 0.
                        NC.SetNoticeType (textFile.GetText("Not Enough Title") + "|" + textFile.GetText("Not Enough Body") + "|Error #1001");
                        StartCoroutine (FS.FadeInAndOutScript(false, 9));
                    }

                    // This is set on both branches so the bet request is not sent again on the
                    // next frame.
                    GameState.State = State.WaitingForAction;

                }else if(phase == 1)
                {
                    isInHoldPhase = false;
                    tutBtn.gameObject.SetActive (false);
                    if (PlayerPrefs.GetInt ("Tuts") == 0) {
                        explain_Txt.transform.parent.transform.parent.GetComponent<Animation> ().Play ("CharTutOut");
                    }
                    secondPhaseBtns.SetActive (false);

                    SI.DrawAction (cardsHeld);

                    GameState.State = State.WaitingForAction;
                }else if (phase == 2) {
                    phase = 3;

                    thirdPhaseWinBtns.SetActive (false);
                    thirdPhaseLooseBtns.SetActive (false);

                    if (win > 0) {
                        holdTotWin = win;

                        SI.CollectAction ();
                        GameState.State = State.WaitingForAction;
                    } else {
                        holdTotWin = 0;
                        GameState.State = State.ResetGame;
                    }
                }

                break;
            // Advances the phase and shows its button bar. 0 becomes 1 and shows the hold and draw
            // bar. 1 becomes 2 and shows the win or loss bar based on totWin. Both 2 and 3 return
            // to 0 and show the betting bar.
            case State.SettingPhaseButtons:
                if (phase == 0) {
                    phase = 1;
                    secondPhaseBtns.SetActive (true);
                    isInHoldPhase = true;
                    SetCardExplainPos ();
                } else if (phase == 1) {
                    phase = 2;

                    if (totWin > 0) {
                        thirdPhaseWinBtns.SetActive (true);
                    } else {
                        thirdPhaseLooseBtns.SetActive (true);
                    }

                } else if (phase == 2) {
                    phase = 0;
                    firstPhaseBtns.SetActive (true);
                    SetCardExplainPos ();
                } else if (phase == 3) {
                    phase = 0;
                    firstPhaseBtns.SetActive (true);
                    SetCardExplainPos ();
                }
                SH.ResetButtons ();

                GameState.State = State.WaitingForAction;

                break;
            // Reveals only the first hand, one card at a time. Each card turns edge-on, gets its
            // face while invisible, then turns face up. The other hands stay face down until
            // HoldCards mirrors the held cards or Drawing reveals them.
            case State.Dealing:

                for (int i = 0; i < 5; i++) {
                    SM.PlaySound("CardFlip");
                    cardArr[0,i].GetComponent<Animation>().Play("FlipCard_Side");
                    yield return new WaitForSeconds (cardArr[0,i].GetComponent<Animation>()["FlipCard_Side"].length);

                    cardArr [0,i] = SetUpCard (cardArr [0,i], cardSuitHold [0,i], cardRankHold [0,i]);
                    yield return new WaitForSeconds(0.01f);

                    cardArr[0,i].GetComponent<Animation>().Play("FlipCard_Up");
                }

                // The shine on the first hand's cards marks them as tappable for holding.
                for (int i = 0; i < 5; i++) {
                    cardArr [0, i].transform.Find ("BtnShine").gameObject.SetActive (true);
                }

                GameState.State = State.SettingPhaseButtons;

                break;
            // First turns the unheld cards of the first hand back down, then reveals every slot
            // still marked 0 in all active hands using the new server cards. Held slots keep their
            // faces.
            case State.Drawing:

                yield return new WaitForSeconds(0.5f);

                for (int i = 0; i < 5; i++) {
                    cardArr [0, i].transform.Find ("BtnShine").gameObject.SetActive (false);
                }

                for (int i = 0; i < 5; i++) {
                    if (cardsUpOrDown[0,i] == 0) {
                        SM.PlaySound("CardFlip");
                        cardArr[0,i].GetComponent<Animation>().Play("FlipCard_Side");
                        yield return new WaitForSeconds (cardArr[0,i].GetComponent<Animation>()["FlipCard_Side"].length);

                        cardArr [0,i] = RemoveCardElements (cardArr [0,i]);
                        yield return new WaitForSeconds(0.01f);

                        cardArr[0,i].GetComponent<Animation>().Play("FlipCard_Up");
                    }
                }

                yield return new WaitForSeconds(0.5f);

                for (int i = 0; i < handsCount; i++) {
                    for (int n = 0; n < 5; n++) {
                        if (cardsUpOrDown [i, n] == 0) {
                            SM.PlaySound("CardFlip");
                            cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Side");
                            yield return new WaitForSeconds (cardArr[i,n].GetComponent<Animation>()["FlipCard_Side"].length);

                            cardArr [i, n] = SetUpCard (cardArr [i, n], cardSuitHold [i, n], cardRankHold [i, n]);
                            yield return new WaitForSeconds(0.01f);

                            cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Up");
                        }
                    }
                }

                yield return new WaitForSeconds(0.5f);

                GameState.State = State.ShowWin;

                break;
            // Starts or repeats a doubling round. On first entry (isInDoubleing false) it fades in
            // the bonus view and resets the double cards without animation. On later entries each
            // double card is flipped back down.
            case State.SetUpDouble:
                canTapDoubleCard = false;

                if (isInDoubleing == false) {
                    //Fade To And From Bonus
                    StartCoroutine (AnimDetailsMenu(1));
                    StartCoroutine (FadeToFromBonus (0));

                    tutBtn.gameObject.SetActive (false);

                    for (int i = 0; i < 5; i++) {
                        // Card 0 is the card to beat, so only the pickable cards 1 to 4 lose their
                        // selection cover.
                        if (i != 0) {
                            dblCardArr [i].transform.Find ("Cover").gameObject.SetActive (false);
                        }

                        dblCardArr [i] = RemoveCardElements (dblCardArr [i]);
                    }
                }

                // When the previous double was a tie, totWin can be 0, so the offer falls back to
                // previousWin. For example, previousWin 4 gives "Doubling For 8.00".
                if (totWin > 0) {
                    previousWin = totWin;
                    dblDetails_Txt.text = "( " + textFile.GetText("Doubling For") + (totWin * 2).ToString ("F2") + " )";
                } else {
                    dblDetails_Txt.text = "( " + textFile.GetText("Doubling For") + (previousWin * 2).ToString ("F2") + " )";
                }

                winObj.transform.Find ("WinParticlesHolder").gameObject.SetActive (false);
                winObj.SetActive (false);

                winCountUp = 0;
                // isDoubleing 1 makes StoreResponse send the next reply to ShowDoubleCardToBeat.
                isDoubleing = 1;

                thirdPhaseWinBtns.SetActive (false);

                if (isInDoubleing == false) {

                    for (int i = 0; i < 5; i++) {                       
                        //Bounce Cards
                        dblCardArr[i].GetComponent<Animation>().Play("Card_Bounce");
                        yield return new WaitForSeconds (0.05f);
                    }
                } else {
                    for (int i = 0; i < 5; i++) {
                        SM.PlaySound("CardFlip");
                        dblCardArr[i].GetComponent<Animation>().Play("FlipCard_Side");
                        yield return new WaitForSeconds (dblCardArr[i].GetComponent<Animation>()["FlipCard_Side"].length);

                        if (i != 0) {
                            //Covers
                            dblCardArr [i].transform.Find ("Cover").gameObject.SetActive (false);
                        }

                        dblCardArr [i] = RemoveCardElements (dblCardArr [i]);
                        yield return new WaitForSeconds(0.01f);

                        dblCardArr[i].GetComponent<Animation>().Play("FlipCard_Up");
                    }
                }

                GameState.State = State.WaitingForAction;
                SI.DoubleAction ();
                // Set after the first pass so later doubles take the flip-down branch above.
                isInDoubleing = true;
                break;
            // Shows the doubling help text and reveals the card to beat from row 0 of the reply.
            // It then lights up the four pickable cards and slides the main hands back, turning
            // all 25 face down. Taps on double cards are only accepted after this finishes.
            case State.ShowDoubleCardToBeat:
                yield return new WaitForSeconds (0.25f);

                tutBtn.gameObject.SetActive (true);
                if (PlayerPrefs.GetInt ("Tuts") == 0) {
                    explain_Txt.transform.parent.transform.parent.GetComponent<Animation> ().Play ("CharTutIn");
                }

                explain_Txt.transform.parent.transform.Find("Explain_TxtBonus").gameObject.SetActive(true);
                explain_Txt.transform.parent.transform.Find("Explain_TxtBonus").GetComponent<Text>().text = textFile.GetText("DblExplain");
                explain_Txt.gameObject.SetActive(false);
                explain_Txt.transform.parent.transform.Find("Phase2Hold").gameObject.SetActive(false);

                SM.PlaySound("CardFlip");
                dblCardArr[0].GetComponent<Animation>().Play("FlipCard_Side");
                yield return new WaitForSeconds (dblCardArr[0].GetComponent<Animation>()["FlipCard_Side"].length);

                dblCardArr [0] = SetUpCard (dblCardArr [0], cardSuitHold [0,0], cardRankHold [0,0]);
                yield return new WaitForSeconds(0.01f);

                dblCardArr[0].GetComponent<Animation>().Play("FlipCard_Up");
                yield return new WaitForSeconds (dblCardArr[0].GetComponent<Animation>()["FlipCard_Up"].length);

                for (int h = 1; h < 5; h++) {
                    dblCardArr [h].transform.Find ("BtnShine").gameObject.SetActive (true);
                }

                for (int i = 0; i < 5; i++) {
                    cardSetHold[i].GetComponent<Animation>().Play("CardSetMoveBack");
                }

                for (int l = 0; l < 5; l++) {
                    cardArr[0,l].GetComponent<Animation>().Play("FlipCard_Side");
                    cardArr[1,l].GetComponent<Animation>().Play("FlipCard_Side");
                    cardArr[2,l].GetComponent<Animation>().Play("FlipCard_Side");
                    cardArr[3,l].GetComponent<Animation>().Play("FlipCard_Side");
                    cardArr[4,l].GetComponent<Animation>().Play("FlipCard_Side");
                    yield return new WaitForSeconds (cardArr[0,l].GetComponent<Animation>()["FlipCard_Side"].length);

                    cardArr [0, l] = RemoveCardElements (cardArr [0, l]);
                    cardArr [1, l] = RemoveCardElements (cardArr [1, l]);
                    cardArr [2, l] = RemoveCardElements (cardArr [2, l]);
                    cardArr [3, l] = RemoveCardElements (cardArr [3, l]);
                    cardArr [4, l] = RemoveCardElements (cardArr [4, l]);

                    cardArr [0, l].transform.Find ("Cover").gameObject.SetActive (false);
                    cardArr [1, l].transform.Find ("Cover").gameObject.SetActive (false);
                    cardArr [2, l].transform.Find ("Cover").gameObject.SetActive (false);
                    cardArr [3, l].transform.Find ("Cover").gameObject.SetActive (false);
                    cardArr [4, l].transform.Find ("Cover").gameObject.SetActive (false);

                    cardArr[0,l].GetComponent<Animation>().Play("FlipCard_Up");
                    cardArr[1,l].GetComponent<Animation>().Play("FlipCard_Up");
                    cardArr[2,l].GetComponent<Animation>().Play("FlipCard_Up");
                    cardArr[3,l].GetComponent<Animation>().Play("FlipCard_Up");
                    cardArr[4,l].GetComponent<Animation>().Play("FlipCard_Up");
                }

                canTapDoubleCard = true;

                GameState.State = State.WaitingForAction;
                break;
            // Reveals the picked card using the same index in row 0 of the reply. It compares that
            // card's rank with the card to beat, and equal ranks add a "SAME" line. It then sets
            // the title, shows the win or loss bar and updates the details text.
            case State.ShowDouble:
                for(int i = 1; i < 5; i++){
                    dblCardArr [i].transform.Find ("BtnShine").gameObject.SetActive (false);
                }

                tutBtn.gameObject.SetActive (false);
                if (PlayerPrefs.GetInt ("Tuts") == 0) {
                    SetTuts (0);
                }

                SM.PlaySound("DrumRoll");

                yield return new WaitForSeconds (1.5f);

                SM.PlaySound("CardFlip");
                dblCardArr[chosenDblCardInt].GetComponent<Animation>().Play("FlipCard_Side");
                yield return new WaitForSeconds (dblCardArr[chosenDblCardInt].GetComponent<Animation>()["FlipCard_Side"].length);

                dblCardArr[chosenDblCardInt] = SetUpCard (dblCardArr [chosenDblCardInt], cardSuitHold [0,chosenDblCardInt], cardRankHold [0,chosenDblCardInt]);
                yield return new WaitForSeconds(0.01f);

                dblCardArr[chosenDblCardInt].GetComponent<Animation>().Play("FlipCard_Up");
                yield return new WaitForSeconds (dblCardArr[chosenDblCardInt].GetComponent<Animation>()["FlipCard_Up"].length);

                dblCardArr [chosenDblCardInt].transform.Find ("Cover").gameObject.SetActive (false);

                yield return new WaitForSeconds (0.5f);

                yield return new WaitForSeconds (0.25f);

                winObj.SetActive (true);

                if (canDouble) {
                    SM.PlayWinSound(1, 0);
                    // Different ranks show winHeld[0]. On a tie the shown amount is totWin if the
                    // reply had a win, otherwise previousWin.
                    if (cardRankHold [0, 0] != cardRankHold [0, chosenDblCardInt]) {
                        dblDetails_Txt.text = textFile.GetText("COLLECT") + totWin.ToString ("F2") + textFile.GetText("Or DOUBLE for") + (totWin * 2f).ToString ("F2") + "?";
                        winTot_Txt.text = winHeld [0].ToString ("F2");
                    } else {
                        if (winHeld [0] > 0) {
                            dblDetails_Txt.text = "( " + textFile.GetText("SAME") + " ) \n \n" + textFile.GetText("COLLECT") + totWin.ToString ("F2") + textFile.GetText("Or DOUBLE for") + (totWin * 2).ToString ("F2") + "?";
                            winTot_Txt.text = totWin.ToString ("F2");
                        } else {
                            dblDetails_Txt.text = "( " + textFile.GetText("SAME") + " ) \n \n" + textFile.GetText("COLLECT") + previousWin.ToString ("F2") + textFile.GetText("Or DOUBLE for") + (previousWin * 2).ToString ("F2") + "?";
                            winTot_Txt.text = previousWin.ToString ("F2");
                        }
                    }
                }else{
                    winTot_Txt.text = winHeld[0].ToString ("F2");
                    SM.PlaySound("Incorrect");
                    dblDetails_Txt.text = textFile.GetText("Better luck next time!");
                }

                // These thresholds use the raw amount, not the amount divided by coin size as in
                // ShowWin. For example, 250 gives MegaWin, 150 gives BigWin, and any other
                // non-negative amount gives Win.
                if (winHeld [0] >= 200) {
                    winTitle_Txt.sprite = textFile.GetSprite("MegaWin");
                    AdController.MegaWin();
                } else if (winHeld [0] >= 100) {
                    winTitle_Txt.sprite = textFile.GetSprite("BigWin");
                    AdController.BigWin();
                } else if (winHeld [0] >= 0) {
                    winTitle_Txt.sprite = textFile.GetSprite("Win");
                }

                yield return new WaitForSeconds(0.5f);

                if (canDouble) {
                    thirdPhaseWinBtns.SetActive(true);
                } else { 
                    thirdPhaseLooseBtns.SetActive(true);
                }

                SetWinAndDoubleTxt (false);

                GameState.State = State.WaitingForAction;
                break;
            // Uncovers all active cards, then goes through each hand. It labels the hand's pay
            // name, slides its row, records trophies, adds up the win and dims the cards that are
            // not part of the win. Every hand waits for its slide animation before the next one
            // starts.
            case State.ShowWin:
                winTot_Txt.text = "0";

                for (int n = 0; n < handsCount; n++) {
                    for (int i = 0; i < 5; i++) {
                        cardArr [n, i].transform.Find ("Cover").gameObject.SetActive (false);
                    }
                }

                yield return new WaitForSeconds (0.25f);

                winObj.SetActive (true);

                // Trophy counter in the menu is reset before this round's trophies are counted.
                mC.totTrophiesCount = 0;

                // Holds only the result of the last SetTrophy call, because each winning hand
                // overwrites it.
                int x = 0;
                float win_Amm = 0;
                float winMod = 1f;

                for (int n = 0; n < handsCount; n++) {

                    winLooseArr [n].SetActive (true);
                    winLooseArr [n].transform.Find ("WinAmm_Txt").gameObject.SetActive (true);

                    winLooseArr [n].transform.Find ("Win_Txt").GetComponent<Text>().text = ReturnPayName (payIndexHold [n]);

                    cardSetHold [n].GetComponent<Animation> ().Play ("CardSetMove");

                    //Setting Trophys
                    if (winLooseArr [n].transform.Find ("Win_Txt").GetComponent<Text>().text != textFile.GetText("NO WIN") && winLooseArr [n].transform.Find ("Win_Txt").GetComponent<Text>().text != "") {
                        x = mC.SetTrophy (winLooseArr [n].transform.Find ("Win_Txt").GetComponent<Text>().text);
                    }

                    if (winHeld [n] > 0) {
                        SM.PlayWinSound(winMod, 0);
                        // Each winning hand plays the win sound with a higher argument: 1, 1.5, 2
                        // and so on.
                        winMod = winMod + 0.5f;

                        winLooseArr [n].transform.Find ("WinAmm_Txt").GetComponent<Text>().text = "+ " + winHeld [n];
                        win_Amm += winHeld [n];

                        winTot_Txt.text = win_Amm.ToString ("F2");

                        // Win size is measured in units of the smallest coin size. For example,
                        // coinSizes[0] of 0.1 and a running total of 12 gives 120, which is
                        // BigWin.
                        if((win_Amm / (coinSizes[0])) >= 200){
                            winTitle_Txt.sprite = textFile.GetSprite("MegaWin");
                            AdController.MegaWin();
                        }else if((win_Amm / (coinSizes[0])) >= 100){
                            winTitle_Txt.sprite = textFile.GetSprite("BigWin");
                            AdController.BigWin();
                        }else if((win_Amm / (coinSizes[0])) >= 0){
                            winTitle_Txt.sprite = textFile.GetSprite("Win");
                        }

                        winLooseArr [n].transform.Find ("WinBackdrop").GetComponent<Image> ().sprite = winBanner;
                    } else {
                        SM.PlaySound("HandsBtn");

                        winLooseArr [n].transform.Find ("WinBackdrop").GetComponent<Image> ().sprite = looseBanner;
                        winLooseArr [n].transform.Find ("WinAmm_Txt").GetComponent<Text>().text = "+ 0";
                    }

                    for (int i = 0; i < 5; i++) {
                        if (winCardsHold [n, i] == -1) {
                            cardArr [n, i].transform.Find ("Cover").gameObject.SetActive (true);
                            cardArr [n, i].transform.Find ("Cover").GetComponent<Image> ().color = new Color32 (0, 0, 0, 125);
                        }
                    }

                    yield return new WaitForSeconds(0.2f);

                    yield return new WaitForSeconds (cardSetHold [n].GetComponent<Animation> () ["CardSetMove"].length);

                }

                yield return new WaitForSeconds (0.75f);

                // A positive result from SetTrophy sets the stored new-trophy flag, refreshes the
                // menu pages and lights all five badges.
                if (x > 0) {
                    PlayerPrefs.SetInt ("NewTroph", 1);
                    mC.SetDecksAndTrophysOnPage ();
                    SetNewTrophIndi (true, 5);
                }

                if (win_Amm == 0) {
                    SM.PlaySound("Incorrect");
                } else {
                    SM.PlaySound("TrumpetWin");
                }

                // An absolute total of 20 or more adds applause and particles.
                if (win_Amm >= 20) {
                    SM.PlaySound("Applause");
                    winObj.transform.Find ("WinParticlesHolder").gameObject.SetActive (true);
                }

                SetWinAndDoubleTxt (false);
                // AnimDetailsMenu(0) ends by setting SettingPhaseButtons. The WaitingForAction set
                // below only lasts until the details fade finishes, and then the phase moves to 2
                // with the right buttons.
                StartCoroutine (AnimDetailsMenu (0));

                GameState.State = State.WaitingForAction;

                break;
            // Clears the state of one round and gets the table ready for a new bet. A new random
            // deck is chosen if random decks are in use. Cards are flipped down here only when not
            // coming from doubling, because ShowDoubleCardToBeat already did that. It then goes to
            // SettingPhaseButtons, which moves phase 2 or 3 back to 0.
            case State.ResetGame:

                previousWin = 0;
                winTitle_Txt.sprite = textFile.GetSprite("Win");
                credits_Txt.gameObject.SetActive (true);
                bet_Txt.gameObject.SetActive (true);
                details_Txt.gameObject.SetActive (false);

                isDoubleing = 0;
                winCountUp = 0;

                winObj.transform.Find ("WinParticlesHolder").gameObject.SetActive (false);
                winObj.SetActive (false);
                winObj.transform.Find ("WinShineHold").gameObject.SetActive (true);

                // Stops any SpecialBtnBounce animation and restores the normal button scale.
                firstPhaseBtns.transform.Find("Deal_Btn").GetComponent<Animation>().Stop();
                firstPhaseBtns.transform.Find ("Deal_Btn").transform.localScale = new Vector3 (1, 1, 1);

                secondPhaseBtns.transform.Find("Draw_Btn").GetComponent<Animation>().Stop();
                secondPhaseBtns.transform.Find ("Draw_Btn").transform.localScale = new Vector3 (1, 1, 1);

                if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
                    SetGameImages ();
                }

                for (int n = 0; n < 5; n++) {
                    cardsHeld [n] = 0;
                }

                for (int n = 0; n < 5; n++) {
                    for (int i = 0; i < 5; i++) {
                        cardsUpOrDown [n, i] = 0;
                    }
                }

                for (int n = 0; n < handsCount; n++) {
                    for (int i = 0; i < 5; i++) {
                        cardArr [n, i].transform.Find ("Cover").gameObject.SetActive (false);
                    }
                }

                if (isInDoubleing == false) {
                    //Animate Details
                    StartCoroutine(AnimDetailsMenu (1));

                    for (int n = 0; n < 5; n++) {
                        cardSetHold[n].GetComponent<Animation> ().Play ("CardSetMoveBack");
                    }

                    for (int l = 0; l < 5; l++) {
                        SM.PlaySound("CardFlip");
                        cardArr[0,l].GetComponent<Animation>().Play("FlipCard_Side");
                        cardArr[1,l].GetComponent<Animation>().Play("FlipCard_Side");
                        cardArr[2,l].GetComponent<Animation>().Play("FlipCard_Side");
                        cardArr[3,l].GetComponent<Animation>().Play("FlipCard_Side");
                        cardArr[4,l].GetComponent<Animation>().Play("FlipCard_Side");
                        yield return new WaitForSeconds (cardArr[0,l].GetComponent<Animation>()["FlipCard_Side"].length);

                        cardArr [0, l] = RemoveCardElements (cardArr [0, l]);
                        cardArr [1, l] = RemoveCardElements (cardArr [1, l]);
                        cardArr [2, l] = RemoveCardElements (cardArr [2, l]);
                        cardArr [3, l] = RemoveCardElements (cardArr [3, l]);
                        cardArr [4, l] = RemoveCardElements (cardArr [4, l]);

                        cardArr [0, l].transform.Find ("Cover").gameObject.SetActive (false);
                        cardArr [1, l].transform.Find ("Cover").gameObject.SetActive (false);
                        cardArr [2, l].transform.Find ("Cover").gameObject.SetActive (false);
                        cardArr [3, l].transform.Find ("Cover").gameObject.SetActive (false);
                        cardArr [4, l].transform.Find ("Cover").gameObject.SetActive (false);
                        yield return new WaitForSeconds(0.01f);

                        cardArr[0,l].GetComponent<Animation>().Play("FlipCard_Up");
                        cardArr[1,l].GetComponent<Animation>().Play("FlipCard_Up");
                        cardArr[2,l].GetComponent<Animation>().Play("FlipCard_Up");
                        cardArr[3,l].GetComponent<Animation>().Play("FlipCard_Up");
                        cardArr[4,l].GetComponent<Animation>().Play("FlipCard_Up");
                    }
                }

                isInDoubleing = false;
                // The bet text is refreshed so it shows the current coin size and hand count.
                bet_Txt.text = textFile.GetText("Bet") + (coinSizes [payIndex] * handsCount).ToString ("F2");
                GameState.State = State.SettingPhaseButtons;

                idle = true;


                // An ad is only attempted once idle is set again, because ShowAd refuses during
                // play.
                if(AdController.AdReady == true){
                    ShowAd();
                }

                break;
            case State.WaitingForAction:
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Loads coin sizes from the server configuration, but only when usingCoinSizes is set. Values
    /// are parsed with the invariant culture, so "0.25" reads the same on any device locale.
    /// CoinDisplays is read by the same index, so both lists must be the same length and at most
    /// five long.
    /// </summary>
    public void SetCoinSizesToArray(Utility.SimpleJSON.JSONNode result)
    {
        if (usingCoinSizes)
        {
            Utility.SimpleJSON.JSONArray coinSizeArray = result["Configuration"]["CoinSizes"].AsArray;
            coinSizes = new float[coinSizeArray.Count];

            for (int i = 0; i < coinSizes.Length; i++)
            {
                coinSizes[i] = float.Parse(result["Configuration"]["CoinSizes"][i], System.Globalization.CultureInfo.InvariantCulture);
                coinDisplays[i] = result["Configuration"]["CoinDisplays"][i];
            }

            // Menu_Control gets the same size and label arrays and rebuilds its paytable from
            // them.
            mC.coinSizes = coinSizes;
            mC.coinDisplays = coinDisplays;
            mC.coinsNum_Txt.text = coinDisplays[0];

            mC.SetUpPaytable();

            coinsBtn_Txt.text = coinDisplays[0];
            bet_Txt.text = textFile.GetText("Bet") + (coinSizes[payIndex] * handsCount).ToString("F2");
        }
    }

    /// <summary>
    /// Picks the deck art and then redraws the visible cards for the current phase, so a deck
    /// change shows at once. With DeckInUse 0 a random deck is used. Range(1, level+2) gives 1 to
    /// level+1 because the top is exclusive, so level 2 picks from 1, 2 or 3. The loop repeats
    /// until the pick differs from the last deck.
    /// </summary>
    public void SetGameImages() {
        if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
            int prevHold = prevRandom;
            int deckNum = prevRandom;

            // From level 1 up there are at least two decks to choose from, so the redraw loop
            // always ends. Below level 1 deck 1 is fixed.
            if(PlayerPrefs.GetInt("PlayerLevel") >= 1){
                while (deckNum == prevHold) {
                    deckNum = UnityEngine.Random.Range (1, PlayerPrefs.GetInt("PlayerLevel") + 2);
                    PlayerPrefs.SetInt ("RandomDeckInUse", deckNum);
                }
            }else{
                PlayerPrefs.SetInt ("RandomDeckInUse", 1);
            }

            prevRandom = deckNum;
        }

        field.sprite = cSM.ReturnField ();
        view.sprite = cSM.ReturnView ();

        switch (phase) {
            case 0:
                for (int n = 0; n < 5; n++) {
                    cardArr [0,n] = RemoveCardElements (cardArr [0,n]);
                    cardArr [1,n] = RemoveCardElements (cardArr [1,n]);
                    cardArr [2,n] = RemoveCardElements (cardArr [2,n]);
                    cardArr [3,n] = RemoveCardElements (cardArr [3,n]);
                    cardArr [4,n] = RemoveCardElements (cardArr [4,n]);
                }
                break;
            // Phase 1 shows the first hand. The other hands show faces only in held slots, copied
            // from the first hand's suits and ranks.
            case 1:
                for (int i = 0; i < 5; i++) {
                    cardArr [0,i] = SetUpCard (cardArr [0,i], cardSuitHold [0,i], cardRankHold [0,i]);
                }

                for (int n = 1; n < handsCount; n++) {
                    for (int i = 0; i < 5; i++) {
                        Debug.Log ("holderCount = " + n);
                        Debug.Log ("cardCount = " + i);

                        if (cardsUpOrDown [n, i] == 0) {
                            cardArr [n, i] = RemoveCardElements (cardArr [n, i]);
                        } else {
                            cardArr [n, i] = SetUpCard (cardArr [n, i], cardSuitHold [0, i], cardRankHold [0, i]);
                        }
                    }
                }
                break;
            case 2:
                // While doubling, only the card to beat and the picked card show faces. Outside
                // doubling, every active hand shows its result.
                if (isInDoubleing == true) {
                    for (int i = 0; i < 5; i++) {
                        if (i == 0) {
                            dblCardArr [0] = SetUpCard (dblCardArr [0], cardSuitHold [0,0], cardRankHold [0,0]);
                        } else {
                            if (i == chosenDblCardInt) {
                                dblCardArr [chosenDblCardInt] = SetUpCard (dblCardArr [chosenDblCardInt], cardSuitHold [0, chosenDblCardInt], cardRankHold [0, chosenDblCardInt]);
                            } else {
                                dblCardArr [i] = RemoveCardElements (dblCardArr [i]);
                            }
                        }
                    }
                } else {
                    for (int n = 0; n < handsCount; n++) {
                        for (int i = 0; i < 5; i++) {
                            cardArr [n, i] = SetUpCard (cardArr [n, i], cardSuitHold [n, i], cardRankHold [n, i]);
                        }
                    }
                }
                break;
            case 3:
                for (int n = 0; n < 5; n++) {
                    cardArr [0,n] = RemoveCardElements (cardArr [0,n]);
                    cardArr [1,n] = RemoveCardElements (cardArr [1,n]);
                    cardArr [2,n] = RemoveCardElements (cardArr [2,n]);
                    cardArr [3,n] = RemoveCardElements (cardArr [3,n]);
                    cardArr [4,n] = RemoveCardElements (cardArr [4,n]);
                }
                break;
        }
    }

    /// <summary>
    /// Public entry point for fading the bonus view back out to the main table.
    /// </summary>
    public void SetFadeToMainFromBonus () {
        StartCoroutine (FadeToFromBonus (1));
    }

    /// <summary>
    /// Type 0 fades the bonus field and view in from 0 to 1 in steps of 0.025, which is 40 steps
    /// and at least 40 frames because each wait lasts at least one frame, and then turns on the
    /// lights. Type 1 turns the lights and win display off first and then fades out the same way.
    /// </summary>
    IEnumerator FadeToFromBonus(int type) {

        SM.PlaySound("Swoosh");

        float fadeIn = 0;

        switch (type) {
            case 0:

                while (fadeIn < 1) {
                    fadeIn += 0.025f;
                    bonusField.color = new Color(1, 1, 1, fadeIn);
                    bonusView.color = new Color(1, 1, 1, fadeIn);
                    yield return new WaitForSeconds (0.001f);
                }

                gameShowLightsHolder.SetActive(true);
                gameShowLightsHolder2.SetActive(true);

                break;
            case 1:

                gameShowLightsHolder.gameObject.SetActive(false);
                gameShowLightsHolder2.SetActive(false);

                winObj.SetActive(false);

                fadeIn = 1;

                while (fadeIn > 0) {
                    fadeIn -= 0.025f;
                    bonusField.color = new Color(1, 1, 1, fadeIn);
                    bonusView.color = new Color(1, 1, 1, fadeIn);
                    yield return new WaitForSeconds (0.001f);
                }

                break;
        }
    }

    /// <summary>
    /// Stops a running fade by name, which works because this coroutine is only started with its
    /// string name. The new fade starts from the overlay's current alpha, so an interrupted fade
    /// continues from where it was instead of jumping. The two arguments are packed into one object
    /// array because the string form of StartCoroutine passes a single value.
    /// </summary>
    public void StartAnimDetailsVisibleAndInvisible (int type) {
    
        StopCoroutine ("AnimDetailsVisibleAndInvisible");

        object[] obj = new object[] {type, fadeOverCards.color.a};

        StartCoroutine ("AnimDetailsVisibleAndInvisible", obj);
    }

    /// <summary>
    /// Type 0 fades the details box, text, overlay and fingerprint down in steps of 0.1 and then
    /// snaps them to 0, which corrects any small overshoot below zero. Type 1 fades them up to 0.6
    /// and then snaps the box and text to full opacity, leaving the overlay and fingerprint at 0.6.
    /// </summary>
    public IEnumerator AnimDetailsVisibleAndInvisible(object[] obj) {
        int type = (int)obj[0];
        float fadeTotal = (float)obj[1];

        Image detailsBoxField = detailsHolder.transform.Find("WinBackdrop").GetComponent<Image>();
        Text detailsField = detailsHolder.transform.Find("Details_Txt").GetComponent<Text>();

        switch (type) {
            case 0:
                
                while (fadeTotal > 0) {
                    fadeTotal -= 0.1f;
                    detailsBoxField.color = new Color(1, 1, 1, fadeTotal);
                    detailsField.color = new Color(1, 1, 1, fadeTotal);
                    fadeOverCards.color = new Color(0, 0, 0, fadeTotal);
                    fingerPrint.color = new Color(1, 1, 1, fadeTotal);
                    yield return new WaitForSeconds (0.001f);
                }

                detailsBoxField.color = new Color(1, 1, 1, 0);
                detailsField.color = new Color(1, 1, 1, 0);
                fadeOverCards.color = new Color(0, 0, 0, 0);
                fingerPrint.color = new Color(1, 1, 1, 0);

                break;
            case 1:

                while (fadeTotal < 0.6f) {
                    fadeTotal += 0.1f;
                    detailsBoxField.color = new Color(1, 1, 1, fadeTotal);
                    detailsField.color = new Color(1, 1, 1, fadeTotal);
                    fadeOverCards.color = new Color(0, 0, 0, fadeTotal);
                    fingerPrint.color = new Color(1, 1, 1, fadeTotal);
                    yield return new WaitForSeconds (0.001f);
                }

                detailsBoxField.color = new Color(1, 1, 1, 1);
                detailsField.color = new Color(1, 1, 1, 1);
                fadeOverCards.color = new Color(0, 0, 0, 0.6f);
                fingerPrint.color = new Color(1, 1, 1, 0.6f);

                break;
        }
    }

    /// <summary>
    /// Type 0 darkens the overlay to 0.6, then the fingerprint, then slides in the details panel.
    /// When the panel animation ends it sets SettingPhaseButtons, which is what moves the round on
    /// after ShowWin. Type 1 hides the panel and fades both layers from 0.8 in 32 steps of 0.025
    /// before switching the overlay off.
    /// </summary>
    private IEnumerator AnimDetailsMenu (int type) {
        float fadeTotal = 0;

        switch (type) {
            case 0:
                fadeOverCards.gameObject.SetActive (true);

                while (fadeTotal < 0.6f) {
                    fadeTotal += 0.1f;                   
                    fadeOverCards.color = new Color(0, 0, 0, fadeTotal);
                    yield return new WaitForSeconds (0.001f);
                }

                fadeTotal = 0;
                while (fadeTotal < 0.6f) {
                    fadeTotal += 0.1f;                    
                    fingerPrint.color = new Color(1, 1, 1, fadeTotal);
                    yield return new WaitForSeconds (0.001f);
                }

                SM.PlaySound("Swoosh");
                detailsHolder.gameObject.SetActive (true);
                detailsHolder.Play ("DetailsIn");
                yield return new WaitForSeconds (detailsHolder["DetailsIn"].length);

                GameState.State = State.SettingPhaseButtons;

                break;
            case 1:
                fadeTotal = 0.8f;
                detailsHolder.gameObject.SetActive (false);

                while (fadeTotal > 0) {
                    fadeTotal -= 0.025f;                    
                    fadeOverCards.color = new Color(0, 0, 0, fadeTotal);
                    fingerPrint.color = new Color(1, 1, 1, fadeTotal);
                    yield return new WaitForSeconds (0.001f);
                }

                fadeOverCards.gameObject.SetActive (false);
                break;
        }
    }

    /// <summary>
    /// Reads its argument the other way round: "False" shows the shine and "True" hides it. Any
    /// other string changes nothing.
    /// </summary>
    private void WinShine(string onOff) {
        if (onOff == "False") {
            winShine.gameObject.SetActive (true);
        } else if (onOff == "True") {
            winShine.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Type 0 bounces the deal button and any other value bounces the draw button. ResetGame stops
    /// both and restores their scale.
    /// </summary>
    public void StartSpecialBtnBounce(int type) {
        if (type == 0) {
            firstPhaseBtns.transform.Find ("Deal_Btn").GetComponent<Animation> ().Play ("SpecialBtnBounce");
        } else {
            secondPhaseBtns.transform.Find ("Draw_Btn").GetComponent<Animation> ().Play ("SpecialBtnBounce");
        }
    }

    /// <summary>
    /// Sets the first max badges on or off. max must be at most 5, the size of newTrophShow.
    /// </summary>
    public void SetNewTrophIndi(bool onOff, int max) {
        for (int i = 0; i < max; i++) {
            if (onOff == false) {
                newTrophShow [i].SetActive (false);
            } else {
                newTrophShow [i].SetActive (true);
            }
        }
    }

    /// <summary>
    /// An argument of 1 turns the tutorial on by storing Tuts 0, and any other value turns it off
    /// by storing Tuts 1. The stored value is reversed because the rest of the class shows the
    /// guide when Tuts is 0.
    /// </summary>
    public void SetTuts(int tutSet) {
        if (tutSet == 1) {
            tutBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            tutBtn.transform.Find("QuestionMark").GetComponent<Image>().color = new Color(1, 1, 1, 0.75f);
            explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutIn");
            PlayerPrefs.SetInt ("Tuts", 0);
        } else {
            tutBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            tutBtn.transform.Find("QuestionMark").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutOut");
            PlayerPrefs.SetInt ("Tuts", 1);
        }
    }

    /// <summary>
    /// Called with the balance once login succeeds. It hides the splash login parts and marks play
    /// as started. If less than five seconds have passed since StartLogin, it waits the rest,
    /// rounded to whole seconds: starting at 10 and arriving at 12.3 gives a wait of 2.7, which
    /// rounds to 3 seconds.
    /// </summary>
    public IEnumerator StartGame(float balance) {

        credits = balance;

        credits_Txt.text = textFile.GetText("Credits") + credits.ToString("F2");
        loginStatus_Txt.transform.parent.gameObject.SetActive(false);
        loadingSym1.gameObject.SetActive(false);

        isInPlay = true;

        float waitSeconds = 0;

        if (Time.time < timeCheck + 5.0f) {
            waitSeconds = (timeCheck + 5.0f) - Time.time;
            yield return new WaitForSeconds(Mathf.RoundToInt(waitSeconds));
        }

        StartCoroutine (FS.FadeInAndOutScript (false, 0));
    }

    #endregion

    #region Card and Game Functions

    /// <summary>
    /// When not collecting, it offers to collect or double totWin, for example "COLLECT 2.50 Or
    /// DOUBLE for 5.00?", or shows a loss line when nothing was won. When collecting, it shows the
    /// collected amount on both the main and the doubling details text.
    /// </summary>
    public void SetWinAndDoubleTxt (bool isCollecting) {
        details_Txt.gameObject.SetActive (true);

        if (isCollecting == false) {
            if (totWin > 0) {
                details_Txt.text = textFile.GetText("COLLECT") + totWin.ToString ("F2") + textFile.GetText("Or DOUBLE for") + (totWin * 2).ToString ("F2") + "?";
            } else {
                details_Txt.text = textFile.GetText("Better luck next time!");
            }
        } else {
            details_Txt.text = textFile.GetText("ISCOLLECT") + totWin.ToString ("F2");
            dblDetails_Txt.text = textFile.GetText("ISCOLLECT") + totWin.ToString ("F2");
        }
    }

    /// <summary>
    /// Restores the interface for the current phase. Phases 0 and 1 show their button bar again. In
    /// phase 2 the pending doubling request is sent again: a fresh double deal if isDoubleing is 1,
    /// otherwise the stored card choice. In phase 3 the collect request is sent again.
    /// </summary>
    public void ResetUpButtons(){
        tutBtn.gameObject.SetActive (true);

        switch (phase) {
            case 0:
                if (PlayerPrefs.GetInt ("Tuts") == 0) {
                    explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutIn");
                }

                firstPhaseBtns.SetActive (true);
                break;
            case 1:
                if (PlayerPrefs.GetInt ("Tuts") == 0) {
                    explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutIn");
                }

                secondPhaseBtns.SetActive (true);
                break;
            case 2:
                if (isDoubleing == 1) {
                    SI.DoubleAction ();
                } else {
                    SelectDoubleCard (chosenDblCardInt);
                }
                break;
            case 3:
                SI.CollectAction ();
                break;
        }
    }

    /// <summary>
    /// Sets all 25 main cards back to zero rotation, undoing any angle left by a flip animation.
    /// </summary>
    public void ResetCardRotation(){
        for (int i = 0; i < 5; i++) {
            cardArr[0,i].transform.localEulerAngles = new Vector3(0, 0, 0);
            cardArr[1,i].transform.localEulerAngles = new Vector3(0, 0, 0);
            cardArr[2,i].transform.localEulerAngles = new Vector3(0, 0, 0);
            cardArr[3,i].transform.localEulerAngles = new Vector3(0, 0, 0);
            cardArr[4,i].transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Chooses the help panel for the phase: phase 0 shows the betting explanation and phase 1 the
    /// holding one. Other phases only show the help button. The guide character animates in only
    /// while the tutorial is on.
    /// </summary>
    private void SetCardExplainPos(){
        tutBtn.gameObject.SetActive (true);

        if (phase == 0) {
            explain_Txt.transform.parent.transform.Find ("Explain_TxtBonus").gameObject.SetActive(false);
            explain_Txt.gameObject.SetActive (true);
            explain_Txt.transform.parent.transform.Find ("Phase1Hold").gameObject.SetActive(true);
            explain_Txt.transform.parent.transform.Find ("Phase2Hold").gameObject.SetActive(false);
        } else if (phase == 1) {
            explain_Txt.transform.parent.transform.Find ("Phase1Hold").gameObject.SetActive(false);
            explain_Txt.transform.parent.transform.Find ("Phase2Hold").gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt ("Tuts") == 0) {
            explain_Txt.transform.parent.transform.parent.GetComponent<Animation>().Play("CharTutIn");
        }
    }

    /// <summary>
    /// Records the picked card, which is expected to be 1 to 4. isDoubleing 2 makes StoreResponse
    /// send the reply to ShowDouble. The card is marked with a translucent red cover before the
    /// choice goes to the server.
    /// </summary>
    public void SelectDoubleCard(int cardInt){
        isDoubleing = 2;
        chosenDblCardInt = cardInt;
        dblCardArr [cardInt].transform.Find ("Cover").gameObject.SetActive (true);
        dblCardArr [cardInt].transform.Find ("Cover").GetComponent<Image> ().color = new Color32 (225, 0, 0, 75);

        SI.DoubleSelectAction (cardInt);
    }

    /// <summary>
    /// Entry point for every server reply. It stores the arrays as given, works out the win and
    /// then starts the next step from phase and isDoubleing. winAmm must have at least handLength
    /// entries. For example, in phase 1 with 3 hands and winAmm {2, 0, 1}, win is 3. In phase 0
    /// only hand 0 is counted.
    /// </summary>
    public void StoreResponse(float balance, float[] winAmm, int[,] cardSuit, int[,] cardRank, int[,] winCards, int[] payIndexArr, bool canDbl){
        cardSuitHold = cardSuit;
        cardRankHold = cardRank;
        winCardsHold = winCards;
        payIndexHold = payIndexArr;

        canDouble = canDbl;

        int handLength = handsCount;

        if (phase == 0) {
            handLength = 1;
        }

        newCreditsStored = balance;

        win = 0;

        // Doubling replies carry a single result, so only index 0 is read and stored.
        if (isDoubleing == 0) {

            for (int i = 0; i < handLength; i++) {
                win = win + winAmm [i];
                winHeld [i] = winAmm [i];
            }
        } else {
            win = winAmm [0];
            winHeld [0] = winAmm [0];
        }

        totWin = win;

        if (phase == 0) {
            // Counts the displayed credits down by the bet. The animation then ends on the balance
            // from the server.
            StartCoroutine (MinusOrAddToCredits (false, credits - (coinSizes [payIndex] * handsCount)));
            GameState.State = State.Dealing;
        } else if (phase == 1) {
            GameState.State = State.Drawing;
        } else if (phase == 2) {
            if (isDoubleing == 1) {
                GameState.State = State.ShowDoubleCardToBeat;
            } else if (isDoubleing == 2) {
                GameState.State = State.ShowDouble;
            }
        } else if (phase == 3) {
            Debug.Log (holdTotWin);
            Debug.Log (holdTotWin / coinSizes [0]);

            // Counts credits up by the collected amount and adds prize-bar coins measured in
            // smallest coin sizes. Convert.ToInt32 rounds to the nearest whole number, so 1.5
            // divided by 0.1 gives 15 coins.
            if (holdTotWin > 0) {
                StartCoroutine (MinusOrAddToCredits (true, credits + holdTotWin));
                StartCoroutine (prizeBar.AddCoins (Convert.ToInt32 (holdTotWin / coinSizes[0])));
            } else {
                GameState.State = State.ResetGame;
            }
        }
    }

    /// <summary>
    /// Adds to the running counter that SetUpDouble and ResetGame set back to 0.
    /// </summary>
    void AddWin(int addToWin) {
        winCountUp += addToWin;
    }

    /// <summary>
    /// Moves the display by whole units, about one per frame, until it passes the target, and then
    /// snaps credits to newCreditsStored. For example, going from 10 down to 8.5 shows 9 and then
    /// 8, which stops the loop, and the display then ends on the server balance. newCreditsStored
    /// is read when the loop ends, so a reply that arrives during the count decides the final
    /// value.
    /// </summary>
    private IEnumerator MinusOrAddToCredits(bool addOrMinus, float addMinusTo){

            if (!addOrMinus) {
                while (credits > addMinusTo) {
                    yield return new WaitForSeconds (0.001f);

                    credits -= 1;
                    credits_Txt.text = textFile.GetText("Credits") + credits.ToString ("F2");
                }
            } else {
                while (credits < addMinusTo) {
                    yield return new WaitForSeconds (0.001f);

                    credits += 1;
                    credits_Txt.text = textFile.GetText("Credits") + credits.ToString ("F2");
                }
            }

            credits = newCreditsStored;
            credits_Txt.text = textFile.GetText("Credits") + credits.ToString ("F2");
    }

    /// <summary>
    /// Maps a pay index to a label: -1 gives the localized no-win text and 0 to 8 give fixed hand
    /// names from jacks or better up to royal flush. Any other index gives an empty string, which
    /// ShowWin treats as no trophy.
    /// </summary>
    private string ReturnPayName(int payIndex){
        string winPayName = "";

        switch (payIndex) {
            case -1:
            winPayName = textFile.GetText("NO WIN");
                break;
            case 0:
            winPayName = "JACKS OR BETTER";
                break;
            case 1:
                winPayName = "2 PAIR";
                break;
            case 2:
                winPayName = "3 OF A KIND";
                break;
            case 3:
                winPayName = "STRAIGHT";
                break;
            case 4:
                winPayName = "FLUSH";
                break;
            case 5:
                winPayName = "FULLHOUSE";
                break;
            case 6:
                winPayName = "4 OF A KIND";
                break;
            case 7:
                winPayName = "STRAIGHT FLUSH";
                break;
            case 8:
                winPayName = "ROYAL FLUSH";
                break;
        }

        return winPayName;
    }

    //Update Coins
    public void UpdateCoins(){
        // Only changes while betting. coinCount and payIndex go up together and wrap from 5 and 4
        // back to 1 and 0, so coinSizes and coinDisplays need at least five entries.
        if (phase == 0) {
            if (coinCount < 5) {
                coinCount++;
                payIndex++;
            } else {
                payIndex = 0;
                coinCount = 1;
            }

            coinsBtn_Txt.text = coinDisplays [payIndex];
            bet_Txt.text = textFile.GetText("Bet") + (coinSizes [payIndex] * handsCount).ToString ("F2");
        }
    }
    //Update Hands
    public void UpdateHands(){
        // Only changes while betting. handsCount cycles 1 to 5, every row from handsCount up is
        // hidden and row handsCount-1 is shown. Lower rows stay visible from earlier steps, and
        // the wrap to 1 hides rows 1 to 4. The rows are then spread vertically around the centre.
        if (phase == 0) {
            if (handsCount < 5) {
                handsCount++;
            } else {
                handsCount = 1;
            }

            handsBtn_Txt.text = handsCount.ToString ();
            bet_Txt.text = textFile.GetText("Bet") + (coinSizes [payIndex] * handsCount).ToString ("F2");

            for (int i = handsCount; i < 5; i++) {
                cardSetHold [i].gameObject.SetActive (false);
            }

            if (handsCount > 1) {
                for (int i = 0; i < 5; i++) {
                    cardSetHold [handsCount - 1].gameObject.SetActive (true);
                }
            }

            // The offsets put the rows about 107 to 110 units apart and centred. For example, 3
            // hands sit at -107, 0 and 107.
            switch (handsCount) {
            case 1:
                cardSetHold [0].localPosition = new Vector2 (0, 0);
                break;
            case 2:
                cardSetHold [0].localPosition = new Vector2 (0, -55);
                cardSetHold [1].localPosition = new Vector2 (0, 55);
                break;
            case 3:
                cardSetHold [0].localPosition = new Vector2 (0, -107);
                cardSetHold [1].localPosition = new Vector2 (0, 0);
                cardSetHold [2].localPosition = new Vector2 (0, 107);
                break;
            case 4:
                cardSetHold [0].localPosition = new Vector2 (0, -165);
                cardSetHold [1].localPosition = new Vector2 (0, -55);
                cardSetHold [2].localPosition = new Vector2 (0, 55);
                cardSetHold [3].localPosition = new Vector2 (0, 165);
                break;
            case 5:
                cardSetHold [0].localPosition = new Vector2 (0, -214);
                cardSetHold [1].localPosition = new Vector2 (0, -107);
                cardSetHold [2].localPosition = new Vector2 (0, 0);
                cardSetHold [3].localPosition = new Vector2 (0, 107);
                cardSetHold [4].localPosition = new Vector2 (0, 214);
                break;
            }
        }
    }

    //Hold Cards
    public IEnumerator HoldCards(int cardNum){

        if (cardsHeld [cardNum] != 1) {
            cardArr [0, cardNum].transform.Find ("Cover").gameObject.SetActive (true);
            cardArr [0, cardNum].transform.Find ("Cover").GetComponent<Image> ().color = new Color32 (225, 0, 0, 75);

            cardsHeld [cardNum] = 1;
        } else {
            cardArr [0, cardNum].transform.Find ("Cover").gameObject.SetActive (false);

            cardsHeld [cardNum] = 0;
        }

        for (int i = 0; i < 5; i++) {
            if (cardsHeld [i] == 1) {
                if (cardsUpOrDown[0,i] != 1) {
                    cardsUpOrDown [0, i] = 1;
                }
            } else {
                if (cardsUpOrDown[0,i] != 0) {
                    cardsUpOrDown [0, i] = 0;
                }
            }
        }

        // Only slots whose state actually changes are flipped, so cards already in the right state
        // do not animate again.
        for (int i = 1; i < handsCount; i++) {
            for (int n = 0; n < 5; n++) {
                if (cardsHeld [n] == 1) {
                    if (cardsUpOrDown [i, n] == 0) {
                        cardsUpOrDown [i, n] = 1;

                        SM.PlaySound("CardFlip");
                        cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Side");
                        yield return new WaitForSeconds (cardArr[i,n].GetComponent<Animation>()["FlipCard_Side"].length);

                        cardArr [i, n] = SetUpCard (cardArr [i,n], cardSuitHold [0,n], cardRankHold [0,n]);
                        yield return new WaitForSeconds(0.01f);

                        cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Up");
                    }
                } else {
                    if (cardsUpOrDown [i, n] != 0) {
                        cardsUpOrDown [i, n] = 0;

                        SM.PlaySound("CardFlip");
                        cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Side");
                        yield return new WaitForSeconds (cardArr[i,n].GetComponent<Animation>()["FlipCard_Side"].length);

                        cardArr [i, n] = RemoveCardElements (cardArr [i,n]);
                        yield return new WaitForSeconds(0.01f);

                        cardArr[i,n].GetComponent<Animation>().Play("FlipCard_Up");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws a card face on the given card object and returns it. Ranks below 11 show the plain
    /// suit layout, and 11 or higher show the second suit layout plus character art. It only turns
    /// elements on, so a card that was showing another face should be cleared with
    /// RemoveCardElements first.
    /// </summary>
    private GameObject SetUpCard(GameObject card, int suit, int rank){

        card.GetComponent<Image> ().sprite = cSM.ReturnCardUp ();

        card.transform.Find ("CardLetter").gameObject.SetActive(true);
        card.transform.Find ("CardLetter").GetComponent<Text>().text = cSM.CardLetter (rank);
        card.transform.Find ("Suit1").GetComponent<Image> ().sprite = cSM.CardSuit (suit);
        card.transform.Find ("Suit2").GetComponent<Image> ().sprite = cSM.CardSuit (suit);

        if (rank < 11) {
            card.transform.Find ("Suit1").gameObject.SetActive(true);
        } else {
            card.transform.Find ("Suit2").gameObject.SetActive(true);
            card.transform.Find ("Char").gameObject.SetActive(true);
            card.transform.Find ("Char").GetComponent<Image> ().sprite = cSM.CardChar (rank);
        }

        return card;
    }

    /// <summary>
    /// Shows the deck's card back and hides every face element. It returns the same object, so
    /// callers can assign the result back into their array.
    /// </summary>
    private GameObject RemoveCardElements(GameObject card){

        card.GetComponent<Image> ().sprite = cSM.ReturnCardBack ();

        card.transform.Find ("CardLetter").gameObject.SetActive(false);
        card.transform.Find ("Suit1").gameObject.SetActive(false);
        card.transform.Find ("Suit2").gameObject.SetActive(false);
        card.transform.Find ("Char").gameObject.SetActive(false);

        return card;
    }

    #endregion
}
