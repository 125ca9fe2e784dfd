/*
 * Sends register and spin requests to the game server as JSON posts and routes the replies into
 * GameControl, StartUp and the notice menu. Both public calls build a GamePostData body, encode it
 * as ASCII and pass it with the Endpoint.CGE address to AsyncServiceCall. AsyncServiceCall polls
 * the request, times it out and retries it before calling back. Each success stores the token the
 * server returns in the static _playerToken, so later requests send the newest one. A reply with
 * IsSuccess false shows the server's Message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Utility.SimpleJSON;
using UnityEngine.UI;

public class ServerCalls : MonoBehaviour {

	private JSONNode result;

	private static readonly string _duuid = "";
	private static readonly string _sessionId = "empty";

	public static string _playerToken = "";
	public static string gameID = "28";

	/// <summary>
	/// Retry state is static, so all instances share it. retryCount is the total number of
	/// attempts, and timeoutLength is in milliseconds.
	/// </summary>
	private static int tries = 0;
	private static int retryCount = 3;
	private static int timeoutLength = 5000;
	public static bool IsCalling = false;
	public static bool isInSplashScreen = true;

	public GameObject loadingIndi;

	public GameControl gameControl;
	public StartUp startUp;
	public MenuNoticeCred noticeMenu;
	private WWW serviceCall;
	private bool serviceCallIsActive;
	private bool canWaitForTimeOut;
	private int waitTimeOutCount = 0;

	/// <summary>
	/// Set only by GetSpinResult, so a final failure resets the board only for spin requests.
	/// AsyncServiceCall clears it when it ends.
	/// </summary>
	private bool isCalling = false;
	public bool callFailed = false;

	public Text registerTxt;

	[HideInInspector]
	public bool startGame = false;

	private string betArrStringHold;

	// Use this for initialization
	void Start () {
		gameID = startUp.gameID;
	}

	private IEnumerator AsyncServiceCall(Action <ServiceCallResult> callback, object[] parameters )
	{
		bool isSuccess = false;
		bool timedOut = false;

		tries = 0;

		// parameters holds the URL at index 0 and the request body at index 1.
		string postData = (string)parameters [0];
		byte[] bytes = (byte[])parameters [1];

		var headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		// The header starts at 0 and is rewritten after each failure, so the next attempt reports
		// how many attempts came before it.
		headers.Add("retry-count", tries.ToString());

		var requestTime = DateTime.Now;

		while (tries < retryCount)
		{
			var request = new WWW(postData, bytes, headers);
			long elapsedTime;
			// Polls every 0.1 seconds. If the request is still unfinished 5000 ms after
			// requestTime, the loop exits and the attempt counts as a timeout.
			while (!request.isDone) 
			{
				elapsedTime = (long)(DateTime.Now - requestTime).TotalMilliseconds;

				if(elapsedTime >= timeoutLength) 
				{
					break;
				}
				
				// Pause for a bit.
				yield return new WaitForSeconds(0.1f);
				
			}
			// A response whose text is literally null is handled as a timeout too.
			if (!request.isDone || request.text == "null")
			{
				timedOut = true;
			}

				if (!timedOut) 
				{
				// Success needs no error and a non-empty body. Anything else falls through as a
				// failed try.
				if (request.error == null && request.text.Length > 0) 
					{

					Debug.Log(request.text);
						callback(new ServiceCallResult(true, request.text));
						isSuccess = true;
						break;
					}
					
					timedOut = false;

					tries++;

				// The retry text shows only when another attempt follows. With retryCount 3 it
				// reads Retry... 1/2, then Retry... 2/2. The third failure shows nothing and ends
				// the loop.
				if (tries < retryCount) {
					registerTxt.text = "Retry... " + tries + "/" + (retryCount - 1);
				}

					headers["retry-count"] = tries.ToString();
					// The timeout clock restarts, so each attempt gets its own 5000 ms.
					requestTime = DateTime.Now;
					yield return new WaitForSeconds(0.1f);

				} 
				else 
				{
					timedOut = false;
					tries++;

				if (tries < retryCount) {
					registerTxt.text = "Retry... " + tries + "/" + (retryCount - 1);
				}

					headers["retry-count"] = tries.ToString();
					requestTime = DateTime.Now;
				yield return new WaitForSeconds(0.1f);
				}

			Debug.Log ("tries = " + tries);

		}
		
		// Reached after retryCount failures. The callback then gets Success false, which neither
		// caller's lambda acts on, so the connection notice is what the player sees.
		if (!isSuccess && tries == retryCount) 
		{

			NetSignalIndi.instance.DisplaySignal (SignalState.Bad);

			if (isCalling) {
				callFailed = true;
				gameControl.callFailed = true;
				gameControl.ResetBoard ();
			}

			noticeMenu.SetUpNotice ("Connection Error|Please ensure that you are connected to the internet.|Error #0004");

			callback(new ServiceCallResult(false, null));
		}

		// Runs on success and failure alike, clearing the spin flag and hiding the loading
		// indicator.
		isCalling = false;

		loadingIndi.SetActive (false);

	}

	private void ProcessResponse(JSONNode response)
	{
		Debug.Log(response);
		// Shows whatever Message field the server sent as a notice.
		string message = (string)response["Message"];

		noticeMenu.SetUpNotice (message);

	}

	public void RegisterPlayer(string playerToken)
	{
		_playerToken = playerToken;
		StatTracker.instance.SetPlayerToken (_playerToken);

		var jd = new GamePostData();
		jd.Action = "register";
		jd.AddValue("gameid", gameID);
		jd.AddValue ("playertoken", _playerToken);
		jd.AddValue ("duuid", SystemInfo.deviceUniqueIdentifier);
		jd.AddValue ("config", "default");
		
		string postData2 = jd.ToJson ();

		StartCoroutine(AsyncServiceCall(
			new Action <ServiceCallResult>(callResult =>
				{
				if(callResult.Success)
					{
					result = JSON.Parse(callResult.Message);

					// result is replaced on every successful reply, before this check. The branch
					// also needs IsSuccess to be true.
					if(callResult.Message!="null" && result["IsSuccess"].AsBool)
						{
							_playerToken = (string)result["Playertoken"];
						StatTracker.instance.AddIntStat(startUp.statsID + "_play",1f);

							double min = result["Configuration"]["CoinSizes"][0].AsDouble;

							string displayFormat = result["Configuration"]["DisplayFormat"].Value;
						displayFormat = displayFormat.TrimStart('"').TrimEnd('"');

						// Coin sizes and balance are set before WaitAndCheckForFeatures starts,
						// and that coroutine ends by starting the fade.
						gameControl.SetCoinSizesToArray(result);
						gameControl.balanceAmm = (float)result["Balance"].AsDouble;
						StartCoroutine(startUp.WaitAndCheckForFeatures());

				// Leaves the splash state and resets the loading indicator to the origin at 50 by
				// 50 before GetSpinResult shows it again.
				isInSplashScreen = false;
				startGame = true;

				loadingIndi.SetActive (false);
				loadingIndi.transform.position = new Vector2(0f, 0f);
				loadingIndi.GetComponent<RectTransform> ().sizeDelta = new Vector2 (50f, 50f);

				AdController.Initialize ((string)result["TrackId"], gameID, gameControl.balanceAmm);
					}
					else
					{					
						ProcessResponse(result);
					}
				}
			}),
		parameters: new object[] {Endpoint.CGE, Encoding.ASCII.GetBytes(postData2)}));

	}


	public void GetSpinResult(string betArrString, int totalWheels){

		// A spin that fails gives the table back (see AsyncServiceCall).
		isCalling = true;
		loadingIndi.SetActive (true);
		betArrStringHold = betArrString;

		var jd = new GamePostData();
		jd.Action = "spinroulette";
		jd.AddValue ("playertoken", _playerToken);
		jd.AddValue ("bets", betArrString);
		jd.AddValue("gameid", gameID);
		jd.AddValue ("spincount", totalWheels.ToString());

		string postData2 = jd.ToJson ();


		StartCoroutine(AsyncServiceCall(
			new Action <ServiceCallResult>(callResult =>
				{
				if(callResult.Success)
					{
					result = JSON.Parse(callResult.Message);

					if(callResult.Message!="null" && result["IsSuccess"].AsBool)
					{
						_playerToken = (string)result["Playertoken"];

				// On success GameControl receives the whole parsed reply to drive the wheels. On a
				// refused spin the board is reset after the message is shown.
				gameControl.SetResultAndStartWheels (result);
					}
					else
					{					
						ProcessResponse(result);
						gameControl.ResetBoard ();
					}
				}
			}),
			parameters: new object[] {Endpoint.CGE,Encoding.ASCII.GetBytes(postData2)}));
		
	}



}
