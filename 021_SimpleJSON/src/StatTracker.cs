using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatTracker : MonoBehaviour
{
	public bool TrackStats = true;
	public static StatTracker instance = null;
	public Dictionary<string, int> Stats = new Dictionary<string, int>();
	private bool IsCalling = false;
	// Max time to wait till canceling
	private int retryCount = 3;
	private int timeoutLength = 30000;

	private bool uploaded = false;
	float checkInterval = 10;
	int uploadFreeze = 60 * 1000;

	[HideInInspector]
	public string PlayerToken;

	#region Required Data Variables
	// Game project unique ID
	public int GameId = 1;
	#endregion

	private DateTime _lastUpload;
	private DateTime LastUpload
	{
		get
		{
			return _lastUpload;
		}
		set
		{
			_lastUpload = value;
			// Any assignment marks that an upload has happened, which turns on the freeze check in
			// CheckUpload.
			uploaded = true;
		}
	}

	// Only one instance of RALNONOStats is ever used, so we can store that instance in a private/public var
	private void Awake()
	{
		// The default id is rejected so every build must set its own GameId.
		if (GameId == 1)
		{
			throw new System.Exception("Remember to change the game id");
		}

		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		// Started by name so StopCoroutine("CheckUpload") can stop it.
		StartCoroutine("CheckUpload");
	}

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

			string stats = GetStatsJSON();
			// The payload bytes are built before Stats.Clear, so clearing does not empty this
			// batch; counts added afterwards start a new batch.
			StartCoroutine("UploadData", new object[] { Endpoint.RALNONOStats, Encoding.ASCII.GetBytes(stats) });
			Stats.Clear();

			StartCoroutine("CheckUpload");
		}
	}

	public void AddIntStat(string key, int value)
	{
		if (TrackStats)
		{
			int currentValue = 0;
			// Repeated keys accumulate; a new key starts at the given value.
			if (Stats.TryGetValue(key, out currentValue))
			{
				currentValue += value;
				Stats[key] = currentValue;
			}
			else
			{
				Stats.Add(key, value);
			}
		}
	}

	public string GetStatsJSON()
	{
		var root = new Utility.SimpleJSON.JSONClass();
		root.Add("Action", "AddIntStat");
		root.Add("PlayerId", PlayerToken);
		root.Add("GameId", GameId.ToString());

		var statsArray = new Utility.SimpleJSON.JSONArray();
		foreach (KeyValuePair<string, int> entry in Stats)
		{
			var stat = new Utility.SimpleJSON.JSONClass();
			stat.Add("Key", entry.Key);
			// Values are sent as strings, not JSON numbers.
			stat.Add("Value", entry.Value.ToString());

			statsArray.Add(stat);
		}
		root.Add("Stats", statsArray);

		var json = root.ToJSON(0);

		return json;
	}

	IEnumerator CheckUpload()
	{
		while (true)
		{
			if (TrackStats && Stats.Count > 0)
			{
				// Skips only after a first upload, while a call is running or less than
				// uploadFreeze ms have passed; before any upload the first check with a token
				// sends at once. With 60000 ms and 10 s checks, batches go at most about once a
				// minute.
				if ((IsCalling || !uploaded || (DateTime.Now - LastUpload).TotalMilliseconds < uploadFreeze) && uploaded)
				{
				}
				else if (PlayerToken != null)
				{
					string stats = GetStatsJSON();
					StartCoroutine("UploadData", new object[] { Endpoint.RALNONOStats, Encoding.ASCII.GetBytes(stats) });
					Stats.Clear();
				}
			}

			yield return new WaitForSeconds(checkInterval);
		}
	}

	IEnumerator UploadData(object[] parameters)
	{
		// Locks out further calls
		IsCalling = true;
		int retry = 0;

		string endpoint = (string)parameters[0];
		byte[] data = (byte[])parameters[1];

		// Setup and call the request
		var headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json");
		WWW request = new WWW(endpoint, data, headers);

		// Set call time
		DateTime start = DateTime.Now;

		// Three attempts in all: retries 1 and 2 re-issue the request, retry 3 breaks out, so up
		// to about 90 s at 30000 ms each.
		while (!request.isDone && retry <= retryCount)
		{
			// Check for timeout
			if ((DateTime.Now - start).TotalMilliseconds >= timeoutLength)
			{
				retry++;

				// If we havent hit the retry count yet
				if (retry < retryCount)
				{
					// Dispose and redo the call
					request.Dispose();
					request = new WWW(endpoint, data);

					// Set new call time
					start = DateTime.Now;
				}
				else
				{
					// Just quit out the while loop if we hit the retry count
					break;
				}
			}

			// Check again after a tenth of a second
			yield return new WaitForSeconds(0.1f);
		}

		// Call Complete or canceled
		IsCalling = false;
		// Set on success and on giving up alike, so the freeze also follows a failed upload.
		LastUpload = DateTime.Now;
	}
}
