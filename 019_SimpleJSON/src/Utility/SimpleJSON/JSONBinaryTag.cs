/*
 * Seven node-kind tags numbered 1 to 7, so the value 0 matches none of them.
 */
namespace Utility.SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
