using System.Collections;
using System.Collections.Generic;
using Animation;
using Component;
using Controller;
using Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Utility;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using System;

namespace Controller
{
    public class GameController : MonoBehaviour
    {
        public GameState GameState { get; set; }
        public double betTotal = 2000;

        public Transform adController;

        public CasinoGameEngine CE;

        public GameObject insuranceIndi;

        public SoundController soundCont;

        public AudioSource music;

        public GameObject tutorial;

        public GameObject settings;

        public GameObject ProgressDebug;

        private bool idle = true;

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

        public void Update()
        {
            // QUIT APPLICATION
            // Checks to see if the escape/back button has been pressed
            // If escape has been pressed this will quit the application

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ParameterScript.Quit();
            }
        }
        #region Properties

        // PLAYER CONTROLLER SCRIPT

        private int _playerhand = 1;
        public static PlayerController sPlayerController;
        public PlayerController PlayerController;

       
        // DEALER CONTROLLER SCRIPT
        public DealerController DealerController;

        // GAME RESULT TEXT OBJECT STUFF
        public GameObject GameResultText;

        // ERROR PREFAB
        public GameObject ErrorPrefab;
        #endregion

        #region Buttons
        // OBJECT BUTTONS
        public GameObject DealButton;
        public GameObject HitButton;
        public GameObject StandButton;
        public GameObject ClearButton;
        public GameObject ReBetButton;
        public GameObject InsuranceButton;
        public GameObject SplitButton;
        public GameObject DoubleButton;

        public GameObject Chips;
        public GameObject WinChips;
        public GameObject BetChips;

        public GameObject BetChipPrefab;

        public GameObject Loader;

       
        #endregion

        #region Private Objects
        private bool cardsSetup =false;
        private GameObject error;
        private GameAction _gameAction;
        #endregion

        private double betAmm;
        public GameAction GameAction
        {
            get { return _gameAction;
            } 
            set
            {
                _gameAction = value;
                PlayerController.UpdateHands(_gameAction.PlayerHands);
                DealerController.UpdateHand(_gameAction.DealerHand);
            }   
        }

         private int countTimes = 0;

        private int handsComplete =0;
        private int cardsComplete =0;
        private int dealerCardsComplete = 0;

       
         public BetLimitIndi betLimitIndi;

         public GameObject loadingSym;


        public PlayerController playerCont;

         public string functionCalled;

        public bool setHoldPrevBet;

        private bool hasBet = false;

        private bool fromStartup = false;

        private int huaweiRetryCount = 0;

        private string playerToken;

        private AndroidJavaObject _hwExtension;

        // Shows the error dialog when an error has occured
        private void SetupError(string title, string description, string buttonText, ErrorAction action)
        {
            if (PlayerPrefs.GetInt("Vibrate") == 0)
            {
                Handheld.Vibrate();
            }
            loadingSym.SetActive(false);
            soundCont.PlaySound_1("Loose");
            error = Instantiate(ErrorPrefab);
            error.SetActive(true);
            error.transform.SetParent(GameObject.Find("Error").transform);
            error.transform.localPosition = new Vector3(0f, 0f, 0f);
            error.transform.localScale = new Vector3(1f, 1f, 1f);

            Text[] texts = error.GetComponentsInChildren<Text>(true);
            Button[] buttons = error.GetComponentsInChildren<Button>();
            for (int i = 0; i < texts.Length; i++)
            {
                if (texts[i].text == "[ERROR_TITLE]")
                {
                    texts[i].text = title;
                }
                if (texts[i].text == "[ERROR_DESCRIPTION]")
                {
                    texts[i].text = description;
                }
                if (texts[i].text == "[ERROR_BUTTON_TEXT]")
                {
                    texts[i].text = buttonText;
                    var buttonO = texts[i].gameObject.transform.parent.GetComponent<Button>();
                    switch (action)
                    {
                        case ErrorAction.Restart:
                            buttonO.onClick.AddListener(Restart);
                            break;
                        case ErrorAction.InsufficientBalance:
                            buttonO.onClick.AddListener(OnClickInsuficientBalance);
                            break;
                        case ErrorAction.UpdateSession:
                            buttonO.onClick.AddListener(UpdateSession);
                            break;
                        case ErrorAction.Quit:
                            buttonO.onClick.AddListener(Quit);
                            break;
                    }

                }
            }
        }

        public void SetUpNewError(string errorMessage)
        {
            Debug.Log(errorMessage);
            string[] errorMessageArray = errorMessage.Split('|');
            if (!CasinoGameEngine.isInSplash && errorMessageArray.Length >= 3)
            {
                SetupError(errorMessageArray[0], errorMessageArray[1] + "\n" + errorMessageArray[2], "Retry",
                    ErrorAction.Quit);
            }
            else
            {
                if (errorMessageArray.Length == 3)
                {
                    if (errorMessageArray[2] == "Error #1000")
                    {
                        SetupError(errorMessageArray[0], errorMessageArray[1] + "\n" + errorMessageArray[2], "Retry",
                            ErrorAction.Quit);
                    }
                    else
                    {
                        SetupError(errorMessageArray[0], errorMessageArray[1] + "\n" + errorMessageArray[2], "Retry",
                            ErrorAction.Restart);
                    }
                }
                else
                {
                    SetupError("Connection Error",
                        "A server error occured. \nCheck Your internet connection and retry.",
                        "Retry",  ErrorAction.Restart);
                }
            }
        }
        private void ShowLoginError()
        {
            SetupError("Login Error", "A login error occured. \nPlease retry later.", "Retry", ErrorAction.Restart);
        }

