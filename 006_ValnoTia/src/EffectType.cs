/*
 * Lists ten effect categories, numbered implicitly from zero in listed order.
 */
namespace ValnoTia {
	public enum EffectType {
		Color,
		Position,
		Rotation,
		PositionRotation,
		Scale,
		Volume,
		Pitch,
		Content,
		Offset,
		Misc
	}
}
