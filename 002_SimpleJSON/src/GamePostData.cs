/*
 * Collects an action name and an ordered list of key/value strings, then serializes them with
 * SimpleJSON into an object holding an "action" field and an "Items" array of objects with Key and
 * Value fields.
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
        this.Items = new List<KeyedPostItem>();
    }

    /// <summary>
    /// Scans in insertion order and returns the first matching key's value, or null when no key
    /// matches, so values under later duplicate keys are never returned.
    /// </summary>
    public string GetValue(string key)
    {
        foreach (var item in Items)
        {
            if (item.Key == key)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends without checking for an existing key, so repeated keys are all kept and all
    /// serialized.
    /// </summary>
    public void AddValue(string key, string value)
    {
        var newItem = new KeyedPostItem(key, value);
        Items.Add(newItem);
    }

    public string ToJson()
    {
        JSONNode post = new JSONClass();
        JSONArray itemArray = new JSONArray();

        post.Add("action", this.Action);
        for (var i = 0; i < Items.Count; i++)
        {
            JSONNode itemNode = new JSONClass();
            itemNode.Add("Key", this.Items[i].Key);
            itemNode.Add("Value", this.Items[i].Value);
            itemArray.Add(itemNode);
        }
        post.Add("Items", itemArray);
        return post.ToJSON(0);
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
