/*
 * Collects integer counters in Stats, summing the values for each key, and sends them as JSON to a
 * fixed stats endpoint. A CheckUpload coroutine started in Awake wakes every checkInterval
 * seconds. When its gating allows, it builds the JSON, starts UploadData and clears Stats, so
 * later additions form the next batch. OverrideUpload does the same at once and restarts the check
 * loop. Nothing is sent while PlayerToken is null, and stats keep accumulating in the meantime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour {
    /// <summary>
    /// Static singleton: the first Awake claims it, and later copies destroy their GameObject.
    /// </summary>
    public static StatTracker instance = null;
    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    private static readonly string ServerUrl = Endpoint.RALNONOStats;
    private bool IsCalling;
    private int retryCount = 3;
    private int timeoutLength = 30000;
    private float checkInterval = 10f;

    [HideInInspector]
    public string PlayerToken;
    private DateTime _lastUpload;
    private bool uploaded;
    private int uploadFreeze = 60000;
    private DateTime LastUpload {
        get { return _lastUpload; }
        // Setting the time also marks that an upload has finished at least once, which switches
        // CheckUpload over to its cooldown rule.
        set {
            _lastUpload = value;
            uploaded = true;
        }
    }

    public int GameId = 1;

    void Awake()
    {
        if(GameId == 1) {
            // Awake stops with an exception while GameId keeps its default of 1, so each game must
            // set its own id.
            throw new Exception("Remember to change the game id");
        }
        // If there is trying to be multiple instances of this game object, remove the gameobject
        if(instance == null) {
            instance = this;
        } else if(instance != this) {
            GameObject.Destroy(gameObject);
        }
        StartCoroutine("CheckUpload");
    }

    public void SetPlayerToken(string playerToken) {
        // Writes to the singleton rather than to this component, so the call works through any
        // reference.
        if(instance != null)
            instance.PlayerToken = playerToken;
        else
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
    }

    public void OverrideUpload() {
        // Stats are cleared right after the JSON is built, so anything added during the upload
        // goes into the next batch. A running upload is left to finish, as its batch has left
        // Stats.
        if(PlayerToken != null && Stats.Count > 0) {        
            StopCoroutine("CheckUpload");
            string jsonData = GetStatsJSON();
            StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(jsonData) });
            Stats.Clear();
            StartCoroutine("CheckUpload");
        }
            
         
    }

    public void AddIntStat(string key, int value) {
        if(TrackStats) {
            int _val = 0;
            // Example: adding 3 and then 4 under the same key leaves 7; with TrackStats off, the
            // value is dropped.
            if(Stats.TryGetValue(key, out _val)) {
                _val = _val + value;
                Stats[key] = _val;
            }
            else {
                Stats.Add(key, value);
            }
        }
    }

    public string GetStatsJSON() {
        JSONNode data = new JSONClass();
        data.Add("Action", "AddIntStat");
        data.Add("PlayerId", PlayerToken);
        data.Add("GameId", GameId.ToString());

        JSONArray _array = new JSONArray();
        foreach(KeyValuePair<string, int> kvp in Stats) {
            JSONNode _node = new JSONClass();
            _node.Add("Key", kvp.Key);
            _node.Add("Value", kvp.Value.ToString());
            _array.Add(_node);
        }
        data.Add("Stats", _array);
        return data.ToJSON(0);
    }

    private IEnumerator CheckUpload() {
        while(true) {
            // Before the first upload finishes, any pass that finds stats sends them; after that,
            // a pass also needs no upload running and at least uploadFreeze ms (60 s) since the
            // last one ended.
            if(TrackStats && Stats.Count > 0 && (!uploaded || (!IsCalling && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze)))
            {
                if(PlayerToken != null) { 
                    string jsonData = GetStatsJSON();
                    StartCoroutine("UploadData", new object[] { ServerUrl, Encoding.ASCII.GetBytes(jsonData) });
                    Stats.Clear();
                }
            }
            yield return new WaitForSeconds(checkInterval);
        }
    }

    private IEnumerator UploadData(object[] parameters) {
        IsCalling = true;
        int retry = 0;
        string url = (string)parameters[0];
        // The body is the JSON encoded as ASCII, so any character outside ASCII becomes '?'.
        byte[] data = (byte[])parameters[1];
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        WWW www = new WWW(url, data, headers);
        DateTime uploadStart = DateTime.Now;
        while(!www.isDone && retry <= retryCount) {
            // Each 30-second timeout raises retry; counts 1 and 2 restart the request and count 3
            // breaks, so there are at most three requests over about 90 s.
            if((DateTime.Now - uploadStart).TotalMilliseconds >= timeoutLength) {
                retry++;
                if(retry < retryCount) {
                    www.Dispose();
                    www = new WWW(url, data, headers);
                    uploadStart = DateTime.Now;
                }
                else {
                    break;
                }
            }
            yield return new WaitForSeconds(.1f);
        }
        IsCalling = false;
        // Set whether the request finished or gave up, since the response is not inspected; this
        // starts the cooldown.
        LastUpload = DateTime.Now;
    }
}
