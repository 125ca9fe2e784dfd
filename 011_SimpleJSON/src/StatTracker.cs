/*
 * Sums integer counters by key and uploads them in batches as JSON. Awake keeps the first instance
 * and starts CheckUpload, which wakes every 10 s to send a batch. It sends only when stats and a
 * player token exist, and either nothing has been uploaded yet or no upload is running and the
 * last one ended a minute ago. Stats are cleared right after a batch is serialized, so later
 * increments go into the next batch. OverrideUpload sends immediately and restarts the loop.
 */
using System.Collections;
using System.Collections.Generic;
using Utility.SimpleJSON;
using UnityEngine;
using System;
using System.Text;

public class StatTracker : MonoBehaviour 
{
	public static StatTracker instance = null;
	public bool TrackStats = true;
	public Dictionary<string, int> Stats = new Dictionary<string, int>();
	[HideInInspector]
	public string PlayerToken;
	bool IsCalling = false;
	int retryCount = 3;
	int timeoutLength = 30000; // 30s in ms
	float checkInterval = 10;
	int uploadFreeze = 60000; // a minute
	bool uploaded = false;
	DateTime _lastUpload;
	/// <summary>
	/// The setter also marks that an upload has happened, so only the first batch skips the
	/// one-minute freeze.
	/// </summary>
	private DateTime LastUpload
	{
		get { return _lastUpload; }
		set { _lastUpload = value; uploaded = true; }
	}

	void Awake ()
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

	/// <summary>
	/// Writes to the singleton rather than to this component.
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
		if (PlayerToken != null && Stats.Count > 0)
		{
			// A running upload is left to finish, since its batch has already left Stats.
			StopCoroutine("CheckUpload");
			string statsToUpload = GetStatsJSON();
			// Coroutines are started by name so StopCoroutine("CheckUpload") can find them;
			// UploadData takes its URL and body packed into one array.
			StartCoroutine("UploadData", new object[]{Endpoint.RALNONOStats, Encoding.ASCII.GetBytes(statsToUpload)});
			// Cleared after serializing, so the same counts are not sent twice.
			Stats.Clear();
			// Restarting also restarts the 10 s wait.
			StartCoroutine("CheckUpload");
		}
	}

	/// <summary>
	/// Calling with ("spins", 1) twice leaves "spins" at 2; calls are ignored while TrackStats is
	/// false.
	/// </summary>
	public void AddIntStat(string key, int value)
	{
		if (TrackStats)
		{
			int curValue = 0;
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
		JSONNode node = new Utility.SimpleJSON.JSONClass();
		node.Add("Action", new JSONData("AddIntStat"));
		node.Add("PlayerId", new JSONData(PlayerToken));
		node.Add("GameId", new JSONData(ServerInteractionAsync.instance.GameId.ToString()));

		JSONArray statsArray = new JSONArray();
		foreach (KeyValuePair<string, int> kvp in Stats)
		{
			JSONNode tmpNode = new JSONClass();
			tmpNode.Add("Key", new JSONData(kvp.Key));
			tmpNode.Add("Value", new JSONData(kvp.Value.ToString()));
			statsArray.Add(tmpNode);
		}
		node.Add("Stats", statsArray);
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
					// If the last upload ended at 12:00:00, the next batch goes at the first 10 s
					// check at or after 12:01:00.
					if (!uploaded || (!IsCalling && new TimeSpan(DateTime.Now.Ticks - LastUpload.Ticks).TotalMilliseconds >= uploadFreeze))
					{
						if (PlayerToken != null)
						{
							string statsToUpload = GetStatsJSON();
							StartCoroutine("UploadData", new object[]{Endpoint.RALNONOStats, Encoding.ASCII.GetBytes(statsToUpload)});
							Stats.Clear();
						}
					}
				}
			}
			yield return new WaitForSeconds(checkInterval);
		}
	}

	/// <summary>
	/// Expects parameters[0] to be the URL string and parameters[1] the body bytes.
	/// </summary>
	IEnumerator UploadData(object[] parameters)
	{
		IsCalling = true;
		int retryCntr = 0;
		string targetURL = (string)parameters[0];
		byte[] targetData = (byte[])parameters[1];
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		WWW www = new WWW(targetURL, targetData, headers);
		DateTime openingTime = DateTime.Now;

		while (!www.isDone)
		{
			// Each timeout starts a fresh request, up to retryCount attempts, after which it stops
			// waiting.
			if (new TimeSpan(DateTime.Now.Ticks - openingTime.Ticks).TotalMilliseconds >= timeoutLength)
			{
				retryCntr++;
				if (retryCntr < retryCount)
				{
					www.Dispose();
					www = new WWW(targetURL, targetData);
					openingTime = DateTime.Now;
				}
				else
				{
					break;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		IsCalling = false;
		// Set whether or not the request succeeded, which starts the one-minute freeze.
		LastUpload = DateTime.Now;
	}
}
