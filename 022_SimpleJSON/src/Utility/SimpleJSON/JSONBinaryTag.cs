/*
 * Tags for node kinds in SimpleJSON's binary form, numbered from one.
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
        FloatValue = 7
    }
}
