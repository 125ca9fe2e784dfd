/*
 * Pairs a string key with a string value, and both properties stay publicly settable after
 * construction.
 */
using Utility.SimpleJSON;


public class KeyedPostItem
{
    public string Key
    {
        get;
        set;
    }

    public string Value
    {
        get;
        set;
    }

    public KeyedPostItem(string key, string value)
    {
        this.Key = key;
        this.Value = value;
    }
}
