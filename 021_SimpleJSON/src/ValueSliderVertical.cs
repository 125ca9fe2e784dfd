/*
 * Vertical counterpart of ValueSlider: y drags drive a clamped 0–1 Value, and
 * ChangePositionPercentage shifts ValueHolder through its offsets. When the rounded index changes,
 * it parses that label into TextValue, recolors labels and, if Events allows, clicks and invokes
 * ValueChanged. MoveToPostion animates to an index with Events off until the next drag, press or
 * release. height, measured in Awake from the labels' top offsets, sets the full travel and
 * carries its sign into every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Negative execution order runs this Awake before default-order scripts, so height exists before
/// other components move the slider.
/// </summary>
[DefaultExecutionOrder(-80)]
public class ValueSliderVertical : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool OverrideDisable = false;
    public List<Text> Values;
    public float Value = 0f;
    public int Position = -1;
    public float TextValue = -1f;
    public float Sensitivity = 1f;
    /// <summary>
    /// When true, vertical deltas are negated before being scaled by height.
    /// </summary>
    public bool topToBottom = true;
    public RectTransform ValueHolder;
    public Color DefaultColor;
    public Color HighlightColor;

    /// <summary>
    /// The events
    /// </summary>
    public UnityEvent ValueChanged;
    public UnityEvent OnSlider;
    public UnityEvent OffSlider;

    public bool Events = true;
    /// <summary>
    /// Lowest label top offset plus half of one label's share of it; usually negative, and that
    /// sign affects drag direction and holder offset.
    /// </summary>
    public float height;

    void Awake()
    {
        GetHeight();
    }

    void GetHeight()
    {
        // Starts at infinity so the first label always replaces it; the loop keeps the smallest
        // offsetMax.y.
        height = Mathf.Infinity;
        foreach (Text text in Values)
        {
            if (text.rectTransform.offsetMax.y < height)
                height = text.rectTransform.offsetMax.y;
        }
        // Adds half an even share per label: lowest top at -400 with 4 labels gives bound -50 and
        // height -450.
        float bound = height / Values.Count / 2;
        height += bound;
    }

    /// <summary>
    /// On Drag
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (!OverrideDisable)
        {
            Events = true;
            ChangePostion(eventData.delta.y);
        }
    }
    /// <summary>
    /// Changes the postion.
    /// </summary>
    /// <param name="VerticalDelta">The vertical delta.</param>
    public void ChangePostion(float VerticalDelta)
    {
        if (topToBottom)
            VerticalDelta *= -1;

        // Dividing by a negative height flips the sign again: with height -450 and Sensitivity 1,
        // a raw delta 45 under topToBottom becomes -45 and adds 0.1.
        Value += (VerticalDelta / height) * Sensitivity;
        Value = Mathf.Max(Mathf.Min(Value, 1), 0);

        ChangePositionPercentage(Value);
    }

    /// <summary>
    /// Changes the position percentage.
    /// </summary>
    /// <param name="Percentage">The percentage.</param>
    public void ChangePositionPercentage(float Percentage)
    {
        // With height -450 and Percentage 0.5, y is 225.
        float y = Percentage * -height;

        // Both offsets get the same y so the holder's top and bottom edges shift together relative
        // to its anchors.
        ValueHolder.offsetMax = new Vector2(ValueHolder.offsetMax.x, y);
        ValueHolder.offsetMin = new Vector2(ValueHolder.offsetMin.x, y);

        // Rounds to nearest index, ties to even, as in the horizontal slider.
        int p = Convert.ToInt32((Values.Count - 1) * Percentage);

        if (p != Position)
        {
            Position = p;
            // float.Parse throws when the label text isn't a number in the current culture's
            // format.
            TextValue = float.Parse(Values[Position].text);

            foreach (Text text in Values)
            {
                text.color = DefaultColor;
            }
            Values[Position].color = HighlightColor;

            //If we have a valide event fire.
            if (ValueChanged != null && Events)
            {
                SoundController.instance.IncrementalClick(Position);
                ValueChanged.Invoke();
            }
        }
    }


    public void MoveToPostion(int Position, float SlideSpeed)
    {
        // Cleared so the animated steps fire no clicks or ValueChanged.
        Events = false;
        // absWidth holds the absolute height and cancels, so perc is Position / (Count - 1); 4
        // labels and Position 2 give 2/3.
        float absWidth = Mathf.Abs(height);
        float steps = absWidth / ((Values.Count - 1));
        float move = steps * Position;
        float perc = move / absWidth;

        EnumeratorManager.instance.AddCountFloat(gameObject, Value, perc, SlideSpeed, ChangePositionPercentage);
        // Value takes the target immediately, so a drag mid-slide starts from the destination.
        Value = perc;
    }

    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press needs a listener object and OverrideDisable off; it re-enables Events before
        // invoking OnSlider.
        if (OnSlider != null && !OverrideDisable)
        {
            Events = true;
            OnSlider.Invoke();
            SoundController.instance.IncrementalClick(Position, true);
        }
    }

    #endregion

    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OffSlider != null && !OverrideDisable)
        {
            Events = true;
            OffSlider.Invoke();
        }
    }

    #endregion
}
