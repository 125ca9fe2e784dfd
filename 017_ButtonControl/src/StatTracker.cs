/*
 * Accumulates named numeric stats and periodically posts them as JSON to a server URL. Awake
 * registers the first instance as the shared singleton and starts CheckUpload, which every
 * checkInterval seconds sends pending stats if no request is running and the freeze window since
 * the last finished upload has passed. UploadData keeps IsCalling set while its request runs,
 * restarts the request on timeout, and stamps LastUpload at the end. Pending stats are cleared as
 * soon as an upload coroutine starts. Nothing is sent until PlayerToken is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class StatTracker : MonoBehaviour {
    bool IsCalling;
    /// <summary>
    /// Stays false until LastUpload is first assigned, so the freeze check cannot block the first
    /// upload.
    /// </summary>
    bool uploaded;
    DateTime _lastUpload;
    [HideInInspector]
    public string PlayerToken;
    public bool TrackStats = true;
    public Dictionary<string, float> Stats = new Dictionary<string, float> ();
    /// <summary>
    /// Total attempts per upload: with 3, timeouts raise retry to 1 and 2 and restart the request,
    /// and the third timeout gives up.
    /// </summary>
    int retryCount = 3;
    int timeoutLength = 30000;
    float checkInterval = 10;
    int uploadFreeze = 60000;
    public int GameId = 1;
    public static StatTracker instance = null;
    static string ServerUrl { get { return Endpoint.RALNONOStats; } }
    /// <summary>
    /// The setter also raises uploaded, which arms the freeze window in CheckUpload.
    /// </summary>
    private DateTime LastUpload {
        get {
            return _lastUpload;
        }
        set {
            _lastUpload = value;
            uploaded = true;
        }
    }
    void Awake () {
        if (GameId == 1) {
            throw new Exception ("Remember to change the game id");
        }
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy (gameObject);
        }
        StartCoroutine ("CheckUpload");
    }
    public void SetPlayerToken (string playerToken) {
        if (instance != null) {
            instance.PlayerToken = playerToken;
        } else {
            throw new Exception ("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }
    /// <summary>
    /// Sends at once, skipping the IsCalling and freeze checks, then restarts the polling loop so
    /// its next wait begins fresh.
    /// </summary>
    public void OverrideUpload () {
        if (PlayerToken != null) {
            if (Stats.Count > 0) {
                StopCoroutine ("CheckUpload");
                var json = GetStatsJSON ();
                StartCoroutine ("UploadData", new object[]{ ServerUrl, Encoding.ASCII.GetBytes (json) });
                Stats.Clear ();
                StartCoroutine ("CheckUpload");
            }
        }
    }
    /// <summary>
    /// Sums into an existing key: adding 2 and then 3 under "x" leaves 5. Calls made while
    /// TrackStats is false are dropped.
    /// </summary>
    public void AddIntStat (string key, float value) {
        if (TrackStats) {
            float currentValue = 0;
            if (Stats.TryGetValue (key, out currentValue)) {
                currentValue += value;
                Stats [key] = currentValue;
            } else {
                Stats.Add (key, value);
            }
        }
    }
    /// <summary>
    /// Builds {Action, PlayerId, GameId, Stats:[{Key, Value}]} with GameId and each float value
    /// written as strings.
    /// </summary>
    public string GetStatsJSON () {
        Utility.SimpleJSON.JSONNode json = new Utility.SimpleJSON.JSONClass ();
        json.Add ("Action", "AddIntStat");
        json.Add ("PlayerId", PlayerToken);
        json.Add ("GameId", GameId.ToString ());
        Utility.SimpleJSON.JSONArray stats = new Utility.SimpleJSON.JSONArray ();
        foreach (var item in Stats) {
            Utility.SimpleJSON.JSONNode stat = new Utility.SimpleJSON.JSONClass ();
            stat.Add ("Key", item.Key);
            stat.Add ("Value", item.Value.ToString ());
            stats.Add (stat);
        }
        json.Add ("Stats", stats);
        return json.ToJSON (0);
    }
    IEnumerator CheckUpload () {
        while (true) {
            if (TrackStats && Stats.Count > 0) {
                // Skips this tick while a request is in flight, or if a finished upload happened
                // less than uploadFreeze ms ago.
                if (!IsCalling && !(uploaded && (DateTime.Now - LastUpload).TotalMilliseconds < uploadFreeze)) {
                    if (PlayerToken != null) {
                        var json = GetStatsJSON ();
                        StartCoroutine ("UploadData", new object[]{ ServerUrl, Encoding.ASCII.GetBytes (json) });
                        Stats.Clear ();
                    }
                }
            }
            yield return new WaitForSeconds (checkInterval);
        }
    }
    IEnumerator UploadData (object[] parameters) {
        IsCalling = true;
        int retry = 0;
        string url = (string)parameters [0];
        byte[] data = (byte[])parameters [1];
        Dictionary<string, string> headers = new Dictionary<string, string> ();
        headers.Add ("content-type", "application/json");
        WWW www = new WWW (url, data, headers);
        var time = DateTime.Now;
        while (!www.isDone) {
            // Each attempt gets timeoutLength ms measured from its own start, because time is
            // reset on every restart.
            if ((DateTime.Now - time).TotalMilliseconds >= timeoutLength) {
                retry++;
                if (retry < retryCount) {
                    www.Dispose ();
                    www = new WWW (url, data, headers);
                    time = DateTime.Now;
                } else {
                    break;
                }
            }
            yield return new WaitForSeconds (0.1f);
        }
        // Also reached after the final timeout, so a failed upload still clears IsCalling and
        // starts the freeze window.
        IsCalling = false;
        LastUpload = DateTime.Now;
    }
}
