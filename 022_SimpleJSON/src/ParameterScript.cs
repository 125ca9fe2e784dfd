/*
 * Holds the login token and the casino endpoint configuration, and lets callers wait for both
 * before registering. Awake seeds Token with the device identifier and marks both values as
 * awaited. SetUpCallbacks subscribes each callback, or runs it at once if its value has already
 * arrived, and then asks the GamePlayerController object for parameters. SetToken and SetCasinoId
 * supply the values, and CasinoEndpointDone finishes the configuration step once the server
 * replies. ContinueToRegister turns true when both steps are done.
 */
using System;
using System.Text;
using UnityEngine;

public enum NetworkEndpoint
{
    BrarerexPC,
    DalmetorPC,
    TestSite,
    Server,       
    AzureServer,  
    DevApiServer,
    LiveServer,
    EndpointConfigurationServer
}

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

    void Awake()
    {
        Instance = this;
        Token = SystemInfo.deviceUniqueIdentifier;
        WaitForToken = true;
        WaitForEndpointConfig = true;
    }

    public void SetUpCallbacks(Action TokenCallback, Action EndpointConfigCallback)
    {
        // The |= does not short-circuit, so both setters run and each callback is handled even
        // when the first call returns true.
        bool waitForEvents = SetTokenCallback(TokenCallback);
        waitForEvents |= SetEndpointConfigCallback(EndpointConfigCallback);

        // A callback whose wait flag is false is neither subscribed nor invoked, and GetParameters
        // is sent only when at least one flag is true.
        if (waitForEvents)
        {
            GameObject parent = GameObject.Find("GamePlayerController");
            parent.SendMessage("GetParameters");
        }
    }

    bool SetTokenCallback(Action Callback)
    {
        if (WaitForToken)
        {
            // If the token has already arrived, the callback runs now instead of joining an event
            // that has already fired.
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
        return false;
    }

    bool SetEndpointConfigCallback(Action Callback)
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
        return false;
    }

    void CasinoEndpointDone(ServiceCallResult result)
    {
        Utility.SimpleJSON.JSONNode serverConfigResult;
        bool isConfigValid = result.CheckMessageSuccess(out serverConfigResult);
        if(isConfigValid)
        {
            string serverAddress = serverConfigResult["ServerAddress"].Value;
            Endpoint.CGE = serverAddress;
            Endpoint.CGEStats = serverAddress;
        }

        // The step counts as done even when the reply fails the success check, with the endpoints
        // left unchanged, so waiting callers still go on.
        IsEndpointConfigSet = true;
        if (EndpointConfigSetEvent != null)
        {
            EndpointConfigSetEvent();
        }
    }

    bool TokenContinue
    {
        get
        {
            if (WaitForToken)
            {
                return IsTokenSet;
            }
            return true;
        }
    }

    bool EndpointConfigContinue
    {
        get
        {
            if (WaitForEndpointConfig)
            {
                return IsEndpointConfigSet;
            }
            return true;
        }
    }

    public bool ContinueToRegister
    {
        get
        {
            if (TokenContinue && EndpointConfigContinue)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This is static so the error screen can call it without an instance, and it needs a
    /// GamePlayerController object in the scene.
    /// </summary>
    public static void Quit()
    {
        GameObject parent = GameObject.Find("GamePlayerController");
        parent.SendMessage("ExitGame");
    }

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
        string jsonText = postData.ToJson();

        // The request is sent to the current Endpoint.CGE as ASCII JSON, and a successful reply
        // replaces both CGE and CGEStats with its ServerAddress.
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(jsonText), CasinoEndpointDone);
    }

    public void SetAppId(string appId)
    {
        AdController.instance.AppId = appId;
    }
}
