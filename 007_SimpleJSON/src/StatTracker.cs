/*
 * Collects integer stats under string keys and posts them as JSON to the stats endpoint through
 * one shared instance. CheckUpload polls every ten seconds and uploads once a minute has passed
 * since the last upload. OverrideUpload uploads at once. Each upload clears Stats after
 * serializing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility.SimpleJSON;

public class StatTracker : MonoBehaviour
{
	public bool TrackStats = true;

	public static StatTracker instance = null;
	public Dictionary<string, int> Stats = new Dictionary<string, int>();
	[HideInInspector]public string PlayerToken;
	private bool IsCalling = false;

	/// <summary>
	/// A request that keeps timing out gets three 30-second attempts, about 90 seconds in all.
	/// </summary>
	int retryCount = 3;
	int timeoutLength = 30 * 1000; // 30 seconds
	System.DateTime lastUpload;
	bool uploaded = false;
	float checkInterval = 10f;

	/// <summary>
	/// Minimum gap, in milliseconds, between the end of one upload and the next automatic one.
	/// </summary>
	int uploadFreeze = 60 * 1000;
	System.DateTime LastUpload
	{
		get { return lastUpload; }
		set
		{
			lastUpload = value;
			uploaded = true;
		}
	}

	//This is being done so that other classes can access the StatTracker
	void Awake ()
	{
		//Check if there is already an instance of StatTracker
		if (instance == null)
			//if not, set it to this.
			instance = this;
		//If instance already exists:
		else if (instance != this)
			//Destroy this, this enforces our singleton pattern so there can only be one instance of StatTracker.
			Destroy(gameObject);

		StartCoroutine("CheckUpload");
	}

	/// <summary>
	/// Writes into the shared instance, so calling it on any StatTracker sets the token used by
	/// uploads.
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
		if (PlayerToken != null && Stats.Count > 0)
		{
			StopCoroutine("CheckUpload");
			//Make the call
			var jsonData = GetStatsJSON();
			// Stats are serialized before Clear, so the request still carries them; restarting
			// CheckUpload restarts its ten-second wait.
			StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(jsonData) });
			Stats.Clear();
			StartCoroutine("CheckUpload");
		}
	}

	public void AddIntStat(string key, int value)
	{
		if (TrackStats)
		{
			int storedValue = 0;
			// Repeated keys accumulate: two AddIntStat("jobvp_play", 1) calls before an upload
			// send Value "2".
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

	public string GetStatsJSON()
	{
		var jsonArray = new JSONClass();
		jsonArray.Add("Action", "AddIntStat");
		jsonArray.Add("PlayerId", PlayerToken);
        jsonArray.Add("GameId", GameSettings.Instance.GameId);
        var stats = new JSONArray();
		foreach (KeyValuePair<string, int> entry in Stats)
		{
			var jobj = new JSONClass();
			jobj.Add("Key", entry.Key);
			// Each stat goes out as an object with Key and a string Value, listed under Stats
			// beside Action, PlayerId and GameId.
			jobj.Add("Value", entry.Value.ToString());
			stats.Add(jobj);
		}
		jsonArray.Add("Stats", stats);

		return jsonArray.ToJSON(0);
	}

	private IEnumerator CheckUpload()
	{
		while (true)
		{
			if (TrackStats && Stats.Count > 0)
			{
				if (IsCalling == false && uploaded && (long)(System.DateTime.Now - LastUpload).TotalMilliseconds >= uploadFreeze)
				{
					if (PlayerToken != null)
					{
						var jsonData = GetStatsJSON();
            			StartCoroutine("UploadData", new object[] { Endpoint.CGEStats, Encoding.ASCII.GetBytes(jsonData) });
						Stats.Clear();
					}
				}
				// The first pass that finds stats only sets this flag. lastUpload still holds its
				// default, so ten seconds later the elapsed time far exceeds a minute and an
				// upload starts.
				uploaded = true;
			}
			yield return new WaitForSeconds(checkInterval);
		}
	}

	// Called from script
	private IEnumerator UploadData(object[] parameters)
	{
		IsCalling = true;
		int tries = 0;
		string endpoint = (string)parameters[0];
		byte[] postData = (byte[])parameters[1];
		var headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		WWW www = new WWW(endpoint, postData, headers);
		System.DateTime start = System.DateTime.Now;

		// After the first two timeouts the request is recreated; the third timeout ends the loop.
		while (!www.isDone && tries <= retryCount)
		{
			if ((long)(System.DateTime.Now - start).TotalMilliseconds >= timeoutLength)
			{
				tries++;
				// Call timeout
				if (tries < retryCount)
				{
					www.Dispose();
					www = new WWW(endpoint, postData, headers);
					start = DateTime.Now;
				}
				else
				{
					break;
				}
			}
			yield return new WaitForSeconds(.1f);
		}

		// LastUpload is stamped however the loop ended, so the next automatic upload waits a
		// minute from here.
		IsCalling = false;
		LastUpload = System.DateTime.Now;
	}
}
