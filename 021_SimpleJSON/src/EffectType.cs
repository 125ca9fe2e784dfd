using UnityEngine;

/// <summary>
/// Types of effects
/// </summary>
public enum EffectType
{
    /// <summary>
    /// Groups effects by the property they change.
    /// </summary>
    Color, Position, Rotation, PositionRotation, Scale, Volume, Pitch, Content, Offset, Misc
}
