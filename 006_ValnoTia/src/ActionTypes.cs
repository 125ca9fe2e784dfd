/*
 * Declares 36 action kinds with implicit values counting up from zero in listed order, so
 * inserting or reordering members changes the number of every member after the change.
 */
namespace ValnoTia {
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
		MoveRectTransformOffset,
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
		WhileCallback,
		DestroyWhenPossible,
		CameraOrthographicSize		
	}
}
