/*
 * Collects integer counters in Stats and uploads them as JSON in the background. A polling
 * coroutine checks every checkInterval seconds. When tracking is on, stats exist and a player
 * token is set, it serializes the batch, posts it through UploadData and clears Stats. After the
 * first upload, later ones wait until no upload is running and uploadFreeze has passed since the
 * last one finished. OverrideUpload sends at once and restarts the poller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility.SimpleJSON;
using System;
using System.Text;

public class StatTracker : MonoBehaviour {

    public static StatTracker instance = null;
    /// <summary>
    /// Set while UploadData runs, so the poller does not start a second upload on top of it.
    /// </summary>
    bool IsCalling = false;
    /// <summary>
    /// Stays false until the first upload finishes; until then the poller uploads without checking
    /// LastUpload.
    /// </summary>
    bool uploaded = false;

    [HideInInspector]
	public string PlayerToken;

    public bool TrackStats = true;
    public Dictionary<string, int> Stats = new Dictionary<string, int>();

    private DateTime _lastUpload;
    /// <summary>
    /// Assigning this also marks that an upload has happened, which turns on the freeze check.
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

    private int retryCount = 3;
    private int timeoutLength = 30000;//Timeout in millliseconds

    private float checkInterval = 10f;//in seconds
    private int uploadFreeze = 1000 * 60;//in milliseconds;
    
	void Awake () {
		// The first tracker becomes the shared instance, and any later copy destroys its own
		// GameObject.
		if(StatTracker.instance == null) {
			StatTracker.instance = this;
		} else if (StatTracker.instance != this) {
			GameObject.Destroy(this.gameObject);
		}

        StartCoroutine("CheckUpload");
	}

    IEnumerator CheckUpload()
    {
        while(true)
        {
            if(TrackStats && Stats.Count > 0)
            {
                // Example: with the freeze at 60 000 ms, an upload that finished 45 s ago blocks
                // this branch. The batch then goes on the first check at or after 60 s.
                if(!uploaded || (!IsCalling && (DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze))
                {
                    if(PlayerToken != null)
                    {
                        string statsJSON = GetStatsJSON();
                        // Starting a coroutine by name allows only one argument, so the address
                        // and body are packed into an object array that UploadData unpacks by
                        // position.
                        StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJSON) });
                        
                        // The batch is already serialized, so clearing here sends counts added
                        // during the upload with the next batch.
                        Stats.Clear();
                    }
                }
            }
            yield return new WaitForSeconds(checkInterval);  
        }     
    }

    public void SetPlayerToken(string playerToken)
	{
		if(StatTracker.instance != null)
		{
			StatTracker.instance.PlayerToken = playerToken;
		}
        else
        {
            throw new Exception("Check in script execution order thet StatTracker is run before default time / all other scripts");
        }
	}

    public void OverrideUpload()
    {
        if (PlayerToken != null && Stats.Count > 0)
        {
            // A running upload is left to finish, since its batch has already left Stats. The
            // polling loop is restarted, which resets its 10s interval.
            StopCoroutine("CheckUpload");
            string statsJSON = GetStatsJSON();
            StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(statsJSON) });
            Stats.Clear();
            StartCoroutine("CheckUpload");
        }
    }

    public void AddIntStat(string key, int value) {
        if(TrackStats) {
            int currVal = 0;
            // Repeated keys add up: calling AddIntStat("spins", 1) twice leaves spins at 2.
            bool contains = Stats.TryGetValue(key, out currVal);
            if(contains) {
                currVal += value;
                Stats[key] = currVal;
            } else {
                Stats.Add(key, value);
            }
        }
    }

    public string GetStatsJSON()
    {
        // Every stat becomes a Key/Value object inside the Stats array, with the value written as
        // a string.
        JSONNode node = new JSONClass();
        node.Add("Action", "AddIntStat");
        node.Add("PlayerId", PlayerToken);
        node.Add("GameId", ServerInteractionAsync.instance.GameId.ToString());

        JSONArray arr = new JSONArray();
        foreach (var stat in Stats)
        {
            JSONNode subNode = new JSONClass();
            subNode.Add("Key", stat.Key);
            subNode.Add("Value", stat.Value.ToString());
            arr.Add(subNode);
        }
        node.Add("Stats", arr);

        return node.ToJSON(0);
    }

    IEnumerator UploadData(object[] parameters) {
        IsCalling = true;
        int retries = 0;

        string address = (string)parameters[0];
        byte[] data = (byte[])parameters[1];
        Dictionary<string, string> statHeaders = new Dictionary<string, string>();
        statHeaders.Add("content-type", "application/json");
        WWW statReq = new WWW(address, data, statHeaders);
        DateTime start = System.DateTime.Now;
        // On timeout the request is dropped and reissued with a fresh clock, for up to retryCount
        // attempts in total; the response is never read.
        while(!statReq.isDone) {
            long msPassed = (long)(System.DateTime.Now - start).TotalMilliseconds;
            if(msPassed >= timeoutLength) {
                retries++;
                if(retries < retryCount) {
                    statReq.Dispose();
                    statReq = new WWW(address, data, statHeaders);
                    start = System.DateTime.Now;
                } else {
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

        // These run even when every attempt timed out, so the freeze counts from the end of the
        // last attempt either way.
        IsCalling = false;
        LastUpload = System.DateTime.Now;
    }


}
