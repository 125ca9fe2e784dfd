/*
 * Sends a slot game's register and spin requests to the engine service as JSON posts, then feeds
 * the parsed replies into the game engine and the player's balance. Each request goes through
 * AsyncServiceCall, a coroutine that shows a loading symbol, retries up to retryCount times with a
 * timeout on each attempt, and then calls back with the reply text or with a failure. A successful
 * register sets the balance and coin sizes and starts the game. A spin reply is stored on
 * SlotGameEngine and moves the game state on. Awake must run first to find the scene objects and
 * the game id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SlotEngineControl;
using Slot_Type_SetUp_Control;
using Utility.SimpleJSON;

namespace SlotOnlineControl
{
    public class SlotOnlineCalls : MonoBehaviour
    {
        #region FIELDS

        public int waitTimeOutTotal;
        public GameObject loadingSym;

        private static readonly string _appId = "huawei";
        private static readonly string _duuid = "";
        private static readonly string _sessionId = "empty";
        /// <summary>
        /// Set from the caller's token at each call, then replaced by the token in each successful
        /// reply.
        /// </summary>
        public static string _playerToken = "";

        private static string gameID = "";
        private static string numberOfPaylines = "";

        private string coinsMultHold;
        private string coinSizeHold;
        private TextMesh timeOutTxt;
        private JSONNode result;
        private CoinToCurrencyDisplay cointToCurDisplay;
        private Slot_Type_SetUp slotTypeSetUp;
        private SlotGameEngine slotGameEngine;
        private NoticeMenu noticeMenu;
        private WWW serviceCall;
        private bool serviceCallIsActive;
        private bool canWaitForTimeOut;
        private int waitTimeOutCount;

        public static bool isInSplashScreen;

        /// <summary>
        /// GetSpinResult sets this and nothing in this class clears it. After the first spin, any
        /// call that runs out of retries therefore also sets spinFailed and stops the reels.
        /// </summary>
        private bool isSpinning;
        public bool spinFailed;

        public TextMesh retryTxt;

        [HideInInspector] public bool startGame;

        private static int tries = 0;
        private static int retryCount = 3;
        /// <summary>
        /// Measured from the start of each attempt. With retryCount at 3, a call that keeps timing
        /// out lasts about 30 s, plus the 0.1 s pauses between attempts.
        /// </summary>
        private static int timeoutLength = 10000; // in ms

        public static bool IsCalling = false;
        #endregion
        #region UNITY CALLBACKS

        private void Awake()
        {
            isInSplashScreen = true;
            slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
            slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
            noticeMenu = GameObject.Find("NoticeMenu").GetComponent<NoticeMenu>();
            gameID = slotTypeSetUp.slotID;
        }

        /// <summary>
        /// parameters[0] must be the URL string and parameters[1] the bytes to post; any other
        /// types throw on the casts. The callback runs once: with the reply text on the first
        /// attempt that finishes with no error and a non-empty body, or with a failure after
        /// retryCount attempts.
        /// </summary>
        private IEnumerator AsyncServiceCall(Action<ServiceCallResult> callback, params object[] parameters)
        {
            tries = 0;
            loadingSym.SetActive(true);

            var url = (string)parameters[0];
            var postData = (byte[])parameters[1];
            var headers = new Dictionary<string, string> { { "content-type", "application/json" }, { "retry-count", tries.ToString() } };
            bool failed = false;
            bool success = false;

            DateTime timeLastCalled = DateTime.Now;

            // Each attempt builds a new request. The inner loop polls every 0.1 s and gives up
            // after timeoutLength ms.
            while (tries < retryCount)
            {
                WWW req = new WWW(url, postData, headers);

                while (!req.isDone)
                {
                    long timeSinceLastCalled = (long)(DateTime.Now - timeLastCalled).TotalMilliseconds;

                    if (timeSinceLastCalled >= timeoutLength)
                    {
                        break;
                    }

                    yield return new WaitForSeconds(0.1f);
                }

                // An unfinished request, or a body that is the literal "null", counts as failed. A
                // request that finishes with an error or an empty body is retried through the
                // inner else.
                if (!req.isDone || req.text == "null")
                {
                    failed = true;
                }

                Debug.Log("failed = " + failed);

                if (!failed)
                {
                    if (req.error == null && req.text.Length > 0)
                    {
                        Debug.Log(req.text + "URL = " + Endpoint.CGE);
                        callback(new ServiceCallResult(true, req.text));
                        success = true;
                        break;
                    }
                    else
                    {
                        // Both retry branches reset the flag, count the attempt, write it into the
                        // retry-count header and restart the timeout clock.
                        failed = false;
                        tries++;
                        headers["retry-count"] = tries.ToString();
                        timeLastCalled = DateTime.Now;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                else
                {
                    failed = false;
                    tries++;
                    headers["retry-count"] = tries.ToString();
                    timeLastCalled = DateTime.Now;
                    yield return new WaitForSeconds(0.1f);
                }
                Debug.Log("tries = " + tries);
            }

            // Whenever success is false, tries equals retryCount here, because the loop ends only
            // by the success break or by running out of attempts.
            if (!success && tries == retryCount)
            {
                NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
                if (isSpinning)
                {
                    spinFailed = true;
                    slotGameEngine.GameState.State = Model.State.StopSpinning;
                }
                Debug.Log("URL = " + Endpoint.CGE);
                noticeMenu.SetNoticeType("Connection Error|Please ensure that you are connected to the internet.|Error #0004");
                callback(new ServiceCallResult(false, null));
            }

            loadingSym.SetActive(false);
        }

        #endregion
        #region NETWORK SERVICE CALLS 

        private void ProcessResponse(JSONNode response)
        {
            Debug.Log(response);
            string message = response["Message"];
            noticeMenu.SetNoticeType(message);
        }

        /// <summary>
        /// Registers this device and token for the current game. A successful reply sets the token,
        /// the coin balance and the coin sizes, starts the game and initialises ads. A refused
        /// reply shows the server's message.
        /// </summary>
        public void RegisterPlayer(string playerToken)
        {
            _playerToken = playerToken;
            gameID = slotTypeSetUp.slotID;
            StatTracker.instance.SetPlayerToken(_playerToken);
            Debug.Log(" URL = " + Endpoint.CGE);

            GamePostData postObj = new GamePostData();

            postObj.Action = "register";
            postObj.AddValue("gameid", gameID);
            postObj.AddValue("playertoken", _playerToken);
            postObj.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);
            postObj.AddValue("config", "default");

            string postString = postObj.ToJson();

            StartCoroutine(AsyncServiceCall(callResult =>
            {
                if (callResult.Success)
                {
                    result = JSON.Parse(callResult.Message);

                    if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                    {
                        _playerToken = result["Playertoken"];

                        StatTracker.instance.AddIntStat("si5R_play", 1);

                        isInSplashScreen = false;

                        if (slotGameEngine.usingCoinSizes)
                        {
                            // The balance is kept in coins: the money balance divided by the first
                            // coin size. For example, 12.50 with a coin size of 0.25 gives 50.
                            // Convert.ToInt32 rounds to the nearest integer, with ties going to
                            // the even number.
                            PlayerControl.Player.balance = Convert.ToInt32(result["Balance"].AsDouble / result["Configuration"]["CoinSizes"][0].AsDouble);
                        }
                        else
                        {
                            PlayerControl.Player.balance = Convert.ToInt32(result["Balance"].AsDouble / slotGameEngine.coinSizes[0]);
                        }
                        double multi = result["Configuration"]["CoinSizes"][0].AsDouble;

                        string displayFormat = result["Configuration"]["DisplayFormat"].Value;

                        displayFormat = displayFormat.TrimStart('\"');
                        displayFormat = displayFormat.TrimEnd('\"');

                        Debug.Log("Actual = " + (string)result["Balance"]);
                        Debug.Log("CoinValueOfActual = " + PlayerControl.Player.balance);
                        // Coin sizes are loaded before the StartGame coroutine begins, and
                        // startGame is set only after both.
                        slotGameEngine.SetCoinSizesToArray(result);
                        StartCoroutine(slotGameEngine.StartGame());
                        startGame = true;

                        AdController.Initialize(result["TrackId"], gameID, PlayerControl.Player.balance);
                    }
                    else
                    {
                        ProcessResponse(result);
                    }
                }
            }
            , Endpoint.CGE, Encoding.ASCII.GetBytes(postString)));
        }

        public void GetSpinResult(string playerToken, int paylines, int coinsPerLine, double coinSize)
        {
            // Both flags are reset first, so an earlier failure does not carry over into this
            // spin.
            spinFailed = false;
            isSpinning = true;
            _playerToken = playerToken;

            GamePostData postObj = new GamePostData();

            postObj.Action = "nslotspin";
            postObj.AddValue("paylines", paylines.ToString());
            postObj.AddValue("multiplier", coinsPerLine.ToString());
            // The invariant culture sends 0.25 as "0.25" even on devices whose locale uses a
            // decimal comma.
            postObj.AddValue("coin_size", coinSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            postObj.AddValue("playertoken", _playerToken);
            postObj.AddValue("gameid", gameID);

            string postString = postObj.ToJson();

            StartCoroutine(AsyncServiceCall(callResult =>
            {
                if (callResult.Success)
                {
                    result = JSON.Parse(callResult.Message);

                    if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                    {
                        _playerToken = result["Playertoken"];

                        // The reply is stored before the state changes, so it is already in place
                        // when the state becomes StoreAndDisplaySpinResult.
                        SlotGameEngine.result = result;
                        slotGameEngine.GameState.State = Model.State.StoreAndDisplaySpinResult;
                    }
                    else
                    {
                        // A refused spin stops the reels as a failed call does.
                        spinFailed = true;
                        slotGameEngine.GameState.State = Model.State.StopSpinning;
                        ProcessResponse(result);
                    }
                }
            }
            , Endpoint.CGE, Encoding.ASCII.GetBytes(postString)));
        }

        /// <summary>
        /// Returns 1 when a plain GET to the CGE URL finishes without an error, and 2 otherwise.
        /// </summary>
        public int CheckForInternetConnection()
        {
            var url = new StringBuilder();
            url.Append(Endpoint.CGE);

            var painel = new WWW(url.ToString());

            do { }
            while (!painel.isDone);

            if (painel.error != null)
                return 2;
            else
                return 1;
        }
    }
    #endregion
}
