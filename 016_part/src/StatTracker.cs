/*
 * Collects named numeric stats in memory and posts them as JSON to a stats endpoint in batches.
 * AddIntStat sums values into the Stats dictionary. The CheckUpload coroutine starts in Awake and
 * wakes every checkInterval seconds. Once a player token is set, it serializes Stats, passes the
 * bytes to the UploadData coroutine and empties the dictionary, and OverrideUpload does the same
 * on demand. UploadData sets IsCalling while a request runs and records when it ends, which limits
 * later batches to one per uploadFreeze milliseconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using SyriVio.Games.Utility;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour
{
    public bool TrackStats = true;

    public static StatTracker instance = null;
    private bool IsCalling;
    private bool uploaded;
    private DateTime _lastUpload;

    public Dictionary<string, float> Stats = new Dictionary<string, float>();

    /// <summary>
    /// Setting this also marks that an upload has finished at least once, which switches
    /// CheckUpload from sending at the first check to honoring the freeze interval.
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

    private int retryCount = 3;
    private int timeoutLength = 30000;
    private float checkInterval = 10f;
    private int uploadFreeze = 60000;
    private static readonly string ServerUrl = Endpoint.CGEStats;

    public int GameId = 1;
    [HideInInspector]
    public string PlayerToken;

    /// <summary>
    /// Awake throws while GameId is still 1, so a scene left with the default id fails at startup.
    /// </summary>
    void Awake()
    {
        //error message in case we forgot to change game id in inspector. We need to change it, because of we don't know game Ids in advance
        if (GameId == 1)
            throw new Exception("Remember to change the game id");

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
    /// The token is written to the shared instance, not to this component, so every caller reaches
    /// the same value through StatTracker.instance.
    /// </summary>
    public void SetPlayerToken(string playerToken)
    {
        if (instance != null)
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
        if (PlayerToken != null)
        {
            if (Stats.Count > 0)
            {
                // Coroutines started by name can only be stopped by name, so these strings must
                // match the method names. A running upload is left to finish, as its batch has
                // left Stats.
                StopCoroutine("CheckUpload");
                string json = GetStatsJSON();
                StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(json) });
                //Clear Stat records
                Stats.Clear();
                StartCoroutine("CheckUpload");
            }
        }
    }

    public void AddIntStat(string key, float value)
    {
        if (TrackStats)
        {
            float val = 0;
            // Repeated keys accumulate: AddIntStat("spins", 2) then AddIntStat("spins", 3) leaves
            // 5 under "spins". Nothing is recorded while TrackStats is false.
            if (Stats.TryGetValue(key, out val))
            {
                val += value;
                Stats[key] = val;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
        
    }

    /// <summary>
    /// Builds one object with Action, PlayerId, GameId and a Stats array of Key and Value pairs,
    /// where every value, numbers included, is written as a string.
    /// </summary>
    public string GetStatsJSON()
    {
        JSONNode jsonData = new JSONClass();
        jsonData.Add("Action", "AddIntStat");
        jsonData.Add("PlayerId", PlayerToken);
        jsonData.Add("GameId", GameId.ToString());

        JSONArray sdata = new JSONArray();
        foreach (var d in Stats)
        {
            JSONNode stat = new JSONClass();
            stat.Add("Key", d.Key);
            stat.Add("Value", d.Value.ToString());
            sdata.Add(stat);
        }

        jsonData.Add("Stats", sdata);
        return jsonData.ToJSON(0);
    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            if (TrackStats)
            {
                if (Stats.Count > 0)
                {
                    // Before the first upload has finished this passes at every check; afterwards
                    // it needs no request in flight and at least uploadFreeze (60000 ms) since the
                    // last one ended.
                    if (!uploaded || (!IsCalling && (long)(System.DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze))
                    {
                        if (PlayerToken != null)
                        {
                            string json = GetStatsJSON();
                            // Encoding.ASCII turns any non-ASCII character in keys or token into
                            // '?'.
                            StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(json) });
                            //Clear Stat records
                            Stats.Clear();
                        }
                    }
                }
            }
            
            yield return new WaitForSeconds(checkInterval);
        }
    }

    IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;
        // This local counter shadows the retryCount field, which in this method acts as the
        // attempt limit.
        int retryCount = 0;
        string url = (string)parameters[0];
        byte[] postData = (byte[])parameters[1];
        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        var www = new WWW(url, postData, headers);

        DateTime callStartTime = System.DateTime.Now;
        while (!www.isDone && retryCount <= this.retryCount)
        {
            // With timeoutLength 30000 and a limit of 3, the first two timeouts restart the
            // request and the third ends the loop, so at most three attempts of about 30 seconds
            // each are made.
            if ((System.DateTime.Now - callStartTime).TotalMilliseconds >= timeoutLength)
            {
                retryCount++;
                if (retryCount < this.retryCount)
                {
                    www.Dispose();
                    www = new WWW(url, postData, headers);
                    callStartTime = System.DateTime.Now;
                }
                else break;
            }
            yield return new WaitForSeconds(.1f);
        }

        // These run whether the request completed or gave up, so a timed-out batch still counts as
        // an upload for the freeze timer.
        IsCalling = false;
        LastUpload = System.DateTime.Now;
    }

}