        private void ShowConnectionError()
        {
            SetupError("Connection Error", "A server error occured. \nCheck Your internet connection and retry.", "Retry", ErrorAction.Restart);
        }

        private void ShowInsufficientBalanceError()
        {
            SetupError("Insufficient Balance", "You do not have enough credits to place this bet.", "OK", ErrorAction.InsufficientBalance);
        }

        private void ShowSessionError()
        {
            SetupError("Session Expired", "Your game session has expired", "Restart", ErrorAction.Restart);
        }

        private void ShowDuplicateSession()
        {
            SetupError("Duplicate Session", "You have another game session open. If you continue that session will be closed.", "Update Session", ErrorAction.UpdateSession);
        }

        private void ShowLoginNotSuccessfull()
        {
            SetupError("Login Error", "Login not successfull. Please login to WOW client and try again..", "Retry", ErrorAction.Restart);
        }


        void OnApplicationQuit()
        {
            StatTracker.instance.AddIntStat("cb_playtime", Convert.ToInt32(Time.time));
            StatTracker.instance.OverrideUpload();
        }

        private static string _appKey = "YOUR_APP_KEY";

        private static int _appId = 0;
        /// <summary>
        /// /////////////////////////////////////////////////////////////Awake
        /// </summary>


        private void Awake()
        {
            #region Setup Buttons In Awake
            // BUTTONS

            // Sets the game buttons to unactive at the start of the game
            // This is to aid with changes in settings later on in the game

            DealButton.SetActive(false);
            HitButton.SetActive(false);
            StandButton.SetActive(false);
            ClearButton.SetActive(false);
            ReBetButton.SetActive(false);
            InsuranceButton.SetActive(false);
            Chips.SetActive(false);
            SplitButton.SetActive(false);
            DoubleButton.SetActive(false);
            #endregion

            // DEALER PROPERTIES
            DealerController.Dealer = new Dealer();

            #region Setup Player Properties In Awake
            // PLAYER PROPERTIES

            // Sets the static player controller to the actual player controller
            // This is so that other script can access the data held in this script

            sPlayerController = PlayerController;
            #endregion

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                music.mute = true;
            }

        }
        private void Start()
        {
            GameState = new GameState(State.Init);
            StartCoroutine(gameProcess());
        }
        // The main work flow for the game

        IEnumerator gameProcess()
        {
            while (true)
            {
                Debug.Log("State:" + Enum.GetName(typeof(State), GameState.State));
                switch (GameState.State)
                {

                    case State.Init:
                        countTimes = 0;
                        ProgressDebug.GetComponent<Text>().text = "Logging in...";
                        GameState.State = State.CheckGameState;
                        break;

                    case State.Login:
                        LoginState();
                        break;

                    case State.Betting:
                        break;

                    case State.Deal:
                        DealState();
                        break;

                    case State.OfferInsurance:
                        break;

                    case State.WaitForPlayerToAct:
                        break;

                    case State.WaitForDealerToAct:
                        for (int dealerCard = 1; dealerCard < GameAction.DealerHand.Cards.Count; dealerCard++)
                        {
                            yield return StartCoroutine(DealerController.AddCard(GameAction.DealerHand.Cards[dealerCard]));
                        }

                        GameState.State = State.ProcessResult;

                        break;

                    case State.Rebet:
                        break;

                    case State.ProcessResult:

                        yield return StartCoroutine(PlayerController.ShowGameResult(GameAction.Win,GameAction.Balance));

                        var allMovingChipsToDestroy = new List<GameObject>();
                        var allMovingChipsToDealer = new List<GameObject>();
                        var chipsLost = new List<GameObject>();

                        if (GameAction.Win > PlayerController.TotalBet) // Double Down
                        {
                            int count = BetChips.transform.childCount;

                            for (int i = 0; i < count; i++)
                            {
                                GameObject winChip;
                                Vector3 position;
                                ProcessResultChipState(allMovingChipsToDestroy, i, out winChip, out position);

                                yield return StartCoroutine(winChip.GetComponent<Lerp>().StartLerping(position));
                            }
                        }
                        else if (GameAction.Win > GameAction.Bet) //win
                        {
                            ProcessResultWinChipState(allMovingChipsToDestroy);
                        }
                        else if (GameAction.Win == GameAction.Bet) //push
                        {
                            ProcessResultPushChipState(allMovingChipsToDestroy, chipsLost);
                        }
                        else if (GameAction.Win == 0) //lose
                        {
                            ProcessResultLoseChipState(chipsLost);
                        }
                        else //modified win (surrender)
                        {
                            ProcessResultAlternateChipState(allMovingChipsToDestroy, chipsLost);
                        }
                        foreach (GameObject chip in allMovingChipsToDestroy)
                        {
                            StartCoroutine(removeChip(chip));
                        }

                        foreach (GameObject chip in chipsLost)
                        {
                            yield return StartCoroutine(removeChipToDealer(chip));
                        }

                        Cleanup();
                        break;

                    case State.WaitForRestart:
                        break;

                    case State.Error:
                        break;

                    case State.DuplicateSession:
                        break;

                    case State.SessionExpired:
                        break;

                    case State.CheckGameState:
                        CheckGameStateMethod();
                        break;

                    case State.WaitingForDialog:
                        break;

                    case State.SetGameState:
                        SetGameStateMethod();
                        break;
                }

                yield return null;
            }
        }

        private void Cleanup()
        {
            _playerhand = 1;
            PlayerController.ClearBet();
            Chips.SetActive(true);
            ReBetButton.SetActive(true);

            GameState.State = State.WaitForRestart;

            idle = true;

            StartCoroutine(WaitAndShowAd());
        }

        private IEnumerator WaitAndShowAd()
        {
            yield return new WaitForSeconds(.5f);
            if (AdController.AdReady)
            {
                ShowAd();
            }
        }


        private void CheckGameStateMethod()
        {
            ProgressDebug.GetComponent<Text>().text = "Logging in...";
            string loginStatus = "logincomplete";
                
#if UNITY_ANDROID && HUAWEILOGIN
                loginStatus = _hwExtension.Call<string>("loginToHuwawei");
                Debug.Log("loginStatus: "+loginStatus);
#endif
            if (loginStatus == "logincomplete")
            {
                ProgressDebug.GetComponent<Text>().text = "Registering...";
                loadingSym.SetActive(true);
                functionCalled = "Register";
                PlayerController.Login(SystemInfo.deviceUniqueIdentifier);
                GameState.State = State.WaitingForDialog;
            }
            else if (loginStatus == "error")
            {
                if (huaweiRetryCount < 3)
                {
                    huaweiRetryCount++;
                    countTimes = 0;
                    GameState.State = State.Init;
                }
                else
                {
                    SetUpNewError("Connection Error|Please ensure that you are connected to the internet.|Error #0004");
                    GameState.State = State.WaitingForDialog;    
                }
                
            }

            countTimes++;
        }

        private void SetGameStateMethod()
        {
           
            if (!cardsSetup)
            {
                
                if (GameAction.PlayerHands.Count > 2)
                {
                    sPlayerController.ReconstructSplit();
                }
                StartCoroutine(AddCards());
                
            }
            else
            {
                for (int i = 0; i < GameAction.PlayerHands.Count;i++)
                {
                    if (!GameAction.PlayerHands[i].IsHandComplete)
                    {
                        _playerhand = i + 1;
                        break;
                    }
                }

                PlayerController.Player.Bet = GameAction.Bet;
                OnClickRebetButton(); // Startup with the last bet already set.
                AddChipsForBetAmount();

                GameState.CanDouble = GameAction.CanDouble;
                GameState.CanInsure = GameAction.CanInsure;
                GameState.CanSplit = GameAction.CanSplit;
                PlayerController.UpdatePlayerBalance(GameAction.Balance);
                Chips.SetActive(false);

                setupHand();
                HideSplash();
                GameState.State = State.WaitForPlayerToAct;
            }
        }
        private void ProcessResultAlternateChipState(List<GameObject> winChips, List<GameObject> looseChips) // used
        {
            int count = BetChips.transform.childCount;

            for (int i = 0; i < count; i++)
            {
                GameObject chip = BetChips.transform.GetChild(i).gameObject;
                if (chip.GetComponent<ChipProperties>().InHandBet)
                {
                    looseChips.Add(chip);
                }
                else
                {
                    GameObject winChip =
                        (GameObject)
                        Instantiate(BetChipPrefab,
                            chip.transform.GetComponent<RectTransform>().anchoredPosition3D,
                            Quaternion.identity);
                    winChip.transform.SetParent(chip.transform.parent, false);
                    winChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
                    winChip.GetComponent<Image>().overrideSprite = chip.GetComponent<Image>().overrideSprite;
                    winChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);
                    winChips.Add(winChip);

                    chip.SetActive(false);
                }

            }
        }
        private void ProcessResultLoseChipState(List<GameObject> looseChips)
        {
            int count = BetChips.transform.childCount;

            for (int i = 0; i < count; i++)
            {
                GameObject chip = BetChips.transform.GetChild(i).gameObject;
                if (chip.GetComponent<ChipProperties>().InHandBet)
                {
                    looseChips.Add(chip);
                }
                else
                {
                    GameObject looseChip =
                        (GameObject)
                        Instantiate(BetChipPrefab,
                            chip.transform.GetComponent<RectTransform>().anchoredPosition3D,
                            Quaternion.identity);
                    looseChip.transform.SetParent(chip.transform.parent, false);
                    looseChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
                    looseChip.GetComponent<Image>().overrideSprite = chip.GetComponent<Image>().overrideSprite;
                    looseChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);


                    looseChips.Add(looseChip);
                    chip.SetActive(false);
                }

            }
        }


        private void ProcessResultPushChipState(List<GameObject> winChips, List<GameObject> looseChips)
        {
            int count = BetChips.transform.childCount;

            for (int i = 0; i < count; i++)
            {
                GameObject chip = BetChips.transform.GetChild(i).gameObject;
                if (chip.GetComponent<ChipProperties>().InHandBet)
                {
                    looseChips.Add(chip);
                }
                else
                {
                    GameObject winChip =
                        (GameObject)
                        Instantiate(BetChipPrefab,
                            chip.transform.GetComponent<RectTransform>().anchoredPosition3D,
                            Quaternion.identity);
                    winChip.transform.SetParent(chip.transform.parent, false);
                    winChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
                    winChip.GetComponent<Image>().overrideSprite = chip.GetComponent<Image>().overrideSprite;
                    winChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);

                    winChips.Add(winChip);

                    chip.SetActive(false);
                }

            }
        }

        private void ProcessResultWinChipState(List<GameObject> winChips)
        {
            int count = BetChips.transform.childCount;

            for (int i = 0; i < count; i++)
            {
                GameObject chip = BetChips.transform.GetChild(i).gameObject;
                if (chip.GetComponent<ChipProperties>().InHandBet)
                {
                    winChips.Add(chip);
                }
                else
                {
                    GameObject winChip = (GameObject)Instantiate(BetChipPrefab, chip.transform.GetComponent<RectTransform>().anchoredPosition3D, Quaternion.identity);
                    winChip.transform.SetParent(chip.transform.parent, false);
                    winChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
                    winChip.GetComponent<Image>().overrideSprite = chip.GetComponent<Image>().overrideSprite;
                    winChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);

                    winChips.Add(winChip);

                    chip.SetActive(false);
                }

            }
        }

        private void ProcessResultChipState(List<GameObject> winChips, int i, out GameObject winChip, out Vector3 position)
        {
            winChip =
                (GameObject)
                Instantiate(BetChipPrefab, PlayerController.DealerControllerTransform.position, Quaternion.identity);

            GameObject chip = BetChips.transform.GetChild(i).gameObject;
            winChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
            winChip.transform.SetParent(WinChips.transform, false);
            winChip.GetComponent<Image>().overrideSprite = winChip.GetComponent<ChipProperties>().Button.GetComponent<Image>().sprite;
            winChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);

            position = transform.position;
            position = WinChips.transform.position;

            winChips.Add(winChip);

            if (chip.GetComponent<ChipProperties>().InHandBet)
            {
                winChips.Add(chip);
            }
            else
            {
                GameObject oldWinChip =
                    (GameObject)Instantiate(BetChipPrefab, chip.transform.GetComponent<RectTransform>().anchoredPosition3D, Quaternion.identity);
                oldWinChip.transform.SetParent(chip.transform.parent, false);
                oldWinChip.GetComponent<ChipProperties>().Button = chip.GetComponent<ChipProperties>().Button;
                oldWinChip.GetComponent<Image>().overrideSprite = chip.GetComponent<Image>().overrideSprite;
                oldWinChip.GetComponent<ChipProperties>().SetUpChip(chip.GetComponent<ChipProperties>().chipIntHold, chip.GetComponent<ChipProperties>().displayTxt.text);

                winChips.Add(oldWinChip);

                chip.SetActive(false);
            }
        }

        #region Gameplay Logic

        // DEALING STATE

        private void DealState()
        {
            idle = false;
            hasBet = false;
            functionCalled = "Deal";
            Chips.SetActive(false);
            DealButton.SetActive(false);
            _playerhand = 1;
            loadingSym.SetActive(true);
            CE.Deal( PlayerController.BetAmount);
            GameState.State = State.WaitingForDialog;
        }

        // LOGIN STATE
        private void LoginState()
        {
          
            if (PlayerController.Player.Name == "[ANOTHER_SESSION_OPEN]" && PlayerController.Player.Cash == -1)
            {
                ShowDuplicateSession();
            }
            ProgressDebug.GetComponent<Text>().text = "Betting";
            loadingSym.SetActive(true);
            GameAction ga = CasinoGameEngine.getInteractiveGameSession();
            loadingSym.transform.localPosition = new Vector3(0,332,-178.582f);
            loadingSym.SetActive(false);
            if (ga.IsSuccess)
            {
                fromStartup = true;
                processGameActionResult(ga);
                //hack because i copied this down from gameAction result
                PlayerController.StartHand();
                GameState.State = State.SetGameState;
            }
            else
            {
                GameState.State = State.Betting;
                StartCoroutine(playerCont.StartGame());
            }
        }

        public IEnumerator AddCards()
        {
            if (!cardsSetup)
            { 
                if (handsComplete < GameAction.PlayerHands.Count)
                {
                   
                    Debug.Log("GameAction.PlayerHands.Count == " + GameAction.PlayerHands.Count + "  handsComplete == " + handsComplete);
                    if (cardsComplete < GameAction.PlayerHands[handsComplete].Cards.Count)
                    {
                        PlayerController.Player.Hands[handsComplete].Total = GameAction.PlayerHands[handsComplete].Total;
                        StartCoroutine(
                            PlayerController.AddCard(GameAction.PlayerHands[handsComplete].Cards[cardsComplete],
                                handsComplete + 1));
                        cardsComplete++;
                        yield break;
                    }
                    handsComplete++;
                    cardsComplete = 0;
                }

                if (dealerCardsComplete < GameAction.DealerHand.Cards.Count)
                {
                    StartCoroutine(DealerController.AddCard(GameAction.DealerHand.Cards[dealerCardsComplete]));
                    dealerCardsComplete++;
                    yield break;
                }

                if (DealerController.Dealer.Hand.Cards.Count == 1)
                {
                    StartCoroutine(DealerController.AddBlank());
                }
                cardsSetup = true;
                yield break;

            }

            yield return null;

        }

        #endregion

        #region Deal Game and place bet

        // DEAL BUTTON

        // Once a bet has been made the player will click this
        // button to start the game and deal the cards.

        /// <summary>
        /// This method is called when the user clicks the DealButton
        /// </summary>
        public void OnClickDealButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_deal", 1);
                betAmm = 0; 

                soundCont.PlaySound_1("BtnClick");

                // Checks to see if the amount the player is trying to
                // bet is not 0

                if (PlayerController.BetAmount > 0)
                {
                    if (GameState.State == State.WaitForRestart)
                    {
                        StartCoroutine(resetHand(true));
                        GameState.State = State.Betting;
                    }

                    if (GameState.State == State.Betting)
                    {
                        PlayerController.StartHand();
                        GameState.State = State.Deal;
                        ClearButton.SetActive(false);
                    }
                }
            }
        }

        private IEnumerator addChip(GameObject betButton, bool inHandBet, int betInt, double betAm)
        {
            soundCont.PlaySound_1("Chip");
            var randX = UnityEngine.Random.Range(-25, 25);
            var randY = UnityEngine.Random.Range(-25, 25);

            GameObject tempChip = (GameObject)Instantiate(BetChipPrefab, betButton.GetComponent<RectTransform>().anchoredPosition3D, Quaternion.identity);
            tempChip.GetComponent<Image>().overrideSprite = betButton.GetComponent<Image>().sprite;
            if (betAm > 0) {
                tempChip.GetComponent<ChipProperties>().SetUpChip(betInt, betAm.ToString());
            } else {
                tempChip.GetComponent<ChipProperties>().SetUpChip(betInt, betButton.GetComponent<BetButtonProperties>().displayTxt.text);
            }
            Vector3 position = transform.position;
            if (inHandBet)
            {
                tempChip.transform.SetParent(GameObject.Find("InGameChips").transform, false);
            }
            else
            {
                tempChip.transform.SetParent(Chips.transform, false);
            }

            position = BetChips.transform.position;
            position.x += randX;
            position.y += randY;

            yield return StartCoroutine(tempChip.GetComponent<Lerp>().StartLerping(position));



            // destroy old chip after
            GameObject chip = (GameObject)Instantiate(BetChipPrefab, new Vector3(randX, randY), Quaternion.identity);
            chip.GetComponent<Image>().overrideSprite = betButton.GetComponent<Image>().sprite;
            var chipP = chip.GetComponent<ChipProperties>();
            chipP.Button = betButton;
            chipP.InHandBet = inHandBet;
            if (betAm > 0)
            {
                chipP.SetUpChip(betInt, betAm.ToString());
            }
            else
            {
                chipP.SetUpChip(betInt, betButton.GetComponent<BetButtonProperties>().displayTxt.text);
            }
            chip.transform.SetParent(BetChips.transform, false);
            Destroy(tempChip);

            if (!inHandBet)
            {
                List<GameObject> list = new List<GameObject>();
                for (var i = 15; i < BetChips.transform.childCount; i++)
                {
                    list.Add(BetChips.transform.GetChild(i).gameObject);
                }
                foreach (GameObject c in list)
                {
                    Destroy(c);
                }
            }
        }

        private IEnumerator removeChip(GameObject chip)
        {
            soundCont.PlaySound_1("Chip");
            var chipP = chip.GetComponent<ChipProperties>();
            Vector3 position = transform.position;
            position = chipP.Button.transform.position;

            yield return StartCoroutine(chip.GetComponent<Lerp>().StartLerping(position));

            Destroy(chip);
        }

        private IEnumerator removeChipToDealer(GameObject chip)
        {
            var chipP = chip.GetComponent<ChipProperties>();
            Vector3 position = transform.position;
            position = PlayerController.DealerControllerTransform.position;

            yield return StartCoroutine(chip.GetComponent<Lerp>().StartLerping(position));
            Destroy(chip);
        }

        // BET BUTTONS

        // The player can active that bet by clicking one of the buttons

        public void OnClickBetButton(GameObject button)
        {
            if(!AdController.Showing){
                if (!hasBet)
                {
                    StatTracker.instance.AddIntStat("cb_bet", 1);
                    hasBet = true;
                }
                if (betAmm + button.GetComponent<BetButtonProperties>().BetAmount <= betTotal)
                {
                    betAmm += button.GetComponent<BetButtonProperties>().BetAmount;
                    soundCont.PlaySound_1("BtnClick");

                    DealButton.SetActive(true);
                
                    if (GameState.State == State.WaitForRestart)
                    {
                        StartCoroutine(resetHand(true));
                        GameState.State = State.Betting;

                        List<GameObject> cc = new List<GameObject>();

                        for (var i = 0; i < BetChips.transform.childCount; i++)
                        {
                            cc.Add(BetChips.transform.GetChild(i).gameObject);
                        }
                        foreach (GameObject c in cc)
                        {
                            Destroy(c);
                        }
                    }

                    if (GameState.State == State.Betting)
                    {
                        if (PlayerController.BetCash(button.GetComponent<BetButtonProperties>().BetAmount))
                        {
                            StartCoroutine(addChip(button, false, button.GetComponent<BetButtonProperties>().betInt, 0));

                            ReBetButton.SetActive(false);
                            ClearButton.SetActive(true);
                        }
                        else
                        {
                            ShowInsufficientBalanceError();
                        }

                    }
                }
                else
                {
                    StartCoroutine(betLimitIndi.FadeInAndOut());
                }
            }
        }

        private void AddChipsForBetAmount()
        {
            var tempOb = GameObject.Find("AllChip");
            double reTotal = PlayerController.Player.Bet;
            StartCoroutine(addChip(tempOb, false, tempOb.GetComponent<BetButtonProperties>().betInt, reTotal));
        }

        // CLEAR BUTTON

        // The player can click this button if they wish to clear the
        // bet total

        public void OnClickClearButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_clear", 1);
                soundCont.PlaySound_1("BtnClick");

                // Removes the players bet amount amount
                DealButton.SetActive(false);
                ClearButton.SetActive(false);

                PlayerController.ClearBet();

				//removes chips in the UI as weel
                StartCoroutine(clearChipsFromBoard(BetChips));
                betAmm = 0;
            }
        }

        private IEnumerator clearChipsFromBoard(GameObject container)
        {
            List<GameObject> list = new List<GameObject>();
            for (var i = 0; i < container.transform.childCount; i++)
            {
                list.Add(container.transform.GetChild(i).gameObject);
            }
            foreach (GameObject c in list)
            {
                StartCoroutine(removeChip(c));
            }
            yield break;
        }

        private IEnumerator resetHand(bool clearBet)
        {
            insuranceIndi.SetActive(false);
            DealerController.ResetHand();
            PlayerController.ResetHand();
            StartCoroutine(clearChipsFromBoard(WinChips));

            if (clearBet)
            {
                StartCoroutine(clearChipsFromBoard(BetChips));
            }
            yield break;
        }

        // REBET BUTTON

        /// <summary>
        /// This method is called when the user clicks the ReBetButton
        /// </summary>
        
        public void OnClickRebetButton()
        {
            if (!AdController.Showing)
            {
                StatTracker.instance.AddIntStat("cb_rebet", 1);
                soundCont.PlaySound_1("BtnClick");
                StartCoroutine(rebetAction());
            }
        }

        IEnumerator simulateBetting(List<GameObject> buttons)
        {
            yield break;
        }

        private IEnumerator rebetAction()
        {
            if (GameState.State == State.WaitForRestart)
            {
                yield return StartCoroutine(resetHand(false));
            }

            if (PlayerController.ReBet())
            {
                GameState.State = State.Rebet;
                ReBetButton.SetActive(false);

                List<GameObject> list = new List<GameObject>();
                List<GameObject> list2 = new List<GameObject>();

                for (int i = 0; i < BetChips.transform.childCount; i++)
                {
                    list.Add(BetChips.transform.GetChild(i).gameObject);
                }
                foreach (GameObject c in list)
                {
                    list2.Add(c.GetComponent<ChipProperties>().Button);
                    Destroy(c);
                }

                list.Clear();

                foreach (GameObject l in list2)
                {
                    yield return StartCoroutine(addChip(l, false, l.GetComponent<BetButtonProperties>().betInt, 0));
                }

                GameState.State = State.Betting; // so that the deal button can be clicked
                OnClickDealButton();
            }
            else
            {
                ShowInsufficientBalanceError();
            }
        }

        #endregion

        #region Game Buttons
        // INSURANCE BUTTON
        public void OnClickYesInsuranceButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_insurance", 1);
                functionCalled = "Insurance";
                soundCont.PlaySound_1("BtnClick");
                InsuranceButton.SetActive(false);
                loadingSym.SetActive(true);
                PlayerController.Insurance();
                CE.Insurance();
            }
        }

        // HIT BUTTON
        private IEnumerator hitAction()
        {
            #region Process Hit Action in Original Class
            yield return StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[_playerhand - 1].Cards[GameAction.PlayerHands[_playerhand - 1].Size - 1], _playerhand));

            if (GameAction.PlayerHands[_playerhand - 1].IsHandComplete)
            {
                if (GameAction.PlayerHands[_playerhand - 1].IsBlackjack || GameAction.PlayerHands[_playerhand - 1].IsBust)
                {
                    PlayerController.ShowHandResult(GameAction.PlayerHands[_playerhand - 1], false);
                }

                if (GameAction.PlayerHands.Count > _playerhand)
                {
                    _playerhand++;
                    yield return StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[_playerhand - 1].Cards[GameAction.PlayerHands[_playerhand - 1].Size - 1], _playerhand));
                    if (GameAction.PlayerHands[_playerhand - 1].IsHandComplete)
                    {
                        GameState.State = State.WaitForDealerToAct;
                    }
                    else
                    {
                        HitButton.SetActive(true);
                        StandButton.SetActive(true);
                    }
                }
                else
                {
                    GameState.State = State.WaitForDealerToAct;
                }

            }
            else
            {
                HitButton.SetActive(true);
                StandButton.SetActive(true);
            }
            #endregion
        }

        public void OnClickHitButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_hit", 1);
                functionCalled = "Hit";
                soundCont.PlaySound_1("BtnClick");

                if (GameState.State == State.WaitForPlayerToAct)
                {
                    HitButton.SetActive(false);
                    StandButton.SetActive(false);
                    DoubleButton.SetActive(false);
                    SplitButton.SetActive(false);
                    InsuranceButton.SetActive(false);
                    loadingSym.SetActive(true);

                    CE.Hit();
                }
            }
        }

        // STAND BUTTON

        public void OnClickStandButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_stand", 1);
                functionCalled = "Stand";
                soundCont.PlaySound_1("BtnClick");

                if (GameState.State == State.WaitForPlayerToAct)
                {
                    HitButton.SetActive(false);
                    StandButton.SetActive(false);
                    DoubleButton.SetActive(false);
                    SplitButton.SetActive(false);
                    InsuranceButton.SetActive(false);
                    loadingSym.SetActive(true);
                    CE.Stand();
                }
            }
        }

        // DOUBLE DOWN BUTTON

        // The Double Down button will double the current bet amount
        // and cause the player to receive one final card

        public void OnClickDoubleDownButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_double", 1);
                functionCalled = "Double";
                soundCont.PlaySound_1("BtnClick");

                if (GameState.State == State.WaitForPlayerToAct)
                {
                    PlayerController.Double();
                    HitButton.SetActive(false);
                    StandButton.SetActive(false);
                    DoubleButton.SetActive(false);
                    SplitButton.SetActive(false);
                    InsuranceButton.SetActive(false);
                    loadingSym.SetActive(true);
                    CE.Double();
                }
            }
        }
        #endregion


        // RESTART BUTTON

        // The player will click this button after the game has finished
        // to clear the results and restart the game

        public void OnClickRestartButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_restart", 1);
                soundCont.PlaySound_1("BtnClick");

                if (GameState.State == State.WaitForRestart)
                {
                    StartCoroutine(resetHand(true));
                }
            }
        }


        #region Split STUFF

        private IEnumerator addInHandChips()
        {
            var list = new List<GameObject>();
            for (var i = 0; i < BetChips.transform.childCount; i++)
            {
                list.Add(BetChips.transform.GetChild(i).gameObject.GetComponent<ChipProperties>().Button);
            }
            foreach (GameObject b in list)
            {
                yield return StartCoroutine(addChip(b, true, b.GetComponent<BetButtonProperties>().betInt, 0));
            }
        }

        public void OnClickSplitButton()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_split", 1);
                functionCalled = "Split";
                soundCont.PlaySound_1("BtnClick");

                SplitButton.SetActive(false);
                DoubleButton.SetActive(false);
                InsuranceButton.SetActive(false);
                loadingSym.SetActive(true);

                PlayerController.Split();
                CE.Split();
            }
        }

        #endregion

        // function to setup the buttons with the correct events for when theyre called
        private void setupHand()
        {
            DoubleButton.SetActive(GameAction.CanDouble);
            SplitButton.SetActive(GameAction.CanSplit);
            InsuranceButton.SetActive(GameAction.CanInsure);
            HitButton.SetActive(true);
            StandButton.SetActive(true);
        }

        private void ContinueGame()
        {
            loadingSym.SetActive(false);
            switch (functionCalled)
            {
                case "Register": 
                    {
                        PlayerController.updateBalanceText();
                        ProgressDebug.SetActive(false);
                        Chips.SetActive(true);
                        GameState.State = State.Login;
                    }
                    break;

                case "Deal": 
                    {
                        StartCoroutine(DealHand());
                    }
                    break;

                case "Insurance":
                    {
                        insuranceIndi.SetActive(true);
                        setupHand();
                    }
                    break;

                case "Hit": 
                    {
                        StartCoroutine(hitAction());
                    }
                    break;

                case "Stand":
                    {
                        if (GameAction.PlayerHands.Count > _playerhand)
                        {
                            _playerhand++;
                            StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[_playerhand - 1].Cards[GameAction.PlayerHands[_playerhand-1].Size - 1], _playerhand));
                            if (GameAction.PlayerHands[_playerhand - 1].IsBlackjack)
                            {
                                GameState.State = State.WaitForDealerToAct;
                            }
                            else
                            {
                                HitButton.SetActive(true);
                                StandButton.SetActive(true);
                            }
                        }
                        else
                        {
                            GameState.State = State.WaitForDealerToAct;
                        }

                    }
                    break;

                case "Double": 
                    { 
                        StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[_playerhand - 1].Cards[GameAction.PlayerHands[_playerhand-1].Size - 1], _playerhand));

                        if (GameAction.PlayerHands[_playerhand-1].IsHandComplete)
                        {
                            GameState.State = State.WaitForDealerToAct; 
                        }
                        else
                        {
                            HitButton.SetActive(true);
                            StandButton.SetActive(true);

                            GameState.State = State.WaitForDealerToAct;
                        }
                    }
                    break;

                case "Split": 
                    {
                        StartCoroutine(addInHandChips());
                        StartCoroutine(PlayerController.SplitHand(GameAction.PlayerHands));
                        if (GameAction.PlayerHands[0].IsHandComplete)
                        {
                            _playerhand++;
                        }
                       
                        bool complete = true;
                        for (int i = 0; i < GameAction.PlayerHands.Count; i++)
                        {
                            if (!GameAction.PlayerHands[i].IsHandComplete)
                            {
                                complete = false;
                                break;
                            }
                        }

                        if (complete)
                        {
                            HitButton.SetActive(false);
                            StandButton.SetActive(false);
                            GameState.State = State.WaitForDealerToAct;
                        }
                    }
                    break;

            }
        }

        // DEALING HAND
        private IEnumerator DealHand()
        {
            yield return StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[0].Cards[0], _playerhand));
            yield return StartCoroutine(DealerController.AddCard(GameAction.DealerHand.Cards[0]));
            yield return StartCoroutine(PlayerController.AddCard(GameAction.PlayerHands[0].Cards[1], _playerhand));
            yield return StartCoroutine(DealerController.AddBlank());

            if (GameAction.PlayerHands[0].IsBlackjack)
            {
                GameState.State = State.WaitForDealerToAct;
            }
            else
            {
                // Show Hit and Stand Buttons
                setupHand();
                GameState.State = State.WaitForPlayerToAct;
            }
        }

        // FINAL ACTIONS

        public void processGameActionResult(GameAction ga)
        {
            GameAction = ga;
            var success = ga.IsSuccess;
            if (!ga.IsSuccess)
            {
                SetUpNewError(ga.Message);
            }
            else
            {
                if (ga.PlayerHands.Count == 2)
                {
                    Debug.Log("We Should Split");
                }

                if (ga.hasInsured)
                {
                    insuranceIndi.SetActive(true);
                }

                ContinueGame();
            }
        }

        public void OnClickInsuficientBalance()
        {
            if(!AdController.Showing){
                Destroy(error);
            }
        }

        public void Restart()
        {
            Destroy(error);
            // Only the game's own scene is reloaded; the lobby that loaded it stays.
            SceneManager.UnloadSceneAsync(gameObject.scene);
            SceneManager.LoadScene(gameObject.scene.name, LoadSceneMode.Additive);
        }

        public void Quit()
        {
            Debug.Log("It should quit now");
            Destroy(error);
            ParameterScript.Quit();
        }

        public void OnClickCloseDuplicateSession()
        {
            soundCont.PlaySound_1("BtnClick");
        }


        public void OnClickPlayGame()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_play", 1);
                HideSplash();
            }
        }

        private void HideSplash()
        {
            soundCont.PlaySound_1("BtnClick");
            GameObject gO = GameObject.Find("Splash");
            if (gO != null)
            {
                gO.SetActive(false);
            }
        }

        public void OnClickTutorial()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_tut", 1);
                soundCont.PlaySound_1("MenuUpAndDown");
                tutorial.SetActive(true);
                adController.parent = tutorial.transform;

                GameObject.Find("Canvas").GetComponent<Canvas>().enabled = false;
            }
        }

        public void OnClickSettings()
        {
            if(!AdController.Showing){
                StatTracker.instance.AddIntStat("cb_sett", 1);
                soundCont.PlaySound_1("MenuUpAndDown");
                settings.SetActive(true);
                adController.parent = settings.transform;

                GameObject.Find("Canvas").GetComponent<Canvas>().enabled = false;
            }
        }

        public void UpdateSession()
        {
            Destroy(error);
            loadingSym.SetActive(true);
            CasinoGameEngine.UpdateplayerSession();
            loadingSym.SetActive(false);
            SceneManager.UnloadSceneAsync(gameObject.scene);
            SceneManager.LoadScene(gameObject.scene.name, LoadSceneMode.Additive);

        }
    }
}
