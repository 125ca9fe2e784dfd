/*
 * Talks to the game server for login and for each move of the card game, and copies the replies
 * into GameState. Login starts at StartLogin: ParameterScript's token and endpoint callbacks and a
 * direct check all lead to CheckContinueRegister, which calls RegisterPlayer once ParameterScript
 * allows it. Each request is a GamePostData built from the game id and the current player token.
 * It is turned into JSON and sent to Endpoint.CGE, and move replies go through ProcessResponse.
 * IsCalling is raised before a request and lowered by its reply, and Update flags a connection
 * error when a call stays open for 20 seconds.
 */
using Utility.SimpleJSON;
using UnityEngine;
using Assets.Scripts;
using System;
using System.Text;

public class ServerInteraction : MonoBehaviour
{
	public static ServerInteraction Instance;
    private static string _duuid = "";
    private static readonly string _sessionId = "empty";
    /// <summary>
    /// Sent with every request and replaced by the Playertoken field of each successful register or
    /// move reply, so later calls use the newest token.
    /// </summary>
    public static string _playerToken = "";
    private DateTime currentTime = DateTime.Now;
    /// <summary>
    /// startTime is reset every frame while no call is open, so the timeout counts from the last
    /// idle frame before a call began.
    /// </summary>
    private DateTime startTime = DateTime.Now;
    private static int tries = 0;
    private static int retryCount = 3;
    /// <summary>
    /// Timeout in milliseconds; 20000 is 20 seconds.
    /// </summary>
    private static int timeoutLength = 20000;
    private static long loadingLength = 1000;
    /// <summary>
    /// Raised at the start of each request and lowered in its reply callback or in ConnectionError.
    /// Update times out calls while it stays raised.
    /// </summary>
    public static bool IsCalling = false;

    void Awake()
    {
        Instance = this;
        _duuid = SystemInfo.deviceUniqueIdentifier;
    }

    public void Login(string playerToken)
    {
        IsCalling = true;
        RegisterPlayer();
    }

    void Update()
    {
        if (IsCalling)
        {
            currentTime = DateTime.Now;
            // Example: with startTime at 0 ms and the clock at 20000 ms, the error flags are set.
            // They are set again every frame until IsCalling drops, and ShowError is not called
            // here.
            if ((long)((currentTime - startTime).TotalMilliseconds) >= timeoutLength)
            {
                GameState.HasError = true;
                GameState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|Error #0004";
            }
        }
        else
        {
            currentTime = DateTime.Now;
            startTime = DateTime.Now;
        }
    }

    void Start()
	{
		Instance = this;
        _duuid = SystemInfo.deviceUniqueIdentifier;
	}

    public void StartLogin()
	{
        // Both callbacks and this direct check go through CheckContinueRegister, so registration
        // starts as soon as any of them finds ParameterScript ready.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
        CheckContinueRegister();
	}

    private void TokenSetEvent()
    {
        CheckContinueRegister();
    }

    private void EndpointConfigSetEvent()
    {
        CheckContinueRegister();
    }

    private void CheckContinueRegister()
    {
        if(ParameterScript.Instance.ContinueToRegister)
        {
            // The token is copied first because RegisterPlayer sends _playerToken, not the
            // ParameterScript value.
            _playerToken = ParameterScript.Instance.Token;
            Debug.Log("Token received");
            RegisterPlayer();   
        }
            
    }

    /// <summary>
    /// Starts a hand with bet as the coin count and all five hold flags cleared.
    /// </summary>
    public void NewGameAction(int bet)
	{
        IsCalling = true;
        GamePostData GameData = new GamePostData();
        GameData.Action = "vpplay";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("coins", bet.ToString());
        GameData.AddValue("playaction", "newgame");
        GameData.AddValue("hold", "0:0:0:0:0");

        string json = GameData.ToJson();
        string result = "";
        // On failure, ConnectionError lowers IsCalling and the reply is not parsed. On success,
        // IsCalling drops only after ProcessResponse has updated GameState.
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(json), (callback) => 
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
	}

