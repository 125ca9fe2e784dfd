/*
 * Collects an action name and an ordered list of key/value strings. ToJson turns them, through
 * SimpleJSON, into an object with an "action" field and an "Items" array of {Key, Value} objects.
 */
using UnityEngine;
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
    /// Scans the list in order and returns the value of the first item whose key matches, or null
    /// when no key matches. AddValue never rejects duplicate keys, so a later item with the same
    /// key is never returned here.
    /// </summary>
    public string GetValue(string key)
    {
        foreach (var item in Items)
        {
            if (item.Key == key)
                return item.Value;
        }
        return null;
    }

    public void AddValue(string key, string value)
    {
        var item = new KeyedPostItem(key, value);
        Items.Add(item);
    }

    public string ToJson()
    {
        var root = new JSONClass();
        var itemsArray = new JSONArray();

        root.Add("action", Action);

        for (var i = 0; i < Items.Count; i ++)
        {
            var item = new JSONClass();
            item.Add("Key", Items[i].Key);
            item.Add("Value", Items[i].Value);

            itemsArray.Add(item);
        }

        root.Add("Items", itemsArray);

        return root.ToJSON(0);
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
