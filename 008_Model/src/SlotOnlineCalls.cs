/*
 * Sends register and spin requests as JSON posts to one endpoint through a retrying coroutine, and
 * feeds the replies into the slot engine. Start must run before any request, because it looks up
 * the scene objects every later call uses. RegisterPlayer turns the reported balance into credits,
 * loads coin sizes and starts the game. GetSpinResult sends the bet and passes a successful reply
 * to the engine's spin display. Both replace _playerToken with the token the server returns and
 * overwrite the shared result field, and a server rejection shows the reply's message as a notice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Utility.SimpleJSON;
using System.Collections.Generic;
using Model;

public class SlotOnlineCalls : MonoBehaviour
{
    private static readonly string _appId = "huawei";
    private static readonly string _duuid = "";

    private static readonly string _sessionId = "empty";

    public static string _playerToken = "";
    private static string slotID = "";

    private double coinSizeHold = 0;
    private int coinsMultHold = 0;

    private static string numberOfPaylines = "";
    private Slots_SetUp slotSetUp;
    private SlotsEngineControl sEC;
    private NoticeMenu noticeMenu;
    private StatusBar statusBar;
    private CoinToCurrencyDisplay coinToCurDisplay;
    private GameObject loadingSym;

    public GameState GameState { get; set; }

    /// <summary>
    /// Objects are found by exact scene names and child paths, so renaming them in the scene makes
    /// these lookups throw a null reference.
    /// </summary>
    private void Start()
    {
        slotSetUp = GameObject.Find("Slots_SetUp").GetComponent<Slots_SetUp>();
        sEC = GameObject.Find("Slots_EngineControl").GetComponent<SlotsEngineControl>();
        noticeMenu = GameObject.Find("Notice").GetComponent<NoticeMenu>();
        statusBar = GameObject.Find("Main Camera").transform.Find("StatusBar").GetComponent<StatusBar>();

        slotID = slotSetUp.slotID;
        loadingSym = GameObject.Find("Main Camera").transform.Find("LoadingSymbol").gameObject;
    }

    /// <summary>
    /// Cache things we need
    /// </summary>
    JSONNode result;
    WWW serviceCall;
    bool serviceCallIsActive;

    /// <summary>
    /// These are shared by all instances: retryCount is the number of attempts per request, and
    /// timeoutLength is the milliseconds one attempt may run.
    /// </summary>
    static int tries = 0;
    static int retryCount = 3;
    static int timeoutLength = 10000;

    bool isSpinning = false;
    public bool failedSpin = false;
    public bool isInSplashScreen = true;

    public static bool IsCalling = false;

    /// <summary>
    /// Expects parameters[0] to be the URL string and parameters[1] the body bytes. The callback
    /// runs once, with the response text on success or with a failed result after the last attempt.
    /// </summary>
    IEnumerator AsyncServiceCall(Action<ServiceCallResult> callback, object[] parameters)
    {
        // tries is static, so it has to be reset at the start of each request.
        tries = 0;
        loadingSym.SetActive(true);

        var url = (string)parameters[0];
        var postData = (byte[])parameters[1];

        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", tries.ToString());

        var currentTime = DateTime.Now;
        bool retry = false;
        bool success = false;

        while (tries < retryCount)
        {

            serviceCall = new WWW(url, postData, headers);

            Debug.Log("tries = " + tries);

            // Polls every 0.1 s and abandons an attempt once 10000 ms have passed since
            // currentTime. With 3 attempts, a dead connection reports failure after roughly 30
            // seconds plus the waits.
            while (!serviceCall.isDone)
            {
                var elapsedTime = (long)(DateTime.Now - currentTime).TotalMilliseconds;

                if (elapsedTime >= timeoutLength)
                    break;

                yield return new WaitForSeconds(.1f);

            }

            // An attempt counts only if it finished, the body is not the literal "null", there is
            // no error and the text is non-empty. Any other outcome moves on to the next try.
            if (!serviceCall.isDone || serviceCall.text == "null")
                retry = true;

            if (!retry)
            {
                if (serviceCall.error == null && serviceCall.text.Length > 0)
                {
                    Debug.Log(serviceCall.text);
                    callback(new ServiceCallResult(true, serviceCall.text));
                    success = true;
                    break;
                }
                else
                    retry = false;
            }
            else
            {
                retry = false;
            }

            tries++;

            // The headers are handed over when each WWW is created, so the updated count and the
            // reset timer apply to the next attempt.
            headers["retry-count"] = tries.ToString();
            currentTime = DateTime.Now;
            yield return new WaitForSeconds(.1f);

        }

        // When every attempt fails, a spin in progress is flagged and stopped. The callback still
        // runs with Success false, so callers skip their handling.
        if (!success)
        {
            NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
            if (isSpinning)
            {
                failedSpin = true;
                sEC.GameState.State = State.StopSpinning;
            }
            noticeMenu.DisplayNotice("Connection Error|Please ensure that you are connected to the internet.|Error #0004");
            callback(new ServiceCallResult(false, null));

        }

        loadingSym.SetActive(false);
    }
    /// <summary>
    /// In the reply handler, coin sizes are loaded before StartGame, so the game begins with the
    /// server's configuration.
    /// </summary>
    public void RegisterPlayer(string playerToken)
    {
        _playerToken = playerToken;
        slotID = slotSetUp.slotID;

        StatTracker.instance.SetPlayerToken(_playerToken);

        GamePostData requestData = new GamePostData();
        requestData.Action = "register";
        requestData.AddValue("gameid", slotID);
        requestData.AddValue("playertoken", _playerToken);
        requestData.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);
        requestData.AddValue("config", "default");

        var data = requestData.ToJson();
        StartCoroutine(AsyncServiceCall((ServiceCallResult callResult) =>
        {
            if (callResult.Success)
            {
                result = JSON.Parse(callResult.Message);

                if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                {
                    _playerToken = (string)result["Playertoken"];

                    StatTracker.instance.AddIntStat("jf3R_play", 1);

                    if (sEC.usingCoinSizes)
                    {
                        // Credits are the balance divided by the first coin size, rounded to the
                        // nearest integer by Convert.ToInt32. For example, a balance of 25 with a
                        // coin size of 0.5 gives 50 credits.
                        sEC.UpdateCredits(Convert.ToInt32((result["Balance"].AsDouble / result["Configuration"]["CoinSizes"][0].AsDouble)));
                    }
                    else
                    {
                        sEC.UpdateCredits(Convert.ToInt32((result["Balance"].AsDouble / sEC.coinSizes[0])));
                    }

                    string s = result["Configuration"]["DisplayFormat"].Value;
                    s = s.TrimStart('"');
                    s = s.TrimEnd('"');
                    Debug.Log("Actual = " + (string)result["Balance"]);
                    Debug.Log("CoinValueOfActual = " + sEC.creditsAmm);

                    sEC.SetCoinSizesToArray(result);

                    isInSplashScreen = false;
                    sEC.StartGame();

                    // This runs after UpdateCredits, so the ads controller receives the credit
                    // count just set.
                    AdController.Initialize((string)result["TrackId"],slotID, sEC.creditsAmm);
                }
                else
                {
                    ProcessResponse(result);
                }
            }
        },
        new object[] { Endpoint.CGE, UTF8Encoding.ASCII.GetBytes(data) }));
    }

    private void ProcessResponse(JSONNode response)
    {
        Debug.Log(response);
        var message = (string)response["Message"];

        noticeMenu.DisplayNotice(message);

    }

    public void GetSpinResult(string playerToken, int paylines, int coinsPerLine, double coinSize)
    {
        failedSpin = false;
        // isSpinning lets AsyncServiceCall stop the spin if every attempt fails, and failedSpin is
        // cleared so it reflects only this spin.
        isSpinning = true;
        numberOfPaylines = "1";
        coinSizeHold = coinSize;
        coinsMultHold = coinsPerLine;
        slotID = slotSetUp.slotID;

        GamePostData requestData = new GamePostData();
        requestData.Action = "nslotspin";
        requestData.AddValue("paylines", paylines.ToString());
        requestData.AddValue("multiplier", coinsPerLine.ToString());
        // Formatted with the invariant culture, so the decimal separator is always a period.
        requestData.AddValue("coin_size", coinSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
        requestData.AddValue("playertoken", _playerToken);
        requestData.AddValue("gameid", slotID);

        var data = requestData.ToJson();
        StartCoroutine(AsyncServiceCall((ServiceCallResult callResult) =>
        {
            if (callResult.Success)
            {
                result = JSON.Parse(callResult.Message);

                if (callResult.Message != "null" && result["IsSuccess"].AsBool)
                {
                    _playerToken = (string)result["Playertoken"];

                    if (result["TrackId"] != null)
                        AdController.trackId = result["TrackId"];

                    // The whole reply is stored in the engine's static field before its display
                    // coroutine starts.
                    SlotsEngineControl.result = result;

                    StartCoroutine(sEC.DisplaySpinResult());
                }
                else
                {
                    // A rejected spin is flagged and stopped the same way as a transport failure,
                    // and then the server's message is shown.
                    failedSpin = true;
                    sEC.GameState.State = State.StopSpinning;
                    ProcessResponse(result);
                }
            }

        },
        new object[] { Endpoint.CGE, UTF8Encoding.ASCII.GetBytes(data) }));
    }
}
