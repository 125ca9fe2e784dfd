/*
 * Turns horizontal drags over a row of numeric labels into a clamped 0–1 Value, slides a holder to
 * match, and highlights the nearest label. OnDrag feeds pixel deltas to ChangePostion, which
 * scales and clamps Value and calls ChangePositionPercentage. That method moves ValueHolder and,
 * only when the rounded label index changes, parses the label into TextValue and recolors labels.
 * If Events is true, it also clicks and invokes ValueChanged. MoveToPostion animates to an index
 * with Events cleared, and the next drag, press or release sets it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A negative execution order makes Unity run this Awake before default-order scripts, so width is
/// measured early.
/// </summary>
[DefaultExecutionOrder(-80)]
public class ValueSlider : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool OverrideDisable = false;
    public List<Text> Values;
    public float Value = 0f;
    /// <summary>
    /// Highlighted label index; -1 means none, so the first position update always counts as a
    /// change.
    /// </summary>
    public int Position = -1;
    public float TextValue = -1f;
    public float Sensitivity = 1f;
    /// <summary>
    /// When true, drag deltas are negated: dragging left raises Value, and since the holder sits at
    /// -Value*width it moves left with the pointer.
    /// </summary>
    public bool leftToRight = true;
    public RectTransform ValueHolder;
    public Color DefaultColor;
    public Color HighlightColor;

    /// <summary>
    /// The events
    /// </summary>
    public UnityEvent ValueChanged;
    public UnityEvent OnSlider;
    public UnityEvent OffSlider;

    /// <summary>
    /// Gates the click sound and ValueChanged; MoveToPostion clears it and each drag, press or
    /// release sets it again.
    /// </summary>
    public bool Events = true;
    public float width;

    void Awake()
    {
        GetWidth();
    }

    /// <summary>
    /// Keeps the largest label anchoredPosition.x: labels at 0, 100, 200, 300 give width 300, the
    /// holder's full travel; with no labels width stays negative infinity.
    /// </summary>
    void GetWidth()
    {
        width = Mathf.NegativeInfinity;
        foreach (Text text in Values)
        {
            if (text.rectTransform.anchoredPosition.x > width)
                width = text.rectTransform.anchoredPosition.x;
        }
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
            ChangePostion(eventData.delta.x);
        }
    }

    /// <summary>
    /// Changes the position.
    /// </summary>
    /// <param name="Index">The index.</param>
    public void ChangePosition(int Index)
    {
        // Spreads indices evenly over 0–1: with 5 labels, index 2 gives 2/4 = 0.5. Events is left
        // unchanged.
        float Percentage = ((float)Index) / (Values.Count - 1);
        Value = Percentage;
        ChangePositionPercentage(Percentage);

    }

    /// <summary>
    /// Changes the postion.
    /// </summary>
    /// <param name="HorizontalDelta">The horizontal delta.</param>
    public void ChangePostion(float HorizontalDelta = 0)
    {
        if (leftToRight)
            HorizontalDelta *= -1;

        // With width 400, Sensitivity 1 and leftToRight, a delta of -40 becomes +40 and adds 0.1
        // to Value.
        Value += ((HorizontalDelta / width) * Sensitivity);
        // Clamping keeps Value in [0, 1], so the holder never passes the first or last label.
        Value = Mathf.Max(Mathf.Min(Value, 1), 0);

        ChangePositionPercentage(Value);
    }

    /// <summary>
    /// Changes the position percentage.
    /// </summary>
    /// <param name="Percentage">The percentage.</param>
    public void ChangePositionPercentage(float Percentage)
    {
        // With width 300 and Percentage 0.5, x is -150, bringing the label at 150 to where the
        // first label began.
        float x = Percentage * -width;
        ValueHolder.anchoredPosition = new Vector2(x, ValueHolder.anchoredPosition.y);
        // Convert.ToInt32 rounds to nearest with ties to even: with 5 labels, 0.6 gives 2.4 → 2
        // and 0.625 gives 2.5 → 2.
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
        // Cleared first so the animated steps fire no clicks or ValueChanged.
        Events = false;
        float absWidth = Mathf.Abs(width);
        float steps = absWidth / ((Values.Count - 1));
        float move = steps * Position;
        // absWidth cancels, so perc is Position / (Count - 1): with 5 labels, Position 3 gives
        // 0.75.
        float perc = move / absWidth;

        EnumeratorManager.instance.AddCountFloat(gameObject, Value, perc, SlideSpeed, ChangePositionPercentage);
        // Value takes the target at once, so a drag during the slide adds to the destination, not
        // the animated spot.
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
