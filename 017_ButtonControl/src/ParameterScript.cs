using Utility.SimpleJSON;
using System.Text;
using UnityEngine;

/*
 * This is the main game script that sets the login token and endpoint config for the game.
 * It exists on the game scene to configure players/devices that come directly to the game scene from an html iframe etc.
 * It should exist on every game that requires game terminal detection.
 */

public class ParameterScript : MonoBehaviour
{
	#region Members
	public static ParameterScript Instance;
		
	// Login token
	private bool IsTokenSet = false;
	[HideInInspector] public bool WaitForToken = false;
	[Header("Login Token")]
	public string Token;
	public event System.Action TokenSetEvent;

	// Endpoint Config
	private bool IsEndpointConfigSet = false;
	[HideInInspector] public bool WaitForEndpointConfig = false;
	[Header("Endpoint Config")]
	public int CasinoId;
	public event System.Action EndpointConfigSetEvent;
	#endregion
	#region MonoBehaviour methods

	/*
	 * Awake
	 */
	void Awake()
	{
		Instance = this;
		
		// Use the device identifier as the initial login token
		Token = SystemInfo.deviceUniqueIdentifier;
		WaitForToken = true;
		
		// Set this to true to wait for the CasinoID detection
		WaitForEndpointConfig = true;
	}
	#endregion
	#region Public methods

	/*
	 * SetUpCallbacks
	 */	
	public void SetUpCallbacks(System.Action TokenCallback, System.Action EndpointConfigCallback)
	{
		// Both are called before the check so neither callback registration is skipped by
		// short-circuiting.
		bool a = SetTokenCallback(TokenCallback);
		bool b = SetEndpointConfigCallback(EndpointConfigCallback);

		// Parameters are requested from GamePlayerController only when at least one value is still
		// awaited.
		if (a || b)
		{
			GameObject GamePlayerController = GameObject.Find("GamePlayerController");
			GamePlayerController.SendMessage("GetParameters");
		}
	}

	/*
	 * SetTokenCallback
	 */	
	private bool SetTokenCallback(System.Action Callback)
	{
		if (WaitForToken)
		{
			// A callback is queued if the value has not arrived yet, or run at once if it already
			// has.
			if (!TokenContinue)
				TokenSetEvent += Callback;
			else
				Callback();
			return true;
		}
		return false;
	}
	
	/*
	 * SetEndpointConfigCallback
	 */
	private bool SetEndpointConfigCallback(System.Action Callback)
	{
		if (WaitForEndpointConfig)
		{
			if (!EndpointConfigContinue)
				EndpointConfigSetEvent += Callback;
			else
				Callback();
			return true;
		}
		return false;
	}

	/*
	 * CasinoEndpointDone
	 */
	private void CasinoEndpointDone(ServiceCallResult result)
	{
		JSONNode JSONObject;
		bool HasSucceeded = result.CheckMessageSuccess(out JSONObject);
		if (HasSucceeded)
		{
			string ServerAddress = JSONObject["ServerAddress"].Value;
			Endpoint.CGE = ServerAddress;
			Endpoint.CGEStats = ServerAddress;
		}
		// Marked set even when the call failed, so waiting callers go on with the endpoints
		// unchanged.
		IsEndpointConfigSet = true;

		if (EndpointConfigSetEvent != null)
		{
			EndpointConfigSetEvent();
		}
	}
	#endregion
	#region Public Read-Only Properties

	/*
	 * TokenContinue
	 */	
	private bool TokenContinue
	{
		// When not waiting for a value, it counts as ready.
		get { return WaitForToken ? IsTokenSet : true; }
	}
	
	/*
	 * EndpointConfigContinue
	 */
	private bool EndpointConfigContinue
	{
		get { return WaitForEndpointConfig ? IsEndpointConfigSet : true; }
	}
		
	/*
	 * ContinueToRegister
	 */
	public bool ContinueToRegister
	{
		get { return TokenContinue && EndpointConfigContinue; }
	}
	#endregion
	#region Public static methods

	/*
	 * Quit
	 */
	public static void Quit()
	{
		GameObject GamePlayerController = GameObject.Find("GamePlayerController");
		GamePlayerController.SendMessage("ExitGame");
	}
	#endregion
	#region App methods

	/*
	 * SetToken
	 */
	public void SetToken(string token)
	{
		Token = token;
		IsTokenSet = true;
		if (TokenSetEvent != null)
		{
			TokenSetEvent();
		}
	}

	/*
	 * SetCasinoId
	 */
	public void SetCasinoId(int casinoId)
	{
		CasinoId = casinoId;
		
		//Server Detection API	- to get CGE/CGEStats
		GamePostData GameData = new GamePostData();
		GameData.Action = "serverconfig";
		GameData.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));
		string JSONMessage = GameData.ToJson();
		// The request goes to the current CGE endpoint, and the reply replaces both CGE and
		// CGEStats.
		Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(JSONMessage), CasinoEndpointDone);
	}
	
	/*
	 * SetAppId
	 */
	public void SetAppId(string appId)
	{
		AdController.instance.AppId = appId;
	}
	#endregion
}
