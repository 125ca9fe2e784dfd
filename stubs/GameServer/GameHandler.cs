// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// One game of the catalogue. Add a file stubs/GameServer/Games/&lt;Game&gt;.cs with a non-abstract subclass
    /// that has a public parameterless constructor; the host finds it by reflection and makes one instance.
    /// </summary>
    public abstract class GameHandler
    {
        /// <summary>Catalogue GameId; also the "gameid" item the game sends.</summary>
        public abstract int GameId { get; }
        public abstract string Title { get; }
        /// <summary>The scene the game's scene start registers in the client (bundle scene Assets/Scenes/&lt;SceneName&gt;.unity).</summary>
        public abstract string SceneName { get; }
        public virtual string Description { get { return Title; } }
        /// <summary>Cast to ScreenOrientation by the lobby.</summary>
        public virtual int Orientation { get { return 1; } }
        public virtual int ScreenShotCount { get { return 2; } }
        /// <summary>Bytes of scene content in the game's bundle (the download's size).</summary>
        public virtual int BundleSize { get { return 1536 * 1024; } }
        /// <summary>
        /// Physics.txt of the settings bundle: entries "L1-L2|0/1" joined by '~'. The lobby reads every entry before
        /// it plays a game, so there is at least one (by default: layer 0 collides with itself, as it does anyway).
        /// </summary>
        public virtual string PhysicsSettings { get { return "0-0|0"; } }

        /// <summary>
        /// Called, under the host's lock, for every POST whose "gameid" item equals GameId or, without one, whose
        /// playertoken belongs to a session registered for this game. The reply starts as {"IsSuccess":true}.
        /// Return true when the call was handled. For "register" the generic answer (Playertoken, Balance,
        /// TrackId) is already in the reply and call.Session is the new session; add to it (Configuration ...)
        /// or turn it into a failure; the return value does not matter there.
        /// </summary>
        public abstract bool Handle(GameCall call, JsonObject reply);
    }

    /// <summary>One POST as a handler sees it.</summary>
    public sealed class GameCall
    {
        readonly List<KeyValuePair<string, string>> items;

        internal GameCall(Host host, string action, List<KeyValuePair<string, string>> items, JsonObject json, string body)
        {
            Host = host;
            Action = (action ?? "").Trim().ToLowerInvariant();
            this.items = items;
            Json = json;
            Body = body;
        }

        public Host Host { get; private set; }
        /// <summary>The action, lower case.</summary>
        public string Action { get; private set; }
        /// <summary>The items in the order sent.</summary>
        public IList<KeyValuePair<string, string>> Items { get { return items; } }
        /// <summary>The parsed body, or null when it was read leniently from text that is not JSON.</summary>
        public JsonObject Json { get; private set; }
        public string Body { get; private set; }
        /// <summary>The session of the playertoken item (for register: the session just made), or null.</summary>
        public Session Session { get; internal set; }
        /// <summary>The handler chosen for this call, or null.</summary>
        public GameHandler Handler { get; internal set; }
        /// <summary>The host's random source (use it only inside Handle, which runs under the host's lock).</summary>
        public Random Random { get { return Host.Random; } }

        /// <summary>The value of the first item with this key (case-insensitive), or null.</summary>
        public string this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, string> item in items)
                {
                    if (string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase))
                        return item.Value;
                }
                return null;
            }
        }

        public string Get(string key, string fallback)
        {
            string value = this[key];
            return value ?? fallback;
        }

        public int GetInt(string key, int fallback)
        {
            int result;
            string value = this[key];
            return value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : fallback;
        }

        /// <summary>Reads "12.5" and also "12,5" (a float written in a comma culture).</summary>
        public decimal GetDecimal(string key, decimal fallback)
        {
            return Wire.ParseDecimal(this[key], fallback);
        }

        /// <summary>Takes the next outcome a test set for this call's game (Host.SetNext or POST /test/next), or null.</summary>
        public JsonObject TakeNext()
        {
            int gameId = Handler != null ? Handler.GameId : GetInt("gameid", Session != null ? Session.GameId : 0);
            return Host.TakeNext(gameId);
        }
    }
}