    /// <summary>
    /// Sends the draw action with the hold flags from holds. Only the first five entries are read,
    /// so holds needs at least five.
    /// </summary>
    public void DrawAction(int[] holds)
    {
        IsCalling = true;
        string holdsString = "";
        for(int i = 0; i < 5; i++)
        {
            holdsString += holds[i] + ":";
        }
        // Example: holds {1,0,1,0,0} builds "1:0:1:0:0:", and the trim removes the trailing colon
        // to give "1:0:1:0:0".
        holdsString = holdsString.TrimEnd(':');

        GamePostData GameData = new GamePostData();
        GameData.Action = "vpplay";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("coins", "0");
        GameData.AddValue("playaction", "draw");
        GameData.AddValue("hold", holdsString);

        string json = GameData.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

    /// <summary>
    /// Sends the double play action with zero coins and cleared hold flags.
    /// </summary>
    public void DoubleAction()
    {
        IsCalling = true;
        GamePostData GameData = new GamePostData();
        GameData.Action = "vpplay";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("coins", "0");
        GameData.AddValue("playaction", "double");
        GameData.AddValue("hold", "0:0:0:0:0");

        string json = GameData.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

    public void DoubleSelectAction(int index)
    {
        IsCalling = true;
        string holdsString = "";
        // Builds a hold string with a single flag set: index 3 gives "0:0:0:1:0", and an index
        // outside 0 to 4 leaves all zeros.
        for (int i = 0; i < 5; i++)
        {
            if (index == i)
            {
                holdsString += "1:";
            }
            else
            {
                holdsString += "0:";
            }
        }
        holdsString = holdsString.TrimEnd(':');

        GamePostData GameData = new GamePostData();
        GameData.Action = "vpplay";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("coins", "0");
        GameData.AddValue("playaction", "doubleSelect");
        GameData.AddValue("hold", holdsString);

        string json = GameData.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
            // The sound is picked after ProcessResponse because that call sets GameState.HasWin
            // from WinAmount.
            if (GameState.HasWin)
            {
                SoundController.Instance.PlayWinUp();
            }
            else
            {
                SoundController.Instance.PlayLose();
            }
        });
    }

