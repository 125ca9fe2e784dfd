/*
 * Runs HTTP requests as coroutines with Unity's WWW and reports each outcome through exactly one
 * callback. GetTexture downloads an image with up to three tries, 0.5 s apart. Call sends a GET,
 * or a JSON POST when bytes are given, with a polled timeout, a retry-count header and one-second
 * pauses between attempts. ServiceCallResult then parses the body and checks its IsSuccess flag.
 * Its longer overload also splits the Message field into header, content and code. GamePostData
 * gathers an action and key/value pairs and serializes them to JSON.
 */
using Utility.SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Server : MonoBehaviour 
{
	public static Server instance;
	void Awake()
	{
		instance = this;
	}	

	/// <summary>
	/// Total attempts, not extra retries.
	/// </summary>
	int retryCount = 3;
	int timeoutLength = 30000;

	public void GetTexture(string address, Action<Texture2D, object> callback, object passbackObj = null)
	{
		// fire up a coroutine and wait for the data to come back
		StartCoroutine(AsyncServiceCallTexture(address,callback,passbackObj));
	}

	public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj)
	{
		int retryCounter = 0;
		// A null or empty address skips every attempt and goes straight to the null callback.
		if (!string.IsNullOrEmpty(address))
		{
			while (retryCounter < retryCount)
			{
				WWW www = new WWW(address);

				yield return www;

				if (www.error == null)
				{
					Texture2D text = www.texture;
					callback(text, passbackObj);
					yield break;
				}
				else
				{
					retryCounter++;
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		callback(null, passbackObj);
	}

	public void Call(string address, byte[] data, Action<ServiceCallResult> callback)
	{
		// fire up a coroutine and wait for the data to come back
		StartCoroutine(AsyncServiceCall(address,callback,data));
	}

	public void Call(string address, Action<ServiceCallResult> callback)
	{
		// fire up a coroutine and wait for the data to come back
		StartCoroutine(AsyncServiceCall(address,callback,null));
	}

	IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null)
	{
		bool success = false;
		int retryCounter = 0;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// These headers are sent only on the POST path; a GET uses none.
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0");
		DateTime openingTime = DateTime.Now;
		string errors = "";

		while (retryCounter < retryCount)
		{
			WWW www = null;
			if (data != null)
			{
				www = new WWW(address, data, headers);
			}
			else
			{
				www = new WWW(address);
			}
			openingTime = DateTime.Now;

			// Polls every 0.1 s; after 30000 ms it stops waiting and still reads the result, so an
			// unfinished request goes through the checks below.
			while (!www.isDone)
			{
				long timeElapsed = (long)new TimeSpan(DateTime.Now.Ticks - openingTime.Ticks).TotalMilliseconds;
				if (timeElapsed >= timeoutLength)
				{
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			bool messageSet = false;
			string messageResult = null;
			// Any exception from reading text becomes "Connection Error" instead of ending the
			// coroutine.
			try
			{
				messageResult = www.text;
				messageSet = true;
			}
			catch
			{
				messageResult = "Connection Error";
			}

			// An empty body counts as a failure and is retried.
			if (messageSet && www.error == null && messageResult.Length > 0)
			{
				Common.DebugLog(messageResult);
				callback(new ServiceCallResult(true, messageResult));
				success = true;
				yield break;
			}
			else
			{
				// Uses the WWW error when text could be read, otherwise keeps "Connection Error".
				messageResult = (messageSet == true ? www.error : messageResult);
				retryCounter++;
				// The second attempt sends "1" and the third sends "2".
				headers["retry-count"] = (retryCounter.ToString());
				errors += "ServiceCall error - " + messageResult;
				yield return new WaitForSeconds(1f);
			}
		}
		if (!success)
		{
			Common.DebugLog(errors);
			// After three failed attempts the caller gets Success false with a null message.
			callback(new ServiceCallResult(false, null));
			yield break;
		}
	}
}

public class ServiceCallResult
{
	public bool Success { get; set; }
	public string Message { get; set; }

	public ServiceCallResult(bool success, string message)
	{
		Success = success;
		Message = message;
	}

	/// <summary>
	/// True only when transport succeeded, the body isn't null or the text "null", it parses, and
	/// IsSuccess is true. When IsSuccess is false the parsed node is still returned for inspection.
	/// </summary>
	public bool CheckMessageSuccess(out JSONNode parsedJsonNode)
	{
		parsedJsonNode = null;

		if (!Success) return false;

		if (Message == null || Message == "null") return false;

		try
		{
			parsedJsonNode = JSON.Parse(Message);
			if (!parsedJsonNode["IsSuccess"].AsBool) return false;
		}
		catch
		{
			return false;
		}

		return true;
	}

	public bool CheckMessageSuccess(out JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
	{
		parsedJsonNode = null;
		// These defaults remain when transport failed or no body came back; once parsing reaches
		// ErrorMessage they are replaced.
		Header = "Connection Error";
		Content = "Please ensure that you are connected to the internet.";
		ErrorCode = "Error #4";

		if (!Success) return false;

		if (Message == null || Message == "null") return false;

		try
		{
			parsedJsonNode = JSON.Parse(Message);
			ErrorMessage(parsedJsonNode["Message"].Value ?? "", out Header, out Content, out ErrorCode);

			if (!parsedJsonNode["IsSuccess"].AsBool) return false;
		}
		catch
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// Splits on up to two bars: "Oops|Try again|E12" gives Header "Oops", Content "Try again",
	/// ErrorCode "E12", while a plain "E12" leaves Header and Content empty. A bar at index 0 is
	/// not treated as a separator.
	/// </summary>
	private void ErrorMessage(string error, out string Header, out string Content, out string ErrorCode)
	{
		int index = error.IndexOf("|");
		if (index > 0)
		{
			Header = error.Substring(0, index);
			error = error.Substring(index + 1);
		}
		else
		{
			Header = "";
		}

		index = error.IndexOf("|");
		if (index > 0)
		{
			Content = error.Substring(0, index);
			error = error.Substring(index + 1);
		}
		else
		{
			Content = "";
		}
		ErrorCode = error;
	}
}

public class GamePostData
{
	public string Action { get; set; }
	public List<KeyedPostItem> Items { get; set; }

	public GamePostData()
	{
		Items = new List<KeyedPostItem>();
	}

	/// <summary>
	/// Linear scan; AddValue allows duplicate keys, and the first match wins.
	/// </summary>
	public string GetValue(string key)
	{
		foreach (KeyedPostItem kpi in Items)
		{
			if (kpi.Key == key)
			{
				return kpi.Value;
			}
		}
		return null;
	}

	public void AddValue(string key, string value)
	{
		KeyedPostItem kpi = new KeyedPostItem(key, value);
		Items.Add(kpi);
	}

	/// <summary>
	/// Produces an object with "action" plus an "Items" array of {"Key","Value"} objects, in the
	/// order the items were added.
	/// </summary>
	public string ToJson()
	{
		JSONNode node = new Utility.SimpleJSON.JSONClass();
		JSONArray itemsArray = new JSONArray();

		node.Add("action", new JSONData(Action));
		for (int x = 0; x < Items.Count; x++)
		{
			JSONNode tmpNode = new JSONClass();
			tmpNode.Add("Key", new JSONData(Items[x].Key));
			tmpNode.Add("Value", new JSONData(Items[x].Value));
			itemsArray.Add(tmpNode);
		}
		node.Add("Items", itemsArray);
		return node.ToJSON(0);
	}
}

public class KeyedPostItem
{
	public string Key { get; set; }
	public string Value { get; set; }

	public KeyedPostItem(string key, string value)
	{
		Key = key;
		Value = value;
	}
}
