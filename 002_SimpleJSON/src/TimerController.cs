/*
 * Shows an eleven-frame countdown on either a SpriteRenderer or a UI Image, fading the graphic in
 * when started and out when it finishes or is stopped. PlayTimer asks EnumeratorManager for the
 * fade-in and restarts the PlayTimerEnum coroutine, which steps frames 0 to 10 at equal intervals
 * and then fades out and invokes the stored callback with Pos. StopTimer cancels the coroutine and
 * drops the callback so it never fires for that run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerController : MonoBehaviour
{
    public int Pos;
    
    public float Time = 30;
    public float FadeSpeed = 2f;
    public Sprite Timer0, Timer1, Timer2, Timer3, Timer4, Timer5, Timer6, Timer7, Timer8, Timer9, Timer10;

    SpriteRenderer Renderer;
    Image RendererImg;

    public bool Playing;
    Coroutine Play;

    TargetedEvent Callback;

    private void Awake()
    {
        // Only one of these components is expected; every later branch prefers Renderer and falls
        // back to RendererImg when it is absent.
        Renderer = GetComponent<SpriteRenderer>();
        RendererImg = GetComponent<Image>();
    }

    public void PlayTimer(float Time, TargetedEvent Callback = null)
    {
        this.Time = Time;
        PlayTimer(Callback);
    }

    public void StopTimer()
    {
        if (Playing && Play != null)
        {
            // Clearing matters because PlayTimer with a null callback keeps the stored one, so a
            // stopped timer would otherwise report completion on its next run.
            Callback = null;
            StopCoroutine(Play);
            if(Renderer != null)
            {
                EnumeratorManager.instance.AddColorSpriteRenderer(Renderer, null, Common.Invisible, FadeSpeed);
            } else
            {
                EnumeratorManager.instance.AddColorImage(RendererImg, null, Common.Invisible, FadeSpeed);
            }
            Playing = false;
        }
    }

    public void PlayTimer(TargetedEvent Callback = null)
    {
        // A null argument leaves the previous callback in place rather than clearing it.
        if(Callback != null)
        {
            this.Callback = Callback;
        }

        if(Renderer != null)
        {
            EnumeratorManager.instance.AddColorSpriteRenderer(Renderer, null, Common.Visible, FadeSpeed);
        } else
        {
            EnumeratorManager.instance.AddColorImage(RendererImg, null, Common.Visible, FadeSpeed);
        }

        // Restarting mid-run stops the old coroutine so two sequences never overwrite each other's
        // sprites; Playing stays true because the new coroutine sets it again.
        if (Playing && Play != null)
        {
            StopCoroutine(Play);
        }

        Play = StartCoroutine(PlayTimerEnum());
    }

    IEnumerator PlayTimerEnum()
    {
        Playing = true;
        // Eleven frames share the duration, so Time 30 gives about 2.73 seconds per frame, and the
        // last frame also waits a full interval before the fade-out.
        float Interval = Time / 11f;
        for (int i = 0; i <= 10; i++)
        {
            if(Renderer != null)
            {
                Renderer.sprite = GetSprite(i);
            } else
            {
                RendererImg.sprite = GetSprite(i);
            }
            yield return new WaitForSeconds(Interval);
        }

        if(Renderer != null)
        {
            EnumeratorManager.instance.AddColorSpriteRenderer(Renderer, null, Common.Invisible, FadeSpeed);
        } else
        {
            EnumeratorManager.instance.AddColorImage(RendererImg, null, Common.Invisible, FadeSpeed);
        }
        if(Callback != null)
        {
            // Pos tells the receiver which timer finished.
            Callback.Invoke(Pos);
        }
        Playing = false;
        yield break;
    }

    Sprite GetSprite(int interval)
    {
        // Any index outside 1 to 10, including 0, falls through to Timer0.
        switch (interval)
        {
            case 1:
                return Timer1;
            case 2:
                return Timer2;
            case 3:
                return Timer3;
            case 4:
                return Timer4;
            case 5:
                return Timer5;
            case 6:
                return Timer6;
            case 7:
                return Timer7;
            case 8:
                return Timer8;
            case 9:
                return Timer9;
            case 10:
                return Timer10;
            default:
                return Timer0;
        }
    }
}
