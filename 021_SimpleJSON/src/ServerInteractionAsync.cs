/*
 * Drives login and spins against the game server with JSON posts and parses spin replies into data
 * classes. Start subscribes to ParameterScript, and StartLogin, the token event and the endpoint
 * event each check ContinueToRegister; when it is true, RegisterPlayer posts a register call whose
 * reply sets the player token, coin multiplier and balance. Spin posts the bet, and SpinDone
 * builds a SpinResult, takes the new token from it and hands it to GameController. SpinResult,
 * GameResult, Attachment, Pick and SlotRow read their fields from the parsed JSON and divide money
 * amounts by Common.CoinMultiplier.
 */
using UnityEngine;
using Utility.SimpleJSON;
using System;

public class ServerInteractionAsync : MonoBehaviour {

	public static ServerInteractionAsync instance;

	/// <summary>
	/// Minimum number of seconds between StartLogin and telling the HUD that registration is done.
	/// </summary>
	public const float ShowTitleLength = 3f;

    private string _gameId = "15";
	//Default token in editor
	private string _playerToken = "YOUR_PLAYER_TOKEN";

	private string LogExceptionMessage = "";
	private readonly string _register = "register";
	private readonly string _spin = "nslotspin";
	private readonly string _log = "clientlog";

	/// <summary>
	/// Reset by StartLogin; RegisterPlayerDone measures the elapsed time from it.
	/// </summary>
	private DateTime showTitle = DateTime.Now;

	void Awake()
	{
		// The first instance is kept, and any later copy destroys its whole GameObject.
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
	}

	public void StartLogin()
	{
		showTitle = DateTime.Now;
		UIController.instance.SetStatus("Logging in...");
		CheckContinueToRegister();
	}

	private void EndpointConfigSetEvent()
    {
        CheckContinueToRegister();
    }

	private void TokenSetEvent()
    {
        // The token is copied before the check so that RegisterPlayer sends the host's token
        // rather than the editor default.
        _playerToken = ParameterScript.Instance.Token;
		CheckContinueToRegister();
    }

	private void CheckContinueToRegister()
	{
		// Because this runs for each of the three triggers, whichever comes last starts
		// registration, and once both values are ready every later trigger calls RegisterPlayer as
		// well.
		if(ParameterScript.Instance.ContinueToRegister)
		{
			RegisterPlayer();
		}
	}

