/*
 * Sends login, registration and video-poker play actions to the server as JSON, then copies each
 * parsed reply into CurrentState and the UI singletons. Login stores the token and hooks
 * ParameterScript callbacks, and registration runs once ParameterScript reports
 * ContinueToRegister. Each play action builds a GamePostData with action "vpplay", the player
 * token, a coin amount and a five-slot hold mask, posts it as ASCII bytes and passes the parsed
 * reply to ProcessResponse. IsCalling marks a request in flight. The token is replaced by the one
 * each reply returns, so the next request carries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

public class ServerInteraction : MonoBehaviour
{
	/// <summary>
	/// Set in Start; other scripts reach this component through it.
	/// </summary>
	public static ServerInteraction Instance;

	/// <summary>
	/// Shared busy flag: set before each request and cleared when its callback finishes or
	/// CallFailed reports no reply.
	/// </summary>
	public static bool IsCalling = false;

	/// <summary>
	/// Replaced in Start by the device's unique identifier, which RegisterPlayer sends as duuid.
	/// </summary>
	static string _duuid = "12345";

	/// <summary>
	/// Overwritten by the Playertoken field of every parsed reply.
	/// </summary>
	static string _playerToken = "";

	static int tries = 0;
	static int retryCount = 3;

	static int timeoutLength = 10 * 1000; // 10 seconds

	public void Login (string playerToken)
	{
		// The busy flag stays set until the registration reply arrives.
		IsCalling = true;
		_playerToken = playerToken;
		StartLogin();
	}
	// Use this for initialization
	void Start ()
	{
		Instance = this;
		_duuid = SystemInfo.deviceUniqueIdentifier;
	}

	public void StartLogin()
	{

		// Both handlers, and the call just after, go through CheckContinueRegister, so
		// RegisterPlayer runs on whichever check first finds ContinueToRegister set, and on any
		// later check that also finds it set.
		ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
		CheckContinueRegister();
	}

	void TokenSetEvent()
	{
		_playerToken = ParameterScript.Instance.Token;
		CheckContinueRegister();
	}
	void EndpointConfigSetEvent()
	{
		CheckContinueRegister();
	}

	void CheckContinueRegister() {
		if (ParameterScript.Instance.ContinueToRegister)
		{
			// The token is reread from ParameterScript right before registering.
			_playerToken = ParameterScript.Instance.Token;
			RegisterPlayer();
		}
	}

	public void NewGameAction(int bet)
	{
		IsCalling = true;
		GamePostData gdata = new GamePostData();
		gdata.Action = "vpplay";
        gdata.AddValue("gameid", GameSettings.Instance.GameId);
        gdata.AddValue("playertoken", _playerToken);
        // Only a new game sends the bet; every other play action sends coins 0.
        gdata.AddValue("coins", bet.ToString());
        gdata.AddValue("playaction", "newgame");
		// Nothing is held on a fresh deal, so all five slots are 0.
		gdata.AddValue("hold", "0:0:0:0:0");
		var  jsonData = gdata.ToJson();
		string result = "";
        // On a reply, the parsed node goes to ProcessResponse before the busy flag clears; a
        // failed call stops in CallFailed.
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
            if (CallFailed(callback)) return;
            result = callback.Message;
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
	}

    public void DrawAction(int[] holds)
    {
        IsCalling = true;
        string holdString = "";
        // Only the first five entries of holds are read, so it needs at least five; {1,0,0,1,0}
        // gives "1:0:0:1:0" once the trailing colon is trimmed.
        for(int i = 0; i < 5; i++)
        {
            holdString += holds[i] + ":";
        }

        holdString = holdString.TrimEnd(':');

        GamePostData gdata = new GamePostData();
        gdata.Action = "vpplay";
        gdata.AddValue("gameid", GameSettings.Instance.GameId);
        gdata.AddValue("playertoken", _playerToken);
        gdata.AddValue("coins", "0");
        gdata.AddValue("playaction", "draw");
        gdata.AddValue("hold", holdString);
        var jsonData = gdata.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
            if (CallFailed(callback)) return;
            result = callback.Message;
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

    public void DoubleAction()
    {
        IsCalling = true;

        GamePostData gdata = new GamePostData();
        gdata.Action = "vpplay";
        gdata.AddValue("gameid", GameSettings.Instance.GameId);
        gdata.AddValue("playertoken", _playerToken);
        gdata.AddValue("coins", "0");
        gdata.AddValue("playaction", "double");
        gdata.AddValue("hold", "0:0:0:0:0");
        var jsonData = gdata.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
            if (CallFailed(callback)) return;
            result = callback.Message;
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }
    public void DoubleSelectAction(int index)
    {
        IsCalling = true;

        string holdString = "";
        for (int i = 0; i < 5; i++)
        {
            // The chosen card is marked 1 and the rest 0: index 2 gives "0:0:1:0:0", and an index
            // outside 0 to 4 gives all zeros.
            if(index == i)
            {
                holdString += "1" + ":";
            }
            else
            {
                holdString += "0" + ":";
            }
        }

        holdString = holdString.TrimEnd(':');
        GamePostData gdata = new GamePostData();
        gdata.Action = "vpplay";
        gdata.AddValue("gameid", GameSettings.Instance.GameId);
        gdata.AddValue("playertoken", _playerToken);
        gdata.AddValue("coins", "0");
        gdata.AddValue("playaction", "doubleSelect");
        gdata.AddValue("hold", holdString);
        var jsonData = gdata.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
            if (CallFailed(callback)) return;
            result = callback.Message;
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

    public void CollectAction()
    {
        IsCalling = true;
        GamePostData gdata = new GamePostData();
        gdata.Action = "vpplay";
        gdata.AddValue("gameid", GameSettings.Instance.GameId);
        gdata.AddValue("playertoken", _playerToken);
        gdata.AddValue("coins", "0");
        gdata.AddValue("playaction", "collect");
        gdata.AddValue("hold", "0:0:0:0:0");
        var jsonData = gdata.ToJson();
        string result = "";
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
            if (CallFailed(callback)) return;
            result = callback.Message;
            ProcessResponse(JSON.Parse(result));
            IsCalling = false;
        });
    }

	public void UpdateplayerSession()
	{
		IsCalling = true;
		GamePostData gdata = new GamePostData();
		gdata.Action = "updateplaysession";
		gdata.AddValue("gameid", GameSettings.Instance.GameId);
		gdata.AddValue("playertoken", _playerToken);
		gdata.AddValue("updateslot", "true");
			var jsonData = gdata.ToJson();
		string result = "";
		// This reply is not parsed; the callback only clears the busy flag.
		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), callback => {
			result = callback.Message;
			IsCalling = false;
		});
	}

	public void RegisterPlayer()
	{
		// StatTracker receives the token held before this request; the replacement token from the
		// reply is not passed to it here.
		StatTracker.instance.SetPlayerToken(_playerToken);
		IsCalling = true;
		GamePostData gdata = new GamePostData();
		gdata.Action = "register";
		gdata.AddValue("gameid", GameSettings.Instance.GameId);
		gdata.AddValue("playertoken", _playerToken);
		gdata.AddValue("duuid", _duuid);
		var  jsonData = gdata.ToJson();
		string result = "";
		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData),
		callback => {
				if (CallFailed(callback)) return;
				result = callback.Message;
				JSONNode jdat = JSON.Parse(result);
				if (!jdat["IsSuccess"].AsBool)
				{
					// The message is lower-cased and trimmed before comparing, so any casing of
					// this text also marks a session-update error.
					if (jdat["Message"].Value.ToLower().Trim() == "another game session open")
					{
						CurrentState.IsUpdateSessionError = true;
					}
					CurrentState.HasError = true;
					CurrentState.LastErrorMessage = string.Format("{0}", jdat["Message"].Value);
				}
				// The rest of the reply is still read when IsSuccess is false.
				_playerToken = (string)jdat["Playertoken"];
				CurrentState.CurrentBalance = jdat["Balance"].AsDouble;
				AdController.Initialize((string) jdat["TrackId"], GameSettings.Instance.GameId, (float) CurrentState.CurrentBalance);
				JSONNode config = jdat["Configuration"];

				// CoinDisplays sets the count and CoinSizes is read at the same positions:
				// displays ["0.10","0.20"] with sizes [0.1,0.2] give Bets[1] "0.20" and Amounts[1]
				// 0.2.
				JSONArray betSizes = config["CoinSizes"].AsArray;
				JSONArray betValues = config["CoinDisplays"].AsArray;

				BetLimits.Instance.Bets = new string[betValues.Count];
				BetLimits.Instance.Amounts = new double[betValues.Count];

				for (int pos = 0; pos < betValues.Count; pos++)
				{
					BetLimits.Instance.Bets[pos] = betValues[pos].Value;
					BetLimits.Instance.Amounts[pos] = betSizes[pos].AsDouble;
				}
				// The bet and paytable views refresh only after BetLimits has been filled.
				BetUpdater.Instance.SetValues();

				Paytable.Instance.SetLabels();
				IsCalling = false;
		});
	}

	/// <summary>
	/// A call that got no reply has no Message to parse: the connection error is shown and the call ends.
	/// </summary>
	bool CallFailed(ServiceCallResult callback)
	{
		// A successful call returns false and leaves the state untouched.
		if (callback.Success)
			return false;
		CurrentState.HasError = true;
		CurrentState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|Error #0004";
		IsCalling = false;
		return true;
	}

    void ProcessResponse(JSONNode response)
    {
        
		if (!response["IsSuccess"].AsBool)
		{
			CurrentState.HasError = true;
			CurrentState.LastErrorMessage = string.Format("{0}", response["Message"].Value);
		}
        _playerToken = (string)response["Playertoken"];


        JSONArray jSuits = response["HandSuits"].AsArray;
        JSONArray jRanks = response["HandRanks"].AsArray;

        for (int i = 0; i < jSuits.Count; i++)
        {
            // Suits index the first level of CardLib.Lib and ranks are 1-based: suit 2, rank 1
            // selects Lib[2][0].
            CurrentState.CardSprites[i] = CardLib.Instance.Lib[jSuits[i].AsInt][jRanks[i].AsInt - 1];
        }

        CurrentState.WinAmount = response["WinAmount"].AsDouble;
        CurrentState.HasWin = CurrentState.WinAmount > 0;


        if (CurrentState.HasWin)
        {
            List<int> wincards = new List<int>();
            List<int> nonwincards = new List<int>();
            // A -1 entry marks its position as non-winning, and any other entry is taken as a
            // winning card index: [0,-1,2,-1,-1] gives WinningCards [0,2] and NonWinningCards
            // [1,3,4]. Without a win, both arrays keep their earlier values.
            JSONArray wincardData = response["WinCards"].AsArray;
            if (wincardData != null)
            {
                for (int i = 0; i < wincardData.Count; i++)
                {
                    int index = wincardData[i].AsInt;
                    if (index != -1)
                        wincards.Add(index);
                    else
                        nonwincards.Add(i);
                }
            }

            CurrentState.NonWinningCards = nonwincards.ToArray();
            CurrentState.WinningCards = wincards.ToArray();
        }

        CurrentState.CanDraw = response["CanDraw"].AsBool;
        CurrentState.CanCollect = response["CanCollect"].AsBool;
        CurrentState.CanDouble = response["CanDouble"].AsBool;
        CurrentState.CurrentBalance = response["Balance"].AsDouble;
		AdController.UpdateBalance((float) CurrentState.CurrentBalance);
        CurrentState.PaytableIndex = response["PaytableIndex"].AsInt;
        CurrentState.isDoubling = response["IsDoubling"].AsBool;

        // While doubling, all four actions stay disabled until a later reply changes them.
        if (CurrentState.isDoubling)
        {
            CurrentState.CanDraw = false;
            CurrentState.CanCollect = false;
            CurrentState.CanDouble = false;
            CurrentState.CanDeal = false;
        }

        // Checked after doubling, so a complete hand re-enables Deal even if IsDoubling was also
        // set; otherwise CanDeal is left as it was.
        bool isComplete = response["IsComplete"].AsBool;
        if (isComplete)
        {
            CurrentState.CanDraw = false;
            CurrentState.CanCollect = false;
            CurrentState.CanDouble = false;
            CurrentState.CanDeal = true;
        }

        //Make sure updated
        UpdateBalance.UpdateOnNextFrame = true;
        // UpdateBalance and UpdateWin copy the new values into their fields on their next Update
        // and then clear these flags.
        UpdateWin.UpdateOnNextFrame = true;

    }

    DateTime currentTime = DateTime.Now;
    DateTime startTime = DateTime.Now;
}
