/*
 * Sends login and spin requests to a server as JSON, parses the replies with SimpleJSON and writes
 * the results into static GameState fields for other scripts to read. Start records the device
 * identifier and registers two callbacks; those callbacks and StartLogin all go through
 * CheckContinueRegister, which registers the player only when ParameterScript allows it. The
 * static IsCalling flag is raised before each request and lowered in its reply callback, and
 * SpinController waits on it before showing new symbols. PlayerToken is replaced from each parsed
 * reply and sent with the next request.
 */
using UnityEngine;
using System;
using System.Text;
using Utility.SimpleJSON;

public class ServerInteraction : MonoBehaviour
{
	public static ServerInteraction Instance;

	public static string PlayerToken = "";
	static string _duuid = "";

	/// <summary>
	/// True from the start of a request until its callback finishes; SpinController will not switch
	/// symbols while it is set.
	/// </summary>
	public static bool IsCalling = false;

	private static int tries = 0;
	private static int retryCount = 3;
	private static int timeoutLength = 20000;
	private static long loadingLength = 1000;


	void Start()
	{
		Instance = this;
		_duuid = SystemInfo.deviceUniqueIdentifier;

		// A login attempt is made when the token arrives and again when the endpoint config
		// arrives, so the order of the two events does not matter.
		ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
	}

	public void StartLogin()
	{
		CheckContinueRegister();
	}

	void TokenSetEvent()
	{
		CheckContinueRegister();
	}

	void EndpointConfigSetEvent()
	{
		CheckContinueRegister();
	}

	/// <summary>
	/// Each call made while ContinueToRegister is true sends another register request.
	/// </summary>
	void CheckContinueRegister()
	{
		if(ParameterScript.Instance.ContinueToRegister)
		{
			PlayerToken = ParameterScript.Instance.Token;

			RegisterPlayer();
		}
	}

