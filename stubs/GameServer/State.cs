// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// A player's money. Accounts made by rapiregister have a user name; a game that registers with
    /// "Freeplay" or an unknown token plays on a guest account (UserName null).
    /// </summary>
    public sealed class Account
    {
        public string UserName;
        public string Password;
        public decimal Balance;
        public string TrackId;

        public bool IsGuest { get { return UserName == null; } }
    }

    /// <summary>
    /// One issued player token. GameId is 0 for lobby sessions, otherwise the game that registered it.
    /// Handlers run under the host's lock, so they may read and change Balance and Data freely.
    /// </summary>
    public sealed class Session
    {
        public readonly string Token;
        public readonly int GameId;
        public readonly Account Account;
        /// <summary>Per-session state a game handler keeps between calls (deck, hand, bet ...).</summary>
        public readonly Dictionary<string, object> Data = new Dictionary<string, object>();

        public Session(string token, int gameId, Account account)
        {
            Token = token;
            GameId = gameId;
            Account = account;
        }

        public decimal Balance
        {
            get { return Account.Balance; }
            set { Account.Balance = value; }
        }
    }

    /// <summary>One GET of .../api/Advert/GetAdG, as the query carried it.</summary>
    public sealed class AdRequest
    {
        public string App;
        public string Event;
        public string TrackId;

        public override string ToString() { return App + " " + Event + " " + TrackId; }
    }

    /// <summary>One stats upload ({"Action":"AddIntStat","PlayerId":..,"GameId":..,"Stats":[{"Key":..,"Value":..}]}).</summary>
    public sealed class StatUpload
    {
        public string Action;
        public string PlayerId;
        public string GameId;
        public List<KeyValuePair<string, string>> Stats = new List<KeyValuePair<string, string>>();
        public string Body;
    }
}
