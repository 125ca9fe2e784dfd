/*
 * Collects named integer counters and posts them as JSON to a stats endpoint. AddIntStat adds up
 * values per key. The CheckUpload coroutine, started in Awake, wakes every checkInterval seconds.
 * Once a player token is set, it sends pending stats if no upload has finished yet or the last one
 * ended at least uploadFreeze ms ago, then clears them. OverrideUpload sends at once and restarts
 * the check loop, and UploadData posts with a timeout and re-sends before recording the finish
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour {

    #region Singleton

    /// <summary>
    /// The first instance registers itself, and a later duplicate destroys its own GameObject.
    /// </summary>
    public static StatTracker instance = null;

    void Awake()
    {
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

    #endregion
    
    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    /// <summary>
    /// timeoutLength and uploadFreeze are in milliseconds, checkInterval is in seconds, and
    /// retryCount limits the number of request attempts.
    /// </summary>
    int retryCount = 3;
    int timeoutLength = 30000;
    float checkInterval = 10;
    int uploadFreeze = 60000;

    bool IsCalling = false;

    bool uploaded = false;
    System.DateTime _lastUpload;
    System.DateTime LastUpload
    {
        get { return _lastUpload; }
        // Setting LastUpload also records that an upload has finished, which switches CheckUpload
        // from sending immediately to waiting out uploadFreeze.
        set { _lastUpload = value; uploaded = true; }
    }

    [HideInInspector]
    public string PlayerToken;

    /// <summary>
    /// Both upload paths skip sending while PlayerToken is null, so stats keep building up until a
    /// token is stored here.
    /// </summary>
    public void SetPlayerToken(string playerToken)
    {
        if (instance != null)
        {
            instance.PlayerToken = playerToken;
        }
        else
        {
            throw new System.Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }

    public void OverrideUpload()
    {
        if (PlayerToken != null)
        {
            if (Stats.Count > 0)
            {
                IsCalling = true;
                StopCoroutine("CheckUpload");

                string content = GetStatsJSON();
                // The JSON text goes out as ASCII bytes, and Stats is cleared right after the
                // upload starts, so later additions go into the next batch.
                StartCoroutine("UploadData", new object[]{Endpoint.RALNONOStats, System.Text.Encoding.ASCII.GetBytes(content)});

                Stats.Clear();

                StartCoroutine("CheckUpload");
            }
        }
    }

    public void AddIntStat(string key, int value)
    {
        if (TrackStats)
        {
            var v = 0;
            // Repeated keys add up: calling AddIntStat("x", 1) twice leaves x at 2.
            if (Stats.TryGetValue(key, out v))
            {
                v += value;
                Stats[key] = v;
            }
            else
            {
                Stats.Add(key, value);
            }
        }
    }

    public string GetStatsJSON()
    {
        JSONNode node = new JSONClass();
        node.Add("Action", "AddIntStat");
        node.Add("PlayerId", PlayerToken);
        node.Add("GameId", GameSettings.Instance.GameId);

        var arr = new JSONArray();
        foreach (var item in Stats)
        {
            var statNode = new JSONClass();
            statNode.Add("Key", item.Key);
            statNode.Add("Value", item.Value.ToString());
            arr.Add(statNode);
        }

        node.Add("Stats", arr);

        return node.ToJSON(0);
    }

    IEnumerator CheckUpload()
    {
        while (true)
        {
            if (TrackStats)
            {
                if (Stats.Count > 0)
                {
                    // With uploadFreeze at 60000, an upload that finished 45 s ago blocks sending.
                    // Checks run every 10 s, so the next send happens on the first check at or
                    // after 60 s.
                    if (!uploaded || (!IsCalling && (long)(System.DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze))
                    {
                        if (PlayerToken != null)
                        {
                            var node = GetStatsJSON();
                            StartCoroutine("UploadData", new object[]{Endpoint.RALNONOStats, System.Text.Encoding.ASCII.GetBytes(node)});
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

        int count = 0;

        string url = (string)parameters[0];
        byte[] data = (byte[])parameters[1];

        Dictionary<string, string> header = new Dictionary<string, string>();
        header.Add("content-type", "application/json");
        WWW www = new WWW(url, data, header);

        var now = System.DateTime.Now;
        // Each attempt gets up to timeoutLength ms and is polled every 0.1 s. A timeout raises
        // count, and while count is below retryCount the request is disposed and sent again. With
        // retryCount 3 that allows three attempts, about 90 s, before the loop stops.
        while (!www.isDone && count <= retryCount)
        {
            if ((long)(System.DateTime.Now - now).TotalMilliseconds >= timeoutLength)
            {
                count++;

                if (count < retryCount)
                {
                    www.Dispose();
                    www = new WWW(url, data, header);
                    now = System.DateTime.Now;
                }
                else
                {
                    break;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        // This runs whether the request finished or the attempts ran out, so either way the
        // uploadFreeze wait starts from now.
        IsCalling = false;
        LastUpload = System.DateTime.Now;

        yield break;
    }
}