	/// <summary>
	/// The server receives coinSize as sent (SpinController passes the multiplier index), while the
	/// local bet uses the multiplier value.
	/// </summary>
	public void Spin(int paylines, int coinsPerLine, int coinSize)
	{
		IsCalling = true;

		//Server request slot machine
		GamePostData postData = new GamePostData();
		postData.Action = "nslotspin";

		//Add all optional parameters
		postData.AddValue("paylines", paylines.ToString());
		postData.AddValue("multiplier", coinsPerLine.ToString());
		postData.AddValue("coin_size", coinSize.ToString());
		postData.AddValue("playertoken", PlayerToken);
		postData.AddValue("gameid", GameSettings.Instance.GameId);

		// For example, 10 paylines, 2 coins per line and a multiplier value of 0.5 give a LastBet
		// of 10.
		GameState.LastBet = paylines * coinsPerLine * Multipliers.Instance.GetValue();

		// The shown balance drops before any reply; ProcessSlotSpin later replaces
		// GameState.Balance with the server's figure.
		BalanceText.Instance.SubBalance(GameState.LastBet);

		// The spin before leaves no win or bonus for a refused or failed spin to show.
		Array.Clear(GameState.PaylineWinnings, 0, GameState.PaylineWinnings.Length);
		GameState.ScatterWin = false;

		//Construct remaining request
		string postJSON = postData.ToJson();

		Debug.Log(postData.Action);
		string result = "";

		// Encoding.ASCII turns any non-ASCII character in the values into '?'.
		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(postJSON), delegate(ServiceCallResult callback)
		{
			Debug.Log(System.DateTime.Now.ToLongTimeString());

			result = callback.Message;

			// A literal "null" reply counts as a connection failure here, but not in
			// RegisterPlayer.
			if (string.IsNullOrEmpty(result) || result == "null")
			{
				GameState.HasError = true;
				GameState.LastErrorAction = 2;
				GameState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|Error #0004";
			}
			else
			{
				// Only a reply is parsed; IsCalling is cleared in either case, so the spin
				// sequence carries on.
				ProcessSlotSpin(result);
			}
			
			IsCalling = false;
		});
	}

	public void ProcessSlotSpin(string response)
	{
		// Token and balance are taken before the success check, so a refused spin still replaces
		// both.
		JSONNode node = JSON.Parse(response);
		
		bool success = node["IsSuccess"].AsBool;
		string message = node["Message"].Value;
		double balance = node["Balance"].AsDouble;
		string playerToken = node["Playertoken"].Value;
			
		PlayerToken = playerToken;
		GameState.Balance = balance;
		
		if (success)
		{
			JSONNode gameResult = node["GameResult"];
			
			//Set Display Symbols
			JSONArray display = gameResult["Display"].AsArray;
			
			// Display is filled reel by reel as Display[reel, row], so the reply must hold
			// MachineReels arrays of at least MachineRows entries.
			for (int i = 0; i < GameState.MachineReels; i++)
			{
				JSONArray row = display[i].AsArray;

				for (int j = 0; j < GameState.MachineRows; j++)
				{
					string symbol = row[j].Value;

					GameState.Display[i, j] = symbol;
				}
			}
			
			//Set Payline Winnings
			JSONArray paylineWinnings = gameResult["PaylineWinnings"].AsArray;
			
			// Only the first LastPaylineCount entries are copied; the rest keep the zeros written
			// by Spin.
			for (int i = 0; i < GameState.LastPaylineCount; i++)
			{
				double winningValue = paylineWinnings[i].AsDouble;
				GameState.PaylineWinnings[i] = winningValue;
			}
			
			//Set Symbol Counts

			JSONArray symbolCounts = gameResult["SymbolCounts"].AsArray;
			
			// SymbolCounts is not cleared in Spin, so entries past LastPaylineCount keep earlier
			// values.
			for (int i = 0; i < GameState.LastPaylineCount; i++)
			{
				int count = symbolCounts[i].AsInt;
				GameState.SymbolCounts[i] = count;
			}

			//Scatters
			if(gameResult["HasScatter"].AsBool)
			{
				GameState.ScatterWin = true;
				GameState.ScatterWinAmount = gameResult["ScatterWin"].AsDouble;
			}
			else
			{
				GameState.ScatterWin = false;
				GameState.ScatterWinAmount = 0;
			}

			//Bonus
			bool hasAttachments = node["HasAttachments"].AsBool;

			// Bonus data is reset only when attachments arrive; otherwise BonusValues and BonusWin
			// keep the last bonus. Only the first attachment is read, and picks paying 5 and 10
			// give BonusWin 15.
			if(hasAttachments)
			{
				GameState.BonusValues.Clear();
				GameState.BonusWin = 0;

				JSONNode bonusRound = node["Attachments"].AsArray[0];
				
				JSONArray picks = bonusRound["Picks"].AsArray;
				
				for(int i = 0; i < picks.Count; i++)
				{
					JSONNode pick = picks[i];
					
					GameState.BonusValues.Add(pick["Payout"].AsDouble);
					GameState.BonusWin += pick["Payout"].AsDouble;
				}
			}
		}
		else
		{
			// LastErrorAction is left as it was, and no error is shown here.
			GameState.HasError = true;
			GameState.LastErrorMessage = message;
		}
	}

	public void RegisterPlayer()
	{
		// Set at once so SpinController holds back until the reply callback clears it.
		IsCalling = true;
		StatTracker.instance.SetPlayerToken(PlayerToken);
		StatTracker.instance.AddIntStat("wsm_play", 1);

		GamePostData postData = new GamePostData();
		postData.Action = "register";

		//Add all optional parameters
		postData.AddValue("gameid", GameSettings.Instance.GameId);
		postData.AddValue("playertoken", PlayerToken);
		postData.AddValue("duuid", _duuid);

		//Construct remaining request
		string postJSON = postData.ToJson();
		
		Debug.Log(postData.Action);
		string result = "";
		
		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(postJSON), delegate(ServiceCallResult callback)
		                     {
			Debug.Log(System.DateTime.Now.ToLongTimeString());
			
			result = callback.Message;
			
			// Unlike Spin, this shows the error right away; there is no response to parse.
			if (string.IsNullOrEmpty(result))
			{
				GameState.HasError = true;
				GameState.LastErrorAction = 2;
				GameState.LastErrorMessage = String.Format("Connection Error|Please ensure that you are connected to the internet.|Error #0004");
				
				GameState.Instance.ShowError();
				IsCalling = false;
				return;
			}
			
			JSONNode jsonNode = JSON.Parse(result);
			
			// A refused login leaves PlayerToken, the balance and WaitForLogin unchanged.
			if (!jsonNode["IsSuccess"].AsBool)
			{
				GameState.HasError = true;
				GameState.LastErrorAction = 2;
				GameState.LastErrorMessage = jsonNode["Message"].Value;
			}
			else
			{
				PlayerToken = jsonNode["Playertoken"].Value;
				GameState.Balance = jsonNode["Balance"].AsDouble;

				AdController.Initialize(jsonNode["TrackId"].Value, GameSettings.Instance.GameId, (float)GameState.Balance);
				
				BalanceText.Instance.SetBalance(GameState.Balance);
				
				// Cleared only after a successful login.
				GameState.WaitForLogin = false;

				JSONNode configNode = jsonNode["Configuration"];

				// If reading CoinSizes throws before the new array is made, the error is only
				// logged and Multipliers keeps its earlier array.
				try
				{
					JSONArray multipliers = configNode["CoinSizes"].AsArray;

					Multipliers.Instance.Multiplier = new double[multipliers.Count];

					for(int i = 0; i < multipliers.Count; i++)
					{
						Multipliers.Instance.Multiplier[i] = multipliers[i].AsDouble;
					}
				}
				catch(Exception)
				{
					Debug.Log("No config");
				}
			}
			
			// Reached by both a successful and a refused login, but not by an empty reply.
			GameState.HasChanged = true;
			
			IsCalling = false;
		});
	}

	void Update()
	{

	}
}
