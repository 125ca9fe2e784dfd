/*
 * Talks to the slot-game server: registers the player, requests spins, and writes the replies into
 * GameState. Endpoint holds the service addresses, each built by adding a fixed path to whatever
 * base is assigned. NetworkEndpointHelper maps a NetworkEndpoint value to a base address.
 * ServerInteraction starts registration once ParameterScript allows it, and updates PlayerToken
 * from each successful reply so later requests carry the latest token. IsCalling stays true while
 * a request is in flight.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utility.SimpleJSON;

public static class Endpoint
{
    private static string _cge = "http://gameapi.example/CGE/";
    public static string CGE
    {
        get { return _cge; }
        set
        {
            // The setter adds the path to the given base, so assigning base B stores B followed by
            // /CGE/; the getter returns the stored value unchanged. The two properties below work
            // the same way.
            _cge = value + "/CGE/";
        }
    }
    
    private static string _cgestats = "http://gameapi.example/CGEStats/";
    public static string CGEStats
    {
        get { return _cgestats; }
        set
        {
            _cgestats = value + "/CGEStats/";
        }
    }
    
    private static string _cgeutils = "http://gameapi.example/CGEUtils/";
    public static string CGEUtils
    {
        get { return _cgeutils; }
        set
        {
            _cgeutils = value + "/CGEUtils/";
        }
    }

    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
}

public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        string endpointResolved = "";

        // Values with no case here resolve to an empty string.
        switch (networkEndpoint)
        {
            case NetworkEndpoint.CornePC:
                endpointResolved = "http://172.21.58.119:8080/";
                break;
            case NetworkEndpoint.HannesPC:
                endpointResolved = "http://172.21.58.179:8080/";
                break;
            case NetworkEndpoint.TestSite:
                endpointResolved = "http://172.21.58.70:80/";
                break;
            case NetworkEndpoint.Server:
                endpointResolved = "http://gameapi.example/";
                break;
            case NetworkEndpoint.AzureServer:
                endpointResolved = "http://gameapi01.example/";
                break;
            case NetworkEndpoint.DevApiServer:
                endpointResolved = "https://dev-api.example/";
                break;
            case NetworkEndpoint.LiveServer:
                endpointResolved = "https://live-games.example/";
                break;
            case NetworkEndpoint.EndpointConfigurationServer:
                endpointResolved = "http://gameapi.example/";
                break;
        }

        return endpointResolved;
    }
}

/// <summary>
/// Execution order -1 runs this component's event functions before components at the default order.
/// </summary>
[DefaultExecutionOrder(-1)]
public class ServerInteraction : MonoBehaviour
{
    public static ServerInteraction Instance;
    /// <summary>
    /// Sent with every request and replaced by the token in each successful reply.
    /// </summary>
    public static string PlayerToken = "";
    private static string _duuid = "";
    
    public static bool IsCalling = false;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        Debug.Log("Set callbacks");
        // StartLogin and both ParameterScript events all lead to CheckContinueRegister, so
        // registration starts on each of them that finds ContinueToRegister true.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
        Debug.Log("Callbacks set");
    }

    public void StartLogin()
    {
        Debug.Log("Start login");
        CheckContinueRegister();
    }

    void TokenSetEvent()
    {
        Debug.Log("Token set");
        CheckContinueRegister();
    }

    void EndpointConfigSetEvent()
    {
        Debug.Log("Endpoint set");
        CheckContinueRegister();
    }

    void CheckContinueRegister()
    {
        if (ParameterScript.Instance.ContinueToRegister)
        {
            // The token comes from ParameterScript here; after this, server replies replace it.
            PlayerToken = ParameterScript.Instance.Token;
            Debug.Log("Start Register : " + PlayerToken);
            RegisterPlayer();
        }
    }
    
    public void Spin(int numberofpaylines,int coincount, double coinSize)
    {
        // IsCalling and the loading indicator stay set until the server callback runs on either
        // path.
        IsCalling = true;
        UIController.Instance.ShowLoading();
        var postData = new GamePostData();
        postData.Action = "nslotspin";
        // Every value is sent as a string, and coin_size is sent as the literal "0".
        postData.Items.Add(new KeyedPostItem("paylines", numberofpaylines.ToString()));
        postData.Items.Add(new KeyedPostItem("multiplier", coincount.ToString()));
        postData.Items.Add(new KeyedPostItem("coin_size", "0"));
        postData.Items.Add(new KeyedPostItem("playertoken", PlayerToken));
        postData.Items.Add(new KeyedPostItem("gameid", GameSettings.Instance.GameId));

        var postDataString = postData.ToJson();
        var result = "";
        
        // Encoding.ASCII turns any non-ASCII character in the JSON into '?'.
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(postDataString), (callback) =>
        {
            result = callback.Message;
            // A failed call has no reply to read: it shows the connection error, and the reels
            // stop as after a refused spin.
            if (callback.Success)
            {
                this.ProcessSlotSpin(result);
            }
            else
            {
                GameState.HasError = true;
                GameState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|0004";
                GameState.Instance.ShowError();
            }
            IsCalling = false;
            UIController.Instance.HideLoading();
        });
    }

    public void ProcessSlotSpin(string response)
    {
        // Balance is read before the IsSuccess check, so a refused spin still updates it.
        JSONNode jsonObj = JSON.Parse(response);
        var IsSuccess = jsonObj["IsSuccess"].AsBool;
        var ErrorMessage = jsonObj["Message"].Value;

        GameState.Balance = jsonObj["Balance"].AsDouble;

        if (IsSuccess)
        {
            var gameResult = jsonObj["GameResult"];
            // The reply's token replaces PlayerToken, so the next spin sends it.
            PlayerToken = jsonObj["Playertoken"].Value;
            var display = gameResult["Display"].AsArray;
            // Display is read as one array per reel, each with MachineRows symbol strings, and
            // fills GameState.Display[reel, row].
            for (var reeli = 0; reeli < GameState.MachineReels; reeli++)
            {
                var displayRow = display[reeli].AsArray;
                for (var rowi = 0; rowi < GameState.MachineRows; rowi++)
                {
                    var displayItem = displayRow[rowi].Value;
                    GameState.Display[reeli, rowi] = displayItem;
                }
            }

            var paylineWins = gameResult["PaylineWinnings"].AsArray;
            // Winnings arrive as currency and are stored as coins: the amount divided by CoinSize
            // and truncated. For example, at coin size 0.5, 2.5 gives 5 and 0.7 gives 1. Only the
            // first LastPaylineCount entries are read.
            for (int p = 0; p < GameState.LastPaylineCount; p++)
            {
                var viewWin = paylineWins[p].AsDouble;
                GameState.PaylineWinnings[p] = (int) (viewWin/GameState.CoinSize);
            }

            var symbolCounts = gameResult["SymbolCounts"].AsArray;
            for (int p = 0; p < GameState.LastPaylineCount; p++)
            {
                int scount = symbolCounts[p].AsInt;
                GameState.SymbolCounts[p] = scount;
            }

            var hasScatter = gameResult["HasScatter"].AsBool;
            if (hasScatter)
            {
                GameState.ScatterWin = true;
                GameState.ScatterWinAmount = (int) (gameResult["ScatterWin"].AsDouble/GameState.CoinSize);
            }
            else
            {
                GameState.ScatterWin = false;
                GameState.ScatterWinAmount = 0;
            }

            // Only the first attachment's Results are summed. When HasAttachments is false,
            // BonusIndexes and BonusWin keep their earlier values.
            var hasBonus = jsonObj["HasAttachments"].AsBool;
            if (hasBonus)
            {
                GameState.BonusIndexes.Clear();
                GameState.BonusWin = 0;

                var attachments = jsonObj["Attachments"].AsArray[0];
                // add together all bonus wins, I don't think there can actually be multiple, but play safe
                var bonuses = attachments["Results"].AsArray;
                for (int i = 0; i < bonuses.Count; i++)
                {
                    var bonus = bonuses[i];
                    GameState.BonusIndexes.Add(bonus["Index"].AsInt);
                    GameState.BonusWin += (int) (bonus["Payout"].AsDouble/GameState.CoinSize);
                }

            }
        }
        else
        {
            GameState.HasError = true;
            GameState.LastErrorMessage = ErrorMessage;
            GameState.Instance.ShowError();
        }
    }


    public void RegisterPlayer()
    {
        StatTracker.instance.SetPlayerToken(PlayerToken);
        StatTracker.instance.AddIntStat("play", 1);
        IsCalling = true;

        var postData = new GamePostData();

        postData.Action = "register";
        postData.AddValue("gameid", GameSettings.Instance.GameId);
        postData.AddValue("playertoken", PlayerToken);
        postData.AddValue("duuid", SystemInfo.deviceUniqueIdentifier);
        postData.AddValue("config", "default");
        var jsonString = postData.ToJson();

        var result = "";
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(jsonString), (callback) =>
        {
            result = callback.Message;

            // A failed call shows the connection error and goes no further.
            if (!callback.Success || string.IsNullOrEmpty(result))
            {
                GameState.HasError = true;
                GameState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|0004";
                GameState.Instance.ShowError();
                IsCalling = false;
                return;
            }

            JSONNode jsonObj = JSON.Parse(result);

            // Success is already known to be true here, so the branch depends only on IsSuccess;
            // when it is false, the server's Message is shown as it is.
            if (callback.Success && jsonObj["IsSuccess"].AsBool == false)
            {
                GameState.HasError = true;
                GameState.LastErrorMessage = jsonObj["Message"].Value;
                GameState.Instance.ShowError();
            }
            else
            {
                // The first listed coin size becomes CoinSize, which ProcessSlotSpin later divides
                // payouts by. WaitForLogin is cleared only on this path.
                GameState.CoinSize = jsonObj["Configuration"]["CoinSizes"].AsArray[0].AsDouble;
                GameState.Balance = jsonObj["Balance"].AsDouble;
                GameState.WaitForLogin = false;
                PlayerToken = jsonObj["Playertoken"].Value;

                AdController.Initialize(jsonObj["TrackId"], GameSettings.Instance.GameId, (float)GameState.Balance);
            }
            
            // HasChanged is set after a server reply whether it was refused or accepted, but not
            // after a connection failure, which returns early.
            GameState.HasChanged = true;
            IsCalling = false;
        });
    }

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
