/*
 * Collects an action name and an ordered list of string key/value pairs. ToJson serialises them
 * with SimpleJSON into an object holding "action" and an "Items" array of Key/Value objects.
 */
using Utility.SimpleJSON;
using System.Collections.Generic;

public class GamePostData
{
	string action;
	public string Action { get { return action; } set { action = value; } }
	List<KeyedPostItem> items;
	public List<KeyedPostItem> Items { get { return items; } set { items = value; } }
	public GamePostData()
	{
		Items = new List<KeyedPostItem>();
	}
	
	/// <summary>
	/// A linear search that returns the first match, or null. AddValue never replaces an entry, so
	/// duplicate keys keep every entry, and only ToJson shows the later ones.
	/// </summary>
	public string GetValue(string key)
	{
		foreach (KeyedPostItem item in Items)
		{
			if (item.Key == key)
			{
				return item.Value;
			}
		}

		return null;
	}
		
	public void AddValue(string key, string value)
	{
		KeyedPostItem newItem = new KeyedPostItem(key, value);
		Items.Add(newItem);
	}
	
	public string ToJson()
	{
		JSONNode jsonObject = new JSONClass();
		JSONArray itemArray = new JSONArray ();
     
		jsonObject.Add("action", Action);
        
        for (int i = 0; i < Items.Count; i++)
        {
	        JSONNode itemClass = new JSONClass();
        	itemClass.Add ("Key", Items [i].Key);
       	 	itemClass.Add ("Value", Items [i].Value);
        	itemArray.Add (itemClass);
        }
        
        jsonObject.Add("Items", itemArray);
		return jsonObject.ToJSON (0);
	}
}

/// <summary>
/// A mutable key/value pair, stored by GamePostData in insertion order.
/// </summary>
public class KeyedPostItem
{
	string key;
	public string Key { get { return key; } set { key = value; } }
	string value;
	public string Value { get { return value; } set { this.value = value; } }

	public KeyedPostItem(string key, string value)
	{
		Key = key;
		Value = value;
	}
}
