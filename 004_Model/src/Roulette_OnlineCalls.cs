/*
 * Sends JSON requests to the game server and feeds the parsed replies into the roulette game.
 * RegisterPlayer and GetSpinResult build a body with GamePostData and post it to Endpoint.CGE
 * through the AsyncServiceCall coroutine, with a callback that parses the reply with SimpleJSON. A
 * successful register sets credits and coin sizes and starts the game, and a successful spin hands
 * the result to Roulette_Control. Replies whose IsSuccess is false go to ProcessResponse, which
 * shows the server's Message. Start must run first to find the menu, notice slider and
 * Roulette_Control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility.SimpleJSON;

/// <summary>
/// Deals with all calls to the online game server
/// </summary>
public class Roulette_OnlineCalls : MonoBehaviour
{
    #region Fields

    public GameObject loadingSym;
    public StatusBar statusBar;
    public int waitTimeOutTotal;

    // non-inspector
    public string _playerToken = "";
    /// <summary>
    /// Set true again in Start and cleared only after a successful registration.
    /// </summary>
    public bool isInSplash = true;

    private string coinsMultHold;
    private string coinSizeHold;
    private string betArrStringHold;

    /// <summary>
    /// Holds the last parsed reply; both callbacks overwrite it.
    /// </summary>
    private JSONNode result; // set when service call came back

    private WWW serviceCall;
    private bool startMenu = false; // not needed
    private bool serviceCallIsActive = false;
    private bool canWaitForTimeOut = false;
    private int waitTimeOutCount;

    private System.DateTime currentTime = System.DateTime.Now;
    private System.DateTime startTime = System.DateTime.Now;

    private Menu_Control menuCont;
    private NoticeSlider noticeSlider;
    private Roulette_Control rouletteCont;
    private TextMesh errorMsg;

    /* Client tracking */
    private static readonly string _appId = "huawei";
    private static readonly string _duuid = "";
    private static readonly string _sessionId = "empty";

    /* Important variables for registration */
    private static string gameID = "";
    /// <summary>
    /// No method here assigns this, so spin requests send it as an empty string.
    /// </summary>
    private static string numberOfPaylines = "";

    /* Control connection retrys */
    private static int tries = 0;
    /// <summary>
    /// Allows three attempts in total per call. timeoutLength is the per-attempt limit in
    /// milliseconds, measured from when each attempt starts.
    /// </summary>
    private static int retryCount = 3;
    private static int timeoutLength = 10000; // 10 sec
    public static bool IsCalling = false;
    #endregion Fields


