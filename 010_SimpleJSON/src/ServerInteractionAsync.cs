/*
 * Drives the client's talk with the server: it registers the player once the token and endpoint
 * configuration are ready, then sends spins. Both requests are GamePostData JSON posted through
 * Server.instance to Endpoint.CGE. Their completion handlers parse the reply and update the shared
 * Common coin settings, the HUD and the splash, or pass failures to ErrorController. The player
 * token is state shared across calls: each successful register or spin reply replaces it, and the
 * next request sends the new value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Utility.SimpleJSON;


public class ServerInteractionAsync : MonoBehaviour
{
    public static ServerInteractionAsync instance;
    public const float ShowTitleLength = 3;

    private string _gameId = "11";
    private string _playerToken = "PLAYER_TOKEN_PLACEHOLDER";
    private string LogExceptionMessage = "";

    private readonly string _register = "register";
    private readonly string _spin = "cslotspin";
    private readonly string _log = "clientlog";
    
    private DateTime showTitle = System.DateTime.Now;

    /// <summary>
    /// Keeps a single live instance; a second object carrying this component destroys its whole
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Registration can be triggered from three places: the token event, the endpoint event and
        // StartLogin. Each goes through CheckContinueToRegister, so RegisterPlayer runs only from
        // a trigger that finds ContinueToRegister true.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
    }

    public void StartLogin()
    {
        // Restarts the title timer that RegisterPlayerDone uses to keep the splash shown for at
        // least ShowTitleLength seconds.
        showTitle = DateTime.Now;
        SplashController.instance.SetStatus("Logging in...");
        CheckContinueToRegister();
    }

    #region Endpoint Register

    private void EndpointConfigSetEvent()
    {
        CheckContinueToRegister();
    }

    #endregion

    #region Register Player

    private void TokenSetEvent()
    {
        _playerToken = ParameterScript.Instance.Token;
        CheckContinueToRegister();
    }

    private void CheckContinueToRegister()
    {
        if (ParameterScript.Instance.ContinueToRegister)
        {
            RegisterPlayer();
        }
    }

    public void RegisterPlayer()
    {
        StatTracker.instance.SetPlayerToken(_playerToken);
        SplashController.instance.SetStatus("Registering Player...");
        var data = new GamePostData();
        data.Action = _register;
        data.AddValue("gameid", _gameId);
        data.AddValue("playertoken", _playerToken);
        data.AddValue("username", _playerToken);
        data.AddValue("password", _playerToken);
        // Encoding.ASCII turns any non-ASCII character in the JSON into '?', so the token and id
        // values must be plain ASCII to arrive intact.
        var jpData = Encoding.ASCII.GetBytes(data.ToJson());

        Server.instance.Call(Endpoint.CGE, jpData, RegisterPlayerDone);
    }


    private void RegisterPlayerDone(ServiceCallResult callbackResult)
    {
        if (callbackResult.Success)
        {
            JSONNode o = JSON.Parse(callbackResult.Message);
            if (o["IsSuccess"].AsBool)
            {
                var showTitleElapsedTime = System.DateTime.Now - showTitle;
                // Example: if the reply arrives 1.2 s after StartLogin,
                // SplashController.RegisterPlayerDone is scheduled 1.8 s later; at 3 s or more it
                // runs at once.
                if (showTitleElapsedTime.TotalSeconds < ShowTitleLength)
                {
                    var remainingTitleTime = ShowTitleLength - (float)showTitleElapsedTime.TotalSeconds;
                    EnumeratorManager.instance.AddDelayCallback(this, remainingTitleTime, SplashController.instance.RegisterPlayerDone);
                }
                else
                {
                    SplashController.instance.RegisterPlayerDone(null);
                }

                AdController.Initialize((string)o["TrackId"], _gameId, (float)o["Balance"].AsDouble);
                _playerToken = (string)o["Playertoken"];
                var configuration = o["Configuration"];
                // Without a Configuration block, Common.CoinSize keeps its previous value. With
                // one, the CoinSizes list must hold at least one entry, because index 0 is read
                // straight away.
                if (configuration != null)
                {
                    var coinSizes = configuration["CoinSizes"].AsArray;
                    var newCoinSize = new List<double>();

                    foreach (JSONNode size in coinSizes)
                    {
                        newCoinSize.Add(size.AsDouble);
                    }

                    Common.CoinSizes = newCoinSize;
                    Common.CoinSizeIndex = 0;
                    // CoinSize must be set before any SpinResult is parsed, because the spin
                    // reply's balance and win amounts are divided by it.
                    Common.CoinSize = newCoinSize[Common.CoinSizeIndex];
                }

                // The balance arrives in server units; dividing by the coin size just set gives
                // coins.
                HudController.instance.SetBalance(o["Balance"].AsDouble / Common.CoinSize);
            }
            else
            {
                ErrorController.instance.ShowError(ErrorAction.Exit, o["Message"]);
            }
        }
        else
        {
            ErrorController.instance.LocalNetworkError(ErrorAction.Exit);
        }
    }
    #endregion

    #region Spin

    public void Spin()
    {
        var data = new GamePostData();
        data.Action = _spin;
        data.AddValue("paylines", Common.Paylines.ToString());
        // Sends the index into Common.CoinSizes, not the coin value itself.
        data.AddValue("coin_size", Common.CoinSizeIndex.ToString());
        data.AddValue("playertoken", _playerToken);
        data.AddValue("gameid", _gameId);
        data.AddValue("multiplier", Common.Bet.ToString());
        
        var jpData = Encoding.ASCII.GetBytes(data.ToJson());
        
        Server.instance.Call(Endpoint.CGE, jpData, SpinDone);
    }

    public void SpinDone(ServiceCallResult callbackResult)
    {
        if (callbackResult.Success)
        {
            SpinResult spinResult = null;
            try
            {
                spinResult = new SpinResult(callbackResult.Message);
                // A refused spin has no result to play: it goes to the error below and keeps the token.
                if (!spinResult.IsSuccess)
                {
                    throw new Exception(spinResult.Message);
                }
                _playerToken = spinResult.NewPlayerToken;
                GameController.instance.SpinResult = spinResult;
                HudController.instance.SpinDone();
            } catch
            {
                // Both failure paths clear the HUD's Spinning flag before showing an error whose
                // action leads back to the splash.
                HudController.instance.Spinning = false;
                ErrorController.instance.ShowError(ErrorAction.Splash, spinResult.Message);
            }
        }
        else
        {
            HudController.instance.Spinning = false;
            ErrorController.instance.LocalNetworkError(ErrorAction.Splash);
        }
    }
    #endregion
}
