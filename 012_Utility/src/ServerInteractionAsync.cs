/*
 * Runs the player's server session: it registers the player once the token and endpoint are ready,
 * then sends spins and handles their replies. Registration is attempted from StartLogin and again
 * whenever ParameterScript reports a value arriving; each attempt that finds both values ready
 * sends its own register request. Every successful reply carries a new player token, which the
 * next request uses. Spin replies are parsed into a SpinResult and handed to GameController before
 * SpinCompleteEvent fires. Failures open the error panel with a quit or return-to-splash action.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Utility.SimpleJSON;

using System;

using UnityEngine.Events;

public class ServerInteractionAsync : MonoBehaviour {    

    public const float ShowTitleLength = 3.0f;

    public static ServerInteractionAsync instance;
	public string GameId = "1";

    [SerializeField]
    public UnityEvent SpinCompleteEvent;

    /// <summary>
    /// Replaced by ParameterScript's token at registration and by the server's token after every
    /// successful reply.
    /// </summary>
    string _playerToken = "user1435581308581001";
    readonly string _register = "register", _spin = "nslotspin";
    DateTime showTitle = DateTime.Now;
    bool coinSizesRetrieved = false;

	public float SpinStartTime;

    public bool LoginComplete = false;

    void Awake()
    {
        instance = this;
		// A scene left with the default id stops here, so each game must set its own id in the
		// inspector.
		if (GameId == "1") {
			throw new Exception ("Change the Game Id in Scripts/Server/GameId");
		}
    }

    void Start()
    {
        // Relies on ParameterScript.Instance being assigned in its Awake, which Unity runs before
        // this Start for objects loaded together.
        ParameterScript.Instance.SetUpCallbacks(TokenSetEvent, EndpointConfigSetEvent);
    }

    public void StartLogin()
    {
        showTitle = DateTime.Now;
        LoginComplete = false;
        // If the token or endpoint is still pending, nothing is sent now; the ParameterScript
        // callbacks below try again when each value arrives.
        CheckContinueToRegister();
    }

    void EndpointConfigSetEvent()
    {
        Debug.Log("Casino event");
        CheckContinueToRegister();
    }

    void TokenSetEvent()
    {
        Debug.Log("Token event");
        CheckContinueToRegister();
    }

    void CheckContinueToRegister()
    {
        if (ParameterScript.Instance.ContinueToRegister)
        {
            Debug.Log("Register");
            // The host-supplied token is copied only here, at the moment registration starts.
            _playerToken = ParameterScript.Instance.Token;
            RegisterPlayer();
        }
    }
    

    //============Server Endpoints
    public void RegisterPlayer()
    {        
        StatTracker.instance.SetPlayerToken(_playerToken);
        StatTracker.instance.AddIntStat(Common.Stats.ror_play.ToString(), 1);

        GamePostData PostItem = new GamePostData();
        PostItem.Action = _register;

        PostItem.AddValue("gameid", GameId);
        PostItem.AddValue("playertoken", _playerToken);
        // The same token fills the player token, user name and password fields.
        PostItem.AddValue("username", _playerToken);
        PostItem.AddValue("password", _playerToken);

        string json = PostItem.ToJson();
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), RegisterPlayerDone);
    }

    void RegisterPlayerDone(ServiceCallResult callbackResult)
    {        
        JSONNode result_node;
        bool isSuccess = callbackResult.CheckMessageSuccess(out result_node);

        if (isSuccess)
        {
            // Subsequent spins authenticate with this returned token.
            _playerToken = (string)result_node["Playertoken"];
            JSONNode config = result_node["Configuration"];

            // Coin sizes are read only on the first successful registration that includes a
            // configuration. Later registrations, such as after returning to the splash screen,
            // reset the bet values to defaults instead.
            if (!coinSizesRetrieved && config != null)
            {
                JSONArray CoinSizesJSON = config["CoinSizes"].AsArray;
                List<double> CoinSizesLocal = new List<double>();

                foreach (JSONNode n in CoinSizesJSON)
                {
                    CoinSizesLocal.Add(n.AsDouble);
                }                

                // The first coin size becomes the active one, so CoinSizes must hold at least one
                // value.
                Common.CoinValueIndex = 0;
                Common.CoinValue = CoinSizesLocal[Common.CoinValueIndex];

                SetValues.Instance.gameObject.SetActive(true);
                SetValues.Instance.CoinSize.SetValues(CoinSizesLocal.ToArray());
                SetValues.Instance.CoinSize.ChangePosition(Common.CoinValueIndex);
                SetValues.Instance.gameObject.SetActive(false);

                coinSizesRetrieved = true;
            }
            else
            {
                SetValues.Instance.gameObject.SetActive(true);
                SetValues.Instance.SetDefaults();
                SetValues.Instance.gameObject.SetActive(false);
            }

            BetText.Instance.UpdateBet();

            Common.Balance = result_node["Balance"].AsDecimal;
            // No bonus is pending at login, so both balances start equal.
            Common.BalanceWithoutBonusGame = Common.Balance;
            BalanceText.Instance.UpdateBalanceText();

            // The balance is converted to float for the ad controller.
            AdController.Initialize(result_node["TrackId"].Value, GameId, (float)Common.Balance);

            StatTracker.instance.AddIntStat("ROR_Start", 1);
            LoginComplete = true;
            
        }
        else
        {
            if (result_node != null)
            {
				// Login failures offer only quitting, whether the server sent a message or no
				// reply was parsed.
				ErrorController.instance.ShowError (Common.ErrorAction.Quit, (string)result_node ["Message"]);
            }
            else
            {
                ErrorController.instance.LocalNetworkError(Common.ErrorAction.Quit);
            }
        }
    }

   

    public void Spin()
    {
        GamePostData PostItem = new GamePostData();
        PostItem.Action = _spin;
        
        PostItem.AddValue("paylines", Common.Paylines.ToString());
        // The index of the coin size is sent, not the coin value itself; multiplier carries the
        // coins per line.
        PostItem.AddValue("coin_size", Common.CoinValueIndex.ToString());
        PostItem.AddValue("playertoken", _playerToken);
        PostItem.AddValue("gameid", GameId);
        PostItem.AddValue("multiplier", Common.CoinsPerLine.ToString());
        string json = PostItem.ToJson();

		// Stored so SpinDone can measure how long the server took to answer.
		SpinStartTime = Time.time;
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(json), SpinDone);
    }

    public void SpinDone(ServiceCallResult callbackResult)
    {
        JSONNode result_node;
        bool isSuccess = callbackResult.CheckMessageSuccess(out result_node);

        if (isSuccess)
        {            
            SpinResult spinResult = new SpinResult(result_node);
            // The token rotates with each spin; the next Spin sends this value.
            _playerToken = spinResult.NewPlayerToken;

			float callDuration = Time.time - SpinStartTime;
			// Parsing runs before the event, so SpinCompleteEvent listeners see the new symbols
			// and balance.
			GameController.instance.ParseSpinResult(spinResult, callDuration);

            SpinCompleteEvent.Invoke();
        }
        else
        {
            // The reels stop again on the last result's symbols, which frees the spin button; with no
            // result the win cycle is skipped, so the last win is not shown again.
            GameController.instance.SpinResult = null;
            SpinCompleteEvent.Invoke();

            if (result_node != null)
            {
				// Failed spins use the Splash action, so confirming the error sends the player
				// back through login.
				ErrorController.instance.ShowError (Common.ErrorAction.Splash, (string)result_node ["Message"]);
            }
            else
            {
                ErrorController.instance.LocalNetworkError(Common.ErrorAction.Splash);
            }
        }
    }
}
