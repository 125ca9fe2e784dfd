/*
 * Builds a request body from an action name and an ordered list of key/value items. ToJson writes
 * it as an object with "action" and an "Items" array of {"Key","Value"} objects, in the order the
 * items were added.
 */
using Utility.SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class GamePostData
{
    public string Action { get; set; }
    public List<KeyedPostItem> Items { get; set; }

    public GamePostData()
    {
        Items = new List<KeyedPostItem>();
    }

    /// <summary>
    /// Scans in insertion order and returns the first match. Returns null if the key is absent.
    /// </summary>
    public string GetValue(string key)
    {
        foreach (KeyedPostItem item in Items)
        {
            if (item.Key == key)
                return item.Value;
        }

        return null;
    }

    /// <summary>
    /// Does not check for existing keys, so adding the same key twice keeps both items, and
    /// GetValue sees only the first.
    /// </summary>
    public void AddValue(string key, string value)
    {
        var keyedPostItem = new KeyedPostItem(key, value);
        Items.Add(keyedPostItem);
    }

    public string ToJson()
    {
        JSONNode payload = new JSONClass();

        JSONArray itemArray = new JSONArray();

        payload.Add("action", Action);

        for (int i = 0; i < Items.Count; i += 1)
        {
            JSONNode keyedPostItem = new JSONClass();
            keyedPostItem.Add("Key", Items[i].Key);
            keyedPostItem.Add("Value", Items[i].Value);
            itemArray.Add(keyedPostItem);
        }

        payload.Add("Items", itemArray);

        return payload.ToJSON(0);
    }
}
