/*
 * Holds the login token and casino id supplied from outside and lets other code wait until both
 * are ready. Awake sets the static Instance, a device-id token that SetToken can overwrite, and
 * both wait flags. SetUpCallbacks either runs each callback at once or hooks it to the matching
 * event, then asks GamePlayerController for parameters. SetToken raises the token event directly.
 * SetCasinoId sends a serverconfig request, and its reply, handled in CasinoEndpointDone, updates
 * the endpoints and raises the config event.
 */
using UnityEngine;
using System;

public class ParameterScript : MonoBehaviour
{
	public static ParameterScript Instance;

	[Header("Login Token")]
	public string Token;
	private bool IsTokenSet = false;
	[HideInInspector]
	public bool WaitForToken = false;

	public event Action TokenSetEvent;

	[Header("Endpoint Config")]
	public int CasinoId;
	private bool IsEndpointConfigSet = false;
	[HideInInspector]
	public bool WaitForEndpointConfig = false;	

	public event Action EndpointConfigSetEvent;

	
	void Awake ()
	{
		Instance = this;

		//initial Token value before setter override
		Token = SystemInfo.deviceUniqueIdentifier;
		WaitForToken = true;
		WaitForEndpointConfig = true;
	}

	/// <summary>
	/// Asks GamePlayerController for parameters when at least one value is still awaited; if both
	/// flags are off, nothing is sent.
	/// </summary>
	public void SetUpCallbacks (Action TokenCallback, Action EndpointConfigCallback)
	{
		bool WaitToken = SetTokenCallback (TokenCallback);
		bool WaitEndpoint = SetEndpointConfigCallback (EndpointConfigCallback);

		if (WaitToken || WaitEndpoint) {
			GameObject gameController = GameObject.Find ("GamePlayerController");
			gameController.SendMessage ("GetParameters");
		}
	}

	/// <summary>
	/// The callback waits on the event until the token arrives, or runs at once if it already has.
	/// When WaitForToken is off, the callback is neither stored nor called, and false is returned.
	/// </summary>
	private bool SetTokenCallback (Action Callback)
	{
		if (WaitForToken) {

			if (!TokenContinue) {
				TokenSetEvent += Callback;
			} else {
				Callback ();
			}

			return true;
		}

		return false;
	}

	private bool SetEndpointConfigCallback (Action Callback)
	{
		if (WaitForEndpointConfig) {

			if (!EndpointConfigContinue) {
				EndpointConfigSetEvent += Callback;
			} else {
				Callback ();
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// The config counts as set even when the reply fails; Endpoint.CGE and CGEStats are replaced
	/// only on success. Subscribers stay attached after the event fires.
	/// </summary>
	private void CasinoEndpointDone (ServiceCallResult result)
	{
		Utility.SimpleJSON.JSONNode ServerAddress;
		bool success = result.CheckMessageSuccess (out ServerAddress);

		if (success) {
			string serverAddressValue = ServerAddress ["ServerAddress"].Value;
			Endpoint.CGE = serverAddressValue;
			Endpoint.CGEStats = serverAddressValue;
		}

		IsEndpointConfigSet = true;

		if (EndpointConfigSetEvent != null) {
			EndpointConfigSetEvent ();
		}
	}

	bool TokenContinue {
		get { 
			if (WaitForToken) {
				return IsTokenSet;
			}

			return true;
		}
	}

	bool EndpointConfigContinue {
		get {
			if (WaitForEndpointConfig) {
				return IsEndpointConfigSet;
			}

			return true;
		}
	}

	public bool ContinueToRegister {
		get {
			if (TokenContinue && EndpointConfigContinue) {
				return true;
			}

			return false;
		}
	}

	public static void Quit()
	{
		GameObject gameController = GameObject.Find ("GamePlayerController");
		gameController.SendMessage ("ExitGame");
	}

	public void SetToken (string token)
	{
		Token = token;
		IsTokenSet = true;

		if (TokenSetEvent != null) {
			TokenSetEvent ();
		}
	}

	public void SetCasinoId (int casinoId)
	{
		CasinoId = casinoId;

		GamePostData gamePostData = new GamePostData ();		
		gamePostData.Action = "serverconfig";
		gamePostData.Items.Add (new KeyedPostItem ("serverid", casinoId.ToString ()));

		string jsonData = gamePostData.ToJson ();

		Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(jsonData), CasinoEndpointDone);
	}

	public void SetAppId (string appId)
	{
		AdController.instance.AppId = appId;
	}

}
