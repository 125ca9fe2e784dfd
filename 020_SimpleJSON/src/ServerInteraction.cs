/*
 * Sends the card game's requests to the server and hands the replies to Game_Control. Each
 * gameplay action builds a GamePostData request and serialises it to JSON. It then starts the
 * AsyncServiceCall coroutine, which posts the ASCII bytes to Endpoint.CGE with up to three timed
 * attempts. Registration has to succeed first, because it stores the server-issued player token
 * that later actions send. The token is replaced by every successful reply. Action replies go
 * through ProcessResponse, which reshapes per-hand card data into arrays for
 * Game_Control.StoreResponse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Utility.SimpleJSON;
using System;
using System.Globalization;

public class ServerInteraction : MonoBehaviour
{
    #region definition
    private DateTime currentTime = DateTime.Now;
    /// <summary>
    /// Marks when the current attempt began. AsyncServiceCall compares it against timeoutLength and
    /// resets it before each retry.
    /// </summary>
    private DateTime startTime = DateTime.Now;
    static readonly string _appId = "huawei";
    static readonly string _duuid = "";
    static readonly string _sessionId = "empty";
    static readonly string _gameId = "14";
    /// <summary>
    /// Replaced by ParameterScript's token at registration, and again by the Playertoken field of
    /// every successful reply.
    /// </summary>
    static string _playerToken = "user0000000000000001";
    Game_Control GC;
    FadeScript FS;
    Notice_Control NC;
    CoinToCurrencyDisplay cointToCurDisplay;
    /// <summary>
    /// The value of tries is shared by every running call. handsHold decides how many hands
    /// ProcessResponse reads from a reply.
    /// </summary>
    static int tries = 0, coinsHold, handsHold;
    static int retryCount = 3;
    /// <summary>
    /// The limit is in milliseconds, so each attempt gets at most 10 seconds before it counts as
    /// failed.
    /// </summary>
    static int timeoutLength = 10000;
    /// <summary>
    /// Set to true when a request starts and back to false at the end of its callback, so other
    /// scripts can tell a call is in flight.
    /// </summary>
    public static bool IsCalling = false;
    /// <summary>
    /// Holds the most recently parsed reply. ProcessResponse reads Balance from this field rather
    /// than from its parameter.
    /// </summary>
    JSONNode result;
    /// <summary>
    /// Written by AsyncServiceCall. The gameplay callbacks check this field instead of the
    /// ServiceCallResult flag before they parse.
    /// </summary>
    bool callSuccess;
    Transform loadingSym;
    /// <summary>
    /// While true, the loading symbol is not shown. Only a successful registration clears it.
    /// </summary>
    bool inSplash = true;
    #endregion

    // FUNCTIONS //

    // STARTING THE GAME //

    void Start()
    {
        // Each reference is found by its path in the scene hierarchy. A renamed or missing object
        // leaves a null in the chain, and Start throws.
        cointToCurDisplay = GameObject.Find("Canvas").transform.Find("Menu").transform.Find("UI_CoinsToCurrency").GetComponent<CoinToCurrencyDisplay>();
        GC = GameObject.Find("Scripts").transform.Find("Game_Control").GetComponent<Game_Control>();
        FS = GameObject.Find("Canvas").transform.Find("FadeCover").GetComponent<FadeScript>();
        NC = GameObject.Find("Scripts").transform.Find("Notice_Control").GetComponent<Notice_Control>();
        loadingSym = GameObject.Find("Canvas").transform.Find("LoadingSym2").transform;
    }

    // Call server for response

    IEnumerator AsyncServiceCall(System.Action<ServiceCallResult> callback, object[] parameters)
    {
        if (!inSplash)
        {
            loadingSym.gameObject.SetActive(true);
        }
        callSuccess = false;
        bool endLoop = false;
        tries = 0;
        // The parameters array must hold the URL string at index 0 and the request bytes at index
        // 1, or these casts throw.
        string url = (string)parameters[0];
        var payload = (byte[])parameters[1];

        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        // The retry-count header carries the number of failed attempts so far: 0, then 1, then 2.
        headers.Add("retry-count", tries.ToString());
        startTime = System.DateTime.Now;

        // With three attempts that all time out, the failure notice appears after roughly 30
        // seconds plus the short pauses between attempts.
        while (tries < retryCount)
        {
            // Passing a payload makes WWW send a POST with the given headers.
            WWW www = new WWW(url, payload, headers);

            // Polls every 0.1 seconds until the response arrives or 10000 ms have passed since
            // startTime.
            while (!www.isDone && (long)(DateTime.Now - startTime).TotalMilliseconds < timeoutLength)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // An unfinished request, or a body that is the literal text "null", counts as a failed
            // attempt.
            if ((www.isDone == false) || www.text == "null")
            {
                endLoop = true;
            }

            if (!endLoop)
            {
                Debug.Log(www.text);
                // Success needs no error and a non-empty body. The callback then runs once with
                // the text, and the loop stops.
                if ((www.error == null) && (www.text.Length > 0))
                {
                    callSuccess = true;
                    callback(new ServiceCallResult(true, www.text));
                    break;
                }
                else
                {
                    Debug.Log("Failed Retry");
                    endLoop = false;
                    tries++;
                    headers["retry-count"] = tries.ToString();

                    // Restarting the clock gives the next attempt its own full timeout.
                    startTime = System.DateTime.Now;
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                Debug.Log("Failed Retry");
                endLoop = false;
                tries++;
                headers["retry-count"] = tries.ToString();

                startTime = System.DateTime.Now;
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log("tries = " + tries);
        }

        // Once all attempts have failed, the code shows the bad-signal indicator and the
        // connection notice. It then calls back with a null message, so callbacks must not parse
        // it.
        if (!callSuccess)
        {
            NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
            NC.SetNoticeType("Connection Error|Please ensure that you are connected to the internet.|Error #0004");
            StartCoroutine(FS.FadeInAndOutScript(false, 9));
            callback(new ServiceCallResult(false, null));
        }

        // Hidden whatever the outcome, including during the splash state when it was never shown.
        loadingSym.gameObject.SetActive(false);
    }

    // Process Error if not succesful response from server

    void ProcessError(string message)
    {
        // The server's Message text goes to the same notice and fade call that the connection
        // error uses.
        NC.SetNoticeType(message);
        StartCoroutine(FS.FadeInAndOutScript(false, 9));
    }

    // Register Player

    public void RegisterPlayer(string playerToken)
    {
        IsCalling = true;
        _playerToken = ParameterScript.Instance.Token;
        // StatTracker gets the token from ParameterScript before the server's reply can replace
        // _playerToken.
        StatTracker.instance.SetPlayerToken(_playerToken);
        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "register";
        dataPosted.AddValue("gameid", _gameId);
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);
        dataPosted.AddValue("config", "default");


        string jsonToSend = dataPosted.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callResult) =>
        {
            if (callResult.Success)
            {
                // Only a transport success is parsed here. A transport failure ends with just the
                // notice AsyncServiceCall already raised.
                result = JSON.Parse(callResult.Message);
                if (result["IsSuccess"].AsBool == true)
                {
                    _playerToken = result["Playertoken"];
                    StatTracker.instance.AddIntStat(GC.gameName + "_play", 1);
                    // The splash flag is cleared before the game starts, so later calls show the
                    // loading symbol.
                    inSplash = false;
                    // Balance is parsed with float.Parse using the invariant culture. A missing field
                    // throws here.
                    StartCoroutine(GC.StartGame(float.Parse(result["Balance"], CultureInfo.InvariantCulture)));
                    GC.SetCoinSizesToArray(result);
                    AdController.ScreenChange();
                    // Balance is parsed a second time for the ad setup, along with the TrackId
                    // from the same reply.
                    AdController.Initialize(result["TrackId"], _gameId, float.Parse(result["Balance"], CultureInfo.InvariantCulture));
                }
                else
                {
                    Debug.Log("Failed Log IN");
                    // On a refusal, inSplash stays true and the server's message is displayed.
                    ProcessError(result["Message"]);
                }
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));
    }

    // Call server for new game action response

    public void NewGameAction(int coins, int hands, int coinIndex)
    {
        // Stat names are built from the game name plus the values. For example, gameName "G" with
        // coins 5 gives "G_Coins5".
        StatTracker.instance.AddIntStat(GC.gameName + "_NewGameAct", 1);
        StatTracker.instance.AddIntStat(GC.gameName + "_Coins" + coins, 1);
        StatTracker.instance.AddIntStat(GC.gameName + "_Hands" + hands, 1);

        IsCalling = true;
        coinsHold = coins;
        // Remembered so that ProcessResponse knows how many hands this reply and the following
        // draw contain.
        handsHold = hands;

        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "mvpplay";
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("gameid", _gameId);
        // The server receives the coin index, while the stat above records the coin value.
        dataPosted.AddValue("coins", coinIndex.ToString());
        dataPosted.AddValue("handcount", hands.ToString());
        dataPosted.AddValue("playaction", "newgame");
        // A new game holds no cards, so all five hold flags are 0.
        dataPosted.AddValue("hold", "0:0:0:0:0");

        string jsonToSend = dataPosted.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callback) =>
        {
            // When the transport fails, callSuccess is false and the null message is never parsed.
            if (callSuccess)
            {
                result = JSON.Parse(callback.Message);
                if (result["IsSuccess"].AsBool)
                {
                    // The token is replaced only when the server reports success. ProcessResponse
                    // still runs either way, so a refusal shows its message.
                    _playerToken = result["Playertoken"];
                }
                ProcessResponse(result);
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));
    }

    // Call server for draw action response

    public void DrawAction(int[] holds)
    {
        StatTracker.instance.AddIntStat(GC.gameName + "_Draw", 1);
        IsCalling = true;

        string hold = "";

        // Only the first five entries are read, so a shorter array throws. For example,
        // {1,0,0,1,1} becomes "1:0:0:1:1:".
        for (int i = 0; i < 5; i++)
        {
            hold += holds[i] + ":";
        }

        // Removes the trailing separator left by the loop.
        hold = hold.TrimEnd(':');

        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "mvpplay";
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("gameid", _gameId);
        // Coins and hand count are sent as 0. The hand count for reading the reply comes from
        // handsHold, set by the earlier new game.
        dataPosted.AddValue("coins", "0");
        dataPosted.AddValue("handcount", "0");
        dataPosted.AddValue("playaction", "draw");
        dataPosted.AddValue("hold", hold);

        Debug.Log("GetsBeforeJson");
        string jsonToSend = dataPosted.ToJson();
        Debug.Log("GetsAfterJson");

        StartCoroutine(AsyncServiceCall((ServiceCallResult callback) =>
        {
            if (callSuccess)
            {
                result = JSON.Parse(callback.Message);
                if (result["IsSuccess"].AsBool)
                {
                    _playerToken = result["Playertoken"];
                }
                ProcessResponse(result);
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));
    }

    // Call server for collect action response

    public void CollectAction()
    {
        StatTracker.instance.AddIntStat(GC.gameName + "_Collect", 1);
        IsCalling = true;

        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "mvpplay";
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("gameid", _gameId);
        dataPosted.AddValue("coins", "0");
        dataPosted.AddValue("handcount", "0");
        dataPosted.AddValue("playaction", "collect");
        // Collecting sends no held cards.
        dataPosted.AddValue("hold", "0:0:0:0:0");

        string jsonToSend = dataPosted.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callback) =>
        {
            if (callSuccess)
            {
                result = JSON.Parse(callback.Message);
                if (result["IsSuccess"].AsBool)
                {
                    _playerToken = result["Playertoken"];
                }
                ProcessResponse(result);
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));
    }

    // Call server for double action response

    public void DoubleAction()
    {
        // A double round plays a single hand, so ProcessResponse reads one hand from this reply
        // and from later ones until the next new game.
        handsHold = 1;
        
        StatTracker.instance.AddIntStat(GC.gameName + "_Double", 1);
        IsCalling = true;

        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "mvpplay";
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("gameid", _gameId);
        dataPosted.AddValue("coins", "0");
        dataPosted.AddValue("handcount", "0");
        dataPosted.AddValue("playaction", "double");
        dataPosted.AddValue("hold", "0:0:0:0:0");

        string jsonToSend = dataPosted.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callback) =>
        {
            if (callSuccess)
            {
                result = JSON.Parse(callback.Message);
                if (result["IsSuccess"].AsBool)
                {
                    _playerToken = result["Playertoken"];
                }
                ProcessResponse(result);
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));

    }

    // Call server for double select action response

    public void DoubleSelectAction(int index)
    {
        StatTracker.instance.AddIntStat(GC.gameName + "_DoubleSelect", 1);
        IsCalling = true;

        string hold = "";

        // Builds a one-hot hold string. For index 2 it is "0:0:1:0:0". An index outside 0 to 4
        // gives all zeros.
        for (int i = 0; i < 5; i++)
        {
            if (index == i)
            {
                hold += "1:";
            }
            else
            {
                hold += "0:";
            }
        }

        hold = hold.TrimEnd(':');

        GamePostData dataPosted = new GamePostData();
        dataPosted.Action = "mvpplay";
        dataPosted.AddValue("playertoken", _playerToken);
        dataPosted.AddValue("gameid", _gameId);
        dataPosted.AddValue("coins", "0");
        dataPosted.AddValue("handcount", "0");
        dataPosted.AddValue("playaction", "doubleselect");
        dataPosted.AddValue("hold", hold);

        string jsonToSend = dataPosted.ToJson();

        StartCoroutine(AsyncServiceCall((ServiceCallResult callback) =>
        {
            if (callSuccess)
            {
                result = JSON.Parse(callback.Message);
                if (result["IsSuccess"].AsBool)
                {
                    _playerToken = result["Playertoken"];
                }
                ProcessResponse(result);
            }
            IsCalling = false;
        }, new object[] { Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonToSend) }));
    }

    // Process result from every server call

    void ProcessResponse(JSONNode response)
    {
        int hands = handsHold;

        // Phase 0 always reads a single hand, whatever handsHold says.
        if (GC.phase == 0)
        {
            hands = 1;
        }

        // On a refusal, only the error notice is shown and Game_Control receives nothing.
        if (response["IsSuccess"].AsBool == false)
        {
            ProcessError(response["Message"]);
        }
        else
        {
            bool canDouble = response["GameResult"]["CanDouble"].AsBool;
            // Every per-hand array is sized from hands, with five cards per hand.
            int[,] suits = new int[hands, 5];
            int[,] ranks = new int[hands, 5];
            int[,] fiveWinCards = new int[hands, 5];
            int[] paytableIndex = new int[hands];
            float[] winAmount = new float[hands];
            float balance = 0.0f;

            // From phase 3 on, no hand data is read. The arrays stay at zero, and only the balance
            // and the double flag carry data.
            if (GC.phase < 3)
            {
                for (int i = 0; i < hands; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        suits[i, j] = response["GameResult"]["HandResults"][i]["HandSuits"][j].AsInt;
                        ranks[i, j] = response["GameResult"]["HandResults"][i]["HandRanks"][j].AsInt;
                        var winCardsArray = response["GameResult"]["HandResults"][i]["WinCards"].AsArray; 
                        // A hand with no WinCards array gets -1 in all five of its slots.
                        if (winCardsArray != null)
                        {
                            fiveWinCards[i, j] = response["GameResult"]["HandResults"][i]["WinCards"][j].AsInt;
                        }
                        else
                        {
                            fiveWinCards[i, j] = -1;
                        }
                    }

                    // Parsed with the invariant culture, so a decimal point is expected. A missing
                    // WinAmount throws.
                    winAmount[i] = float.Parse(response["GameResult"]["HandResults"][i]["WinAmount"], CultureInfo.InvariantCulture);
                    paytableIndex[i] = response["GameResult"]["HandResults"][i]["PaytableIndex"].AsInt;
                }
            }

            // Each shown caller sets result to this same reply before calling, so Balance comes
            // from the current response.
            balance = float.Parse(result["Balance"], CultureInfo.InvariantCulture);
            GC.StoreResponse(balance, winAmount, suits, ranks, fiveWinCards, paytableIndex, canDouble);
        }

    }

    // Check to see if phone is connected to a network //

    public int CheckForInternetConnection()
    {
        StringBuilder sb_url = new StringBuilder();
        sb_url.Append(Endpoint.CGE);
        string url = sb_url.ToString();
        // The code waits on the calling thread until the request finishes. It returns 1 when there
        // is no error and 2 otherwise.
        WWW www = new WWW(url);
        do
        {
        } while ((!www.isDone));

        if (www.error == null)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
}
