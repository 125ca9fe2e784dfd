/*
 * Enumerates action kinds by target component and property: colour, position, rotation, scale,
 * fill, audio volume and pitch, counting text, callbacks, destruction and camera orthographic
 * size. No member has an explicit value, so each takes its position from zero and reordering
 * changes the numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ActionTypes
{
    ColorSpriteRenderer,
    MoveTransform,
    MoveTransformWhile,                                                       
    MoveTransformLocal,                                                       
    MoveTransformLocalWhile,
    RotateTransform,
    RotateTransformWhile,
    ScaleTransform,
    MoveRotateTransform,
    ColorImage,                                                               
    FillImage,
    MoveRectTransform,                                                        
    MoveRectTransformPosition,
    RotateRectTransform,
    RotateRectTransformWhile,
    ScaleRectTransform,
    ColorText,
    ColorMaterial,
    VolumeAudioSource,
    PitchAudioSource,
    CountText,
    DelayCallback,
    AnimationDoneCallback,
    ConditionalCallback,
    DestroyWhenPossible,
    CameraOrthographicSize
}
