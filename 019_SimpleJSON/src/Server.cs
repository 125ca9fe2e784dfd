/*
 * Runs HTTP requests as coroutines with retries and passes the results to callbacks. Server is a
 * scene singleton set in Awake. Call either posts JSON bytes or sends a GET, and its callback gets
 * one ServiceCallResult: the reply text on success, or false and null after the last failed
 * attempt. GetTexture downloads an image with retries in the same way. ServiceCallResult then
 * parses the reply, checks IsSuccess, and can split a pipe-separated message into header, content
 * and code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Utility.SimpleJSON;

public class ServiceCallResult{
    public ServiceCallResult(bool success, string message)
    {
        this.Success = success;
        this.Message = message;
    }

    public bool Success { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Returns true only when the transport succeeded, the text is neither null nor the literal
    /// "null", it parses, and IsSuccess is true; any exception gives false. parsedJsonNode keeps
    /// the parse result even when IsSuccess is false.
    /// </summary>
    public bool CheckMessageSuccess(out JSONNode parsedJsonNode)
    {
        parsedJsonNode = null;

        if (!Success)
            return false;

        if (Message == null || Message == "null")
            return false;

        try
        {
            parsedJsonNode = JSON.Parse(Message);

            if (!parsedJsonNode["IsSuccess"].AsBool)
                return false;

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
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
            parsedJsonNode = JSON.Parse(Message);
            // ErrorMessage runs before the IsSuccess check, so it replaces all three outputs on
            // every reply that gets this far, successful or not. The connection defaults above
            // remain only if the call failed, the text is missing, or an exception is thrown
            // first.
            ErrorMessage(parsedJsonNode["Message"].Value, out Header, out Content, out ErrorCode);
            
            if (!parsedJsonNode["IsSuccess"].AsBool)
                return false;

            return true;
        }
        catch 
        {
            return false;
        }
    }

    /// <summary>
    /// Splits up to two leading pipe-delimited fields off the text. "Title|Body|E12" gives header
    /// Title, content Body and code E12. Text with no pipe gives an empty header and content, with
    /// the whole text as the code.
    /// </summary>
    void ErrorMessage(string error, out string Header, out string Content, out string ErrorCode)
    {
        var headerIndex = error.IndexOf("|");
        if (headerIndex > 0)
        {
            Header = error.Substring(0, headerIndex);
            error = error.Substring(headerIndex + 1);
        }
        else
        {
            Header = "";
        }

        var contentIndex = error.IndexOf("|");
        if (contentIndex > 0)
        {
            Content = error.Substring(0, contentIndex);
            error = error.Substring(contentIndex + 1);
        }
        else
        {
            Content = "";
        }

        ErrorCode = error;
    }
}
public class Server : MonoBehaviour
{
    public static Server instance;

    int retryCount = 3;
    int timeoutLength = 30000;

    void Awake()
    {
        instance = this;
    }

    public void GetTexture(string address,Action<Texture2D,object> callback, object passbackObj = null)
    {
        StartCoroutine(AsyncServiceCallTexture(address, callback, passbackObj));
    }

    public IEnumerator AsyncServiceCallTexture(string address, Action<Texture2D,object> callback,object passbackObj)
    {
        if (!string.IsNullOrEmpty(address))
        {
            // Makes up to retryCount downloads, half a second apart. The callback runs once: with
            // the texture on the first error-free download, or with null after every attempt fails
            // or when the address is empty.
            for (var retryCheck = 0; retryCheck < retryCount; retryCheck++)
            {
                var www = new WWW(address);

                yield return www;
                
                if (www.error == null)
                {
                    var data = www.texture;

                    callback(data,passbackObj);
                    yield break;
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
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
    
    private IEnumerator AsyncServiceCall(string address, Action<ServiceCallResult> callback, byte[] data = null)
    {
        
        var call = false;
        var retryCheck = 0;
        var postHeaders = new Dictionary<string, string>();
        
        postHeaders.Add("content-type", "application/json");
        postHeaders.Add("retry-count", "0");

        var startTime = DateTime.Now;
        var retryString = "";
        
        while (retryCheck < retryCount)
        {
            WWW www = null;
            
            // With a body, the request is a POST that carries the JSON content type and the
            // retry-count header; without one, it is a plain GET.
            if (data != null)
            {
                www = new WWW(address, data, postHeaders);
            }
            else
            {
                www = new WWW(address);
            }

            while (!www.isDone)
            {
                // Elapsed time is measured from before the first attempt, so all retries share one
                // 30-second budget. Once it is used up, later attempts stop polling at their first
                // check.
                var timeOutCheck = (long)(DateTime.Now - startTime).TotalMilliseconds;

                if (timeOutCheck >= timeoutLength)
                {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
            
            var success = false;
            string wwwText = null;

            try
            {
                wwwText = (www.text);
                success = true;
            }
            catch
            {
                wwwText = "Connection Error";
            }
            
            // A reply counts only if reading the text did not throw, WWW reports no error, and the
            // text is not empty. An empty body is retried just like an error.
            if (success && www.error == null && wwwText.Length > 0)
            {
                callback(new ServiceCallResult(true, wwwText));
                call = true;
                break;
            }
            else
            {
                wwwText = success ? www.error : wwwText;
                retryCheck += 1;
                // The next attempt's header tells the server how many tries have failed, for
                // example "2" on the third.
                postHeaders["retry-count"] = retryCheck.ToString();
                retryString += "ServiceCall error - " + wwwText;
                yield return new WaitForSeconds(1f);
            }
        }

        if (!call)
        {
            //error
            callback(new ServiceCallResult(false, null));
        }
    }
}
