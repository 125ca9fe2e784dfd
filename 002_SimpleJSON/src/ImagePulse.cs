/*
 * Pulses a UI Image's size, colour or both between a captured baseline and the configured targets
 * using coroutines. Start and RunOverride record the current sizeDelta and colour as the baseline.
 * Run and RunOnce then stop any running pulses and start one coroutine for each enabled effect.
 * Each coroutine repeats this cycle: an optional pause, an ease to the target, an optional pause,
 * then an ease back. It keeps cycling while run stays true, and runOnce ends it after one cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImagePulse : MonoBehaviour
{
    /// <summary>
    /// Checked only at the top of each cycle, so clearing it lets the current up-and-back cycle
    /// finish before the coroutines exit.
    /// </summary>
    public bool run = false;

    Image image;
    public float pulseSpeed = 1f;

    public bool pulseSize;
    /// <summary>
    /// The baseline captured from the image; every cycle eases back to it.
    /// </summary>
    Vector2 fromSize;
    public Vector2 toSize;
    public bool upPulsePause = true;
    public bool downPulsePause = true;
    public float pulsePause = 0.5f;

    public bool pulseColor;
    Color fromColor;
    public Color toColor;

    bool runOnce = false;

    void Start()
    {
        image = GetComponent<Image>();
        fromSize = image.rectTransform.sizeDelta;

        fromColor = image.color;

        // Does nothing unless run was already set, for example in the Inspector.
        Run();
    }

    public void RunOverride()
    {
        // Recaptures the baseline, so the image's current size and colour become the new resting
        // values, even if it is mid-pulse.
        image = GetComponent<Image>();
        fromSize = image.rectTransform.sizeDelta;

        fromColor = image.color;

        run = true;
        Run();
    }

    public void Run()
    {
        if(run)
        {
            runOnce = false;
            // Stops earlier pulses so that two coroutines never write the same property at once.
            StopAllCoroutines();

            if(pulseSize)
            {
                StartCoroutine(pulseSizeEnum());
            }

            if(pulseColor)
            {
                StartCoroutine(pulseColorEnum());
            }
        }
    }

    public void RunOnce()
    {
        runOnce = true;
        run = true;
        StopAllCoroutines();

        if (pulseSize)
        {
            StartCoroutine(pulseSizeEnum());
        }

        if (pulseColor)
        {
            StartCoroutine(pulseColorEnum());
        }
    }

    IEnumerator pulseSizeEnum()
    {
        float i;
        Vector2 from;
        Vector2 to;

        i = 0.0f;
        from = fromSize;
        to = toSize;

        while (run)
        {
            i = 0.0f;
            from = fromSize;
            to = toSize;

            if(upPulsePause)
            {
                yield return new WaitForSeconds(pulsePause);
            }

            while (i < 1.0f)
            {
                // Lerp clamps t at 1, so the overshoot on the last step lands exactly on the
                // target. Each half takes about 1/pulseSpeed seconds, for example 0.5 s at
                // pulseSpeed 2.
                i += Time.deltaTime * pulseSpeed;
                image.rectTransform.sizeDelta = Vector2.Lerp(from, to, i);
                yield return new WaitForFixedUpdate();
            }

            if(downPulsePause)
            {
                yield return new WaitForSeconds(pulsePause);
            }

            i = 0.0f;
            from = toSize;
            to = fromSize;

            while (i < 1.0f)
            {
                i += Time.deltaTime * pulseSpeed;
                image.rectTransform.sizeDelta = Vector2.Lerp(from, to, i);
                yield return new WaitForFixedUpdate();
            }

            // When both effects run, the first one here clears run, and the other exits at its
            // next loop check.
            if(runOnce)
            {
                runOnce = false;
                run = false;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Mirrors pulseSizeEnum for image.color with the same speed and pauses, so size and colour
    /// stay in step.
    /// </summary>
    IEnumerator pulseColorEnum()
    {
        float i;
        Color from;
        Color to;

        i = 0.0f;
        from = fromColor;
        to = toColor;

        while (run)
        {
            i = 0.0f;
            from = fromColor;
            to = toColor;

            if (upPulsePause)
            {
                yield return new WaitForSeconds(pulsePause);
            }

            while (i < 1.0f)
            {
                i += Time.deltaTime * pulseSpeed;
                image.color = Color.Lerp(from, to, i);
                yield return new WaitForFixedUpdate();
            }

            if(downPulsePause)
            {
                yield return new WaitForSeconds(pulsePause);
            }

            i = 0.0f;
            from = toColor;
            to = fromColor;
            
            while (i < 1.0f)
            {
                i += Time.deltaTime * pulseSpeed;
                image.color = Color.Lerp(from, to, i);
                yield return new WaitForFixedUpdate();
            }

            if(runOnce)
            {
                runOnce = false;
                run = false;
            }
        }

        yield return null;
    }
}
