/// <summary>
/// Holds one key/value string pair that GamePostData stores and serialises.
/// </summary>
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
