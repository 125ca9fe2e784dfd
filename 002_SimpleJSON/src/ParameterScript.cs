/*
 * Collects start-up parameters, a login token and a casino endpoint configuration, and tells
 * waiting code when they are ready. Awake makes this the static Instance, seeds Token with the
 * device identifier, and marks both values as awaited. SetUpCallbacks runs each callback at once
 * if its value is already set, or queues it on an event otherwise. It also asks the
 * GamePlayerController object for parameters by message. SetToken and SetCasinoId supply the
 * values; the casino id triggers a server call whose reply updates the endpoint addresses.
 */
using Common;
using System;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Utility.SimpleJSON;

public class ParameterScript : MonoBehaviour
{
    public static ParameterScript Instance;

    [Header("Login Token")]
    public string Token;
    bool IsTokenSet = false;
    [HideInInspector]
    public bool WaitForToken = false;

    [Header("Endpoint Config")]
    public int CasinoId;
    bool IsEndpointConfigSet = false;
    [HideInInspector]
    public bool WaitForEndpointConfig = false;

    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently woken component is the one other
        // code reaches.
        Instance = this;

        // Fallback token only: IsTokenSet stays false, so callers keep waiting until SetToken
        // supplies the real one.
        Token = SystemInfo.deviceUniqueIdentifier;

        WaitForToken = true;
        WaitForEndpointConfig = true;

        
    }

    public void SetUpCallbacks(Action TokenCallback, Action EndpointConfigCallback)
    {
        bool WaitingOnToken = SetTokenCallback(TokenCallback);
        bool WaitingOnEndpoint = SetEndpointConfigCallback(EndpointConfigCallback);

        // Parameters are requested whenever either value is awaited, even if it has already
        // arrived; with both wait flags cleared, no message is sent.
        if (WaitingOnToken || WaitingOnEndpoint)
        {
            GameObject go = GameObject.Find("GamePlayerController");
            go.SendMessage("GetParameters");
        }
    }

    public event Action TokenSetEvent;

    /// <summary>
    /// Returns whether the token is awaited at all. If it is already set, the callback runs
    /// immediately instead of subscribing, so it is not left waiting for an event that already
    /// fired.
    /// </summary>
    private bool SetTokenCallback(Action Callback)
    {
        if (WaitForToken)
        {
            if (!TokenContinue)
            {
                TokenSetEvent += Callback;
            }
            else
            {
                Callback();
            }
            return true;
        }
        else
            return false;
    }
    
    public event Action EndpointConfigSetEvent;

    private bool SetEndpointConfigCallback(Action Callback)
    {
        if (WaitForEndpointConfig)
        {
            if (!EndpointConfigContinue)
            {
                EndpointConfigSetEvent += Callback;
            }
            else
            {
                Callback();
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// The config is marked as set and the event is raised even when the call failed, so waiters
    /// proceed using the endpoint address that was already in place.
    /// </summary>
    void CasinoEndpointDone(ServiceCallResult result)
    {
            JSONNode responseData;
            bool success = result.CheckMessageSuccess(out responseData);

            if (success)
            {
                string server = responseData["ServerAddress"].Value;
                // Game and stats endpoints are both pointed at the single server address returned.
                Endpoint.CGE = server;
                Endpoint.CGEStats = server;
            }

            IsEndpointConfigSet = true;
            if (EndpointConfigSetEvent != null)
            {
                EndpointConfigSetEvent();
            }
    }

    #region Helpers

    /// <summary>
    /// True when the token is not awaited or has already arrived.
    /// </summary>
    private bool TokenContinue
    {
        get
        {
            if (WaitForToken)
            {
                return IsTokenSet;
            }
            else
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
            else
                return true;
        }
    }

    /// <summary>
    /// Registration may proceed only when the token and the endpoint config are each either not
    /// awaited or already set.
    /// </summary>
    public bool ContinueToRegister
    {
        get
        {
            if (TokenContinue && EndpointConfigContinue)
                return true;
            else
                return false;
        }
    }

    #endregion

    #region GameController Calls

    public static void Quit()
    {
        GameObject go = GameObject.Find("GamePlayerController");
        go.SendMessage("ExitGame");
    }

    #endregion

    #region Parameter Setters

    /// <summary>
    /// Subscribers stay attached after firing, so a second SetToken call invokes them again.
    /// </summary>
    public void SetToken(string token)
    {
        Token = token;
        IsTokenSet = true;
        if (TokenSetEvent != null)
            TokenSetEvent();
    }

    public void SetCasinoId(int casinoId)
    {
        CasinoId = casinoId;
        var data = new GamePostData();
        data.Action = "serverconfig";
        data.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));
        var args = data.ToJson();
        // The request goes to the current Endpoint.CGE; the reply, handled in CasinoEndpointDone,
        // then replaces that address.
        Server.instance.Call(Endpoint.CGE, System.Text.Encoding.ASCII.GetBytes(args), CasinoEndpointDone, true);
    }

    public void SetAppId(string appId)
    {
        AdController.instance.AppId = appId;
    }

    #endregion
}
