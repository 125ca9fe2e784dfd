// Headless Unity engine stand-in: WWW and WWWForm over the stand-in's real HTTP.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Net.Request m_Request;
        readonly string m_Url;
        bool m_Disposed;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            m_Request = Net.Start(url, postData, headers);
        }

        public string url { get { return m_Url; } }

        public override bool keepWaiting { get { return !isDone; } }

        public bool isDone { get { return m_Disposed || m_Request.Done; } }

        public float progress { get { return m_Disposed ? 0f : m_Request.Progress; } }

        /// <summary>
        /// This is a fixed 0.5 until the reply is fully fetched, then 1, while Unity reports the
        /// real share of the body sent.
        /// </summary>
        public float uploadProgress { get { return m_Request.Fetched ? 1f : 0.5f; } }

        public int bytesDownloaded { get { return (int)m_Request.Visible; } }

        public string error
        {
            get
            {
                if (m_Disposed) return "WWW was disposed";
                return m_Request.Done ? m_Request.Error : null;
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Request.Done ? new Dictionary<string, string>(m_Request.Headers) : new Dictionary<string, string>(); }
        }

        public byte[] bytes
        {
            get
            {
                CheckReady();
                return m_Request.Body ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                CheckReady();
                if (m_Request.Body == null) return "";
                return new UTF8Encoding(false).GetString(m_Request.Body).TrimStart('\uFEFF');
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (m_Request.Done && m_Request.Body != null) t.LoadImage(m_Request.Body);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            // Each read parses a new AssetBundle and adds it to the loaded list, while Unity's WWW
            // keeps the bundle from the first read and returns it again.
            get { return AssetBundle.LoadFromMemory(bytes); }
        }

        void CheckReady()
        {
            if (m_Disposed) throw new ObjectDisposedException("WWW");
            if (!m_Request.Done) throw new UnityException("WWW is not ready downloading yet");
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (!m_Request.Fetched) Net.Abort(m_Request);
        }

        /// <summary>
        /// Spaces become %20 here, while Unity's EscapeURL writes them as +.
        /// </summary>
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }
    }

    public class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();
        public Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by using directives in the parts; no part calls a member.</summary>
    public class UnityWebRequest { }
}
