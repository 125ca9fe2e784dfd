/*
 * Collects integer counters and posts them as JSON to a stats endpoint. AddIntStat sums values per
 * key in Stats. The CheckUpload loop, started in Awake, checks every 10 s; once a player token is
 * set, it sends a snapshot through UploadData and clears Stats. After the first upload finishes,
 * later uploads wait until no call is running and 60 s have passed since the last one ended.
 * OverrideUpload sends right away.
 */
using System;
using System.Text;
using System.Security;
using Utility.SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatTracker : MonoBehaviour {

    public static StatTracker instance = null;
    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();
    [HideInInspector]
    public string PlayerToken;
    private bool IsCalling = false;
    private int retryCount = 3;
    private int timeoutLength = 30000; //length until request is considered as timed out 
    private float checkInterval = 10f; //Interval to check for new stats to upload
    private int uploadFreeze = 60000; //time to wait before next upload
    private bool uploaded = false;
    private DateTime _lastUpload;
    /// <summary>
    /// UploadData writes this when a call ends, and any write also marks that an upload has
    /// happened. That switches CheckUpload from sending at once to waiting out the 60 s freeze.
    /// </summary>
    private DateTime LastUpload
    {
        get { return _lastUpload; }
        set
        {
            _lastUpload = value;
            uploaded = true;
        }
    }

    private void Awake()
    {
        // The first instance becomes the shared one, and a later duplicate destroys its own game
        // object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
        StartCoroutine("CheckUpload");
    }

    public void SetPlayerToken(string playerToken)
    {
        if(instance != null)
        {
            instance.PlayerToken = playerToken;
        }
        else
        {
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }

    public void OverrideUpload()
    {
        // Does nothing without a token or with no stats. It stops the check loop, then restarts the
        // loop so its 10 s wait begins again; a running upload is left to finish.
        if (PlayerToken != null && Stats.Count > 0)
        {
            IsCalling = true;
            StopCoroutine("CheckUpload");
            var statsJson = GetStatsJSON();
            StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJson) });
            Stats.Clear();
            StartCoroutine("CheckUpload");
        }
    }

    private IEnumerator CheckUpload()
    {
        while (true)
        {
            if(TrackStats && Stats.Count > 0)
            {
                // Until an upload has finished, only the token and the stats count matter; after
                // that, the IsCalling and time checks also apply.
                if (!uploaded || (!IsCalling && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze))
                {
                    if (PlayerToken != null)
                    {
                        var statsJson = GetStatsJSON();
                        StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJson) });
                        // Stats is cleared as soon as the request starts, so counts added during
                        // the upload go into the next batch.
                        Stats.Clear();
                    }
                }
            }
            yield return new WaitForSeconds(checkInterval);
        }
    }

    private IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;
        int retries = 0;
        string uri = (string)parameters[0];
        byte[] data = (byte[])parameters[1];
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        WWW www = new WWW(uri, data, headers);
        DateTime start = DateTime.Now;

        // Each attempt gets 30 s. With retryCount 3, the first and second timeouts resend the same
        // data and the third breaks out, so at most three requests are made.
        while (!www.isDone && retries <= retryCount)
        {
            //Checks for timeout 
            if ((DateTime.Now - start).TotalMilliseconds >= timeoutLength)
            {
                retries += 1;
                if (retries < retryCount)
                {
                    www.Dispose();
                    www = new WWW(uri, data, headers);
                    start = DateTime.Now;
                }
                else
                {
                    break;
                }
            }
            yield return new WaitForSeconds(.1f);
        }
        // These run whether the request finished or gave up, so an upload that gave up still
        // starts the 60 s wait.
        IsCalling = false;
        LastUpload = DateTime.Now;   
    }

    public void AddIntStat(string key, int value)
    {
        if (TrackStats)
        {
            int curValue = 0;
            // A known key adds to its running total: adding 2 and then 3 to one key stores 5. A
            // new key starts at the given value.
            if (Stats.TryGetValue(key, out curValue))
            {
                curValue += value;
                Stats[key] = curValue;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    public string GetStatsJSON()
    {
        JSONNode n = new JSONClass();
        n.Add("Action", "AddIntStat");
        n.Add("PlayerId", PlayerToken);
        n.Add("GameId", GameSettings.Instance.GameId);

        var statsJson = new JSONArray();
        foreach (KeyValuePair<string, int> entry in Stats)
        {
            var statElement = new JSONClass();
            statElement.Add("Key", entry.Key);
            // Each count is written as its decimal text, so 5 becomes "5".
            statElement.Add("Value", entry.Value.ToString());
            statsJson.Add(statElement);
        }
        n.Add("Stats", statsJson);
        return n.ToJSON(0);
    }
}
