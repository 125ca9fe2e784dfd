/*
 * Builds a request body for the game server: an action name plus an ordered list of key–value
 * pairs, which ToJson turns into a JSON object with "action" and an "Items" array. GetValue
 * returns the first pair whose key matches, or null if none does. AddValue appends without
 * checking for duplicates.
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

    public string GetValue(string key)
    {
        foreach (var pi in Items)
        {
            if (pi.Key == key)
                return pi.Value;
        }
        return null;
    }

    public void AddValue(string key, string value)
    {
        var piObj = new KeyedPostItem(key, value);
        Items.Add(piObj);
    }

    public string ToJson()
    {
        JSONNode rootNode = new JSONClass();
        JSONArray itemJsonArr = new JSONArray();

        rootNode.Add("action", Action);
        // Each pair becomes its own object with "Key" and "Value", so order and duplicate keys
        // carry over into the JSON.
        for (var i = 0; i < Items.Count; i++)
        {
            JSONNode jn = new JSONClass();
            jn.Add("Key", Items[i].Key);
            jn.Add("Value", Items[i].Value);
            itemJsonArr.Add(jn);
        }
        rootNode.Add("Items", itemJsonArr);


        return rootNode.ToJSON(0);
    }

}
public class KeyedPostItem
{
    public string Key { get; set; }
    public string Value { get; set; }
    
    public KeyedPostItem(string key, string value)
    {
        this.Key = key;
        this.Value = value;
    }
}
