/*
 * Forwards a JSON string to JSONNode.Parse and returns the resulting node.
 */
namespace Utility.SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
