/*
 * Wraps the outcome of a service call and builds the JSON body for a request. ServiceCallResult
 * holds the transport success and the response text. CheckMessageSuccess parses that text with
 * SimpleJSON and accepts it only when its IsSuccess field is true; one overload also splits the
 * response's Message field into a header, content and error code for display. GamePostData
 * collects key and value pairs as KeyedPostItem entries under an action name and serializes them
 * into one JSON object.
 */
using UnityEngine;
using Utility.SimpleJSON;
using System.Collections.Generic;
using System;

public class ServiceCallResult
{
    bool success;
    string message;

    public bool Success { get => success; set => success = value; }
    public string Message { get => message; set => message = value; }

    public ServiceCallResult(bool success, string message)
    {
        Success = success;
        Message = message;
    }

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode)
    {
        parsedJsonNode = null;

        if( !Success )
        {
            return false;
        }

        // A body that is the literal text "null" is treated the same as no body.
        if (Message == null || Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = Utility.SimpleJSON.JSON.Parse(Message);
            
            bool success = parsedJsonNode["IsSuccess"].AsBool;

            if (!success)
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
    

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
    {
        parsedJsonNode = null;
        // These defaults are what the caller gets when the call failed or the body is missing or
        // can't be parsed; a parsed body replaces them even when IsSuccess is false.
        Header = "Connection Error";
        Content = "Please ensure that you are connected to the internet.";
        ErrorCode = "Error #4";

        if (!Success)
        {
            return false;
        }

        if (Message == null || Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = Utility.SimpleJSON.JSON.Parse(Message);
            ErrorMessage(parsedJsonNode["Message"].Value,out Header,out Content,out ErrorCode);

            bool success = parsedJsonNode["IsSuccess"].AsBool;

            if (!success)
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
    /// Splits on up to two pipe characters. "Title|Body|E7" gives Header "Title", Content "Body"
    /// and ErrorCode "E7". A text with no pipe, such as "Oops", leaves Header and Content empty and
    /// sets ErrorCode to "Oops". A pipe at index 0 is not taken as a separator.
    /// </summary>
    private void ErrorMessage(string error, out string Header, out string Content, out string ErrorCode)
    {
        int start = error.IndexOf("|");
        if(start > 0)
        {
            Header = error.Substring(0, start);
            error = error.Substring(start+1);
        }
        else
        {
            Header = "";
        }

        //2nd Instance
        start = error.IndexOf("|");
        if (start > 0)
        {
            Content = error.Substring(0, start);
            error = error.Substring(start + 1);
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
    string action;
    List<KeyedPostItem> items;

    public string Action { get => action; set => action = value; }
    public List<KeyedPostItem> Items { get => items; set => items = value; }

    public GamePostData()
    {
        Items = new List<KeyedPostItem>();
    }

    /// <summary>
    /// Searches in order and returns the first item with that key. AddValue allows duplicate keys,
    /// so a later duplicate is never returned here; a missing key gives null.
    /// </summary>
    public string GetValue(string key)
    {
        foreach( KeyedPostItem item in Items )
        {
            if( item.Key == key )
            {
                return item.Value;
            }
        }

        return null;
    }

    public void AddValue( string key, string value )
    {
        KeyedPostItem item = new KeyedPostItem(key, value);
        Items.Add( item );
    }

    /// <summary>
    /// Produces an object with "action" and an "Items" array of {"Key", "Value"} objects in the
    /// order they were added.
    /// </summary>
    public string ToJson()
    {
        JSONNode mn = new JSONClass();
        JSONArray vn = new JSONArray();

        mn.Add("action", Action);
        
        for (int i = 0; i < Items.Count; i++)
        {
            JSONNode itemNode = new JSONClass();
            itemNode.Add("Key", Items[i].Key);
            itemNode.Add("Value", Items[i].Value);

            vn.Add(itemNode);
        }

        mn.Add("Items", vn);

        return mn.ToJSON(0);
    }
}

public class KeyedPostItem
{
    string key;
    string value;

    public string Key { get => key; set => key = value; }
    public string Value { get => value; set => this.value = value; }

    public KeyedPostItem( string key, string value )
    {
        Key = key;
        Value = value;
    }
}
