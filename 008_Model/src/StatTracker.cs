/*
 * Counts integer stats per key and posts them as JSON to the stats server. AddIntStat sums values
 * per key; a looping coroutine checks every ten seconds and, once a player token is set and no
 * upload is running, sends the totals and clears them. After each upload a one-minute freeze holds
 * off the next automatic one. OverrideUpload sends at once, skipping the freeze, and restarts the
 * timer loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour {

    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    //Private variables
    private int retryCount = 3;
    /// <summary>
    /// Timeout for one request attempt, in milliseconds (30 s).
    /// </summary>
    private int timeoutLength = 30000;
    private bool IsCalling = false;

    /// <summary>
    /// Seconds between automatic upload checks.
    /// </summary>
    private float checkInterval = 10;

    private DateTime _lastUpload;

    /// <summary>
    /// Minimum gap between automatic uploads, in milliseconds (60 s).
    /// </summary>
    private int uploadFreeze = 60000;
    private bool uploaded = false;
    /// <summary>
    /// Setting this also marks that an upload has happened, which turns on the freeze check.
    /// </summary>
    private DateTime LastUpload
    {
        get
        {
            return _lastUpload;
        }
        set
        {
            _lastUpload = value;
            uploaded = true;
        }
    }

    public int GameId = 1;
    [HideInInspector]
    public string PlayerToken;

    /// <summary>
    /// Read once when the class is first used, so a later change to Endpoint.CGEStats does not
    /// reach this tracker.
    /// </summary>
    private static readonly string ServerUrl = Endpoint.CGEStats;
    public static StatTracker instance = null;

    /// <summary>
    /// A GameId left at 1 throws here. A second tracker destroys its own object, leaving the first
    /// instance in place.
    /// </summary>
    void Awake()
    {
        if (GameId == 1)
            throw new Exception("Remember to change the game id");

        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        StartCoroutine("CheckUpload");
    }

    public void SetPlayerToken(string playerToken)
    {
        if (instance != null)
            instance.PlayerToken = playerToken;
        else
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
    }

    /// <summary>
    /// Unlike CheckUpload it ignores IsCalling and the freeze, so it can start an upload while
    /// another is still running.
    /// </summary>
    public void OverrideUpload()
    {
        if (PlayerToken != null)
        {
            if (Stats.Count > 0)
            {
                StopCoroutine("CheckUpload");

                string jsonStats = GetStatsJSON();
                StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(jsonStats) });

                Stats.Clear();

                StartCoroutine("CheckUpload");
            }
        }
    }

    /// <summary>
    /// Repeated keys add up, e.g. adding 2 then 3 to "Spins" stores 5.
    /// </summary>
    public void AddIntStat(string key, int value)
    {
        if (TrackStats)
        {
            int currentVal = 0;
            if (Stats.TryGetValue(key, out currentVal))
            {
                currentVal += value;
                Stats[key] = currentVal;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    /// <summary>
    /// Gives e.g.
    /// {"Action":"AddIntStat","PlayerId":token,"GameId":"7","Stats":[{"Key":"Spins","Value":"5"}]},
    /// with values sent as strings.
    /// </summary>
    public string GetStatsJSON()
    {
        JSONNode n = new JSONClass();
        n.Add("Action", "AddIntStat");
        n.Add("PlayerId", PlayerToken);
        n.Add("GameId", GameId.ToString());

        JSONArray a = new JSONArray();
        foreach (KeyValuePair<string, int> k in Stats)
        {
            JSONNode n2 = new JSONClass();
            n2.Add("Key", k.Key);
            n2.Add("Value", k.Value.ToString());
            a.Add(n2);
        }
        n.Add("Stats", a);
        return n.ToJSON(0);
    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            // The first upload needs no wait because uploaded is still false; after that the
            // freeze applies.
            if (TrackStats && Stats.Count > 0 && !IsCalling && (!uploaded || (DateTime.Now - LastUpload).TotalMilliseconds > uploadFreeze) && PlayerToken != null)
            {
                string jsonStats = GetStatsJSON();
                StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(jsonStats) });
                // Stats are cleared as soon as the upload starts, without waiting for a reply.
                Stats.Clear();
            }

            yield return new WaitForSeconds(checkInterval);
        }
    }

    IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;

        int attempt = 0;
        string url = (string)parameters[0];
        byte[] bodyRaw = (byte[])parameters[1];

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("content-type", "application/json");
        WWW www = new WWW(url, bodyRaw, dic);

        DateTime start = DateTime.Now;

        // On each 30 s timeout attempt goes up; attempts 1 and 2 resend, and the third timeout
        // breaks, so at most three requests are made.
        while (!www.isDone && attempt <= retryCount)
        {
            if ((DateTime.Now - start).TotalMilliseconds >= timeoutLength)
            {
                attempt++;
                if (attempt < retryCount)
                {
                    www.Dispose();
                    www = new WWW(url, bodyRaw, dic);
                    start = DateTime.Now;
                }
                else
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

        IsCalling = false;
        // Set whether or not the request finished, so the freeze starts even after a failed
        // upload.
        LastUpload = DateTime.Now;
    }
}
