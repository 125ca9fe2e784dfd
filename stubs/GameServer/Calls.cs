// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>The POST calls: dispatch by action, the lobby's account calls and the calls all games share.</summary>
    public sealed partial class Host
    {
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<string, Account> loginTokens = new Dictionary<string, Account>();
        int lastTrackId = 100000;

        JsonObject Post(string path, Dictionary<string, string> query, string body, out string action)
        {
            JsonObject reply = new JsonObject();
            reply["IsSuccess"] = true;
            if (path.TrimEnd('/').EndsWith("/test/next", StringComparison.OrdinalIgnoreCase))
            {
                action = "test/next";
                string id;
                int gameId;
                if (!query.TryGetValue("gameid", out id) || !int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out gameId))
                    return Wire.Fail(reply, "Error", "gameid missing", "#400");
                if (!(Wire.Parse(body) is JsonObject))
                    return Wire.Fail(reply, "Error", "The next outcome must be a JSON object", "#400");
                SetNext(gameId, body);
                return reply;
            }

            List<KeyValuePair<string, string>> items;
            JsonObject json;
            if (!Wire.ReadRequest(body, out action, out items, out json))
                return Wire.Fail(reply, "Error", "The request is not a game call", "#400");
            GameCall call = new GameCall(this, action, items, json, body);
            action = call.Action;
            lock (sync)
            {
                try
                {
                    Dispatch(call, reply);
                }
                catch (Exception e)
                {
                    Log("ERROR " + call.Action + " " + e);
                    reply = Wire.Fail(new JsonObject(), "Error", e.GetType().Name + ": " + e.Message, "#500");
                }
            }
            return reply;
        }

        void Dispatch(GameCall call, JsonObject reply)
        {
            string action = call.Action;
            if (action == "addintstat" || (call.Json != null && call.Json["Stats"] != null))
            {
                RecordStats(call);
                return;
            }

            call.Session = FindSession(call["playertoken"]);
            call.Handler = ChooseHandler(call);
            if (action == "register")
            {
                Register(call, reply);
                if (call.Handler != null)
                    call.Handler.Handle(call, reply);
                return;
            }
            if (call.Handler != null && call.Handler.Handle(call, reply))
            {
                if (call.Session != null && !reply.ContainsKey("Playertoken"))
                    reply["Playertoken"] = call.Session.Token;
                return;
            }

            switch (action)
            {
                case "serverconfig":
                    reply["ServerAddress"] = BaseAddress;
                    break;
                case "ping":
                    break;
                case "getgamedetails":
                    JsonArray details = new JsonArray();
                    foreach (GameHandler handler in handlers)
                        details.Add(Details(handler, call.GetInt("casinoid", 1)));
                    reply["Details"] = details;
                    break;
                case "rapilogin":
                    Login(call, reply);
                    break;
                case "rapiregister":
                    RegisterAccount(call, reply);
                    break;
                case "rapigettoken":
                    GetToken(call, reply);
                    break;
                case "unsafebalanceupdate":
                case "resetbalance":
                case "updateplaysession":
                    if (call.Session == null && action == "updateplaysession")
                    {
                        // The game's token from the lobby, its register refused: a new session as register makes.
                        Register(call, reply);
                        break;
                    }
                    if (call.Session == null)
                    {
                        Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                        break;
                    }
                    if (action == "unsafebalanceupdate")
                        call.Session.Balance += call.GetDecimal("amount", 0m);
                    else if (action == "resetbalance")
                        call.Session.Balance = StartBalance;
                    reply["Playertoken"] = call.Session.Token;
                    reply["Balance"] = call.Session.Balance;
                    break;
                default:
                    Wire.Fail(reply, "Error", "Unknown action " + action, "#404");
                    break;
            }
        }

        /// <summary>The handler of the "gameid" item, or else of the game the session registered for.</summary>
        GameHandler ChooseHandler(GameCall call)
        {
            GameHandler handler;
            int gameId = call.GetInt("gameid", -1);
            if (handlerById.TryGetValue(gameId, out handler))
                return handler;
            if (call.Session != null && handlerById.TryGetValue(call.Session.GameId, out handler))
                return handler;
            return null;
        }

        Session FindSession(string token)
        {
            Session session;
            return token != null && sessions.TryGetValue(token, out session) ? session : null;
        }

        Account NewAccount(string userName, string password)
        {
            lastTrackId++;
            Account account = new Account();
            account.UserName = userName;
            account.Password = password;
            account.Balance = StartBalance;
            account.TrackId = lastTrackId.ToString(CultureInfo.InvariantCulture);
            if (userName != null)
                accounts[userName] = account;
            return account;
        }

        Session NewSession(Account account, int gameId)
        {
            Session session = new Session(Guid.NewGuid().ToString("N"), gameId, account);
            sessions[session.Token] = session;
            return session;
        }

        static void SessionReply(JsonObject reply, Session session)
        {
            reply["Playertoken"] = session.Token;
            reply["Balance"] = session.Balance;
            reply["TrackId"] = session.Account.TrackId;
        }

        /// <summary>
        /// A game's register: a LoginToken from rapigettoken or any issued token plays on that account;
        /// "Freeplay" or an unknown token gets a guest account. Either way a new session for the game.
        /// </summary>
        void Register(GameCall call, JsonObject reply)
        {
            string token = call["playertoken"] ?? call["token"];
            Account account = null;
            if (token != null && !loginTokens.TryGetValue(token, out account))
            {
                Session old = FindSession(token);
                account = old != null ? old.Account : null;
            }
            if (account == null)
                account = NewAccount(null, null);
            call.Session = NewSession(account, call.Handler != null ? call.Handler.GameId : call.GetInt("gameid", 0));
            SessionReply(reply, call.Session);
        }

        void Login(GameCall call, JsonObject reply)
        {
            Account account;
            string userName = call.Get("username", "");
            if (!accounts.TryGetValue(userName, out account))
                Wire.Fail(reply, "Login failed", "Unknown user name " + userName, "#1001");
            else if (account.Password != call.Get("password", ""))
                Wire.Fail(reply, "Login failed", "Wrong password", "#1001");
            else
                SessionReply(reply, NewSession(account, 0));
        }

        void RegisterAccount(GameCall call, JsonObject reply)
        {
            string userName = call.Get("username", "").Trim();
            string password = call.Get("password", "");
            if (userName.Length == 0 || password.Length == 0)
                Wire.Fail(reply, "Register failed", "User name and password are required", "#1002");
            else if (accounts.ContainsKey(userName))
                Wire.Fail(reply, "Register failed", "The user name " + userName + " is taken", "#1003");
            else
                SessionReply(reply, NewSession(NewAccount(userName, password), 0));
        }

        void GetToken(GameCall call, JsonObject reply)
        {
            Session session = FindSession(call["token"] ?? call["playertoken"]);
            if (session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return;
            }
            string loginToken = Guid.NewGuid().ToString("N");
            loginTokens[loginToken] = session.Account;
            reply["Playertoken"] = NewSession(session.Account, 0).Token;
            reply["LoginToken"] = loginToken;
        }

        void RecordStats(GameCall call)
        {
            StatUpload upload = new StatUpload();
            upload.Action = call.Action;
            upload.Body = call.Body;
            if (call.Json != null)
            {
                upload.Action = Wire.Text(call.Json["Action"]) ?? call.Action;
                upload.PlayerId = Wire.Text(call.Json["PlayerId"]);
                upload.GameId = Wire.Text(call.Json["GameId"]);
                JsonArray array = call.Json["Stats"] as JsonArray;
                JsonObject map = call.Json["Stats"] as JsonObject;
                if (array != null)
                {
                    foreach (JsonNode node in array)
                    {
                        JsonObject stat = node as JsonObject;
                        if (stat != null)
                            upload.Stats.Add(new KeyValuePair<string, string>(Wire.Text(stat["Key"]), Wire.Text(stat["Value"])));
                    }
                }
                else if (map != null)
                {
                    foreach (KeyValuePair<string, JsonNode> stat in map)
                        upload.Stats.Add(new KeyValuePair<string, string>(stat.Key, Wire.Text(stat.Value)));
                }
            }
            else
            {
                upload.Stats.AddRange(call.Items);
            }
            statUploads.Add(upload);
        }
    }
}
