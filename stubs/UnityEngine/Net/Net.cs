// Headless Unity engine stand-in: real HTTP for WWW. The environment variable CASINO_SERVER (e.g.
// http://127.0.0.1:5080) sends every request to that one address, keeping the path and query the code built.
// Bodies arrive at CASINO_NET_BANDWIDTH bytes per second of game time (default 1 MB/s), so a large download
// takes frames while a small reply is ready as soon as it has arrived.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
    public static class Net
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Request> s_Pending = new List<Request>();

        /// <summary>Base address every request goes to, or null to use the URLs as they are.</summary>
        public static string ServerOverride = Environment.GetEnvironmentVariable("CASINO_SERVER");

        public static float Bandwidth = ParseBandwidth();

        /// <summary>Every URL requested so far, after redirection (tests read it).</summary>
        public static readonly List<string> Requested = new List<string>();

        static float ParseBandwidth()
        {
            float b;
            string s = Environment.GetEnvironmentVariable("CASINO_NET_BANDWIDTH");
            return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out b) && b > 0 ? b : 1024f * 1024f;
        }

        public static string Redirect(string url)
        {
            if (string.IsNullOrEmpty(ServerOverride) || string.IsNullOrEmpty(url)) return url;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
            return ServerOverride.TrimEnd('/') + u.PathAndQuery;
        }

        internal sealed class Request
        {
            public string Url;
            public volatile bool Fetched;
            public long Received;
            public long Total = -1;
            public byte[] Body;
            public string Error;
            public int Status;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
            public float StartTime;
            public readonly CancellationTokenSource Cancel = new CancellationTokenSource();
            public Task Task;
            int m_SameFrameLooks;

            public long Visible
            {
                get
                {
                    long shown = (long)((Time.unscaledTime - StartTime) * Bandwidth);
                    return Math.Min(Interlocked.Read(ref Received), Math.Max(0, shown));
                }
            }

            public bool Done
            {
                get
                {
                    if (!Fetched) return false;
                    // As over a real network, the first look in the frame that sent the request never sees the reply
                    // (however fast it came); a loop that keeps looking does
                    if (Time.unscaledTime <= StartTime && Interlocked.Increment(ref m_SameFrameLooks) == 1) return false;
                    if (Body == null || Body.Length <= Bandwidth * Runtime.FrameTime) return true;
                    return Visible >= Body.Length;
                }
            }

            public float Progress
            {
                get
                {
                    if (Done) return 1f;
                    long total = Interlocked.Read(ref Total);
                    return total <= 0 ? 0f : Math.Min(0.99f, (float)Visible / total);
                }
            }
        }

        internal static Request Start(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Request r = new Request { Url = Redirect(url), StartTime = Time.unscaledTime };
            lock (Requested) Requested.Add(r.Url);
            HttpRequestMessage msg;
            try { msg = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, r.Url); }
            catch (Exception ex)
            {
                r.Error = ex.Message;
                r.Fetched = true;
                return r;
            }
            if (postData != null)
            {
                msg.Content = new ByteArrayContent(postData);
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("content-type", StringComparison.OrdinalIgnoreCase) && msg.Content != null)
                    {
                        msg.Content.Headers.Remove("Content-Type");
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                    }
                    else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            r.Task = Task.Run(() => Fetch(r, msg));
            lock (s_Pending) s_Pending.Add(r);
            return r;
        }

        static async Task Fetch(Request r, HttpRequestMessage msg)
        {
            try
            {
                using (HttpResponseMessage resp = await s_Client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, r.Cancel.Token).ConfigureAwait(false))
                {
                    r.Status = (int)resp.StatusCode;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (resp.Content.Headers.ContentLength.HasValue) Interlocked.Exchange(ref r.Total, resp.Content.Headers.ContentLength.Value);
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = await resp.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        byte[] buf = new byte[65536];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length, r.Cancel.Token).ConfigureAwait(false)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            Interlocked.Add(ref r.Received, n);
                        }
                    }
                    r.Body = ms.ToArray();
                    Interlocked.Exchange(ref r.Total, r.Body.Length);
                    if (r.Status >= 400) r.Error = r.Status + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                r.Error = r.Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException ex)
            {
                r.Error = "Cannot connect to destination host";
                if (ex.InnerException == null) r.Error = ex.Message;
            }
            catch (Exception ex)
            {
                r.Error = ex.Message;
            }
            finally
            {
                r.Fetched = true;
            }
        }

        internal static void Abort(Request r)
        {
            r.Cancel.Cancel();
        }

        /// <summary>Before each frame, requests already started finish arriving (so runs do not depend on real time).</summary>
        internal static void WaitForPending()
        {
            // This blocks the frame, up to 35 seconds per request, until every started fetch has
            // ended, unlike Unity, where downloads go on in the background while frames run; here
            // only Bandwidth against game time spreads a reply over frames.
            Request[] pending;
            lock (s_Pending)
            {
                s_Pending.RemoveAll(x => x.Fetched);
                pending = s_Pending.ToArray();
            }
            foreach (Request r in pending)
                if (r.Task != null) r.Task.Wait(TimeSpan.FromSeconds(35));
        }
    }
}
