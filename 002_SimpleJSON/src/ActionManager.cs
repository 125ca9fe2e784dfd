/// <summary>
/// Named constants whose values count up from 0 in declaration order, so ColorSpriteRenderer is 0;
/// inserting or reordering members changes the number of every later member.
/// </summary>
public enum ActionTypes {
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
    OffsetMaterial,
    OffsetMaterialWhile,
    ColorGraphic,

    VolumeAudioSource,
    PitchAudioSource,

    CountText,
    CountTextDecimal,
    CountInt,
    CountFloat,

    DelayCallback,
    AllDoneCallback,
    AnimationDoneCallback,
    ConditionalCallback,
    TimeSimulateCallback,

    DestroyWhenPossible,

    CameraOrthographicSize,

    MoveRectTransformOffset
}

/// <summary>
/// A second, independent list, also numbered from 0, so Color is 0 and Misc is 9.
/// </summary>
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
