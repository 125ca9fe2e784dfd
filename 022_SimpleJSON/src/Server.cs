/*
 * Runs web requests as coroutines on one scene object, reached through the static instance set in
 * Awake. Texture downloads and text calls each make up to three attempts with a pause between
 * them. The callback runs exactly once per request: with the result on success, or with null or a
 * failed ServiceCallResult after the last attempt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Server : MonoBehaviour
{
    public static Server instance;

    private int retryCount = 3;

    /// <summary>
    /// Timeout in milliseconds (30 s). It is measured from before the first attempt, so it covers
    /// all retries together.
    /// </summary>
    private int timeoutLength = 30 * 1000;


    private void Awake()
    {
        instance = this;
    }

    public void GetTexture(string address, System.Action<Texture2D, object> callback, object passbackObj = null)
    {
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }

    public IEnumerator AsyncServiceCallTexture(string address, System.Action<Texture2D, object> callback, object passbackObj)
    {
        if (!string.IsNullOrEmpty(address))
        {

            int retries = 0;

            // A failed download waits half a second before the next attempt. After three failures,
            // or straight away for a null or empty address, the callback gets null.
            while (retries < retryCount)
            {
                WWW www = new WWW(address);
                yield return www;
                if (www.error == null)
                {
                    Texture2D tex = www.texture;
                    callback(tex, passbackObj);
                    yield break;
                }
                else
                {
                    // wait, then retry
                    retries++;
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        // return empty
        callback(null, passbackObj);

        yield break;
    }

    public void Call(string address, byte[] data, System.Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback, data));
    }

    public void Call(string address, System.Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback));
    }

    IEnumerator AsyncServiceCall(string address, System.Action<ServiceCallResult> callback, byte[] data = null)
    {
        var retry = false;
        var retries = 0;

        var headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        // The retry-count header is rewritten after each failure, so a repeated POST carries its
        // attempt number. Requests without data use the plain constructor and send no headers.
        headers.Add("retry-count", "0");

        var startTime = DateTime.Now;

        string errorString = "";
        while (retries < retryCount)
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

            long elapsedMS = 0;
            // Polls every 0.1 s instead of yielding on the request, so the timeout can end the
            // wait early. The request is read afterwards either way.
            while (!www.isDone)
            {
                elapsedMS = (long)(DateTime.Now - startTime).TotalMilliseconds;

                //We dont have to wait until it's done since there was a timeout.
                if (elapsedMS >= timeoutLength)
                    break;

                yield return new WaitForSeconds(0.1f);
            }

			bool gotText = false;
			string textstr = null;
			// Reading text may throw; the catch turns that into a failed attempt with a fixed
			// error text.
			try {
				textstr = www.text;
				gotText = true;
			} catch {
				textstr = "Connection Error";
			}

            if (gotText && www.error == null & textstr.Length > 0)
            {
                callback(new ServiceCallResult(true, textstr));
                // Records that the success callback has run, so the failure callback after the
                // loop is skipped.
                retry = true;
                break;
            }
            else
            {
				textstr = gotText ? www.error : textstr;

                // wait, then retry
                retries++;
                headers["retry-count"] = retries.ToString();
                errorString += "ServiceCall error - " + textstr;

                yield return new WaitForSeconds(1f);
            }
        }
        if (!retry)
        {
            callback(new ServiceCallResult(false, null));
        }
    }
}
