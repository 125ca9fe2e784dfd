/*
 * Cycles through paytable slides with wrap-around, cross-fading a single image and marking the
 * current slide in a row of indicator images. NextSlide and PreviousSlide move Position and start
 * a fade-out. The fade-out callback then swaps in the sprite and fades it back in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PaytableController : MonoBehaviour 
{

    public static PaytableController instance;

    public Sprite ActivePosition;
    public Sprite InactivePosition;

    public List<Sprite> Slides;

    public Image SlideDisplay;

    public List<Image> PositionIdentifiers;

    int Position = 0;

    public float FadeSpeed = 2f;

    void Awake()
    {
        instance = this;
    }

    public void NextSlide()
    {
        Position += 1;
        // Wraps forward: with 3 slides, Position 2 becomes 0.
        if (Position >= Slides.Count)
        {
            Position = 0;
        }

        // The indicators update at once; the displayed sprite changes only after the fade-out.
        UpdatePosition();
        EnumeratorManager.instance.AddColorImage(SlideDisplay, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, FadeSlideOutDone);
    }

    public void PreviousSlide()
    {
        Position -= 1;
        // Wraps back: with 3 slides, Position 0 becomes 2.
        if (Position < 0)
        {
            Position = Slides.Count - 1;
        }

        UpdatePosition();
        EnumeratorManager.instance.AddColorImage(SlideDisplay, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, FadeSlideOutDone);
    }

    void UpdatePosition()
    {
        for (int i = 0; i < PositionIdentifiers.Count; i++)
        {
            if (i == Position)
                PositionIdentifiers[i].sprite = ActivePosition;
            else
                PositionIdentifiers[i].sprite = InactivePosition;
        }
    }

    void FadeSlideOutDone(object obj)
    {
        // Reads Position when the fade-out completes, so after several quick swipes the last
        // chosen slide appears.
        SlideDisplay.sprite = Slides[Position];

        for (int i = 0; i < PositionIdentifiers.Count; i++)
        {
            if (i == Position)
                PositionIdentifiers[i].sprite = ActivePosition;
            else
                PositionIdentifiers[i].sprite = InactivePosition;
        }

        EnumeratorManager.instance.AddColorImage(SlideDisplay, null, Color.white, FadeSpeed, false, false, false, FadeSlideInDone);
    }

    void FadeSlideInDone(object obj)
    {
    }
}
