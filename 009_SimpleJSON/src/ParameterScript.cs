/*
 * Gathers a login token and a server endpoint before registration can go ahead, and defines
 * several enums used elsewhere. SetUpCallbacks registers one callback for each value: a callback
 * runs at once if its value is ready, or waits on an event. If either value is still awaited, it
 * asks the "GamePlayerController" object to supply them. SetToken raises the token event directly.
 * SetCasinoId sends a "serverconfig" request, and CasinoEndpointDone stores the returned address
 * and raises the endpoint event.
 */
using UnityEngine;

using System;
using System.Text;


public class ParameterScript : MonoBehaviour
{
	public static ParameterScript Instance;

	bool IsTokenSet= false;
	[HideInInspector]
	public bool WaitForToken = false;

	bool IsEndpointConfigSet = false;
	[HideInInspector]
	public bool WaitForEndpointConfig = false;

	[Header ("Login Token")]
	public string Token;
	public event Action TokenSetEvent;

	[Header ("Endpoint Config")]
	public int CasinoId;
	public event Action EndpointConfigSetEvent;

	void Awake ()
	{
		Instance = this;
		// The device identifier is only the default token and stays in use until SetToken replaces
		// it.
		Token = SystemInfo.deviceUniqueIdentifier;
		WaitForToken = true;
		WaitForEndpointConfig = true;
	}

	public void SetUpCallbacks (Action TokenCallback, Action EndpointConfigCallback)
	{
		bool waitToken = SetTokenCallback (TokenCallback);
		bool waitEndpoint = SetEndpointConfigCallback (EndpointConfigCallback);

		if (waitToken || waitEndpoint) {
			GameObject tmp = GameObject.Find ("GamePlayerController");
			tmp.SendMessage ("GetParameters");
		}
	}

	/// <summary>
	/// Returns false when the token is not awaited, and then the callback is neither run nor
	/// subscribed.
	/// </summary>
	bool SetTokenCallback (Action Callback)
	{
		if (WaitForToken) {
			if (!TokenContinue) {
				this.TokenSetEvent += Callback;
			} else {
				Callback ();
			}
			return true;
		} else {
			return false;
		}
	}

	bool SetEndpointConfigCallback (Action Callback)
	{
		if (WaitForEndpointConfig) {
			if (!EndpointConfigContinue) {
				this.EndpointConfigSetEvent += Callback;
			} else {
				Callback ();
			}
			return true;
		} else {
			return false;
		}
	}

	private void CasinoEndpointDone (ServiceCallResult result)
	{
		Utility.SimpleJSON.JSONNode dataObj;
		// When the response fails, the endpoints keep their old address, but the config still
		// counts as set and waiters are released.
		bool messageSuccess = result.CheckMessageSuccess (out dataObj);
		if (messageSuccess) {
			string address = dataObj ["ServerAddress"].Value;
			// Both endpoints get the same server address.
			Endpoint.CGE = address;
			Endpoint.CGEStats = address;
		}
		IsEndpointConfigSet = true;
		if (EndpointConfigSetEvent != null) {
			EndpointConfigSetEvent ();
		}
	}

	/// <summary>
	/// This counts as ready when the token is not awaited at all, or once SetToken has run.
	/// </summary>
	bool TokenContinue {
		get {
			if (WaitForToken) {
				return IsTokenSet;
			} else {
				return true;
			}
		}
	}

	bool EndpointConfigContinue {
		get {
			if (WaitForEndpointConfig) {
				return IsEndpointConfigSet;
			} else {
				return true;
			}
		}
	}

	public bool ContinueToRegister {
		get {
			if (TokenContinue && EndpointConfigContinue) {
				return true;
			} else {
				return false;
			}
		}
	}

	public static void Quit ()
	{
		GameObject tmp = GameObject.Find ("GamePlayerController");
		tmp.SendMessage ("ExitGame");
	}

	/// <summary>
	/// The event stays subscribed, so each later call raises it again for every earlier callback.
	/// </summary>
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
		this.CasinoId = casinoId;
		GamePostData data = new GamePostData ();
		data.Action = "serverconfig";
		data.Items.Add (new KeyedPostItem ("serverid", casinoId.ToString ()));
		string dataStr = data.ToJson();
		// The request goes to the current Endpoint.CGE, and the response then overwrites that same
		// field.
		Server.instance.Call (Endpoint.CGE, Encoding.ASCII.GetBytes (dataStr), this.CasinoEndpointDone);
	}

	public void SetAppId (string appId)
	{
		AdController.instance.AppId = appId;
	}
}
public enum ActionTypes
{
	ColorSpriteRenderer,
	ScaleSpriteRenderer,
	MoveTransform,
	MoveTransformLocal,
	RotateTransform,
	MoveRotateTransform,
	ColorImage,
	MoveImage,
	ScaleImage,
	ColorText,
	ColorMaterial
}

public enum AdEventsType
{
	Default,
	BigWin,
	HugeWin,
	MegaWin,
	Spins10,
	Spins100,
	Spins500,
	Spins1000,
	CreditsX2,
	Time2MinPlay,
	Time1DayInstall,
	Time5DayInstall,
	PurchaseReset,
	DailyRepeatedVisit
}

public enum ButtonAction
{
	Exit = 1,
	Reload = 2,
	ReturnToGame = 3
}

public enum EffectType
{
	Color = 0,
	Position = 1,
	Rotation = 2,
	PositionRotation = 3,
	Scale = 4
}

public enum GameAction
{
	Idle,
	Deal,
	Draw,
	Double,
	DoubleSelect,
	Collect
}

public enum GameErrorState
{
	/// <summary>
	/// The values are separate bits, so they can be combined as flags.
	/// </summary>
	InGame = 0x00000001,
	InSplash = 0x00000002
}

public enum NetworkEndpoint
{
	FenneRex,
	DalmetorPC,
	TestSite,
	Server,
	AzureServer,
	DevApiServer,
	LiveServer,
	EndpointConfigurationServer,
	/// <summary>
	/// These last two members are aliases that reuse earlier values, so they are not separate
	/// endpoints.
	/// </summary>
	CornePC = FenneRex,
	HannesPC = DalmetorPC
}
