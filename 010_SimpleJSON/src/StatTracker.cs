using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour {
    public static StatTracker instance = null;

    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    int retryCount = 3;
    int timeoutLength = 30000; // 30 seconds
    float checkInterval = 10; // 10 seconds
    int uploadFreeze = 60000; // 60 seconds
    bool IsCalling = false;
    bool uploaded = false;
    DateTime _lastUpload;
    /// <summary>
    /// Setting this also marks that an upload has happened, which switches CheckUpload from
    /// immediate to throttled uploads.
    /// </summary>
    DateTime LastUpload { get => _lastUpload; set { _lastUpload = value; uploaded = true; } }

    public int GameId = 1;
    [HideInInspector]
    public string PlayerToken;

    void Awake() {
        // Fails fast while GameId is still left at 1.
        if (GameId == 1) {
            throw new Exception("Remember to change the game id");
        }
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
        // Runs even on a duplicate that Destroy is about to remove.
        StartCoroutine("CheckUpload");
    }

    //this gets called soon as we get a token from login
    public void SetPlayerToken(string playerToken) {
        if (instance != null) {
            instance.PlayerToken = playerToken;
        }
        else {
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
    }

    //on game Ending this gets called to send remaining data
    public void OverrideUpload() {
        // Needs a token and pending stats; stops the check loop, sends this batch and restarts the
        // loop. A running upload is left to finish, as its batch has left Stats.
        if (PlayerToken != null && Stats.Count > 0) {
            StopCoroutine("CheckUpload");
            var statsJson = GetStatsJSON();
            StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJson) });

            Stats.Clear();
            StartCoroutine("CheckUpload");
        }
    }

    //use this to track in game actions, like "hit a blue bottle", "Killed a policeman", etc
    public void AddIntStat(string key, int value) {
        if (TrackStats) {
            int currentStat = 0;
            if (Stats.TryGetValue(key, out currentStat)) {
                currentStat += value;
                Stats[key] = currentStat;
            }
            else {
                Stats.Add(key, value);
            }
        }
    }

    //convert current stat dictionary to json
    public string GetStatsJSON() {
        JSONNode main = new JSONClass();
        main.Add("Action", "AddIntStat");
        main.Add("PlayerId", PlayerToken);
        main.Add("GameId", GameId.ToString());

        JSONArray stats = new JSONArray();
        JSONNode statItem;
        foreach (KeyValuePair<string, int> kv in Stats) {
            statItem = new JSONClass();
            statItem.Add("Key", kv.Key);
            // Values are sent as strings, not JSON numbers.
            statItem.Add("Value", kv.Value.ToString());
            stats.Add(statItem);
        }
        main.Add("Stats", stats);
        return main.ToJSON(0);
    }

    //check every 10 seconds if any data is there to upload.
    //after every upload, there will be a buffer of 60 seconds, to catch as  much data as possible.
    IEnumerator CheckUpload() {
        while (true) {
            // Uploads once a token exists: the first time at once, then only when no call is
            // running and 60 seconds have passed since the last one finished. Checked every 10
            // seconds.
            if (TrackStats && Stats.Count > 0 && ((!IsCalling && uploaded && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze) || !uploaded) && PlayerToken != null) {
                var statsJson = GetStatsJSON();
                StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJson) });
                // Stats are cleared as soon as the upload starts, so a failed upload loses them;
                // actions added meanwhile go into the next batch.
                Stats.Clear();
            }
            yield return new WaitForSeconds(checkInterval);
        }
    }

    //pass data and upload, check for timeout
    IEnumerator UploadData(object[] parameters) {
        IsCalling = true;
        var Retries = 0;
        // Expects exactly [string URL, byte[] body], as passed by StartCoroutine("UploadData",
        // ...).
        var URLString = (string)parameters[0];
        var data = (byte[])parameters[1];

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        WWW www = new WWW(URLString, data, headers);
        DateTime time = DateTime.Now;
        // With retryCount 3 the request is sent at most three times: after the third 30 second
        // timeout Retries reaches 3 and the loop breaks.
        while (!www.isDone && Retries <= retryCount) {
            if ((DateTime.Now - time).TotalMilliseconds >= timeoutLength) {
                ++Retries;
                if (Retries < retryCount) {
                    www.Dispose();
                    // Retried requests are sent without the JSON content-type header.
                    www = new WWW(URLString, data);
                    time = DateTime.Now;
                }
                else {
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
        IsCalling = false;
        // Set even after a timeout, so a failed batch still starts the 60 second freeze.
        LastUpload = DateTime.Now;
    }
}
