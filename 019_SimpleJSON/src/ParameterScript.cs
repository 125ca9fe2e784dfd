/*
 * Collects the login token and the casino endpoint that registration waits for. Awake marks both
 * as awaited and sets the device identifier as the default token. SetUpCallbacks either queues
 * each callback on its event or runs it at once if the value has already arrived, then asks the
 * GamePlayerController object for parameters by message. SetToken fires the token event.
 * SetCasinoId sends a serverconfig request, and its reply may point Endpoint.CGE and CGEStats at a
 * new server before the endpoint event fires.
 */
using UnityEngine;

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

    public event System.Action TokenSetEvent;
    public event System.Action EndpointConfigSetEvent;

    void Awake()
    {
        Instance = this;
        // This stays the device identifier unless SetToken replaces it.
        Token = SystemInfo.deviceUniqueIdentifier;

        WaitForToken = true;
        WaitForEndpointConfig = true;
    }

    public void SetUpCallbacks(System.Action TokenCallback, System.Action EndpointConfigCallback)
    {
        bool TokenWaiting = SetTokenCallback(TokenCallback);
        bool EndpointConfigWaiting = SetEndpointConfigCallback(EndpointConfigCallback);

        // GetParameters is requested whenever either value is awaited, even if it has already
        // arrived. GameObject.Find returns null when no such object exists, and SendMessage then
        // throws.
        if (TokenWaiting || EndpointConfigWaiting)
        {
            var obj = GameObject.Find("GamePlayerController");
            obj.SendMessage("GetParameters");
        }
    }

    bool SetTokenCallback(System.Action Callback)
    {
        if (WaitForToken)
        {
            // A callback registered before the value arrives waits on the event, and one
            // registered after runs immediately. When waiting is off, the callback is neither run
            // nor queued and false is returned.
            if (!TokenContinue)
            {
                this.TokenSetEvent += Callback;
            }
            else
            {
                Callback.Invoke();
            }

            return true;
        }

        return false;
    }

    bool SetEndpointConfigCallback(System.Action Callback)
    {
        if (WaitForEndpointConfig)
        {
            if (!EndpointConfigContinue)
            {
                this.EndpointConfigSetEvent += Callback;
            }
            else
            {
                Callback.Invoke();
            }

            return true;
        }

        return false;
    }

    void CasinoEndpointDone(ServiceCallResult result)
    {
        Utility.SimpleJSON.JSONNode callData;
        bool Success = result.CheckMessageSuccess(out callData);

        // On a failed call the endpoint stays as it was, yet the config still counts as set and
        // the event fires, so waiters go on either way.
        if (Success)
        {
            string NewServer = callData["ServerAddress"].Value;
            Endpoint.CGE = NewServer;
            Endpoint.CGEStats = NewServer;
        }

        IsEndpointConfigSet = true;

        // Handlers are not removed here, so a second completed SetCasinoId call runs them again.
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

    public static void Quit()
    {
        var obj = GameObject.Find("GamePlayerController");
        obj.SendMessage("ExitGame");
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

        GamePostData data = new GamePostData();
        data.Action = "serverconfig";
        data.Items.Add(new KeyedPostItem("serverid", casinoId.ToString()));

        // ASCII encoding turns any non-ASCII character in the JSON into '?'.
        string PostData = data.ToJson();

        Server.instance.Call(
            Endpoint.CGE,
            System.Text.Encoding.ASCII.GetBytes(
                PostData
            ),
            this.CasinoEndpointDone
            );
    }

    public void SetAppId(string appId)
    {
        AdController.instance.AppId = appId;
    }
}
