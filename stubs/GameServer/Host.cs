// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// The server stand-in on http://127.0.0.1:PORT. Every request keeps the path and query the client built;
    /// POSTs are dispatched by their action, GETs serve adverts, images and bundles.
    /// </summary>
    public sealed partial class Host
    {
        public const decimal StartBalance = 1000m;
        public const string GamePath = "Android/game.bundle";
        public const string SettingsPath = "Android/settings";

        readonly bool quiet;
        readonly object sync = new object();
        readonly List<GameHandler> handlers = new List<GameHandler>();
        readonly Dictionary<int, GameHandler> handlerById = new Dictionary<int, GameHandler>();
        readonly Dictionary<int, byte[]> gameBundles = new Dictionary<int, byte[]>();
        readonly Dictionary<int, byte[]> settingsBundles = new Dictionary<int, byte[]>();
        readonly Dictionary<int, Queue<JsonObject>> next = new Dictionary<int, Queue<JsonObject>>();
        readonly List<AdRequest> adRequests = new List<AdRequest>();
        readonly List<string> downloads = new List<string>();
        readonly List<StatUpload> statUploads = new List<StatUpload>();
        internal readonly Random Random = new Random();
        HttpListener listener;

        Host(bool quiet)
        {
            this.quiet = quiet;
            foreach (Type type in typeof(Host).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(GameHandler).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                AddHandler((GameHandler)Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Adds a game to the catalogue. Every handler of this assembly is added at start; tests may add games of
        /// their own (e.g. to fill several pages of the lobby's grids).
        /// </summary>
        public void AddHandler(GameHandler handler)
        {
            lock (sync)
            {
                if (handlerById.ContainsKey(handler.GameId))
                    throw new InvalidOperationException("Two game handlers use GameId " + handler.GameId + ": " + handlerById[handler.GameId].GetType().Name + " and " + handler.GetType().Name);
                handlerById[handler.GameId] = handler;
                handlers.Add(handler);
                handlers.Sort((a, b) => a.GameId.CompareTo(b.GameId));
                JsonObject game = new JsonObject();
                game["name"] = handler.Title;
                game["scenes"] = Wire.Strings(new[] { "Assets/Scenes/" + handler.SceneName + ".unity" });
                JsonObject content = new JsonObject();
                // The scene's content: filler of the game's download size, so a download takes its time
                content["content"] = new string('0', Math.Max(0, handler.BundleSize));
                game["assets"] = content;
                gameBundles[handler.GameId] = Encoding.UTF8.GetBytes(Wire.Write(game));
                JsonObject settings = new JsonObject();
                settings["name"] = "settings";
                settings["scenes"] = new JsonArray();
                JsonObject assets = new JsonObject();
                assets["Physics.txt"] = handler.PhysicsSettings ?? "";
                settings["assets"] = assets;
                settingsBundles[handler.GameId] = Encoding.UTF8.GetBytes(Wire.Write(settings));
            }
        }

        /// <summary>Empties the catalogue (tests that fill it with games of their own).</summary>
        public void RemoveHandlers()
        {
            lock (sync)
            {
                handlers.Clear();
                handlerById.Clear();
                gameBundles.Clear();
                settingsBundles.Clear();
            }
        }

        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:PORT", no trailing slash.</summary>
        public string BaseAddress { get { return "http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture); } }

        /// <summary>The game handlers found in this assembly, by GameId.</summary>
        public IList<GameHandler> Handlers { get { return handlers.AsReadOnly(); } }

        public static Host Start(int port)
        {
            return Start(port, false);
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port). Quiet: no request log on stdout.</summary>
        public static Host Start(int port, bool quiet)
        {
            Host host = new Host(quiet);
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                HttpListener candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + chosen.ToString(CultureInfo.InvariantCulture) + "/");
                try
                {
                    candidate.Start();
                    host.listener = candidate;
                    host.Port = chosen;
                    break;
                }
                catch (HttpListenerException)
                {
                    candidate.Close();
                    if (port != 0 || attempt >= 10)
                        throw;
                }
            }
            Thread loop = new Thread(host.Loop);
            loop.IsBackground = true;
            loop.Name = "GameServer";
            loop.Start();
            return host;
        }

        public void Stop()
        {
            HttpListener current = listener;
            if (current == null)
                return;
            listener = null;
            try
            {
                current.Stop();
                current.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Loop()
        {
            HttpListener current = listener;
            while (current != null && current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(state => Serve((HttpListenerContext)state), context);
            }
        }

        void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            Dictionary<string, string> query = ParseQuery(request.Url.Query);
            try
            {
                if (request.HttpMethod == "POST")
                {
                    string body;
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    string action;
                    JsonObject reply = Post(path, query, body, out action);
                    Send(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(Wire.Write(reply)));
                    Log("POST " + path + " " + action + " IsSuccess=" + Wire.Text(reply["IsSuccess"]));
                }
                else
                {
                    byte[] data = null;
                    string type = null;
                    int status = request.HttpMethod == "GET" ? Get(path, query, out data, out type) : 404;
                    if (status != 200)
                    {
                        data = Encoding.UTF8.GetBytes("Not found");
                        type = "text/plain";
                    }
                    Send(context, status, type, data);
                    Log(request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);
                }
            }
            catch (Exception e)
            {
                Log("ERROR " + request.HttpMethod + " " + path + " " + e);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        static void Send(HttpListenerContext context, int status, string type, byte[] data)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        void Log(string line)
        {
            if (!quiet)
                Console.WriteLine(line);
        }

        static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (query ?? "").TrimStart('?').Split('&'))
            {
                if (part.Length == 0)
                    continue;
                int equals = part.IndexOf('=');
                string key = Uri.UnescapeDataString((equals < 0 ? part : part.Substring(0, equals)).Replace('+', ' '));
                string value = equals < 0 ? "" : Uri.UnescapeDataString(part.Substring(equals + 1).Replace('+', ' '));
                if (!values.ContainsKey(key))
                    values[key] = value;
            }
            return values;
        }

        /// <summary>GET: adverts, bundles and images. Returns the HTTP status.</summary>
        int Get(string path, Dictionary<string, string> query, out byte[] data, out string type)
        {
            data = null;
            type = "application/octet-stream";
            lock (sync) downloads.Add(path);
            if (path.TrimEnd('/').EndsWith("api/Advert/GetAdG", StringComparison.OrdinalIgnoreCase))
            {
                data = Encoding.UTF8.GetBytes(Wire.Write(Advert(query)));
                type = "application/json; charset=utf-8";
                return 200;
            }

            // /games/<GameId>/Android/game.bundle and /games/<GameId>/Android/settings
            string[] parts = path.Trim('/').Split('/');
            int gameId;
            if (parts.Length == 4 && parts[0] == "games" && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out gameId) && parts[2] == "Android")
            {
                Dictionary<int, byte[]> bundles = parts[3] == "game.bundle" ? gameBundles : parts[3] == "settings" ? settingsBundles : null;
                if (bundles != null && bundles.TryGetValue(gameId, out data))
                    return 200;
            }

            string lower = path.ToLowerInvariant();
            if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg"))
            {
                data = Png.ForPath(path);
                type = "image/png";
                return 200;
            }
            return 404;
        }

        JsonObject Advert(Dictionary<string, string> query)
        {
            AdRequest ad = new AdRequest();
            query.TryGetValue("App", out ad.App);
            query.TryGetValue("Event", out ad.Event);
            query.TryGetValue("TrackId", out ad.TrackId);
            lock (sync)
                adRequests.Add(ad);
            string name = Uri.EscapeDataString(ad.Event ?? "");
            JsonObject reply = new JsonObject();
            reply["show_advert"] = true;
            reply["video_url"] = "";
            reply["img_url"] = BaseAddress + "/adverts/" + name + ".png";
            reply["click_url"] = BaseAddress + "/adverts/click?event=" + name;
            return reply;
        }

        /// <summary>The catalogue entry of a game, as GameDetails reads it.</summary>
        JsonObject Details(GameHandler handler, int casinoId)
        {
            byte[] bundle = gameBundles[handler.GameId];
            JsonObject details = new JsonObject();
            details["GameId"] = handler.GameId;
            details["CasinoId"] = casinoId;
            details["GameType"] = 0;
            details["Title"] = handler.Title;
            details["Description"] = handler.Description;
            details["Server"] = BaseAddress + "/games/" + handler.GameId.ToString(CultureInfo.InvariantCulture) + "/";
            details["MinimumLobbyVersion"] = 0;
            details["ScreenShotPath"] = "screenshots/";
            details["ScreenShotCount"] = handler.ScreenShotCount;
            details["IconPath"] = "icon.png";
            details["GamePath"] = GamePath;
            details["GameSize"] = bundle.Length;
            details["GameOrientation"] = handler.Orientation;
            details["InfoHash"] = Hash(Encoding.UTF8.GetBytes(handler.Title + "|" + handler.Description + "|" + handler.ScreenShotCount + "|" + handler.Orientation));
            details["GameHash"] = Hash(Combine(bundle, settingsBundles[handler.GameId]));
            details["Installed"] = false;
            details["Outdated"] = false;
            details["Favourite"] = false;
            details["InstalledTime"] = "";
            return details;
        }

        static string Hash(byte[] data)
        {
            return Convert.ToHexString(SHA256.HashData(data)).Substring(0, 32).ToLowerInvariant();
        }

        static byte[] Combine(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }

        #region Test access

        /// <summary>Queues the next outcome for a game; its handler takes it with GameCall.TakeNext(). Throws unless json is an object.</summary>
        public void SetNext(int gameId, string json)
        {
            JsonObject outcome = Wire.Parse(json ?? "") as JsonObject;
            if (outcome == null)
                throw new ArgumentException("The next outcome must be a JSON object", "json");
            lock (sync)
            {
                Queue<JsonObject> queue;
                if (!next.TryGetValue(gameId, out queue))
                    next[gameId] = queue = new Queue<JsonObject>();
                queue.Enqueue(outcome);
            }
        }

        internal JsonObject TakeNext(int gameId)
        {
            lock (sync)
            {
                Queue<JsonObject> queue;
                return next.TryGetValue(gameId, out queue) && queue.Count > 0 ? queue.Dequeue() : null;
            }
        }

        /// <summary>Every advert request so far, in order.</summary>
        public IList<AdRequest> AdRequests { get { lock (sync) return adRequests.ToArray(); } }

        /// <summary>Paths of the GET requests so far (adverts, images, bundles), in order.</summary>
        public IList<string> Downloads { get { lock (sync) return downloads.ToArray(); } }

        /// <summary>Every stats upload so far, in order.</summary>
        public IList<StatUpload> StatUploads { get { lock (sync) return statUploads.ToArray(); } }

        /// <summary>The balance of a registered user. Throws KeyNotFoundException for an unknown user.</summary>
        public decimal GetBalance(string userName)
        {
            lock (sync)
                return accounts[userName].Balance;
        }

        public void SetBalance(string userName, decimal balance)
        {
            lock (sync)
                accounts[userName].Balance = balance;
        }

        /// <summary>The session of an issued token (lobby or game), or null.</summary>
        public Session GetSession(string token)
        {
            lock (sync)
                return FindSession(token);
        }

        #endregion
    }
}