    /// <summary>
    /// Sends the collect play action, with zero coins and cleared hold flags as in DoubleAction.
    /// </summary>
    public void CollectAction()
    {
        IsCalling = true;
        GamePostData GameData = new GamePostData();
        GameData.Action = "vpplay";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("coins", "0");
        GameData.AddValue("playaction", "collect");
        GameData.AddValue("hold", "0:0:0:0:0");

        string json = GameData.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

    public void UpdateplayerSession()
    {
        IsCalling = true;
        GamePostData GameData = new GamePostData();
        GameData.Action = "updateplaysession";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("updateslot", "true");

        string json = GameData.ToJson();
        string result = "";
        // The reply is only logged. It is not parsed, IsCalling drops whether or not the call
        // succeeded, and ConnectionError is never called.
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            IsCalling = false;
        });
    }

    public void RegisterPlayer()
	{
        // StatTracker gets the token that is about to be sent, not the one the reply returns.
        StatTracker.instance.SetPlayerToken(_playerToken);

        IsCalling = true;
        GamePostData GameData = new GamePostData();
        GameData.Action = "register";
        GameData.AddValue("gameid", GameSettings.Instance.GameId);
        GameData.AddValue("playertoken", _playerToken);
        GameData.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);

        string json = GameData.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), (callback) =>
        {
            Debug.Log(callback.Message);
            result = callback.Message;
            if (!callback.Success)
            {
                ConnectionError();
                return;
            }
            JSONNode node = JSON.Parse(result);
            // A rejected login shows the server's Message and leaves WaitForLogin unchanged.
            if(!node["IsSuccess"].AsBool)
            {
                GameState.HasError = true;
                GameState.LastErrorMessage = string.Format("{0}", node["Message"].Value);
                GameState.Instance.ShowError();
            }
            else
            {
                // The cast truncates, so a Balance of 125.9 becomes 125.
                GameState.CurrentBalance = (int)(node["Balance"].AsDouble);
                _playerToken = (string)(node["Playertoken"]);
                
                AdController.Initialize((string)(node["TrackId"]), GameSettings.Instance.GameId, GameState.CurrentBalance);

                JSONNode configuration = node["Configuration"];
                // Any exception while reading Configuration is caught and logged, so WaitForLogin
                // is still cleared. CoinDisplays needs at least as many entries as CoinSizes.
                try
                {

                    JSONArray configBetValues = configuration["CoinSizes"].AsArray;
                    JSONArray configBetDisplays = configuration["CoinDisplays"].AsArray;
                    BetSelector.Instance.Values = new string[configBetValues.Count];
                    BetSelector.Instance.BetValues = new double[configBetValues.Count];
                    for (int i = 0; i < configBetValues.Count; i++)
                    {
                        BetSelector.Instance.Values[i] = configBetDisplays[i].Value;
                        BetSelector.Instance.BetValues[i] = configBetValues[i].AsDouble;
                    }
                    // Must come after the loop, since SetValues reads BetSelector.BetValues to
                    // build the payout table.
                    PaytableValueSwitcher.Instance.SetValues();
                }
                catch
                {
                    Debug.Log("No config");
                }
                GameState.WaitForLogin = false;
            }
            // Reached on both success and rejection, but not after a connection failure, which
            // returns earlier.
            GameState.HasChanged = true;
            IsCalling = false;
        });
	}

    /// <summary>
    /// A failed call has no reply to read: the connection error shows instead, and the call ends.
    /// </summary>
    private void ConnectionError()
    {
        IsCalling = false;
        GameState.HasError = true;
        GameState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|Error #0004";
        GameState.Instance.ShowError();
    }

    /// <summary>
    /// Copies a move reply into GameState: the cards, the win, the allowed actions, the balance and
    /// the paytable index. It then applies the doubling override and then the completion override,
    /// in that order.
    /// </summary>
    private void ProcessResponse(JSONNode response)
    {
        // On a failed reply the error is shown and the rest of this method is skipped.
        if(!response["IsSuccess"].AsBool)
        {
            GameState.HasError = true;
            GameState.LastErrorMessage = string.Format("{0}", response["Message"].Value);
            GameState.Instance.ShowError();
            return;
        }

        _playerToken = (string)(response["Playertoken"]);

		JSONArray HandSuits = response["HandSuits"].AsArray;
		JSONArray HandRanks = response["HandRanks"].AsArray;

        // Loops over HandSuits, so HandRanks and the GameState card arrays must have at least that
        // many entries.
        for (int i = 0; i < HandSuits.Count; i++)
        {
            GameState.CardRanks[i] = HandRanks[i].AsInt;
            GameState.CardSuits[i] = HandSuits[i].AsInt;
        }

        GameState.WinAmount = response["WinAmount"].AsDouble;
        GameState.HasWin = GameState.WinAmount > 0;

        // WinningCards and NonWinningCards are replaced only on a win; otherwise they keep their
        // earlier values.
        if (GameState.HasWin)
        {
            var winningCards = new System.Collections.Generic.List<int>();
            var nonWinningCards = new System.Collections.Generic.List<int>();
            JSONArray WinCards = response["WinCards"].AsArray;
            if (WinCards != null)
            {
                for (int i = 0; i < WinCards.Count; i++)
                {
                    int win = WinCards[i].AsInt;
                    // -1 marks a card outside the win. A winning entry adds its own value, and any
                    // other adds its position. Example: [0,-1,2,-1,-1] gives winners [0,2] and
                    // non-winners [1,3,4].
                    if (win != -1)
                    {
                        winningCards.Add(win);
                    }
                    else
                    {
                        nonWinningCards.Add(i);
                    }
                }
            }
            GameState.NonWinningCards = nonWinningCards.ToArray();
            GameState.WinningCards = winningCards.ToArray();
        }

        GameState.IsDoubling = response["IsDoubling"].AsBool;
        GameState.CanDraw = response["CanDraw"].AsBool;
        GameState.CanCollect = response["CanCollect"].AsBool;
        GameState.CanDouble = response["CanDouble"].AsBool;
        // Dealing is allowed only when no other action is: a reply with CanDraw true makes CanDeal
        // and CanChangeBet false.
        GameState.CanDeal = !GameState.CanDraw && !GameState.CanCollect && !GameState.CanDouble && !GameState.IsDoubling;
        GameState.CanChangeBet = GameState.CanDeal;
        // The balance is truncated to an int before it is stored and passed to AdController.
        GameState.CurrentBalance = (int)(response["Balance"].AsDouble);
        AdController.UpdateBalance(GameState.CurrentBalance);
        GameState.PaytableIndex = response["PaytableIndex"].AsInt;

        // During doubling every action flag is cleared. CanChangeBet is already false here, since
        // IsDoubling made CanDeal false above.
        if (GameState.IsDoubling)
        {
            GameState.CanDraw = false;
            GameState.CanCollect = false;
            GameState.CanDouble = false;
            GameState.CanDeal = false;
        }

        // Checked last so that it overrides the doubling block: a complete game always allows
        // dealing and bet changes.
        bool Complete = response["IsComplete"].AsBool;
        if (Complete)
        {
            GameState.CanDraw = false;
            GameState.CanCollect = false;
            GameState.CanDouble = false;
            GameState.CanDeal = true;
            GameState.CanChangeBet = true;
        }
    }
}
