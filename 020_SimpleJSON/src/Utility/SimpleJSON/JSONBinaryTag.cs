/*
 * Assigns seven tag codes explicitly from one to seven, so the default value zero matches no
 * member.
 */
#region Header

using System;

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
#endregion Header
