/*
 * Gathers the two inputs needed before a player can register: a login token and a casino endpoint
 * configuration. It reports to the game when both are ready. The host supplies the inputs by
 * calling SetToken and SetCasinoId. SetCasinoId triggers a server call whose reply rewrites the
 * endpoints. The game subscribes through SetUpCallbacks; callbacks either run at once, if their
 * value is already set, or fire when it arrives. ContinueToRegister combines both states.
 */
using UnityEngine;
using System;
using System.Text;

public class ParameterScript : MonoBehaviour {

    public static ParameterScript Instance;

    public event Action TokenSetEvent;
    public event Action EndpointConfigSetEvent;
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


    //============Called by game
    void Awake()
    {        
        Instance = this;

        // The device identifier serves as the token until the host supplies one through SetToken.
        Token = SystemInfo.deviceUniqueIdentifier;
        // Both waits start true, so ContinueToRegister stays false until the host has set both the
        // token and the endpoint.
        WaitForToken = true;
        WaitForEndpointConfig = true;
    }

    /// <summary>
    /// The host object is asked for parameters only when at least one value is still awaited.
    /// </summary>
    public void SetUpCallbacks(Action TokenCallback, Action EndpointConfigCallback)
    {
        bool TokenResult = SetTokenCallback(TokenCallback);
        bool EndpointResult = SetEndpointConfigCallback(EndpointConfigCallback);

        if (TokenResult || EndpointResult)
        {
            GameObject GamePlayerController = GameObject.Find("GamePlayerController");
            GamePlayerController.SendMessage("GetParameters");
        }
    }

    /// <summary>
    /// Sets the callback for the token. Returns true if we want this callback made.
    /// </summary>
    /// <returns><c>true</c>, if the host is asked for a callback to be made on Token set, <c>false</c> otherwise.</returns>
    /// <param name="Callback">Callback.</param>
    bool SetTokenCallback(Action Callback)
    {
        // A callback registered after the token was already set runs at once instead of waiting
        // for an event that has already fired.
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

    /// <summary>
    /// Sets the callback for the endpoint. Returns true if we want this callback made.
    /// </summary>
    /// <returns><c>true</c>, if the host is asked for a callback to be made on Endpoint set, <c>false</c> otherwise.</returns>
    /// <param name="Callback">Callback.</param>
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
        else
            return false;
    }

    /// <summary>
    /// Reply to the serverconfig request made in SetCasinoId.
    /// </summary>
    void CasinoEndpointDone(ServiceCallResult result)
    {        
        Utility.SimpleJSON.JSONNode result_node;

        bool Success = result.CheckMessageSuccess(out result_node);
        if (Success)
        {
            string EndpointResult = result_node["ServerAddress"].Value;
            // The main and stats endpoints both take the returned address.
            Endpoint.CGE = EndpointResult;
            Endpoint.CGEStats = EndpointResult;
        }
        // Marked as set even when the call fails, so registration still proceeds, using whatever
        // endpoint was configured before.
        IsEndpointConfigSet = true;
        if (EndpointConfigSetEvent != null)
        {
            // Subscribers stay attached, so a second reply would run them all again.
            EndpointConfigSetEvent();
        }
    }

    //============ Parameters
    bool TokenContinue
    {
        get
        {
            if (WaitForToken)
                return IsTokenSet;
            else
                return true;
        }
    }

    bool EndpointConfigContinue
    {
        get
        {
            if (WaitForEndpointConfig)
                return IsEndpointConfigSet;
            else
                return true;
        }
    }
        
    public bool ContinueToRegister
    {
        get
        {
            // True only when neither value is still awaited, e.g. token set but endpoint pending
            // gives false.
            if (TokenContinue && EndpointConfigContinue)
            {
                return true;
            }
            else
                return false;
        }
    }

    public static void Quit()
    {
        // Sends the exit request to the host object that also supplies the parameters.
        GameObject GamePlayerController = GameObject.Find("GamePlayerController");
        GamePlayerController.SendMessage("ExitGame");
    }
        
     

    //============ Callbacks from the host

    public void SetToken(string token)
    {        
        // Called by the host; this replaces the device-id default and then fires every callback
        // waiting for the token.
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

        // The casino id goes out as text, e.g. 42 becomes the item serverid "42". It is posted to
        // the current CGE endpoint, which the reply then replaces.
        GamePostData PostItem = new GamePostData();
        PostItem.Action = "serverconfig";
        PostItem.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));

        string json = PostItem.ToJson();

        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), CasinoEndpointDone);
    }



    public void SetAppId(string appId)
    {
        // Passed straight on to the ad controller; nothing here keeps it.
        AdController.instance.AppId = appId;
    }
}
