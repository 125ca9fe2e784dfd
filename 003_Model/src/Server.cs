/*
 * A singleton MonoBehaviour that runs HTTP requests as coroutines with WWW, making up to three
 * attempts per request. Texture requests hand the callback a texture, or null once all attempts
 * have failed. Service calls hand it a ServiceCallResult: on success it carries the response text,
 * and on failure Success is false and Message is null. Awake must have run before other code uses
 * instance.
 */
using Utility.SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using System;

public class Server : MonoBehaviour
{
    public static Server instance;
    private int retryCount = 3;
    private int timeoutLength = 30000;

    void Awake()
    {
        instance = this;
    }

    public void GetTexture(string address, Action<Texture2D, object> callback, object passbackObj = null)
    {
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }

    /// <summary>
    /// A null or empty address goes straight to callback(null). Otherwise a failed attempt waits
    /// 0.5 s before the next one, with no time limit on each download, and three failures lead to
    /// callback(null).
    /// </summary>
    public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj)
    {
        if (!string.IsNullOrEmpty(address))
        {
            int retryCounter = 0;

            while (retryCounter < retryCount)
            {
                WWW www = new WWW(address);

                yield return www;

                if (www.error == null)
                {
                    Texture2D imageTexture = www.texture;
                    callback(imageTexture, passbackObj);
                    yield break;
                }
                else
                {
                    retryCounter++;
                    yield return new WaitForSeconds(.5f);
                }
            }
        }

        callback(null, passbackObj);
    }

    public void Call(string address, byte[] data, Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback, data));
    }


    public void Call(string address, Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback));
    }

    /// <summary>
    /// With data the request is a POST carrying the JSON content type and a retry-count header.
    /// Without data it is a plain GET with no headers.
    /// </summary>
    private IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null)
    {
        bool hasReceivedResult = false;
        int retryCounter = 0;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", "0");

        // start is taken once, before the loop, so the 30000 ms limit covers all attempts together
        // rather than each attempt.
        DateTime start = DateTime.Now;

        string debugLog = "";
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

            // The loop polls every 0.1 s instead of yielding the WWW itself, so that the elapsed
            // time can be checked between polls.
            while (!www.isDone)
            {
                if ((DateTime.Now - start).TotalMilliseconds >= timeoutLength)
                {
                    //Timeout after a while
                    break;
                }
                yield return new WaitForSeconds(.1f);
            }

            bool successfulCall = false;
            string wwwText = null;

            // Reading text can throw. When it does, the attempt is treated as failed, and the
            // "Connection Error" text is what goes into the debug log.
            try
            {
                wwwText = www.text;
                successfulCall = true;
            }
            catch (Exception)
            {
                wwwText = "Connection Error";
            }

            // Success needs no transport error and a non-empty body. An empty reply counts as a
            // failure and is retried.
            if(successfulCall && www.error == null && wwwText.Length > 0)
            {
                Debug.Log(wwwText);
                callback(new ServiceCallResult(true, wwwText));
                hasReceivedResult = true;
                break;
            }

            string debugMessage = successfulCall ? www.error : wwwText;
            retryCounter++;
            // The header is updated so the next POST carries the attempt number, for example "1"
            // on the second attempt.
            headers["retry-count"] = retryCounter.ToString();
            debugLog += "ServiceCall error - " + debugMessage;
            yield return new WaitForSeconds(1.0f);
        }

        // Success breaks out of the loop having already called back, so each call reports through
        // the callback exactly once.
        if (!hasReceivedResult)
        {
            Debug.Log(debugLog);
            callback(new ServiceCallResult(false, null));
        }
    }

}
