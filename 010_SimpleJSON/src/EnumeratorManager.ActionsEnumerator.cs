/*
 * Two enums used with the enumerator manager. ActionTypes lists the kinds of action, such as
 * moving, rotating, scaling and colouring, audio volume and pitch, text counting, callbacks and
 * camera size. EffectType groups them by what they change.
 */
#region Utility Classes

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
#endregion
