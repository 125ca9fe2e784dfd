/*
 * Runs HTTP requests as coroutines on the object held in the static instance, retrying failures
 * and reporting through callbacks. Textures get three attempts half a second apart. Service calls
 * post JSON with a retry-count header, poll for completion against a timeout, wait a second
 * between attempts and wrap the text in a ServiceCallResult. Each request calls its callback once:
 * with the result, or with a null texture or failed result after the retries run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using UnityEngine.Events;
using Utility.SimpleJSON;

public class Server : MonoBehaviour
{
    public static Server instance;
    private int retryCount = 3;
    private int timeoutLength = 30000;

    private void Awake()
    {
        instance = this;
    }

    public void GetTexture(string address, Action<Texture2D, object> callback, object passbackObj = null)
    {
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }

    public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj)
    {
        var retries = 0;

        if (!string.IsNullOrEmpty(address))
        {
            while (retries < retryCount)
            {
                var textureRequest = new WWW(address);
                yield return textureRequest;
                if (textureRequest.error == null)
                {
                    var texture = textureRequest.texture;
                    callback(texture, passbackObj);
                    yield break;
                }
                else
                {
                    retries++;
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }
        // Reached for a null or empty address or after three failed attempts; passbackObj is
        // returned unchanged either way.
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

    private IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null)
    {
        bool success = false;
        Dictionary<string, string> header;
        var retries = 0;
        header = new Dictionary<string, string>();
        header.Add("content-type", "application/json");
        header.Add("retry-count", "0");
        // Set once before the loop, so the 30000 ms limit covers all attempts together rather than
        // each one.
        var startTime = DateTime.Now;
        var debugMessage = "";

        while (retries < retryCount)
        {
            WWW request = null;
            // With a body the request is a POST carrying the JSON and the content-type and
            // retry-count headers; without one it is a plain GET with no headers.
            if (data != null)
            {
                request = new WWW(address, data, header);
            }
            else
            {
                request = new WWW(address);
            }
            while (!request.isDone)
            {
                var timeElapsed = (long)(DateTime.Now - startTime).TotalMilliseconds;
                if (timeElapsed >= timeoutLength)
                {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
            var success1 = false;
            string requestMessage = null;
            try
            {
                requestMessage = request.text;
                success1 = true;
            }
            catch
            {
                requestMessage = "Connection Error";
            }
            

            // An empty body with no error still counts as a failure and is retried.
            if (success1 && request.error == null && requestMessage.Length > 0)
            {
                Common.DebugLog(requestMessage);
                callback(new ServiceCallResult(success: true, message: requestMessage));
                success = true;
                break;
            }
            else
            {
                requestMessage = success1 ? request.error : requestMessage;
                retries++;
                // The next attempt is built from this dictionary, so the attempts send retry-count
                // 0, 1 and 2 in turn.
                header["retry-count"] = retries.ToString();
                // Errors from all attempts accumulate and are logged once, only when no attempt
                // succeeds.
                debugMessage += "ServiceCall error - " + requestMessage;
                yield return new WaitForSeconds(1);
            }
        }
        if (!success)
        {
            Common.DebugLog(debugMessage);
            callback(new ServiceCallResult(success: false, message: null));
        }
    }
}
