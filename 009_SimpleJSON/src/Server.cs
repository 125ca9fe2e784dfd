/*
 * Runs HTTP requests as Unity WWW coroutines on a MonoBehaviour whose instance is published in
 * Awake. GetTexture and Call start coroutines that retry failures and report through a callback
 * exactly once. Call sends a POST with headers when it is given a body, and a GET otherwise.
 * ServiceCallResult carries the outcome, and its CheckMessageSuccess overloads parse the body with
 * SimpleJSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Server : MonoBehaviour
{
	public static Server instance;

	/// <summary>
	/// Attempts per request, plus a total budget in milliseconds for AsyncServiceCall. The budget
	/// is measured from the first attempt and is not reset on retries.
	/// </summary>
	int retryCount = 3;
	int timeoutLength = 30000;

	void Awake ()
	{
		instance = this;
	}

	public void GetTexture (string address, Action<Texture2D, object> callback, object passbackObj = null)
	{
		StartCoroutine (AsyncServiceCallTexture (address, callback, passbackObj));
	}

	/// <summary>
	/// Tries up to retryCount downloads half a second apart. The callback gets the texture on the
	/// first error-free response, or null after the last failure or when the address is null or
	/// empty.
	/// </summary>
	public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj)
	{
		int counter = 0;

		if (!string.IsNullOrEmpty(address))
		{
			WWW www = null;
			while (counter < retryCount)
			{
				www = new WWW(address);
				yield return www;

				if (www.error == null)
				{
					Texture2D tex = www.texture;
					callback(tex, passbackObj);
						
					yield break;
				}
				else
				{
					counter++;
						
					yield return new WaitForSeconds(0.5f);
				}
			}
		}

		callback(null, passbackObj);
	}

	public void Call (string address, byte[] data, Action<ServiceCallResult> callback)
	{
		StartCoroutine (AsyncServiceCall (address, callback, data));
	}

	public void Call (string address, Action<ServiceCallResult> callback)
	{
		StartCoroutine (AsyncServiceCall (address, callback));
	}

	IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null)
	{
		bool success = false;
		int counter = 0;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// Headers are only sent with a body. The retry-count value is rewritten after each failed
		// attempt.
		headers.Add("content-type", "application/json");
		headers.Add("retry-count", "0");

		DateTime startDateTime = DateTime.Now;
		string log = "";
		while (counter < retryCount)
		{
			WWW response = null;
			if(data != null) { response = new WWW (address, data, headers); }
			else { response = new WWW (address); }

			// Polls every 0.1 s so the time budget can be checked. Once 30000 ms have passed since
			// the first attempt, this wait ends, and later retries no longer wait at all.
			while(!response.isDone)
			{
				long timeElapsed = (long)(DateTime.Now - startDateTime).TotalMilliseconds;
				if(timeElapsed < timeoutLength)
				{
					yield return new WaitForSeconds(0.1f);
				}
				else
				{
					break;
				}
			}

			bool textSuccess = false;
			string text = null;
			try
			{
				// If reading the text throws, the attempt is recorded as a connection error and
				// retried.
				text = response.text;
				textSuccess = true;
			}
			catch
			{
				text = "Connection Error";
			}

			// An empty body counts as a failure and is retried.
			if (textSuccess && response.error == null && text.Length > 0)
			{
				callback(new ServiceCallResult(true, text));

				success = true;

				break;
			}

			text = textSuccess ? response.error : text;

			counter++;
			headers["retry-count"] = counter.ToString();

			log += "ServiceCall error - " + text;

			yield return new WaitForSeconds(1);
		}

		// When every attempt fails, the callback receives Success false and a null Message.
		if(!success)
		{
			callback(new ServiceCallResult(false, null));
		}

	}
}

public class ServiceCallResult
{
	private bool success;
	public bool Success { get { return success; } set { success = value; } }

	private string message;
	public string Message { get { return message; } set { message = value; } } 

	public ServiceCallResult(bool success, string message)
	{
		Success = success;
		Message = message;
	}

	/// <summary>
	/// True only when the call succeeded, the body is neither null nor the literal "null", it
	/// parses, and its IsSuccess field reads true. Any exception gives false.
	/// </summary>
	public bool CheckMessageSuccess (out Utility.SimpleJSON.JSONNode parsedJsonNode)
	{		
		parsedJsonNode = null;
		if (!Success)
			return false;
		
		if (Message == null || Message == "null")
			return false;

		try
		{
			parsedJsonNode = Utility.SimpleJSON.JSON.Parse(Message);
			if (!parsedJsonNode["IsSuccess"].AsBool)
			{
				return false;
			}
		}
		catch
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Makes the same checks and also fills Header, Content and ErrorCode. The connection-error
	/// defaults remain only when the call failed, the body is null, or parsing throws. Once the
	/// body parses, they are replaced from its Message even when IsSuccess is true.
	/// </summary>
	public bool CheckMessageSuccess (out Utility.SimpleJSON.JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
	{
		parsedJsonNode = null;
		Header = "Connection Error";
		Content = "Please ensure that you are connected to the internet.";
		ErrorCode = "Error #4";
		
		
		
		if (!Success)
			return false;
		
		if (Message == null || Message == "null")
			return false;
		
		try
		{
			parsedJsonNode = Utility.SimpleJSON.JSON.Parse(Message);
			ErrorMessage(parsedJsonNode["Message"].Value, out Header ,out Content, out ErrorCode);
			if (!parsedJsonNode["IsSuccess"].AsBool)
			{
				return false;
			}
		}
		catch
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Splits on up to two pipes. "A|B|C" gives Header A, Content B and ErrorCode C. "A|C" gives
	/// Header A, empty Content and ErrorCode C. A pipe at position 0 is not split on, so "|B"
	/// becomes the whole ErrorCode.
	/// </summary>
	void ErrorMessage(string error,out string Header ,out string Content, out string ErrorCode)
	{
		int index = error.IndexOf("|");
		if(index > 0)
		{
			Header = error.Substring(0, index);
			error = error.Substring(index + 1);
		}
		else
		{
			Header = "";
		}
		index = error.IndexOf("|");
		if(index > 0)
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
