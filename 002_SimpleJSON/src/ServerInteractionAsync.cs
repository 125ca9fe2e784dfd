using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

/// <summary>
/// The game's calls to the server. Every call posts {"action":..,"Items":[..]} with the player token and
/// the game id; a game reply is read into GameController.GameAction and a lobby reply into
/// GameController.LobbyResponse, then GameController is told. A failed game call keeps the table as it
/// was and carries only IsSuccess and Message; when GameController does not act on that message, it
/// carries on as if the call had been answered.
/// </summary>
public class ServerInteractionAsync : MonoBehaviour
{
    public static ServerInteractionAsync instance;

    public string GameId = "102";
    public Common.GetLobbyOrigin GetLobbiesOrigin;

    private string playerToken;
    private bool loginRequested;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ParameterScript.Instance.SetUpCallbacks(CheckContinueToRegister, CheckContinueToRegister);
    }

    #region Login

    /// <summary>
    /// The player is registered once the host has given the token and the server's address.
    /// </summary>
    public void StartLogin()
    {
        loginRequested = true;
        CheckContinueToRegister();
    }

    private void CheckContinueToRegister()
    {
        if (loginRequested && ParameterScript.Instance.ContinueToRegister)
        {
            loginRequested = false;
            playerToken = ParameterScript.Instance.Token;
            GamePostData post = NewPost("register");
            Call(post, RegisterDone);
        }
    }

    /// <summary>
    /// The reply's Configuration gives the chip values (CoinSizes) and the table's limits.
    /// </summary>
    private void RegisterDone(ServiceCallResult result)
    {
        JSONNode reply;
        if (!result.Success)
        {
            GameController.instance.HWLoginFail();
            return;
        }
        if (!result.CheckMessageSuccess(out reply))
        {
            GameController.instance.LoginFail(reply == null ? "" : reply["Message"].Value);
            return;
        }

        playerToken = reply["Playertoken"].Value;
        JSONNode config = reply["Configuration"];
        string format = string.IsNullOrEmpty(config["DisplayFormat"].Value) ? "0.##" : config["DisplayFormat"].Value;
        Common.CoinSizes = new List<double>();
        Common.CoinDisplays = new List<string>();
        foreach (JSONNode coin in config["CoinSizes"].AsArray)
        {
            Common.CoinSizes.Add(coin.AsDouble);
            Common.CoinDisplays.Add(coin.AsDouble.ToString(format, CultureInfo.InvariantCulture));
        }
        Common.MinBet = config["MinBet"].AsDouble;
        Common.MaxBet = config["MaxBet"].AsDouble;
        Common.MinBetDisplay = Common.MinBet.ToString(format, CultureInfo.InvariantCulture);
        Common.MaxBetDisplay = Common.MaxBet.ToString(format, CultureInfo.InvariantCulture);

        double balance = reply["Balance"].AsDouble;
        StatTracker.instance.SetPlayerToken(playerToken);
        StatTracker.instance.AddIntStat(Common.Stats.bjg_play.ToString(), 1);
        AdController.Initialize(reply["TrackId"].Value, GameId, (float)balance);
        GameController.instance.LoginDone(reply["PlayerName"].Value, balance);
    }

    /// <summary>
    /// Asks for a hand still in play from an earlier visit; without one the server answers "No session
    /// exist".
    /// </summary>
    public void GetInteractiveGameSession()
    {
        Call(NewPost(Common.GETHAND), result =>
        {
            ReadGameAction(result);
            GameController.instance.GetInteractiveGameSessionDone();
        });
    }

    #endregion

    #region Lobbies

    public void GetLobbies(Common.GetLobbyOrigin origin)
    {
        GetLobbiesOrigin = origin;
        Call(NewPost("getlobbies"), result =>
        {
            Model.LobbyResponse lobbies = ReadLobbyResponse(result);
            if (lobbies.IsSuccess)
            {
                GameController.instance.GetLobbiesDone();
            }
            else if (!GameController.instance.CheckLobbyReturn(lobbies))
            {
                GameController.instance.GetLobbiesFail(lobbies.Message);
            }
        });
    }

    /// <summary>
    /// Joins the chosen lobby (Common.Lobby) in the chosen seat.
    /// </summary>
    public void JoinLobby()
    {
        GamePostData post = NewPost("joinlobby");
        post.AddValue("lobbyid", Common.Lobby.LobbyId.ToString());
        post.AddValue("position", Common.CurrentPlayerPos.ToString());
        Call(post, JoinLobbyDone);
    }

    /// <summary>
    /// Joins whichever lobby the server picks with the chosen seat free.
    /// </summary>
    public void QuickJoinLobby()
    {
        GamePostData post = NewPost("quickjoinlobby");
        post.AddValue("position", Common.CurrentPlayerPos.ToString());
        Call(post, JoinLobbyDone);
    }

    private void JoinLobbyDone(ServiceCallResult result)
    {
        Model.LobbyResponse joined = ReadLobbyResponse(result);
        if (joined.IsSuccess && joined.Lobbies.Count > 0)
        {
            Common.Lobby = joined.Lobbies[0];
            GameController.instance.SeatPickedDone();
        }
        else if (!GameController.instance.CheckLobbyReturn(joined))
        {
            GameController.instance.SeatPickFail();
        }
    }

    #endregion

    #region Game

    /// <summary>
    /// Places a seat's bet: the player's own, or (single player) a computer player's (isExternal).
    /// </summary>
    public void Deal(double bet, bool isExternal, Common.Players player, Common.DealOrigin origin)
    {
        GamePostData post = NewPost(Common.DEAL);
        post.AddValue("position", Common.GetPlayerPosition(player).ToString());
        post.AddValue("bet", bet.ToString(CultureInfo.InvariantCulture));
        post.AddValue("isexternal", isExternal.ToString());
        GameCall(post, () => GameController.instance.DealDone(origin, player));
    }

    /// <summary>
    /// Deals the first cards to every seat with a bet and to the dealer.
    /// </summary>
    public void StartGame(double bet, Common.Players player, Common.DealOrigin origin)
    {
        GamePostData post = NewPost(Common.STARTGAME);
        post.AddValue("position", Common.GetPlayerPosition(player).ToString());
        post.AddValue("bet", bet.ToString(CultureInfo.InvariantCulture));
        GameCall(post, () => GameController.instance.StartGameDone(origin, player));
    }

    public void Hit(int pos)
    {
        GameCall(SeatPost(Common.HIT, pos), GameController.instance.HitDone);
    }

    public void Stand(int pos)
    {
        GameCall(SeatPost(Common.STAND, pos), GameController.instance.StandDone);
    }

    public void Double(int pos)
    {
        GameCall(SeatPost(Common.DOUBLE, pos), GameController.instance.DoubleDone);
    }

    public void Split(int pos)
    {
        GameCall(SeatPost(Common.SPLIT, pos), GameController.instance.SplitDone);
    }

    public void Insurance(int pos)
    {
        GameCall(SeatPost(Common.INSURANCE, pos), GameController.instance.InsureDone);
    }

    /// <summary>
    /// The server plays a computer player's seat.
    /// </summary>
    public void Autoplay(int pos)
    {
        GameCall(SeatPost(Common.AUTOPLAY, pos), () => GameController.instance.AutoplayDone(pos));
    }

    /// <summary>
    /// How a seat's hands stand after its turn (multiplayer).
    /// </summary>
    public void GetHand(int pos)
    {
        Call(SeatPost(Common.GETHAND, pos), result =>
        {
            if (ReadGameAction(result))
            {
                GameController.instance.GetHandDone(pos);
            }
            else
            {
                GameController.instance.GetHandFail();
            }
        });
    }

    #endregion

    #region Helpers

    private GamePostData NewPost(string action)
    {
        GamePostData post = new GamePostData();
        post.Action = action;
        post.AddValue("gameid", GameId);
        post.AddValue("playertoken", playerToken ?? ParameterScript.Instance.Token);
        return post;
    }

    private GamePostData SeatPost(string action, int pos)
    {
        GamePostData post = NewPost(action);
        post.AddValue("position", pos.ToString());
        return post;
    }

    private void Call(GamePostData post, Action<ServiceCallResult> callback)
    {
        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(post.ToJson()), callback);
    }

    private void GameCall(GamePostData post, Action done)
    {
        Call(post, result =>
        {
            if (ReadGameAction(result) || !GameController.instance.GenericFail())
            {
                done();
            }
        });
    }

    /// <summary>
    /// True when the server answered with success; the reply then replaces GameAction. Otherwise only
    /// GameAction's IsSuccess and Message change (a Message without "|" for a call that got no answer).
    /// </summary>
    private bool ReadGameAction(ServiceCallResult result)
    {
        Model.GameAction reply = null;
        if (result.Success)
        {
            try
            {
                reply = JsonUtility.FromJson<Model.GameAction>(result.Message);
            }
            catch (Exception)
            {
                reply = null;
            }
        }
        if (reply != null && reply.IsSuccess)
        {
            GameController.instance.GameAction = reply;
            return true;
        }
        GameController.instance.GameAction.IsSuccess = false;
        GameController.instance.GameAction.Message = reply != null && reply.Message != null ? reply.Message : "";
        return false;
    }

    private Model.LobbyResponse ReadLobbyResponse(ServiceCallResult result)
    {
        Model.LobbyResponse reply = null;
        if (result.Success)
        {
            try
            {
                reply = JsonUtility.FromJson<Model.LobbyResponse>(result.Message);
            }
            catch (Exception)
            {
                reply = null;
            }
        }
        if (reply == null)
        {
            reply = new Model.LobbyResponse();
        }
        if (reply.IsSuccess)
        {
            GameController.instance.LobbyResponse = reply;
        }
        return reply;
    }

    #endregion
}
