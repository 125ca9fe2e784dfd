/*
 * Horizontal picker that lays out a row of numeric labels and scrolls it so one label is selected.
 * SetValues builds the labels, selects the first one and records the largest label offset as
 * width. Dragging or ChangePosition yields a 0–1 fraction, which ChangePositionPercentage turns
 * into a scroll offset and a rounded index. When the index changes, the slider clicks, updates
 * Position and TextValue, highlights that label and raises ValueChanged. Show and Hide fade its
 * images and texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ValueSlider : MonoBehaviour, IDragHandler, IEventSystemHandler
{
	public GameObject TextPrefab;

	public RectTransform ValueHolder;

	public Color DefaultColor;

	public Color HighlightColor;

	/// <summary>
	/// One label per value, in the order given to SetValues; Position indexes into this list.
	/// </summary>
	private List<Text> Values = new List<Text>();

	/// <summary>
	/// Current fraction between 0 and 1; drags add to it and ChangePosition overwrites it.
	/// </summary>
	private float Value;

	/// <summary>
	/// Stays -1 until SetValues runs, then holds the selected label index.
	/// </summary>
	public int Position = -1;

	/// <summary>
	/// Parsed back from the selected label's text, so it carries only what ToString wrote.
	/// </summary>
	public double TextValue = -1.0;

	public float Sensitivity = 1f;

	public float CharacterWidth = 60f;

	public UnityEvent ValueChanged;

	[HideInInspector]
	public bool ValuesSet;

	[Header("Content")]
	public Text Header;

	public Image Background;

	public Image Foreground;

	public Image Arrow;

	/// <summary>
	/// Largest label x offset, (count − 1) × CharacterWidth; e.g. 25 values at 60 give 1440.
	/// </summary>
	private float width;

	private void Start()
	{
	}

	public void SetValues(double[] values)
	{
		// Existing labels are destroyed first, so calling SetValues again replaces the row.
		if (Values.Count > 0)
		{
			for (int i = 0; i < Values.Count; i++)
			{
				UnityEngine.Object.Destroy(Values[i].gameObject);
			}
		}
		Values = new List<Text>();
		for (int j = 0; j < values.Length; j++)
		{
			GameObject label = UnityEngine.Object.Instantiate(TextPrefab);
			label.transform.SetParent(ValueHolder);
			label.transform.localScale = new Vector3(1f, 1f, 1f);
			Text labelText = label.GetComponent<Text>();
			// Written with default ToString and later read back with double.Parse when the
			// selection changes.
			labelText.text = values[j].ToString();
			Values.Add(labelText);
			RectTransform labelRect = label.GetComponent<RectTransform>();
			labelRect.anchoredPosition = new Vector2(j * CharacterWidth, 0f);
			if (j == 0)
			{
				// The first value starts selected without raising ValueChanged.
				TextValue = values[j];
				Position = j;
				labelText.color = HighlightColor;
			}
			else
			{
				labelText.color = DefaultColor;
			}
		}
		// Starts at negative infinity so the first label sets it; with no values it stays there.
		width = float.NegativeInfinity;
		foreach (Text value in Values)
		{
			if (value.rectTransform.anchoredPosition.x > width)
			{
				width = value.rectTransform.anchoredPosition.x;
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Passes only this frame's horizontal pointer movement.
		ChangePostion(eventData.delta.x);
	}

	/// <summary>
	/// Converts an index to a fraction, e.g. index 24 of 25 values gives 1.0; a single value gives
	/// 0.
	/// </summary>
	public void ChangePosition(int Index)
	{
		float percentage = (Values.Count > 1) ? ((float)Index / (Values.Count - 1)) : 0f;
		Value = percentage;
		ChangePositionPercentage(percentage);
	}

	public void ChangePostion(float HorizontalDelta = 0f)
	{
		// Negated so dragging left raises Value and scrolls toward later labels; e.g. width 1440
		// and Sensitivity 1 turn a 144-pixel left drag into +0.1.
		HorizontalDelta *= -1f;
		Value += HorizontalDelta / width * Sensitivity;
		// Clamped to 0..1 so the row cannot scroll past either end.
		Value = Mathf.Max(Mathf.Min(Value, 1f), 0f);
		ChangePositionPercentage(Value);
	}

	public void ChangePositionPercentage(float Percentage)
	{
		// Moves the holder left by that fraction of width, so fraction 1 puts the last label where
		// the first one started.
		float holderX = Percentage * (0f - width);
		ValueHolder.anchoredPosition = new Vector2(holderX, ValueHolder.anchoredPosition.y);
		// Convert.ToInt32 rounds to nearest with ties to even; e.g. 5 values at fraction 0.3 give
		// 4 × 0.3 = 1.2, so index 1.
		int index = Convert.ToInt32((Values.Count - 1) * Percentage);
		// Only an index change triggers the click, highlight and ValueChanged, so small drags
		// within one label stay silent.
		if (index != Position)
		{
			SoundController.instance.IncrementalClick(index);
			Position = index;
			TextValue = double.Parse(Values[Position].text);
			foreach (Text value in Values)
			{
				value.color = DefaultColor;
			}
			Values[Position].color = HighlightColor;
			if (ValueChanged != null)
			{
				ValueChanged.Invoke();
			}
		}
	}

	/// <summary>
	/// Takes the fraction as an object; it must hold a boxed float or the cast throws.
	/// </summary>
	private void MoveToPositionStep(object perc)
	{
		float percentage = (float)perc;
		ChangePositionPercentage(percentage);
	}

	/// <summary>
	/// Tweens Background, Foreground and Arrow to white, and each child Text and Header to
	/// Common.CustomVisibility of its color with 1, all at Speed.
	/// </summary>
	public void Show(float Speed)
	{
		EnumeratorManager.instance.AddColorImage(Background, null, Color.white, Speed);
		EnumeratorManager.instance.AddColorImage(Foreground, null, Color.white, Speed);
		EnumeratorManager.instance.AddColorImage(Arrow, null, Color.white, Speed);
		Text[] componentsInChildren = GetComponentsInChildren<Text>();
		foreach (Text target in componentsInChildren)
		{
			EnumeratorManager.instance.AddColorText(target, null, Common.CustomVisibility(target.color, 1f), Speed);
		}
		EnumeratorManager.instance.AddColorText(Header, null, Common.CustomVisibility(Header.color, 1f), Speed);
	}

	/// <summary>
	/// Mirror of Show, passing 0 to Common.CustomVisibility for the images and texts.
	/// </summary>
	public void Hide(float Speed)
	{
		EnumeratorManager.instance.AddColorImage(Background, null, Common.CustomVisibility(Color.white, 0f), Speed);
		EnumeratorManager.instance.AddColorImage(Foreground, null, Common.CustomVisibility(Color.white, 0f), Speed);
		EnumeratorManager.instance.AddColorImage(Arrow, null, Common.CustomVisibility(Color.white, 0f), Speed);
		Text[] componentsInChildren = GetComponentsInChildren<Text>();
		foreach (Text target in componentsInChildren)
		{
			EnumeratorManager.instance.AddColorText(target, null, Common.CustomVisibility(target.color, 0f), Speed);
		}
		EnumeratorManager.instance.AddColorText(Header, null, Common.CustomVisibility(Header.color, 0f), Speed);
	}
}
