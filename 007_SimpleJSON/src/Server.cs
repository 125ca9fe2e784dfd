/*
 * Runs web requests as coroutines on one component, which sets itself as the static instance in
 * Awake. GetTexture downloads an image, trying up to retryCount times half a second apart. It
 * passes the texture, or null for an empty address or once every attempt has failed, to the
 * callback along with the caller's passback object. Call sends a JSON post when data is given and
 * a plain fetch otherwise, waiting one second between retries. It calls back exactly once, with a
 * ServiceCallResult that holds either the response text or a failure with no message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Utility.SimpleJSON;

public class Server : MonoBehaviour
{
    int retryCount = 3;
    /// <summary>
    /// Milliseconds, counted from before the first attempt, so one budget covers all the retries of
    /// a call rather than each attempt.
    /// </summary>
    int timeoutLength = 30000;

    public static Server instance;

    void Awake()
    {
        instance = this;
    }

    public void GetTexture(string address, Action<Texture2D, object> callback, object passbackObj = null)
    {
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }

    public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj)
    {
        int retried = 0;
        if (!string.IsNullOrEmpty(address))
        {
            while (retried < retryCount)
            {
                WWW www = new WWW(address);

                yield return www;

                if (www.error == null)
                {
                    Texture2D texture = www.texture;
                    callback(texture, passbackObj);
                    yield break;
                }
                else
                {
                    retried++;
                    yield return new WaitForSeconds(.5f);
                }
            }
        }

        callback(null, passbackObj);
    }

    //This is pretty jank, but doesnt work without entering a value for data. if this is left undefined an ambiguous method match occurs
    public void Call(string address, byte[] data, Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback, data));
    }

    public void Call(string address, Action<ServiceCallResult> callback)
    {
        StartCoroutine(AsyncServiceCall(address, callback));
    }

    private IEnumerator AsyncServiceCall( string address, Action<ServiceCallResult> callback, byte[] data = null )
    {
        bool succeeded = false;
        int retried = 0;

        Dictionary<string, string> headers = new Dictionary<string, string>();

        headers.Add("content-type", "application/json" );
        // Sent as 0 with the first attempt and raised after each failure, so each retry carries
        // its own number; only post requests send these headers.
        headers.Add("retry-count", "0");

        DateTime started = DateTime.Now;
        string fullErrorString = "";

        while (retried < retryCount)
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

            // Polls every 0.1 s; once the time budget is spent the wait stops, even if the request
            // has not finished.
            while( !www.isDone )
            {
                long timeOut = (long)(DateTime.Now - started).TotalMilliseconds;

                if (timeOut >= timeoutLength)
                {
                    break; //timeout;
                }

                yield return new WaitForSeconds(.1f);
            }

            bool developerResult = false;
            string text = null;
            try
            {
                text = www.text; //This HAS to exist, incase www.error doesnt detect a failed response.

                developerResult = true;
            }
            catch
            {
                text = "Connection Error";
            }

            // Success needs readable text, no reported error and a non-empty body; an empty reply
            // with no error counts as a failure and is retried.
            if (developerResult && www.error == null && text.Length > 0)
            {
                callback(new ServiceCallResult(true, text ) );
                succeeded = true;
                break;
            }

            text = developerResult ? www.error : text;

            retried++;
            

            headers["retry-count"] = retried.ToString();

            fullErrorString = fullErrorString + "ServiceCall error - " + text;
            yield return new WaitForSeconds(1);
        }

        if( !succeeded )
        {
            callback(new ServiceCallResult(false, null) );
        }
    }
}
