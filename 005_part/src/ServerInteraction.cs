using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Utility.SimpleJSON;
using UnityEngine;

public class ServerInteraction : MonoBehaviour
{
	private static readonly string _duuid = "";
	private static readonly string _sessionId = "empty";
	public static string _playerToken = "";
	private static string gameID = "";
	private static string numberOfPaylines = "";


	private static int tries = 0;
	private static int retryCount = 3;
	private static int timeoutLength = 5000; //1 sec = 1000

	public static bool IsCalling = false;

	private string 		coinsMultHold;
	private string 		coinSizeHold;
	private JSONNode 	result;

	public GameEngine 	gameEngine;
	public StartUp  	startUp;

	public NoticeMenu   noticeMenu;

	//new stuff for checking time-out
	WWW serviceCall;
	private bool serviceCallIsActive = false;
	private bool canWaitForTimeOut = false;
	private int waitTimeOutCount = 0;
	public static bool isInSplashScreen = false;
	

	private bool isSpinning = false;

	//boolean to check if spin failed
	public bool spinFailed = false;

	public TextMesh registerTxt;

	[HideInInspector]
	public bool startGame = false;

	private void Start()
	{
		isInSplashScreen = true;
		gameID = startUp.gameID;
	}

	//This is the async coroutine function that the gameEngine will call to send data to the server
	private IEnumerator AsyncServiceCall(Action<ServiceCallResult> callback, object[] parameters)
	{
		bool timeout = false;
		bool errorOccurred = false;
		
		
		string url = (string)parameters[0];
		byte[] data = (byte[])parameters[1];
		
		Dictionary<string, string> ht = new Dictionary<string, string>();
		ht.Add("content-type", "application/json");
		tries = 0;
		ht.Add("retry-count", tries.ToString());
		
		DateTime t1 = DateTime.Now;
		// Up to retryCount attempts; with 3, the retry label shows "Retry... 1/2" and "Retry...
		// 2/2", and the third failure ends the loop.
		while(tries < retryCount)
		{
			WWW wFile = new WWW(url, data, ht);
			
			while (!wFile.isDone) 
			{
				// Elapsed time is measured from t1, which is reset after each failed attempt, so
				// every attempt gets its own timeoutLength window of 5000 ms.
				TimeSpan ts = DateTime.Now - t1;
				
				long TTL = (long)ts.TotalMilliseconds;
				
				if(TTL >= timeoutLength)
					break;
				
				yield return new WaitForSeconds(0.1f);
			}
			
			// An unfinished request after the timeout, or a body of the literal text "null",
			// counts as a failure and goes to the retry branch.
			if(!wFile.isDone || wFile.text == "null")
				errorOccurred = true;
			
			
			if(!errorOccurred)
			{
				// A finished request with a transport error or an empty body is also retried
				// rather than reported.
				if(wFile.error == null && wFile.text.Length > 0)
				{
					Debug.Log(wFile.text);
					callback(new ServiceCallResult(true, wFile.text));
					// Marks success so the failure handling below is skipped after the break.
					timeout = true;
					break;
				}
				else
				{
					errorOccurred = false;
					tries++;
					if(tries < retryCount)
						registerTxt.text = "Retry... " + tries + "/" + (retryCount - 1);
					
					
					// The header tells the server which attempt this is; the next loop pass builds
					// its request with the updated value.
					ht["retry-count"] = tries.ToString();
					t1 = DateTime.Now;
					yield return new WaitForSeconds(0.1f);
				}
			}
			else
			{
				errorOccurred = false;
				tries++;
				if(tries < retryCount)
					registerTxt.text = "Retry... " + tries + "/" + (retryCount - 1);
				
				ht["retry-count"] = tries.ToString();
				t1 = DateTime.Now;
				yield return new WaitForSeconds(0.1f);
			}
			
			Debug.Log("tries = " + tries);
		}
		
		// Reached only when every attempt failed; the callback then gets Success false and no
		// message.
		if(!timeout && tries == retryCount)
		{
			NetSignalIndi.instance.DisplaySignal(SignalState.Bad);
			
			//if this is a spin call, then just fail the spin, and return money to player
			if(isSpinning)
			{
				spinFailed = true;
				gameEngine.spinFailed = true;
				
				gameEngine.StopSpin();
			}

			StartCoroutine(noticeMenu.SetUpCloseNoticeMenu("Connection Error|Please ensure that you are connected to the internet.|Error #0004"));

			callback(new ServiceCallResult(false, null));
		}
	}

	//Processes the response
	void ProcessResponse(JSONNode response)
	{
		Debug.Log(response);

		//Display the message in the response and continue

		string responseText = response["Message"];

		StartCoroutine(noticeMenu.SetUpCloseNoticeMenu(responseText));
	}

