/*
 * Adds up integer stats by key and posts them as a single JSON batch to the stats service.
 * CheckUpload, started in Awake, runs every 10 s. It sends when there are stats and a player
 * token, and when either no upload has finished yet or the last one finished at least 60 s ago
 * with none in progress. Stats is cleared as soon as the upload starts, and UploadData does not
 * check the outcome. OverrideUpload sends at once. SetPlayerToken needs Awake to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour
{
    private bool IsCalling = false;
    /// <summary>
    /// The value is read once, when the type initialises, so setting Endpoint.CGEStats after that
    /// does not change where stats are sent.
    /// </summary>
    private static readonly string ServerUrl = Endpoint.CGEStats;

    public static StatTracker instance = null;
    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    private int retryCount = 3;
    private int timeoutLength = 30000;
    private float checkInterval = 10.0f;
    private int uploadFreeze = 60000;

    private bool uploaded = false;
    DateTime _lastUpload;
    /// <summary>
    /// The setter also sets uploaded, so the 60 s pause between uploads applies only after the
    /// first upload has finished.
    /// </summary>
    DateTime LastUpload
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

    [HideInInspector]
    public string PlayerToken;

    public int GameId = 1;

    void Awake()
    {
        // GameId must be changed from 1 in the inspector. Otherwise Awake throws before the
        // instance is registered and before checking starts.
        if(GameId == 1)
        {
            throw new Exception("Remember to change the game id");
        }

        // A second tracker destroys its own GameObject, which keeps the first instance as the only
        // one.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        StartCoroutine("CheckUpload");
    }

    /// <summary>
    /// Stores the token on the singleton instance, whichever component the call is made on.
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
        if(PlayerToken != null)
        {
            if(Stats.Count > 0)
            {
                // Stops the periodic check before the forced send; a running upload is left to
                // finish, since its batch has already left Stats. CheckUpload is then restarted,
                // so its 10 s interval starts over.
                StopCoroutine("CheckUpload");
                string data = GetStatsJSON();
                StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(data)});
                Stats.Clear();
                StartCoroutine("CheckUpload");
            }
        }
    }

    /// <summary>
    /// Adds to any running total. For example, calling AddIntStat("wins", 1) twice before an upload
    /// leaves "wins" at 2. Calls are ignored while TrackStats is false.
    /// </summary>
    public void AddIntStat(string key, int value)
    {
        if(TrackStats)
        {
            int curStatVal = 0;
            if (Stats.TryGetValue(key, out curStatVal))
            {
                curStatVal+=value;
                Stats[key] = curStatVal;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    /// <summary>
    /// All values are sent as strings. For example, the result is
    /// {"Action":"AddIntStat","PlayerId":token,"GameId":"5","Stats":[{"Key":"wins","Value":"2"}]}.
    /// </summary>
    public string GetStatsJSON()
    {
        JSONNode payload = new JSONClass();

        payload.Add("Action", "AddIntStat");
        payload.Add("PlayerId", PlayerToken);
        payload.Add("GameId", GameId.ToString());

        JSONArray statsArray = new JSONArray();
        foreach (KeyValuePair<string, int> entry in Stats)
        {
            JSONNode newStat = new JSONClass();
            newStat.Add("Key", entry.Key);
            newStat.Add("Value", entry.Value.ToString());
            statsArray.Add(newStat);
        }

        payload.Add("Stats", statsArray);

        return payload.ToJSON(0);
    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            if(TrackStats)
            {
                if(Stats.Count > 0)
                {
                    // Before the first upload finishes, the check sends even while a call is in
                    // progress. After that, it needs IsCalling to be false and 60000 ms to have
                    // passed since LastUpload.
                    if ((!IsCalling && uploaded && ((DateTime.Now - LastUpload).TotalMilliseconds) >= uploadFreeze) || !uploaded)
                    { 
                        if(PlayerToken != null)
                        {
                            string data = GetStatsJSON();
                            StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(data)});
                            // Stats is cleared right after the send starts, so stats added later
                            // go into the next batch.
                            Stats.Clear();
                        }
                    }
                }
            }
            yield return new WaitForSeconds(checkInterval);
        }
    }

    /// <summary>
    /// IsCalling is shared with CheckUpload and blocks periodic sends while this runs.
    /// </summary>
    IEnumerator UploadData(object[] parameters)
    {
        IsCalling = true;
        int retryCounter = 0;

        string url = (string)parameters[0];
        byte[] postData = (byte[])parameters[1];

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");

        WWW www = new WWW(url, postData, headers);
        DateTime start = DateTime.Now;

        // Polls every 0.1 s. Each 30 s without completion counts as one retry and restarts the
        // request. The counter goes 1 (restart), 2 (restart), 3 (give up), so at most three
        // requests are sent.
        while (!www.isDone && retryCounter <= retryCount)
        {
            if ((DateTime.Now - start).TotalMilliseconds >= timeoutLength)
            {
                retryCounter++;

                if (retryCounter >= retryCount)
                {
                    //Timeout after a while
                    break;
                }
                else
                {
                    www.Dispose();
                    www = new WWW(url, postData, headers);
                    start = DateTime.Now;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        // LastUpload is set whether or not the request succeeded, so the 60 s pause starts in both
        // cases.
        IsCalling = false;
        LastUpload = DateTime.Now;
    }
}
