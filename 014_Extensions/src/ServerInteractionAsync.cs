using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

/// <summary>
/// The game's calls to the casino server. It registers once the host has handed over the token and the server's
/// address, then sends one spin per press; a spin's reply stops the reels on its symbols and queues its wins
/// (lines, scatter, pick bonus) for PaylineManager.
/// </summary>
public class ServerInteractionAsync : MonoBehaviour
{
    public static ServerInteractionAsync instance;
    public string GameId = "1";

    string _playerToken = "";
    readonly string _register = "register", _spin = "nslotspin";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ParameterScript.Instance.SetUpCallbacks(CheckContinueToRegister, CheckContinueToRegister);
    }

    /// <summary>
    /// Both host callbacks lead here; registration waits until the token and the server's address are in.
    /// </summary>
    void CheckContinueToRegister()
    {
        if (ParameterScript.Instance.ContinueToRegister)
        {
            _playerToken = ParameterScript.Instance.Token;
            RegisterPlayer();
        }
    }

    void RegisterPlayer()
    {
        UIController.instance.SetStatus("Registering...");
        StatTracker.instance.SetPlayerToken(_playerToken);

        GamePostData PostItem = new GamePostData();
        PostItem.Action = _register;
        PostItem.AddValue("gameid", GameId);
        PostItem.AddValue("playertoken", _playerToken);
        PostItem.AddValue("username", _playerToken);
        PostItem.AddValue("password", _playerToken);

        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(PostItem.ToJson()), RegisterPlayerDone);
    }

    void RegisterPlayerDone(ServiceCallResult callbackResult)
    {
        JSONNode result_node;
        if (callbackResult.CheckMessageSuccess(out result_node))
        {
            _playerToken = (string)result_node["Playertoken"];
            Common.Balance = result_node["Balance"].AsDecimal;
            Common.BalanceWithoutBonusGame = Common.Balance;

            AdController.Initialize(result_node["TrackId"].Value, GameId, (float)Common.Balance);
            UIController.instance.RegisterPlayerDone();
        }
        else if (result_node != null)
        {
            ErrorController.instance.ShowError(Common.ErrorAction.Quit, (string)result_node["Message"]);
        }
        else
        {
            ErrorController.instance.LocalNetworkError(Common.ErrorAction.Quit);
        }
    }

    /// <summary>
    /// Sends the bet: the lines, the index of the coin size and the coins per line.
    /// </summary>
    public void Spin()
    {
        GamePostData PostItem = new GamePostData();
        PostItem.Action = _spin;
        PostItem.AddValue("paylines", Common.Paylines.ToString());
        PostItem.AddValue("coin_size", Common.CoinValueIndex.ToString());
        PostItem.AddValue("playertoken", _playerToken);
        PostItem.AddValue("gameid", GameId);
        PostItem.AddValue("multiplier", Common.CoinsPerLine.ToString(CultureInfo.InvariantCulture));

        Server.instance.Call(Endpoint.CGE, Encoding.ASCII.GetBytes(PostItem.ToJson()), SpinDone);
    }

    /// <summary>
    /// The reply's GameResult holds the reels (Display: a list of rows per reel, top row first), each line's
    /// win and count of symbols (PaylineWinnings, SymbolCounts, by line), and the scatter's win; its first
    /// attachment holds the pick bonus's amounts. The balance it brings already holds every win.
    /// </summary>
    void SpinDone(ServiceCallResult callbackResult)
    {
        JSONNode result_node;
        if (!callbackResult.CheckMessageSuccess(out result_node))
        {
            // The reels were started with the press: they stop, and the shown balance goes back to the server's
            Common.BalanceWithoutBonusGame = Common.Balance;
            Common.TotalNormalWinnings = 0;
            Common.TotalWin = 0;
            PaylineManager.instance.ClearActions();
            UIController.instance.TurnOffAutospin();
            ReelManager.instance.EmergencyStop();

            if (result_node != null)
            {
                ErrorController.instance.ShowError(Common.ErrorAction.Ignore, (string)result_node["Message"]);
            }
            else
            {
                ErrorController.instance.LocalNetworkError(Common.ErrorAction.Ignore);
            }
            return;
        }

        _playerToken = (string)result_node["Playertoken"];
        JSONNode result = result_node["GameResult"];

        List<SlotRow> rows = new List<SlotRow>();
        foreach (JSONNode reel in result["Display"].AsArray)
        {
            rows.Add(new SlotRow(reel.AsArray));
        }

        List<GameAction> actions = new List<GameAction>();
        List<int> lines = new List<int>();
        decimal lineWins = 0;
        JSONArray winnings = result["PaylineWinnings"].AsArray;
        for (int i = 0; i < winnings.Count; i++)
        {
            if (winnings[i].AsDecimal > 0)
            {
                lines.Add(i);
                lineWins += winnings[i].AsDecimal;
            }
        }
        if (lines.Count > 0)
        {
            actions.Add(GameAction.TotalGameAction(lineWins, lines.ToArray()));
            for (int i = 0; i < lines.Count; i++)
            {
                int count = result["SymbolCounts"][lines[i]].AsInt;
                actions.Add(GameAction.WinGameAction(winnings[lines[i]].AsDecimal, lines[i], PaylineManager.instance.GetPaylineSymbols(lines[i], count)));
            }
        }

        decimal scatterWin = 0;
        if (result["HasScatter"].AsBool)
        {
            scatterWin = result["ScatterWin"].AsDecimal;
            actions.Add(GameAction.WinScatterGameAction(scatterWin));
        }

        List<decimal> picks = new List<decimal>();
        decimal bonusWin = 0;
        if (result_node["HasAttachments"].AsBool)
        {
            foreach (JSONNode pick in result_node["Attachments"][0]["Picks"].AsArray)
            {
                picks.Add(pick["Payout"].AsDecimal);
                bonusWin += pick["Payout"].AsDecimal;
            }
            actions.Add(GameAction.WinBonusGameAction(picks));
        }

        Common.Balance = result_node["Balance"].AsDecimal;
        Common.BalanceWithoutBonusGame = Common.Balance - bonusWin;
        Common.TotalNormalWinnings = lineWins + scatterWin;
        Common.TotalWin = lineWins + scatterWin + bonusWin;

        PaylineManager.instance.SetActions(actions);
        ReelManager.instance.Stop(rows.ToArray());
    }
}
