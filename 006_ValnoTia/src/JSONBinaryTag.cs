/*
 * Tags run 1 to 8 explicitly, so zero matches no member.
 */
namespace ValnoTia {
	public enum JSONBinaryTag {
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
		LongValue = 8
	}
}
