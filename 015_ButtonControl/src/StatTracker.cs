/*
 * Gathers named integer stats into one shared dictionary and posts them as JSON to a stats server.
 * AddIntStat sums values under each key. A CheckUpload coroutine wakes every checkInterval seconds
 * and sends the batch once a player token is set and the wait after the last upload has passed,
 * then clears the dictionary. UploadData posts the bytes, starts the request again after each
 * timeout up to the retry limit, and at the end records the upload time that the next check
 * compares against. OverrideUpload sends the batch at once and restarts the check loop.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatTracker : MonoBehaviour {
    public static StatTracker instance = null;
    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();
    private static readonly string ServerUrl = Endpoint.RALNONOStats; 
    private bool IsCalling;
    private bool uploaded;
    private DateTime _lastUpload;
    /// <summary>
    /// retryCount counts attempts, timeoutLength is milliseconds per attempt, checkInterval is
    /// seconds between checks and uploadFreeze is the minimum milliseconds between uploads.
    /// </summary>
    private int retryCount = 3;
    private int timeoutLength = 30000;
    private float checkInterval = 10f;
    private int uploadFreeze = 60000;
    [HideInInspector]
    public string PlayerToken;
    public int GameId = 1;

    /// <summary>
    /// Setting this also sets uploaded, so the 60-second spacing in CheckUpload only applies after
    /// the first upload has ended.
    /// </summary>
    DateTime LastUpload
    {
        get { return _lastUpload; }
        set
        {
            _lastUpload = value;
            uploaded = true;
        }
    }

    void Awake()
    {
        // The default id of 1 is refused outright, so every scene using this script has to set its
        // own GameId.
        if (GameId == 1)
            throw new Exception("Remember to change the game id");

        // Keeps the first instance and destroys any later copy's GameObject; the copy still
        // reaches the StartCoroutine call below.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Started by name so OverrideUpload can stop and restart it with the same string.
        StartCoroutine("CheckUpload");
    }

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

    /// <summary>
    /// Skips the upload when there is no token or nothing to send; otherwise the stats are cleared
    /// as soon as the request starts, whatever its result.
    /// </summary>
    public void OverrideUpload()
    {
        if (PlayerToken != null && Stats.Count > 0)
        {
            StopCoroutine("CheckUpload");

            string json = GetStatsJSON();
            StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(json) });
            Stats.Clear();

            StartCoroutine("CheckUpload");
        }
    }

    public void AddIntStat(string key, int value)
    {
        if (TrackStats)
        {
            int currentStat = 0;
            // A new key is added with the value; an existing key adds to it, e.g. adding 3 then 2
            // to "Spins" gives 5.
            if (Stats.TryGetValue(key, out currentStat))
            {
                currentStat += value;
                Stats[key] = currentStat;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    /// <summary>
    /// Builds {"Action":"AddIntStat","PlayerId":…,"GameId":…,"Stats":[{"Key":…,"Value":…}]}, with
    /// ids and values written as strings.
    /// </summary>
    public string GetStatsJSON()
    {
        Utility.SimpleJSON.JSONNode mainNode = new Utility.SimpleJSON.JSONClass();
        mainNode.Add("Action", "AddIntStat");
        mainNode.Add("PlayerId", PlayerToken);
        mainNode.Add("GameId", GameId.ToString());
        Utility.SimpleJSON.JSONArray arr = new Utility.SimpleJSON.JSONArray();

        foreach (var item in Stats)
        {
            Utility.SimpleJSON.JSONNode values = new Utility.SimpleJSON.JSONClass();
            values.Add("Key", item.Key);
            values.Add("Value", item.Value.ToString());
            arr.Add(values);
        }
        mainNode.Add("Stats", arr);

        return mainNode.ToJSON(0);
    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            if (TrackStats && Stats.Count > 0)
            {
                // After the first upload, a new one needs no call in flight and at least 60000 ms
                // since LastUpload.
                bool canUpload = uploaded == false || (!IsCalling && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze);
                if (canUpload && PlayerToken != null)
                {
                    string json = GetStatsJSON();
                    StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(json) });
                    Stats.Clear();
                }
            }
            yield return new WaitForSeconds(checkInterval);
        }
    }

    IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;
        int retried = 0;

        string url = (string)parameters[0];
        byte[] data = (byte[])parameters[1];
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
 
        WWW request = new WWW(url, data, headers);

        DateTime timeStarted = DateTime.Now;
        // Each timeout adds one to retried. A request is started again only while retried stays
        // below retryCount, so with 3 there are at most three attempts of 30 s each. The loop also
        // ends as soon as a request is done, and the time is recorded either way.
        while (!request.isDone && retried <= retryCount)
        {
            if ((DateTime.Now - timeStarted).TotalMilliseconds >= timeoutLength)
            {
                retried++;
                if (retried < retryCount)
                {
                    request.Dispose();
                    request = new WWW(url, data);
                    timeStarted = DateTime.Now;
                }
                else
                    break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        IsCalling = false;
        LastUpload = DateTime.Now;
    }
}
