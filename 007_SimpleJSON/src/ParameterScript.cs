/*
 * Holds the login token and casino id and gates startup on both. Awake marks the token and the
 * endpoint config as awaited. SetUpCallbacks runs each callback at once if its value is already
 * set, or otherwise queues it on an event. SetToken fires the token event. SetCasinoId posts a
 * serverconfig request, whose reply handler stores ServerAddress into Endpoint and fires the
 * config event. ContinueToRegister turns true once neither wait is pending.
 */
using UnityEngine;
using Utility.SimpleJSON;
using System.Text;

public class ParameterScript : MonoBehaviour 
{
	public static ParameterScript Instance;

	[Header("Login Token")]
	public string Token;

	[HideInInspector]
	public bool WaitForToken = false;

	bool IsTokenSet = false;

	public event System.Action TokenSetEvent;

	bool TokenContinue
	{
		get
		{
			if(WaitForToken)
			{
				return IsTokenSet;
			}
			else
				return true;
		}
	}

	[HideInInspector]
	public bool WaitForEndpointConfig = false;

	bool IsEndpointConfigSet = false;

	public event System.Action EndpointConfigSetEvent;

	bool EndpointConfigContinue
	{
		get
		{
			if(WaitForEndpointConfig)
			{
				return IsEndpointConfigSet;
			}
			else
				return true;
		}
	}

	void Awake()
	{
		Instance = this;
		// The device identifier serves as the token until SetToken replaces it.
		Token = SystemInfo.deviceUniqueIdentifier;
		WaitForToken = true;
		WaitForEndpointConfig = true;
	}

	[Header("Endpoint Config")]
	public int CasinoId;

	public void SetUpCallbacks(System.Action TokenCallback, System.Action EndpointConfigCallback)
	{
		bool callToken = SetTokenCallback(TokenCallback);
		bool callConfig = SetEndpointConfigCallback(EndpointConfigCallback);

		// With the flags Awake sets, this asks GamePlayerController for its parameters on every
		// call.
		if(callToken || callConfig)
		{
			GameObject GamePlayerController = GameObject.Find("GamePlayerController");
			GamePlayerController.SendMessage("GetParameters");
		}
	}
		
	bool SetTokenCallback(System.Action Callback)
	{
		if(WaitForToken)
		{
			if(!TokenContinue)
			{
				TokenSetEvent += Callback;
			}
			else
			{
				// The value is already set and its event has already fired, so the callback runs
				// now instead of waiting for an event that will not come again.
				Callback();
			}
			return true;
		}
		return false;
	}

	bool SetEndpointConfigCallback(System.Action Callback)
	{
		if(WaitForEndpointConfig)
		{
			if(!EndpointConfigContinue)
			{
				EndpointConfigSetEvent += Callback;
			}
			else
			{
				Callback();
			}
			return true;
		}
		return false;
	}

	void CasinoEndpointDone(ServiceCallResult result)
	{
		JSONNode node;
		bool res = result.CheckMessageSuccess(out node);
		if(res)
		{
			string ep = node["ServerAddress"].Value;
			Endpoint.CGE = ep;
			Endpoint.CGEStats = ep;
		}
		
		// Marked set even when the reply failed, so queued callbacks still run, with Endpoint.CGE
		// left at its previous value.
		IsEndpointConfigSet = true;
		if(EndpointConfigSetEvent != null)
		{
			EndpointConfigSetEvent();
		}
	}

	public bool ContinueToRegister
	{
		get
		{
			if(TokenContinue && EndpointConfigContinue)
			{
				return true;
			}
			return false;
		}
	}

	public static void Quit()
	{
		GameObject GamePlayerController = GameObject.Find("GamePlayerController");
		GamePlayerController.SendMessage("ExitGame");
	}

	public void SetToken(string token)
	{
		Token = token;

		IsTokenSet = true;

		if(TokenSetEvent != null)
		{
			TokenSetEvent();
		}
	}

	public void SetCasinoId(int casinoId)
	{
		CasinoId = casinoId;

		GamePostData data = new GamePostData();
		data.Action = "serverconfig";
		data.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));
		
		string d = data.ToJson();
		// Sent to the current Endpoint.CGE, which a successful reply then overwrites.
		Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(d), CasinoEndpointDone);
	}

	public void SetAppId(string appId)
	{
		AdController.instance.AppId = appId;
	}
}