	public void RegisterPlayer()
	{
		StatTracker.instance.SetPlayerToken(_playerToken);
		StatTracker.instance.AddIntStat(Common.Stats.tt_play.ToString(), 1);

		UIController.instance.SetStatus("Registering Player...");

		GamePostData postData = new GamePostData();
        postData.Action = _register;
		postData.AddValue("gameid", _gameId);
		postData.AddValue("playertoken", _playerToken);
		// The player token also serves as user name and password.
		postData.AddValue("username", _playerToken);
		postData.AddValue("password", _playerToken);

        string json = postData.ToJson();
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(json), RegisterPlayerDone);
	}

	private void RegisterPlayerDone(ServiceCallResult callbackResult)
	{
		JSONNode parsedJsonNode;
		bool r = CheckMessageSuccess(callbackResult, out parsedJsonNode);

		if(r)
		{
			//Smooth start based on splash
			TimeSpan elapsedTime = DateTime.Now - showTitle;
			// If the reply comes 1.2 s after StartLogin, the HUD is told 1.8 s later; after 3 s or
			// more it is told at once.
			if(elapsedTime.TotalSeconds < ShowTitleLength)
			{
				float delayTime = (float)(ShowTitleLength - elapsedTime.TotalSeconds);
				EnumeratorManager.instance.AddDelayCallback(this, delayTime, HudController.instance.RegisterPlayerDone);
			}
			else
			{
				//Let the HUD controller know we are done and ready to set balance in bar
				HudController.instance.RegisterPlayerDone(null);
			}

			// Each reply carries a new token, which replaces the old one for the next call.
			_playerToken = parsedJsonNode["Playertoken"];

			JSONNode Config = parsedJsonNode["Configuration"];
			if(Config != null)
			{
				// The index is reset to the first coin size on every login, so CoinSizes must hold
				// at least one entry.
				JSONArray CoinSizes = Config["CoinSizes"].AsArray;
				
				System.Collections.Generic.List<double> CoinSizeValues = new System.Collections.Generic.List<double>();
				
				foreach(JSONNode coin in CoinSizes)
				{
					CoinSizeValues.Add(coin.AsDouble);
				}
				
				Common.CoinMultiplierIndex = 0;

				Common.CoinMultiplier = CoinSizeValues[Common.CoinMultiplierIndex];
			}
			
			// The raw balance is turned into coins: 50 with a multiplier of 0.5 gives 100, while
			// AdController gets the raw 50.
			Common.Balance = (parsedJsonNode["Balance"].AsDouble) / Common.CoinMultiplier;

			//NOTE: AppId (trackId) comes with the server connection
			AdController.Initialize(parsedJsonNode["TrackId"], _gameId, (float)parsedJsonNode["Balance"].AsDouble);
			
			HudController.instance.SetBalance(Common.Balance);
		}
		else
		{
            // parsedJsonNode is non-null only when the reply parsed, so the server's message is
            // shown when there is one and a local network error otherwise.
            if (parsedJsonNode != null)
            {
                MenuController.instance.ShowError(ErrorAction.Quit, parsedJsonNode["Message"]);
            }
            else
            {
                MenuController.instance.LocalNetworkError(ErrorAction.Quit);
            }
        }
	}

    /// <summary>
    /// Success needs a transport success, a message that is neither null nor the text "null", JSON
    /// that parses, and a true IsSuccess field; any exception counts as failure, and parsedJsonNode
    /// stays null unless parsing produced a node.
    /// </summary>
    private bool CheckMessageSuccess(ServiceCallResult callbackResult, out JSONNode parsedJsonNode)
    {
        parsedJsonNode = null;

        if (!callbackResult.Success)
        {
            return false;
        }

        if (callbackResult.Message == null || callbackResult.Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = JSON.Parse(callbackResult.Message);

            if (!parsedJsonNode["IsSuccess"].AsBool)
            {
                return false;
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

	public void Spin()
	{
		GamePostData postData = new GamePostData();
		postData.Action = _spin;
		postData.AddValue("paylines",  (Common.Paylines).ToString());
		// The server is sent the coin size index, not the multiplier value.
		postData.AddValue("coin_size",  (Common.CoinMultiplierIndex).ToString());
		postData.AddValue("playertoken",  _playerToken);
		postData.AddValue("gameid",  _gameId);
		postData.AddValue("multiplier",  (Common.Bet).ToString());
		
		string json = postData.ToJson();
		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(json), SpinDone);
	}

	public void SpinDone(ServiceCallResult callbackResult)
	{
		JSONNode parsedJsonNode;
		bool r = CheckMessageSuccess(callbackResult, out parsedJsonNode);

		if(r)
		{
			SpinResult spinResult = new SpinResult(parsedJsonNode);
			_playerToken = spinResult.NewPlayerToken;
			Common.Balance = spinResult.Balance;

			HudController.instance.SetBalance(Common.PredictedBalance);
			GameController.instance.ParseSpinResult(spinResult);
		}
		else
		{
			// On failure the HUD spin state is reset so the player can spin again, then the error
			// is shown with the Splash action.
			NetSignalIndi.instance.OverrideBadSignal();
			HudController.instance.SpinDone();
			HudController.instance.SetCanSpin();

            if (parsedJsonNode != null)
            {
                MenuController.instance.ShowError(ErrorAction.Splash, parsedJsonNode["Message"]);
            }
            else
            {
                MenuController.instance.LocalNetworkError(ErrorAction.Splash);
            }
		}
	}
}

[System.Serializable]
public class SpinResult {
	
	public bool IsSuccess;
	public string Message;
	public string NewPlayerToken;
	public double Balance;
	public GameResult GameResult;
	public bool HasAttachments;
	public System.Collections.Generic.List<Attachment> Attachments = new System.Collections.Generic.List<Attachment>();
	
	/// <summary>
	/// Starts as failed with "Call Failed" and is filled only when IsSuccess is true; an exception
	/// resets it to failed with "Could not parse", but fields already read keep their values.
	/// Building it also reports a bet and the raw balance to AdController.
	/// </summary>
	public SpinResult(JSONNode result)
	{
		IsSuccess = false;
		Message = "Call Failed";
		try
		{   
			if(result["IsSuccess"].AsBool)
			{
				IsSuccess = true;
				Message = (string)result["Message"];
				Balance = (result["Balance"].AsDouble) / Common.CoinMultiplier;
				
				NewPlayerToken = (string)result["Playertoken"];

				GameResult gameResult = new GameResult(result["GameResult"]);

				this.GameResult = gameResult;

				
				HasAttachments = result["HasAttachments"].AsBool;
				
				AdController.Bet();
				AdController.UpdateBalance((float)result["Balance"].AsDouble);
				
				// Attachments are read only when HasAttachments is true; otherwise the list stays
				// empty.
				if(HasAttachments)
				{
                    foreach (JSONNode attachment in result["Attachments"].AsArray)
					{
						Attachments.Add(new Attachment(attachment));
					}
				}
			}
		}
		catch {
			IsSuccess = false;
			Message = "Could not parse";
		}
	}
	
	public int GetSymbol(int row, int column)
	{
		// GameResult is null after a failed or unparsed reply, so this throws then.
		if (GameResult == null)
			throw new Exception("Game Result is null");
		
		return GameResult.GetSymbol(row, column);
	}
}

[System.Serializable]
public class GameResult {
	
	public int ScatterWin = 0;
	public int ScatterSymbols = 0;
	public bool HasScatter;
	public System.Collections.Generic.List<SlotRow> Display = new System.Collections.Generic.List<SlotRow>();
	public System.Collections.Generic.List<int> PaylineWinnings = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> SymbolCounts = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> PaytableIndexes = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> Stops = new System.Collections.Generic.List<int>();
	
	public GameResult(JSONNode StateNode)
	{
		foreach(JSONNode rowNode in StateNode["Display"].AsArray)
		{
			Display.Add(new SlotRow(rowNode.AsArray));
		}
		foreach(JSONNode pWin in StateNode["PaylineWinnings"].AsArray)
		{
			// Winnings become coins rounded by Convert.ToInt32, which rounds halves to even: 1.25
			// with a multiplier of 0.5 gives 2.5, which becomes 2.
			PaylineWinnings.Add(Convert.ToInt32((pWin.AsDouble) / Common.CoinMultiplier));
		}
		foreach(JSONNode pWin in StateNode["SymbolCounts"].AsArray)
		{
			SymbolCounts.Add(pWin.AsInt);
		}
		foreach(JSONNode pWin in StateNode["PaytableIndexes"].AsArray)
		{
			PaytableIndexes.Add(pWin.AsInt);
		}
		foreach(JSONNode stop in StateNode["Stops"].AsArray)
		{
			Stops.Add(stop.AsInt);
		}
		
		HasScatter = StateNode["HasScatter"].AsBool;
		
		// The scatter win uses the same coin conversion and rounding as payline winnings.
		ScatterWin = Convert.ToInt32((StateNode["ScatterWin"].AsDouble) / Common.CoinMultiplier);
		ScatterSymbols = StateNode["ScatterSymbols"].AsInt;
	}
	
	//row 0-2 starting from the bottom going up
	//column 0-4 starting from the left going to the right
	public int GetSymbol(int row, int column)
	{
		// Display is indexed by column first and RowItems by row; an index past either list's end
		// throws with both values in the message.
		if(Display.Count - 1 < column)
			throw new Exception("Column " + column + " (Row " + row + ") does not exist!");

		if(Display[column].RowItems.Count - 1 < row)
			throw new Exception("Row " + row + " (Column " + column + ") does not exist!");
		
		return Display[column].RowItems[row];
	}
}

[System.Serializable]
public class Attachment {
	
	public System.Collections.Generic.List<Pick> Picks = new System.Collections.Generic.List<Pick>();
	
	public Attachment(JSONNode AttachementNode)
	{
		foreach(JSONNode pick in AttachementNode["Picks"].AsArray)
		{
			Picks.Add(new Pick(pick));
		}
	}
}

[System.Serializable]
public class Pick {
	
	public string Symbol;
	public int Payout;
	
	public Pick(JSONNode ResultNode)
	{
		Symbol = (string)ResultNode["Symbol"];
		// Pick payouts use the same coin conversion as the other money fields.
		Payout = Convert.ToInt32((ResultNode["Payout"].AsDouble) / Common.CoinMultiplier);
	}
}

[System.Serializable]
public class SlotRow {
	
	public System.Collections.Generic.List<int> RowItems = new System.Collections.Generic.List<int>();
	
	public SlotRow(JSONArray Row)
	{
		// Each array item becomes one int symbol in the row.
		foreach(JSONNode item in Row)
		{
			RowItems.Add(item.AsInt);
		}
	}
}
