/*
 * Shows a horizontal strip of numeric labels that the user drags to pick one. SetValues builds the
 * labels CharacterWidth apart and records the strip's width. Drags turn pointer movement into a 0
 * to 1 Value. ChangePositionPercentage shifts the strip, picks the nearest label, highlights it
 * and raises ValueChanged when the choice changes. Show and Hide fade the graphics and texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ValueSlider : MonoBehaviour, IDragHandler
{
    public GameObject TextPrefab;
    public RectTransform ValueHolder;
    public Color DefaultColor, HighlightColor;
    public UnityEvent ValueChanged;

    private List<Text> Values = new List<Text>();
    [HideInInspector]
    public bool ValuesSet;
    /// <summary>
    /// Current fraction along the strip, clamped to 0 to 1 by drags.
    /// </summary>
    private float Value = 0f;

    public int Position = -1;
    public double TextValue = -1;

    public float Sensitivity = 1f, CharacterWidth = 60f;

    [Header("Content")]
    public Text Header;
    public Image Background, Foreground, Arrow;

    private float width;

    public void SetValues(double[] values)
    {
        //Clean up any existing holders
        if (Values.Count > 0)
        {
            for (int i = 0; i < Values.Count; i++)
            {
                Destroy(Values[i].gameObject);
            }
        }
        // Rebuilding destroys the previous label objects first.
        Values = new List<Text>();

        //Create our value texts
        for (int i = 0; i < values.Length; i++)
        {
            GameObject go = Instantiate(TextPrefab) as GameObject;
            go.transform.SetParent(ValueHolder);
            go.transform.localScale = new Vector3(1, 1, 1);

            Text text = go.GetComponent<Text>();
            // This text is parsed back into TextValue when the selection changes, so both
            // conversions use the current culture.
            text.text = values[i].ToString();
            Values.Add(text);

            //Set Posotion
            RectTransform rect = go.GetComponent<RectTransform>();
            // Label i sits at CharacterWidth times i, so five labels at width 60 land at 0, 60,
            // 120, 180 and 240.
            rect.anchoredPosition = new Vector2(CharacterWidth * i, 0f);

            //Set Begin Text and value
            if (i == 0)
            {
                TextValue = values[i];
                Position = i;
                text.color = HighlightColor;
            }
            else
            {
                text.color = DefaultColor;
            }
        }

        // Ends as the largest label offset, which is CharacterWidth times (count minus 1). It is 0
        // for one value and stays negative infinity for none.
        width = float.NegativeInfinity;
        //Get the width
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
        ChangePostion(eventData.delta.x);
    }

    public void ChangePosition(int Index)
    {
        // Value is updated too, so a later drag continues from this index. A single value gives 0.
        float Percentage = (Values.Count > 1) ? ((float)Index / (float)(Values.Count - 1)) : 0f;
        Value = Percentage;
        ChangePositionPercentage(Percentage);
    }

    public void ChangePostion(float HorizontalDelta = 0f)
    {
        //Change Drag
        HorizontalDelta *= -1;
        Value += HorizontalDelta / width * Sensitivity;
        Value = Mathf.Max(Mathf.Min(Value, 1f), 0f);
        ChangePositionPercentage(Value);
    }

    public void ChangePositionPercentage(float Percentage)
    {
        // At 1 the strip is shifted left by the full width, putting the last label where the first
        // started.
        float mWidth = Percentage * -width;
        ValueHolder.anchoredPosition = new Vector2(mWidth, ValueHolder.anchoredPosition.y);
        // The index is (count minus 1) times the percentage, rounded to nearest. With five labels,
        // 0.3 gives 1.2 and selects index 1.
        int TextNum = System.Convert.ToInt32((Values.Count - 1f) * Percentage);
        // Sound, highlight and event fire only when the selected index actually changes.
        if (TextNum != Position)
        {
            SoundController.instance.IncrementalClick(TextNum, false);
            Position = TextNum;
            TextValue = double.Parse(Values[Position].text);
            foreach (Text go in Values)
            {
                go.color = DefaultColor;
            }
            Values[Position].color = HighlightColor;

            if (ValueChanged != null)
            {
                ValueChanged.Invoke();
            }
        }
    }

    private void MoveToPositionStep(object perc)
    {
        // The argument must hold a boxed float, otherwise the cast throws.
        float Percentage = (float)perc;
        ChangePositionPercentage(Percentage);
    }

    public void Show(float Speed)
    {
        EnumeratorManager.instance.AddColorImage(Background, null, Color.white, Speed);
        EnumeratorManager.instance.AddColorImage(Foreground, null, Color.white, Speed);
        EnumeratorManager.instance.AddColorImage(Arrow, null, Color.white, Speed);
        // Only alpha is raised, so each text keeps its own color, and Header is faded as well.
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            EnumeratorManager.instance.AddColorText(texts[i], null, Common.CustomVisibility(texts[i].color, 1f), Speed);
        }
        EnumeratorManager.instance.AddColorText(Header, null, Common.CustomVisibility(Header.color, 1f), Speed);
    }

    public void Hide(float Speed)
    {
        EnumeratorManager.instance.AddColorImage(Background, null, Common.CustomVisibility(Color.white, 0), Speed);
        EnumeratorManager.instance.AddColorImage(Foreground, null, Common.CustomVisibility(Color.white, 0), Speed);
        EnumeratorManager.instance.AddColorImage(Arrow, null, Common.CustomVisibility(Color.white, 0), Speed);
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            EnumeratorManager.instance.AddColorText(texts[i], null, Common.CustomVisibility(texts[i].color, 0), Speed);
        }
        EnumeratorManager.instance.AddColorText(Header, null, Common.CustomVisibility(Header.color, 0), Speed);
    }
}
