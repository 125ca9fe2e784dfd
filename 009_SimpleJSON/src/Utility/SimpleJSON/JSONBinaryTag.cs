/*
 * Numeric tags that mark node kinds for SimpleJSON; the values start at one.
 */
using UnityEngine;

using System;

using System.Xml.Serialization;
using System.Xml.Schema;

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
