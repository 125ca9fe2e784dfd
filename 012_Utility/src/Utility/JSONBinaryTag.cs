/*
 * Numbers the SimpleJSON binary value tags explicitly from 1 to 8, so each stored number stays
 * fixed even if members are reordered.
 */
using System;

namespace Utility
{
	namespace SimpleJSON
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
			DecimalValue = 8
		}
	}
}
