/*
 * Declares the action kinds. Each name pairs a target with an effect. Targets include sprite
 * renderers, transforms, rect transforms, images, text, materials, graphics, audio sources and the
 * camera. Other members are counters and callbacks. Values are implicit and count up from zero in
 * declaration order, so inserting or reordering a member renumbers every later one.
 */
using UnityEngine;
using UnityEngine.Events;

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
