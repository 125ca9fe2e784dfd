/*
 * Lists the tween and callback kinds, each pinned to an explicit integer from 0 to 30. A member's
 * number therefore doesn't depend on its place in the list. Changing a number changes what any
 * integer already holding it maps to.
 */
using System;
using UnityEngine;

/// <summary>
/// Action types.
/// </summary>
public enum ActionTypes
{
	ColorSpriteRenderer = 0,
	MoveTransform = 1,
	MoveTransformWhile = 2,
	MoveTransformLocal = 3,
	MoveTransformLocalWhile = 4,
	RotateTransform = 5,
	RotateTransformWhile = 6,
	ScaleTransform = 7,
	MoveRotateTransform = 8,
	ColorImage = 9,
	FillImage = 10,
	MoveRectTransform = 11,
	MoveRectTransformPosition = 12,
	RotateRectTransform = 13,
	RotateRectTransformWhile = 14,
	ScaleRectTransform = 15,
	ColorText = 16,
	ColorMaterial = 17,
	OffsetMaterial = 18,
	OffsetMaterialWhile = 19,
	VolumeAudioSource = 20,
	PitchAudioSource = 21,
	CountText = 22,
	CountInt = 23,
	CountFloat = 24,
	DelayCallback = 25,
	AllDoneCallback = 26,
	AnimationDoneCallback = 27,
	ConditionalCallback = 28,
	DestroyWhenPossible = 29,
	CameraOrthographicSize = 30,
}
