/*
 * Talks to the game server through JSON POST requests: registration and each blackjack action
 * build a GamePostData body, and the instance actions start it with MakeCall and let Update poll
 * it. Update times each attempt against timeoutLength, resends it until retryCount is reached,
 * then passes the finished or abandoned request to processGameActionResult2, which turns the reply
 * into a GameAction for the GameController. Surrender, getInteractiveGameSession and
 * UpdateplayerSession go instead through the static processGameActionResult, which waits in a loop
 * and returns the result to its caller. Both paths share the static json, tries, startTime and
 * player token, and each new instance call replaces the pending serviceCall.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using Model;
using Utility.SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using Controller;

using Debug = UnityEngine.Debug;

namespace Utility
{
	public class CasinoGameEngine : MonoBehaviour
	{ 

		/// <summary>
		/// Set to true once a register reply succeeds; nothing in this class sets it back.
		/// </summary>
		public static bool isInSplash;
		/// <summary>
		/// True while a request started by MakeCall is pending; Update polls only while it is set,
		/// and it is cleared before a result is handled or a retry is sent.
		/// </summary>
		public bool isCalling = false;

		static readonly string _appId = "huawei";
		static readonly string _duuid = "";

		//Connection Object
		static readonly string _sessionId = "empty";
		/// <summary>
		/// Sent as gameid in the game requests, as slotid when updating the play session, and
		/// passed to AdController.Initialize.
		/// </summary>
		static readonly string _gameId = "4";
		/// <summary>
		/// Set by RegisterPlayer, then replaced by the Playertoken of each successful reply, so
		/// later requests carry the token the server last returned.
		/// </summary>
		static string _playerToken = "";
		/// <summary>
		/// Body of the most recent request; Update resends this exact string on a timeout, so it
		/// has to stay the same while a call is pending.
		/// </summary>
		static string json;
		/// <summary>
		/// Number of resends for the current call; each action method resets it to zero before
		/// sending.
		/// </summary>
		static int tries = 0;
		static int retryCount = 3;
		/// <summary>
		/// Per-attempt timeout in milliseconds, measured from startTime.
		/// </summary>
		static int timeoutLength = 10000;
		/// <summary>
		/// Set when Update gives up, which sends processGameActionResult2 to the connection-error
		/// result.
		/// </summary>
		static bool timedOut = false;
		/// <summary>
		/// Send time of the current attempt, written both by MakeCall and by the static path.
		/// </summary>
		static DateTime startTime;
		public static bool IsCalling = false;
		public PlayerController playerCont;
		/// <summary>
		/// Its functionCalled value picks the parser in processGameActionResult2, and it receives
		/// every result of the polled path.
		/// </summary>
		public GameController gc;

		/// <summary>
		/// Written by RegisterPlayer and then by Update on each polled frame with the current retry
		/// count.
		/// </summary>
		public Text statusTxt;


		JSONNode result;
		/// <summary>
		/// Request that Update polls; each MakeCall replaces it.
		/// </summary>
		WWW serviceCall;
		/// <summary>
		/// Raw text of the last register reply, kept for GetPlayerDetails.
		/// </summary>
		string serviceCallHold;

		// Use this for initialization
		void Start ()
		{
			// Both callbacks lead to the same check, so registration starts from whichever
			// callback finds ParameterScript ready to continue.
			ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
		
		}

		public void StartLogin(string ptoken){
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

		void CheckContinueRegister()
		{
			// Does nothing until ParameterScript allows it; each call that gets past this check
			// sends a new register request.
			if (ParameterScript.Instance.ContinueToRegister)
			{
				playertoken = ParameterScript.Instance.Token;
				RegisterPlayer(playertoken);
			}
		}

		string playertoken = "";



		/// <summary>
		/// Stores the token for later requests and for the stat tracker, builds a register body and
		/// starts it through MakeCall; the reply is read by processGameActionResult2, whose
		/// Register branch applies when gc.functionCalled equals Register.
		/// </summary>
		public void RegisterPlayer (string playerToken)
		{
			statusTxt.text = "Before Tries";
			_playerToken = playerToken;
			StatTracker.instance.SetPlayerToken(_playerToken);

			GamePostData pd = new GamePostData ();
			pd.Action = "register";
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("playertoken", playerToken);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			// A fresh random value makes each request body differ from the previous one.
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());

			json = pd.ToJson ();

			// Resetting the retry state here makes Update's timeout counting start from this call.
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		/// <summary>
		/// Parses the cached register reply: success gives the token and Balance, the two known
		/// refusal messages map to marker names with balance -1, and any other refusal or a parse
		/// exception leaves the Not Found player with balance 0.
		/// </summary>
		public Player GetPlayerDetails ()
		{
			Player player = new Player ("Not Found", 0.0);
			try{
				JSONNode response = JSON.Parse (serviceCallHold);
				if (response ["IsSuccess"].AsBool) {
					player = new Player (_playerToken, response ["Balance"].AsDouble);
				} else if (response ["Message"].ToString ().Contains ("Another game session open")) {
					player = new Player ("[ANOTHER_SESSION_OPEN]", -1.0);
				} else if (response ["Message"].ToString ().Contains ("Login Error")) {
					player = new Player ("[LOGIN ERROR]", -1.0);
				}
			}catch(Exception e){
				Debug.Log ("Error Decrypting JSON - " + e.Message);
			}
			return player;
		}

			

	


		public void Deal (double betAmount)
		{
	
			// Reported before the request is built, so it happens whether or not the deal request
			// later succeeds.
			AdController.Bet();

			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", GameAction.DEAL);
			// Two decimals with the invariant culture, so a bet of 5 is sent as 5.00 and the
			// decimal separator is a dot whatever the device locale.
			pd.AddValue ("bet", betAmount.ToString("F2", CultureInfo.InvariantCulture));
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		/// <summary>
		/// Same request shape as Deal without the bet; the outcome arrives later through Update and
		/// processGameActionResult2.
		/// </summary>
		public void Hit ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", GameAction.HIT);
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		public void Stand ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", "stand");
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		public void Split ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", "split");
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		public void Double ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", "double");
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		public void Insurance ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", "insurance");
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			tries = 0;
			timedOut = false;
			MakeCall (Endpoint.CGE, json);
		}

		/// <summary>
		/// Unlike the instance actions, this waits inside processGameActionResult until the reply
		/// arrives or the retries run out, and returns the parsed GameAction to the caller instead
		/// of sending it to the GameController.
		/// </summary>
		public static GameAction Surrender ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegameplay";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("sessionid", _sessionId);
			pd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
			pd.AddValue ("gameid", _gameId);
			pd.AddValue ("interaction", "surrender");
			pd.AddValue ("rnd", UnityEngine.Random.value.ToString ());
			json = pd.ToJson ();
			return processGameActionResult (Endpoint.CGE, json);
		}

		/// <summary>
		/// Asks for the current game state with only the token and game id, returning the result
		/// the same waiting way.
		/// </summary>
		public static GameAction getInteractiveGameSession ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "interactivegamestate";
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("gameid", _gameId);
			json = pd.ToJson ();
			return processGameActionResult (Endpoint.CGE, json);
		}

		/// <summary>
		/// Sends appid, token and slotid; the returned GameAction is discarded, though a successful
		/// reply still updates the stored token, the balance and the bet on the player controller.
		/// </summary>
		public static void UpdateplayerSession ()
		{
			GamePostData pd = new GamePostData ();
			pd.Action = "updateplaysession";
			pd.AddValue ("appid", _appId);
			pd.AddValue ("playertoken", _playerToken);
			pd.AddValue ("slotid", _gameId);
			pd.AddValue ("updateslot", "true");
			json = pd.ToJson ();
			processGameActionResult (Endpoint.CGE, json);
		}

		/// <summary>
		/// Starts a non-blocking POST, records the start time that Update measures the timeout
		/// from, and sets isCalling so Update begins polling.
		/// </summary>
		void MakeCall (string url, string json)
		{
			Dictionary<string, string> headers = new Dictionary<string, string> ();
			headers.Add ("content-type", "application/json");
			// Tells the server which attempt this is, 0 for the first send.
			headers.Add ("retry-count", tries.ToString ());
			startTime = DateTime.Now;
			// Encoding.ASCII replaces any non-ASCII character of the body with a question mark.
			serviceCall = new WWW (url, Encoding.ASCII.GetBytes (json), headers);
			isCalling = true;
		}


		public void Update()
		{
			if (this.isCalling) {
				statusTxt.text = "tries = " + tries;

				// Once tries reaches retryCount the last attempt still gets its timeout window
				// before the call is handed over.
				if (!serviceCall.isDone) 
				{
					// Elapsed time of the current attempt; with timeoutLength 10000, a request
					// still pending 10.2 seconds after MakeCall leads to a retry or to giving up.
					long stop = (long)(DateTime.Now - startTime).TotalMilliseconds;
					if ( stop >= timeoutLength)
					{
						NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
					

						// With tries starting at 0 this allows four sends: the first plus retries
						// at tries 1, 2 and 3; the fourth timeout hands over the unfinished
						// request.
						if (tries >= retryCount)
						{
							isCalling = false;
							timedOut = true;
							processGameActionResult2(serviceCall);
						}
						else
						{
							// Cleared so that MakeCall can set it again, which restarts the
							// timeout window with the raised count.
							isCalling = false;
							tries++;
							Debug.Log("Retrying Now!");
							MakeCall(Endpoint.CGE, json);
						}
					}
				} 
				else
				{
					// Reached on completion; processGameActionResult2 treats an unfinished call
					// as a connection error.
					Debug.Log("CallIsDone");
					isCalling = false;
					processGameActionResult2(serviceCall);
				}
			}
		}

		/// <summary>
		/// Starts from a connection-error result and overwrites it only when the request is done,
		/// has no error, was not abandoned and returned text; the Register branch fills in the
		/// login details, the other branch builds the dealer and player hands, and the outcome goes
		/// to gc.processGameActionResult at the end.
		/// </summary>
		void processGameActionResult2(WWW serviceCall)
		{
			bool hasError = false;
			GameAction g = new GameAction { IsSuccess = false, 
				Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004" };
			
			// A body of the literal text null counts as a failed call, like an unfinished one.
			if (!serviceCall.isDone || serviceCall.text == "null") {
				hasError = true;
			}

			if (!hasError)
			{

				Debug.Log("Call Finished = " + serviceCall.text);
				if ((serviceCall.error == null) && !timedOut) {
					// An empty body skips parsing and keeps the default connection-error result.
					if (serviceCall.text.Length > 0) {
						// The parser is chosen by the action the GameController last issued, not
						// by the content of the reply.
						if (gc.functionCalled == "Register")
						{
							JSONNode root = JSON.Parse (serviceCall.text);
							// Cached for GetPlayerDetails, which the player controller reads
							// during SetPlayer, on a refusal too.
							serviceCallHold = serviceCall.text;
							playerCont.SetPlayer();
							if (root ["IsSuccess"].AsBool) {
								// The token returned here replaces the stored one for all later
								// requests.
								_playerToken = (string)root ["Playertoken"];
								g.IsSuccess = root ["IsSuccess"].AsBool;
								g.Message = (string)root ["Message"];

								playerCont.SetCoinSizesToArray(root);

								isInSplash = true;
								// The balance is narrowed to float for the ad controller.
								AdController.Initialize ((string)root ["TrackId"],_gameId,(float)root ["Balance"].AsDouble);
							} else {
								// Another open session goes on to LoginState, which offers to update it.
								g.IsSuccess = playerCont.Player.Name == "[ANOTHER_SESSION_OPEN]";
								g.Message = (string)root ["Message"];
							}
						}
						else
						{
							try {
								JSONNode root = JSON.Parse (serviceCall.text);
								if (root ["IsSuccess"].AsBool) {
									_playerToken = (string)root ["Playertoken"];
									g.IsSuccess = root ["IsSuccess"].AsBool;
									g.Message = (string)root ["Message"];
									// All game values below are read from the Body object of the
									// reply.
									JSONNode body = root ["Body"].AsObject;
									g.Balance = body ["Balance"].AsDouble;
									// The player balance changes here, before the GameController
									// sees the result.
									Controller.GameController.sPlayerController.UpdatePlayerBalance (g.Balance);
									g.Bet = body ["Bet"].AsDouble;
									g.CanDouble = body ["CanDouble"].AsBool;
									g.CanInsure = body ["CanInsure"].AsBool;
									// The insurance flag comes only from the first player hand.
									g.hasInsured = body ["PlayerHand"][0]["InsuranceTaken"].AsBool;
									g.CanSplit = body ["CanSplit"].AsBool;
									g.Win = body ["Win"].AsDouble;
									JSONNode dealer = body ["HouseHand"].AsObject;
									g.DealerHand = new Hand { 
										HandNo = dealer ["HandNo"].AsInt,
										IsBlackjack = dealer ["IsBlackjack"].AsBool,
										IsHandComplete = dealer ["IsHandCompleted"].AsBool, 
										Total = dealer ["Total"].AsInt
									};
									// Deal With Dealer's Hand
									foreach (JSONNode t in dealer ["Cards"].AsArray) {
										g.DealerHand.AddCard (new Card (t ["CardSuit"].AsInt, t ["CardType"].AsInt));
									}

									// Deal With Player's Hand(s)
									foreach (JSONNode h in body ["PlayerHand"].AsArray) {
										// One Hand is built for each entry of PlayerHand, so a
										// split reply gives several, added in the order of the
										// reply.
										Hand ph = new Hand {
											HandNo = h ["HandNo"].AsInt,
											IsBlackjack = h ["IsBlackJack"].AsBool,
											IsHandComplete = h ["IsHandCompleted"].AsBool,
											Total = h ["Total"].AsInt,
											IsBust = (h ["Total"].AsInt > 21),
											IsPush = h ["IsPush"].AsBool,
											IsWin =	h ["IsWin"].AsBool,
											Win = h ["Win"].AsInt
										};
										foreach (JSONNode c in h ["Cards"].AsArray) {
											ph.AddCard (new Card (c ["CardSuit"].AsInt, c ["CardType"].AsInt));
										}
										g.PlayerHands.Add (ph);
									}
								} else {
									g.Message = (string)root ["Message"];
									g.IsSuccess = root ["IsSuccess"].AsBool;
								}
							} catch (Exception ex) {
								g.Message = "Error Decrypting JSON - " + ex.Message;
								g.IsSuccess = false;
								Debug.Log(g.Message);
							}
						}
					}
				} 
				else {
					// Reached when the request reported an error or Update abandoned it.
					NetSignalIndi.instance.DisplaySignal (SignalState.Bad);
					g.Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004";
					g.IsSuccess = false;
				}

			}
			else {
				NetSignalIndi.instance.DisplaySignal (SignalState.Bad);
				g.Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004";
				g.IsSuccess = false;
			} 

			Debug.Log (g.Message);
			// Delivers the outcome, success or failure, to the GameController.
			gc.processGameActionResult (g);

		}


		/// <summary>
		/// Sends the request and loops on the calling thread until it completes or the retries run
		/// out, so the caller is held for the whole wait; the reply is then parsed like the
		/// non-Register branch of processGameActionResult2, and the bet is also recorded through
		/// PlaceInGameBet.
		/// </summary>
		static GameAction processGameActionResult (string url, string json)
		{
			bool hasError = false;
			tries = 0;
			GameAction g = new GameAction { IsSuccess = false, 
				Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004" };
			Dictionary<string,string> headers = new Dictionary<string,string>();
			headers.Add("content-type","application/json");
			headers ["retry-count"] = tries.ToString();
			WWW serviceCall = new WWW (url, Encoding.ASCII.GetBytes (json), headers);
			startTime = DateTime.Now;

			// Counting from tries 0, at most three sends are made: resends happen at tries 1 and
			// 2, and at tries 3 the loop stops without resending, leaving the last request
			// unfinished.
			while (!serviceCall.isDone && (tries <= retryCount)) 
			{
				// Uses the shared static startTime, which this method sets on each send.
				long stop = (long)(DateTime.Now - startTime).TotalMilliseconds;
				if (stop >= timeoutLength)
				{
					NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
					tries++;
					if (tries < retryCount)
					{
						headers ["retry-count"] = tries.ToString();
						serviceCall = new WWW (url, Encoding.ASCII.GetBytes (json), headers);
						startTime = DateTime.Now;
					}
				}
				// Only reached as 3 right after the third timeout, since tries grows only in the
				// timeout branch.
				if (tries == retryCount) {
					break;
				}
			}

			if (!serviceCall.isDone || serviceCall.text == "null") {
				hasError = true;
			}
				
			if (!hasError)
			{
				// A reported error or an empty body falls to the connection-error result below.
				if ((serviceCall.error == null) && (serviceCall.text.Length > 0)) {
					try {
						JSONNode root = JSON.Parse (serviceCall.text);
						if (root ["IsSuccess"].AsBool) {
							Debug.Log(root);
							_playerToken = (string)root ["Playertoken"];
							g.IsSuccess = root ["IsSuccess"].AsBool;
							g.Message = (string)root ["Message"];
							JSONNode body = root ["Body"].AsObject;
							g.Balance = body ["Balance"].AsDouble;
							Controller.GameController.sPlayerController.UpdatePlayerBalance(g.Balance);
							g.Bet = body ["Bet"].AsDouble;
							// Unlike the polled path, this also records the bet with the player
							// controller.
							Controller.GameController.sPlayerController.PlaceInGameBet(g.Bet);
							g.CanDouble = body ["CanDouble"].AsBool;
							g.CanInsure = body ["CanInsure"].AsBool;
							g.hasInsured = body ["PlayerHand"][0]["InsuranceTaken"].AsBool;
							g.CanSplit = body ["CanSplit"].AsBool;
							g.Win = body ["Win"].AsDouble;
							JSONNode dealer = body ["HouseHand"].AsObject;
							g.DealerHand = new Hand { 
								HandNo = dealer ["HandNo"].AsInt,
								IsBlackjack = dealer ["IsBlackjack"].AsBool,
								IsHandComplete = dealer ["IsHandCompleted"].AsBool, 
								Total = dealer ["Total"].AsInt
							};
							// Deal With Dealer's Hand
							foreach (JSONNode t in dealer ["Cards"].AsArray) {
								g.DealerHand.AddCard (new Card (t ["CardSuit"].AsInt, t ["CardType"].AsInt));
							}
								
							// Deal With Player's Hand(s)
							foreach (JSONNode h in body ["PlayerHand"].AsArray) {
								Hand ph = new Hand {
									HandNo = h ["HandNo"].AsInt,
									IsBlackjack = h ["IsBlackJack"].AsBool,
									IsHandComplete = h ["IsHandCompleted"].AsBool,
									Total = h ["Total"].AsInt,
									IsBust = (h ["Total"].AsInt > 21),
									IsPush = h ["IsPush"].AsBool,
									IsWin =	h ["IsWin"].AsBool,
									Win = h ["Win"].AsInt
								};
								foreach (JSONNode c in h ["Cards"].AsArray) {
									ph.AddCard (new Card (c ["CardSuit"].AsInt, c ["CardType"].AsInt));
								}
								g.PlayerHands.Add (ph);
							}
						} else {
							g.Message = (string)root ["Message"];
							g.IsSuccess = root ["IsSuccess"].AsBool;
						}
					} catch (Exception ex) {
						g.Message = "Error Decrypting JSON - " + ex.Message;
						g.IsSuccess = false;
						Debug.Log(g.Message);
					}
						
				} 
				else {
					NetSignalIndi.instance.DisplaySignal (SignalState.Bad);
					g.Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004";
					g.IsSuccess = false;
				}

			}
			else {
				NetSignalIndi.instance.DisplaySignal (SignalState.Bad);
				g.Message = "Connection Error|Please ensure that you are connected to the internet.|Error 0004";
				g.IsSuccess = false;
			}

			// The result goes back to the caller; this method does not pass it to the
			// GameController.
			return g;

		}
	}
}
