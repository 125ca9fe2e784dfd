/*
 * Cross-fades two images in an endless loop. Each round picks one random duration and asks
 * EnumeratorManager to tint Image1 and Image2 toward opposite colours, then flips Switch so the
 * next round swaps the targets. Only Image2's request carries the completion event, and its Done
 * handler starts the next round.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImageFade : MonoBehaviour
{

    public Image Image1;
    public Image Image2;

    public float SpeedFrom;
    public float SpeedTo;

    public Color ColorFrom;
    public Color ColorTo;

    public bool Switch;

    void Start()
    {
        Fade();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Fade()
    {
        TargetedEvent te = new TargetedEvent();
        te.AddListener(new UnityAction<object>(Done));

        // Both images get the same duration, so they finish together and the event on Image2 marks
        // the end of the whole round.
        var time = Random.Range(SpeedFrom, SpeedTo);
        if (Switch)
        {
            EnumeratorManager.instance.AddColorImage(Image1, null, ColorFrom, time, false, false, false, null);
            EnumeratorManager.instance.AddColorImage(Image2, null, ColorTo, time, false, false, false, te);
        }
        else
        {
            EnumeratorManager.instance.AddColorImage(Image1, null, ColorTo, time, false, false, false, null);
            EnumeratorManager.instance.AddColorImage(Image2, null, ColorFrom, time, false, false, false, te);
        }
        Switch = !Switch;
    }

    void Done(object obj)
    {
        Fade();
    }
}
