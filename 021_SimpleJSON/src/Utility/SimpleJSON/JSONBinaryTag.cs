/*
 * Binary JSON node tags pinned to one through seven; no member has zero.
 */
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
