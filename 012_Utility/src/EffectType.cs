/// <summary>
/// Enumerates effect categories with implicit values counting from zero in declaration order.
/// </summary>
public enum EffectType
{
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
