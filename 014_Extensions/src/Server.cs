/*
 * Wraps web requests in coroutines on a static instance. GetTexture and both Call overloads start
 * a coroutine that tries up to retryCount times. It then invokes the callback once, with the
 * result on success, or with null or a failed ServiceCallResult otherwise. Call posts the data
 * with JSON headers when a byte array is given, and otherwise sends a plain request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Server : MonoBehaviour {

	public static Server instance = null;

	private int retryCount = 3;
	private int timeoutLength = 30000;//Timeout in millliseconds

	void Awake() {
		instance = this;
	}

	public void GetTexture(string address, System.Action<Texture2D, object> callback, object passbackObj = null) {
		StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
	}
	
	public IEnumerator AsyncServiceCallTexture (string address, System.Action<Texture2D, object> callback, object passbackObj) {
		if(!string.IsNullOrEmpty(address)) {
			int retries = 0;	
			while(retries < retryCount) {			
				WWW web = new WWW(address);
				// Yielding the WWW waits until it finishes; a failed attempt waits half a second
				// before the next one.
				yield return web;
				if(web.error == null) {
					Texture2D texture = web.texture;
					callback(texture, passbackObj);
					yield break;
				} else {	
					retries++;
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		// An empty or null address also lands here, so the caller gets a null texture without any
		// request being made.
		callback(null, passbackObj);//Return an empty object if there are no more retries
	}

	public void Call(string address, byte[] data, System.Action<ServiceCallResult> callback) {
		StartCoroutine(AsyncServiceCall(address, callback, data));
	}

	public void Call(string address, System.Action<ServiceCallResult> callback) {
		StartCoroutine(AsyncServiceCall(address, callback));
	}

	private IEnumerator AsyncServiceCall (string address, System.Action<ServiceCallResult> callback, byte[] data = null) {
		bool success = false;
		int retries = 0;
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("content-type", "application/json");
		headers.Add ("retry-count", "0");

		// start is set once before the loop, so the 30 s limit covers all attempts together rather
		// than each one.
		System.DateTime start = System.DateTime.Now;
		string errorMsg = "";
		while(retries < retryCount) {	//Don't break until the call is either successful or we've run out of retries
			WWW web = null;
			if(data != null) {
				web = new WWW(address, data, headers);
			} else {
				web = new WWW(address);
			}

			// Polls every 0.1 s instead of yielding the WWW, so the elapsed time can be checked
			// between polls.
			while(!web.isDone) {
				long msPassed = (long)(System.DateTime.Now - start).TotalMilliseconds;
				if(msPassed >= timeoutLength) {
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}

			bool hasJson = false;
			string retVal = null;
			try {
				// Reading text can throw; the catch records a connection error so the attempt
				// counts as failed instead of ending the coroutine.
				retVal = web.text;
				hasJson = true;
			} catch {
				retVal = "Connection Error";
			}

			// An empty response body counts as a failure and is retried like an error.
			if(hasJson && web.error == null && retVal.Length > 0) {
				Common.DebugLog(retVal);
				ServiceCallResult res = new ServiceCallResult(true, retVal);
				callback(res);
				success = true;
				break;
			} else {
				retVal = hasJson ? web.error : retVal;
				retries++;
				// The same header dictionary is reused, so each later POST attempt sends the
				// current retry number, for example "1" on the second try.
				headers["retry-count"] = retries.ToString ();
				errorMsg += "ServiceCall error - " + retVal;
				yield return new WaitForSeconds(1f);
			}
		}	

		// The messages from all failed attempts are logged together once, and the caller then
		// receives a failed result with null text.
		if(!success) {
			Common.DebugLog(errorMsg);
			ServiceCallResult res = new ServiceCallResult(false, null);
			callback(res);
		}
	}
}
