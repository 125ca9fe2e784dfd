/*
 * Lists effect targets: colour, transform parts, audio volume and pitch, content, miscellaneous.
 */
using UnityEngine;
using UnityEngine.UI;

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
    Misc
}