	//This needs the player token and game id
	public void RegisterPlayer(string playerToken)
	{
		_playerToken = playerToken;
		gameID = startUp.gameID;
		StatTracker.instance.SetPlayerToken(_playerToken);

		GamePostData newData = new GamePostData();
		newData.Action = "register";
		newData.AddValue("gameid", gameID);
		newData.AddValue("playertoken", _playerToken);
		newData.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);
		newData.AddValue("config", "default");
		string jsonText = newData.ToJson();

		//Set this up for checking for the isdone in the "AsyncServiceCall" callback
		StartCoroutine(AsyncServiceCall((callResult => {
			if(callResult.Success)
			{
				result = JSON.Parse(callResult.Message);
				
				//Do a null and a call failed check first
				if(callResult.Message != "null")
				{
					if(result["IsSuccess"].AsBool)
					{
						//Player token
						_playerToken = result["Playertoken"];
						
						//Track "START UP"!
						StatTracker.instance.AddIntStat(startUp.statsID + "_play", 1f);
						
						//Not in the splash screen anymore
						isInSplashScreen = false;
						
						//Set the balance info
						gameEngine.holdBalance = (float)result["Balance"].AsDouble;
						gameEngine.balance = (float)result["Balance"].AsDouble;
						gameEngine.balanceTxt.text = gameEngine.balance.ToString("F2");
						
						//Get coin size
						double tempCoinSize = result["Configuration"]["CoinSizes"][0].AsDouble;
						string tempFormat = result["Configuration"]["DisplayFormat"];
						char removeChars = '"';
						tempFormat = tempFormat.TrimStart(removeChars);
						tempFormat = tempFormat.TrimEnd(removeChars);
						
						//add all the coin sizes to an array
						gameEngine.SetCoinSizesToArray(result);
						
						//Start the game engine
						StartCoroutine(startUp.StartGame());
						
						// Set after StartGame is started, so code polling startGame sees true only
						// after a successful registration.
						startGame = true;
						
						AdController.Initialize(result["TrackId"], gameID, gameEngine.balance);
					}
					else
					{
						ProcessResponse(result);
					}
				}
			}
		}), new object[]{ Endpoint.CGE, System.Text.ASCIIEncoding.ASCII.GetBytes( jsonText )}));
	}

	//This needs reguardless the player token, game id, number of paylines
	public void GetSpinResult(string playerToken, int paylines, int coinsPerLine, double coinSize)
	{	
		spinFailed = false;
		isSpinning = true;
		gameID = startUp.gameID;
		
		//Get the spin from the engine
		GamePostData newData = new GamePostData();
		newData.Action = "nslotspin";
		newData.AddValue("paylines", paylines.ToString());
		newData.AddValue("multiplier", coinsPerLine.ToString());
		// The coin size is formatted with the invariant culture.
		newData.AddValue("coin_size", coinSize.ToString(System.Globalization.CultureInfo.InvariantCulture)); //use the coin size the user selected, not the one the ConfigApp gave us in registration
		newData.AddValue("playertoken", _playerToken);
		newData.AddValue("gameid", gameID);
		
		string jsonText = newData.ToJson();
		
		StartCoroutine(AsyncServiceCall((callResult => {

			if(callResult.Success)
			{
				// The result is kept in a field shared with registration, so a later response
				// overwrites it.
				result = JSON.Parse(callResult.Message);
				
				//Do a null and a call failed check first
				if(callResult.Message != "null")
				{
					if(result["IsSuccess"].AsBool)
					{
						//store the result so the game engine can acces the spin result
						_playerToken = result["Playertoken"];
						GameEngine.result 	= result;
						
						gameEngine.StoreAndDisplaySpinResult();
					}
					else
					{
						ProcessResponse(result);
					}
				}
			}
			
			// Runs on success and on failure, because the failure path also invokes the callback.
			isSpinning = false;
		}), new object[]{ Endpoint.CGE, System.Text.ASCIIEncoding.ASCII.GetBytes( jsonText )}));
	}

	/// <summary>
	/// Checks for internet connection.
	/// </summary>
	public int CheckForInternetConnection()
	{
		StringBuilder finalUrl = new StringBuilder();
		finalUrl.Append("https://www.google.com");

		WWW connectionTest = new WWW(finalUrl.ToString());

		// This busy-waits on the calling thread until the request is done, blocking the frame for
		// the whole request.
		do
		{
			
		} while(!connectionTest.isDone);

		if(connectionTest.error == null) // plugged in and working
			return 1;
		else
			return 2;
	}
}
