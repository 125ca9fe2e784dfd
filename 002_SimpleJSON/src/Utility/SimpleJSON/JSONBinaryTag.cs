/*
 * Tags are numbered 1 to 7, since Array is set to 1 and the rest follow; 0 matches no member.
 */
namespace Utility.SimpleJSON {
    public enum JSONBinaryTag {
        Array = 1,
        Class,
        Value,
        IntValue,
        DoubleValue,
        BoolValue,
        FloatValue
    }
}
