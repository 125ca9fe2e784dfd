/*
 * Holds launch parameters from a host (a login token and a casino id used to fetch the server
 * address) and lets other code wait for them. Awake marks both as awaited and puts the device id
 * in as a fallback token. SetUpCallbacks subscribes each callback to its event, or calls it at
 * once if the value has already arrived, then asks the GamePlayerController object for parameters
 * by message. SetToken and the server config reply that SetCasinoId requests raise the events, and
 * ContinueToRegister reports when both values are ready.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Utility.SimpleJSON;

public class ParameterScript : MonoBehaviour
{
	public static ParameterScript Instance;

    private bool IsTokenSet = false;

    public event Action TokenSetEvent;

	[HideInInspector]
    public bool WaitForToken = false;

	private bool IsEndpointConfigSet = false;

    public event Action EndpointConfigSetEvent;

    [HideInInspector]
    public bool WaitForEndpointConfig = false;

    [Header("Login Token")]
    public string Token;

    [Header("Endpoint Config")]
    public int CasinoId;

	void Awake()
	{
		 Instance = this;
		 
		 // Default, in case the jukebox container fails.
		 Token = SystemInfo.deviceUniqueIdentifier;
		 
		 WaitForToken = true;
		 WaitForEndpointConfig = true;
	}

    public void SetUpCallbacks(Action TokenCallback, Action EndpointConfigCallback)
    {
        bool TokenSetupResult = SetTokenCallback(TokenCallback);
        bool EndpointSetupResult = SetEndpointConfigCallback(EndpointConfigCallback);

        // Parameters are requested only when at least one value is awaited; if neither is, no
        // callback is subscribed or called.
        if (TokenSetupResult || EndpointSetupResult)
        {
            GameObject originObject = GameObject.Find("GamePlayerController");
            originObject.SendMessage("GetParameters");
        }
    }

	private bool SetTokenCallback(Action Callback)
    {
        if (WaitForToken)
        {
            // If the token is already set, the callback runs now, because the event it would wait
            // for has already fired.
            if (!TokenContinue)
            {
                TokenSetEvent += Callback;
            }
            else { Callback(); }

            return true;
        }

        return false;
    }

    private bool SetEndpointConfigCallback(Action Callback)
    {
        if (WaitForEndpointConfig)
        {
            if (!EndpointConfigContinue)
            {
                EndpointConfigSetEvent += Callback;
            }
            else { Callback(); }

            return true;
        }

        return false;
    }

    private void CasinoEndpointDone(ServiceCallResult result)
    {
        JSONNode data;

        bool success = result.CheckMessageSuccess(out data);

        // On a failed reply the endpoints keep their old values, but the config is still marked
        // set and the event still fires, so waiting code goes on.
        if (success == true)
        {
            string Address = data["ServerAddress"].Value;

            Endpoint.CGE = Address;
            Endpoint.CGEStats = Address;
        }

        IsEndpointConfigSet = true;

        if (EndpointConfigSetEvent != null)
        {
            EndpointConfigSetEvent();
        }
    }

    /// <summary>
    /// True when the token is set or is not being waited for.
    /// </summary>
    private bool TokenContinue
    {
        get
        {
            if (WaitForToken)
            {
                return IsTokenSet;
            }

            // If we don't care, call yes.
            return true;
        }
    }

    private bool EndpointConfigContinue
    {
        get
        {
            if (WaitForEndpointConfig)
            {
                return IsEndpointConfigSet;
            }

            // If we don't care, call yes.
            return true;
        }
    }

    public bool ContinueToRegister
    {
        get
        {
            // Both values must be ready or not awaited before registration may start.
            if (TokenContinue && EndpointConfigContinue)
            {
                return true;
            }
            return false;
        }
    }

    public static void Quit()
    {
        GameObject originObject = GameObject.Find("GamePlayerController");
        originObject.SendMessage("ExitGame");
    }

	/// <summary>
	/// The event fires on every call, so calling SetToken again reruns each subscriber.
	/// </summary>
	public void SetToken(string token)
    {
        Token = token;
        IsTokenSet = true;

        if (TokenSetEvent != null)
        {
            TokenSetEvent();
        }
    }

    public void SetCasinoId(int casinoId)
    {
        CasinoId = casinoId;

        GamePostData postData = new GamePostData();
        postData.Action = "serverconfig";
        postData.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));

        string json = postData.ToJson();
        // The request goes to the current Endpoint.CGE, and the reply, handled by
        // CasinoEndpointDone, replaces that address.
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), CasinoEndpointDone);
    }

	public void SetAppId(string appId)
	{
		AdController.instance.AppId = appId;
	}
}
