/*
 * Wraps Unity's WWW requests in coroutines that retry up to three times and report exactly once
 * through a callback. A single component registers itself as a static instance. Texture downloads
 * pass the caller's object back unchanged. Service calls poll the request, show a loading
 * indicator once a call runs long, and give up polling after a timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Server : MonoBehaviour {
    private int retryCount = 3;
    /// <summary>
    /// Set in Awake, so it is null for any caller that runs before this component wakes.
    /// </summary>
    public static Server instance;
    private int timeoutLength = 30000;
    private int loadingLength = 1000; //in ms
    private void Awake() {
        instance = this;
    }
    //Texture
    public void GetTexture(string address, Action<Texture2D, object> callback, object passbackObj = null) {
        // Returns at once; the callback fires later from the coroutine.
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }
    public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D, object> callback, object passbackObj) {
        // An empty address skips the network and reports a null texture straight away.
        if (string.IsNullOrEmpty(address)) {
            callback(null, passbackObj);
            yield break;
        }

        WWW www = null;
        int retry = 0;
        bool success = false;
        // Each failed attempt waits 0.5 seconds, so three failures take three requests and about
        // 1.5 seconds of waiting before the null callback.
        while (retry < retryCount) {
            www = new WWW(address);
            yield return www;

            //Result
            if (www.error == null) {
                Texture2D tex = www.texture;
                callback(tex, passbackObj);
                success = true;
                break;
            }
            else {
                retry++;
                yield return new WaitForSeconds(0.5f);
            }
        }
        if (!success) {
            callback(null, passbackObj);
        }
    }

    //Server
    public void Call(string address, Action<ServiceCallResult> callback) {
        StartCoroutine(AsyncServiceCall(address, callback));
    }
    public void Call(string address, byte[] data, Action<ServiceCallResult> callback, bool showloading = true) {
        StartCoroutine(AsyncServiceCall(address, callback, data, showloading));
    }
    public IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null, bool showloading = true) {
        bool isshowloading = false;
        bool isfinished = false;
        int retry = 0;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        headers.Add("retry-count", "0");
        // Taken once before the retry loop, so the 30000 ms timeout covers all attempts together,
        // not each one.
        DateTime current = DateTime.Now;
        string errorlog = "";
        while (retry < retryCount) {
            WWW www = null;
            if (data != null) {
                // Headers, including the retry counter, are only sent with a data body.
                www = new WWW(address, data, headers);
            }
            else {
                www = new WWW(address);
            }
            while (!www.isDone) {
                long diff = (long)(DateTime.Now - current).TotalMilliseconds;
                if (diff < timeoutLength) {
                    // Shown at most once per call, after 1000 ms. For example, it appears at the
                    // first 0.1 second poll where the elapsed time is at least 1000 ms.
                    if (!isshowloading && showloading && diff >= loadingLength) {
                        UIController.instance.ShowInGameLoading();
                        isshowloading = true;
                    }
                    yield return new WaitForSeconds(0.1f);
                }
                else {
                    break;
                }
            }

            //Result
            bool success = false;
            string output = null;
            // Reading the text is guarded, and a failure is logged as a connection error.
            try {
                output = www.text;
                success = true;
            }
            catch {
                output = "Connection Error";
            }
            // An empty body counts as a failure and is retried.
            if (success && www.error == null && output.Length > 0) {
                Common.DebugLog(output);
                callback(new ServiceCallResult(true, output));
                isfinished = true;
                break;
            }
            output = success ? www.error : output;
            retry++;
            // Tells the server which attempt this is, from 1 to 2.
            headers["retry-count"] = retry.ToString();
            errorlog += "ServiceCall error - " + output;
            yield return new WaitForSeconds(1);
        }
        // Errors from all attempts are logged together only when every attempt failed.
        if (!isfinished) {
            Common.DebugLog(errorlog);
            callback(new ServiceCallResult(false, null));
        }
        // Hidden only after the callback has run.
        if (isshowloading) {
            isshowloading = false;
            UIController.instance.HideInGameLoading();
        }
    }
}