#pragma warning disable 108,114

    #region Methods

    void Start()
    {
        /* Reset variables after game crash */
        isInSplash = true;
        startMenu = true;

        /* Find and store major game Components */
        menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
        noticeSlider = GameObject.Find("Camera").transform.Find("NoticeSlider").GetComponent<NoticeSlider>();
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();

        // The game id is read here and refreshed in RegisterPlayer; GetSpinResult only reads it.
        gameID = rouletteCont._rouletteID;
    }

    private IEnumerator AsyncServiceCall(System.Action<ServiceCallResult> callback, object[] parameters)
    {
        // parameters must hold the target URL as a string at index 0 and the request body bytes at
        // index 1. Any other types make these casts throw an InvalidCastException.
        string callTo = (string)parameters[0];
        byte[] bytes = (byte[])parameters[1];
        bool success = false;
        bool retry = false;

        // tries is static, so every call in progress shares it. It is reset here so the first
        // attempt sends retry-count 0 and later ones send 1 and 2.
        tries = 0;
        loadingSym.SetActive(true);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", tries.ToString());

        System.DateTime start = System.DateTime.Now;
        do
        {

            WWW www = new WWW(callTo, bytes, headers);
            Debug.Log("tries = " + tries);

            long netTime = 0;
            // Polls every 0.1 s until the request finishes or timeoutLength milliseconds have
            // passed since start.
            while (!www.isDone && (netTime = (long)(System.DateTime.Now - start).TotalMilliseconds) < timeoutLength)
            {
                yield return new WaitForSeconds(.1f);
            }

            // A timed-out request or a body that is the literal text "null" counts as a failed
            // attempt.
            if (!www.isDone || www.text == "null")
            {
                retry = true;
            }

            /*Process response */
            if (!retry)
            {

                // Success needs no error and a non-empty body. The callback gets the raw text, and
                // break skips the remaining attempts and the failure report below.
                if (www.error == null && www.text.Length > 0)
                {
                    Debug.Log(www.text);
                    callback(new ServiceCallResult(true, www.text));
                    success = true;
                    break;
                }
                else
                {
                    retry = false;
                    tries++;

                    /*Update header with new retry count */
                    headers["retry-count"] = tries.ToString();
                    // Restarting the clock gives the next attempt its own full timeout. The
                    // updated header is sent by the WWW created on the next pass.
                    start = System.DateTime.Now;
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                retry = false;
                tries++;

                /*Update header with new retry count */
                headers["retry-count"] = tries.ToString();
                start = System.DateTime.Now;
                yield return new WaitForSeconds(0.1f);
            }
        } while (tries < retryCount);

        /*We have pressed the attept all retries. If its successfult we do nothing*/
        if (!success && tries == retryCount)
        {
            // After three failed attempts tries equals retryCount. The signal indicator turns bad,
            // a connection notice opens, and the callback receives a failed result, which the
            // callbacks in this class do not act on.
            NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
            menuCont.OpenCloseMenu("Notice", true);
            menuCont.SetNoticeTxt("Connection Error|Please ensure that you are connected to the internet.|Error #0004");

            /* Process errror reponse */
            callback(new ServiceCallResult(false, null));
        }

        // Runs after both success and failure, hiding the loading symbol shown at the start.
        loadingSym.SetActive(false);
    }

    private void ProcessResponse(JSONNode response)
    {
        /* Get what the Message is */
        string message = (string)(response["Message"]);

        /* Display notice on startup */
        menuCont.OpenCloseMenu("Notice", true);
        // The error reply is expected to carry a Message field, whose text is shown as it is.
        menuCont.SetNoticeTxt(message);
    }

    public void RegisterPlayer(string playerToken)
    {
        _playerToken = playerToken;
        gameID = rouletteCont._rouletteID;

        // StatTracker gets the token the client sent. The token the server returns replaces
        // _playerToken only on success.
        StatTracker.instance.SetPlayerToken(_playerToken);
        GamePostData gpData = new GamePostData();
        gpData.Action = "register";
        gpData.AddValue("gameid", gameID);
        gpData.AddValue("playertoken", _playerToken);
        gpData.AddValue("deviceid", SystemInfo.deviceUniqueIdentifier);
        gpData.AddValue("config", "default");
        string jsonString = gpData.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callResult) =>
        {
            if (callResult.Success)
            {
                result = JSON.Parse(callResult.Message);

                if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                {
                    /* Start game - IF okay to register: process player token if exists */
                    _playerToken = (string)(result["Playertoken"]);

                    /* Set Player Credits */
                    rouletteCont.creditsNum = double.Parse(((string)result["Balance"]), System.Globalization.CultureInfo.InvariantCulture);
                    // Balance is parsed with the invariant culture, so "12.50" reads as 12.5 on
                    // any device locale. The same value is kept as the pre-bet credit total.
                    rouletteCont.creditsBeforeBet = rouletteCont.creditsNum;

                    /* Set coin size */
                    rouletteCont.SetCoinSizesToArray(result);
                    // Started only once the balance and coin sizes are in place.
                    StartCoroutine(rouletteCont.StartGame());

                    /* Peform no more camera animations */
                    isInSplash = false;

                    /* Init ads metadata */
                    AdController.Initialize((string)result["TrackId"], gameID, (float)rouletteCont.creditsNum);
                }
                else
                {
                    /* Process errror reponse */
                    ProcessResponse(result);
                }
            }
        },
        new object[]{
            Endpoint.CGE,
            System.Text.Encoding.ASCII.GetBytes(jsonString)
        }));
    }

    /// <summary>
    /// Sends the bet string for one spin. On success it stores the new token, passes the parsed
    /// reply to Roulette_Control's static result and sets finishedSpin. On failure it shows the
    /// server message.
    /// </summary>
    public void GetSpinResult(string playerToken, string betArrString)
    {
        _playerToken = playerToken;
        betArrStringHold = betArrString;

        GamePostData gpData = new GamePostData();
        gpData.Action = "huaweiroulettespin";
        gpData.AddValue("playertoken", _playerToken);
        gpData.AddValue("gameid", gameID);
        gpData.AddValue("bet", betArrString);
        gpData.AddValue("numberofpaylines", numberOfPaylines);
        string jsonString = gpData.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callResult) =>
        {
            if (callResult.Success)
            {
                result = JSON.Parse(callResult.Message);

                if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                {
                    _playerToken = (string)result["Playertoken"];
                    // The reply is stored before finishedSpin is set, so code that sees the flag
                    // finds the result already in place.
                    Roulette_Control.result = result;
                    rouletteCont.finishedSpin = true;
                }
                else
                {
                    /* Process errror reponse */
                    ProcessResponse(result);
                }
            }
        },
        new object[]{
            Endpoint.CGE,
            System.Text.Encoding.ASCII.GetBytes(jsonString)
        }));
    }

    /// <summary>
    /// Issues a GET to Endpoint.CGE and loops on isDone until it finishes. It then returns 1 if the
    /// request reported no error and 2 otherwise.
    /// </summary>
    public int CheckForInternetConnection() /* returns 1: connection success, 2: connection error */
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(Endpoint.CGE);
        
        WWW testConnection = new WWW(sb.ToString());
        do
        {

        } while (!testConnection.isDone);

        if (testConnection.error == null)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
    #endregion Methods
}
