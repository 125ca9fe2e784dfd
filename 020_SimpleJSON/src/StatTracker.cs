/*
 * Collects integer counters in memory and posts them as one JSON message to a stats endpoint.
 * Awake sets up one shared instance and starts CheckUpload. Every checkInterval seconds, that loop
 * sends the counters once a player token exists, no upload is running, and either no upload has
 * finished yet or uploadFreeze has passed since the last one. The counters are cleared as soon as
 * an upload starts. OverrideUpload sends at once, checking only for a token and at least one
 * counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour
{

    public bool TrackStats = true;
    /// <summary>
    /// Set by the first Awake; SetPlayerToken writes through it.
    /// </summary>
    public static StatTracker instance = null;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();
    static readonly string ServerUrl = Endpoint.CGEStats;
    private bool IsCalling = false;
    private int retryCount = 3;
    /// <summary>
    /// Per-request timeout in milliseconds, so 30 s.
    /// </summary>
    private int timeoutLength = 30 * 1000;
    /// <summary>
    /// Seconds between CheckUpload checks.
    /// </summary>
    private float checkInterval = 10;
    /// <summary>
    /// Milliseconds that must pass after one upload finishes before an automatic one starts.
    /// </summary>
    private int uploadFreeze = 60 * 1000;
    [HideInInspector]
    public string PlayerToken;
    public int GameId = 1;



    bool uploaded = false;
    private DateTime _lastUpload;
    /// <summary>
    /// Setting it also marks an upload as finished, which switches on the uploadFreeze wait.
    /// </summary>
    private DateTime LastUpload { get { return _lastUpload; } set { _lastUpload = value; uploaded = true; } }

    void Awake()
    {
        // GameId defaults to 1, so Awake throws unless the id is changed in the inspector. The
        // throw happens before instance is assigned.
        if (GameId == 1) {
            throw new Exception("Remember to change the game id");
        }

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        StartCoroutine("CheckUpload");
    }

    /// <summary>
    /// May be called on any StatTracker. The token is always stored on the singleton, and uploads
    /// wait until it is non-null.
    /// </summary>
    public void SetPlayerToken(string playerToken)
    {
        if (instance != null)
        {
            instance.PlayerToken = playerToken;
        }
        else {
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }

    public void OverrideUpload() {

        if (PlayerToken != null && Stats.Count > 0)
        {
            // The restarted loop checks at once, finds the counters cleared and IsCalling set, and
            // then waits a full interval.
            StopCoroutine("CheckUpload");
            var statsJSON = GetStatsJSON();
            // The string form of StartCoroutine passes a single argument, so the URL and bytes
            // travel in an object array. Encoding.ASCII turns non-ASCII characters into '?'.
            StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(statsJSON) });
            // The message bytes were already built, so later AddIntStat calls start new totals.
            Stats.Clear();
            StartCoroutine("CheckUpload");
            
        }

    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            // Example: if the last upload finished 45 s ago, 45000 is less than 60000, so nothing
            // is sent until a check made at least 60 s after it.
            if (TrackStats && Stats.Count > 0 && (!IsCalling && (!uploaded || ((int)((DateTime.Now - LastUpload).TotalMilliseconds) >= uploadFreeze))))
            {
                // Without a token, the counters are kept and keep growing.
                if (PlayerToken != null)
                {
                    var statsJSON = GetStatsJSON();
                    StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(statsJSON) });
                    Stats.Clear();
                }
            }
                yield return new WaitForSeconds(checkInterval);
        }
    }

    public void AddIntStat(string key, int value)
    {
        
        if (TrackStats)
        {
            int storedValue = 0;

            // Adds onto an existing total: 2 and then 3 for the same key store 5. Calls made while
            // TrackStats is false are dropped.
            if (Stats.TryGetValue(key, out storedValue))
            {
                storedValue += value;
                Stats[key] = storedValue;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    /// <summary>
    /// Builds an object with Action, PlayerId (the current token), GameId and a Stats array of Key
    /// and Value pairs, with every number written as a string.
    /// </summary>
    public string GetStatsJSON()
    {
        var message = new JSONClass();
        message.Add("Action", "AddIntStat");
        message.Add("PlayerId", PlayerToken);
        message.Add("GameId", GameId.ToString());
        var stats = new JSONArray();
        JSONClass statJson;

        foreach (var stat in Stats)
        {
            statJson = new JSONClass();
            statJson.Add("Key", stat.Key);
            statJson.Add("Value", stat.Value.ToString());
            stats.Add(statJson);
        }

        message.Add("Stats", stats);
        return message.ToJSON(0);
    }

    /// <summary>
    /// Each attempt gets timeoutLength ms. A timeout on attempt 1 or 2 disposes the request and
    /// starts a new one, and the third timeout breaks. So at most three requests run, taking about
    /// 90 s. The loop polls every 0.1 s and the response is not read.
    /// </summary>
    IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;

        var retryAttempts = 0;

        var url = (string)parameters[0];
        var byteData = (byte[])parameters[1];

        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");

        var www = new WWW(url, byteData, headers);

        DateTime timer = DateTime.Now;

        while (!www.isDone && retryAttempts <= retryCount)
        {
            if ((int)((DateTime.Now - timer).TotalMilliseconds) >= timeoutLength)
            {
                retryAttempts++;

                if (retryAttempts < retryCount)
                {
                    www.Dispose();
                    www = new WWW(url, byteData, headers);
                    timer = DateTime.Now;
                }
                else
                {
                    break;
                }

            }
            yield return new WaitForSeconds( 0.1f );
        }

        // Reached both after success and after the retries run out. In both cases IsCalling is
        // cleared and the freeze starts.
        IsCalling = false;
        LastUpload = DateTime.Now;
    }

}
