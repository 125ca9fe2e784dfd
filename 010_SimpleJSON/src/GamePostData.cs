/*
 * Builds a request body from an action name and an ordered list of key/value string pairs, and
 * serializes it with SimpleJSON as {"action": ..., "Items": [{"Key": ..., "Value": ...}, ...]}.
 */
using System;
using System.Collections.Generic;
using Utility.SimpleJSON;

public class GamePostData
{
    public string Action { get; set; }
    public List<KeyedPostItem> Items { get; set; }

    public GamePostData()
    {
        Items = new List<KeyedPostItem>();
    }

    /// <summary>
    /// Scans the list in order and returns the first item whose key matches, or null if none does.
    /// AddValue never rejects duplicate keys, so later pairs with the same key are hidden here but
    /// are still all serialized.
    /// </summary>
    public string GetValue(string key)
    {
        foreach (var i in Items)
        {
            if (i.Key == key)
            {
                return i.Value;
            }
        }

        return null;
    }
    
    public void AddValue(string key, string value)
    {
        var thisItem = new KeyedPostItem(key, value);
        Items.Add(thisItem);
    }

    public string ToJson()
    {
        JSONNode o = new JSONClass();
        JSONNode v = new JSONArray();
        o.Add("action", Action);
        for (var i = 0; i < Items.Count; i++)
        {
            JSONNode oTmp = new JSONClass();
            oTmp.Add("Key", Items[i].Key);
            oTmp.Add("Value", Items[i].Value);
            v.Add(oTmp);
        }
        o.Add("Items", v);
        return o.ToJSON(0);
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
