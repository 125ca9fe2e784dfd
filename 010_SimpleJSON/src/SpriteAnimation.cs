/*
 * Plays frame-by-frame sprite clips on the attached SpriteRenderer. Play selects a clip, clears
 * every other clip's playing flag and shows the first frame. Update counts elapsed time, first
 * through the clip's start delay and then per frame, and GetNextFrame advances, loops or ends the
 * clip. An ended clip can destroy the object, fade it out and then destroy it, stay flagged as
 * playing, or chain into another clip.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
    public Clips[] Clips;

    /// <summary>
    /// Index of the clip that Awake starts; -1 means none.
    /// </summary>
    public int playAuto = -1;
    /// <summary>
    /// Index of the active clip; it is -1 until Play is first called.
    /// </summary>
    int currentplay = -1;

    float m_frameTime;

    int m_currentFrame;

    float m_timer;

    SpriteRenderer m_renderer;

    /// <summary>
    /// Stays false while the clip's waitBeforePlay delay is still counting.
    /// </summary>
    bool doneWaiting = false;

    public bool isPlayingSomething
    {
        get
        {
            if (currentplay < 0)
                return false;
            if (currentplay > Clips.Length - 1)
                return false;

            return Clips[currentplay].isPlaying;
        }
    }

    public bool isPlayingClip(int clip)
    {
        if (clip < 0)
            return false;
        if (clip > Clips.Length - 1)
            return false;

        return Clips[clip].isPlaying;
    }

    /// <summary>
    /// An index past the end or a non-positive fps logs an error and returns after every clip flag
    /// has already been cleared, so nothing plays.
    /// </summary>
    public void Play(int pos)
    {
        foreach (var item in Clips)
        {
            item.isPlaying = false;
        }
        
        currentplay = pos;
        if (currentplay >= Clips.Length)
        {
            Debug.LogError("Not a valid clip no");
            return;
        }
        
        if (Clips[currentplay].fps <= 0)
        {
            Debug.LogError("SpriteAnimation frame rate must be positive non-zero");
            
            return;
        }

        doneWaiting = false;
        // Example: 12 fps gives a frame time of about 0.083 seconds.
        m_frameTime = 1.0f / Clips[currentplay].fps;
        Clips[currentplay].isPlaying = true;
        SetFrame(0);
    }

    public void Stop()
    {
        if (currentplay == -1)
            return;
        Clips[currentplay].isPlaying = false;
    }

    void Update()
    {
        if (currentplay != -1 && Clips[currentplay].isPlaying)
        {
            m_timer += Time.deltaTime;
            if (!doneWaiting)
            {
                // The timer resets when the delay ends, so frame 0, shown by Play, stays on screen
                // for a full frame time after the delay.
                if (m_timer > Clips[currentplay].waitBeforePlay)
                {
                    doneWaiting = true;
                    m_timer = 0;
                }
            }
            else
            {
                // At most one frame advances per Update. SetFrame resets the timer to zero, so any
                // time beyond the frame time is dropped.
                if (m_timer > m_frameTime)
                {
                    GetNextFrame();
                }
            }
        }
    }

    void Awake()
    {
        m_renderer = GetComponent<SpriteRenderer>();

        if (playAuto != -1)
            Play(playAuto);
    }

    void GetNextFrame()
    {
        m_currentFrame++;
        if (m_currentFrame < Clips[currentplay].Frames.Length)
        {
            SetFrame(m_currentFrame);
        }
        else
        {
            if (Clips[currentplay].loop)
            {
                m_currentFrame = 0;
                SetFrame(m_currentFrame);
            }
            else
            {
                // When a non-looping clip ends, deletion takes precedence over fading, and both
                // take precedence over keepPlayingAfterDone and afterDone.
                if (Clips[currentplay].deleteAfterPlay)
                {
                    Destroy(gameObject);
                }
                else if (Clips[currentplay].fadeAfterPlay)
                {
                    // The clip is marked stopped so Update does not call here again while the fade
                    // runs.
                    Clips[currentplay].isPlaying = false;
                    StartCoroutine(fadeOut());
                }
                else
                {
                    // With keepPlayingAfterDone the clip stays flagged, so Update keeps calling
                    // GetNextFrame and the frame index keeps rising past the last frame.
                    if (!Clips[currentplay].keepPlayingAfterDone)
                    {
                        Clips[currentplay].isPlaying = false;
                    }
                    if (Clips[currentplay].afterDone != -1)
                    {
                        Play(Clips[currentplay].afterDone);
                    }
                }
            }
        }
    }

    IEnumerator fadeOut()
    {
        Color col = m_renderer.color;

        // Alpha drops by 0.01 per physics step, so a fully opaque sprite takes about 100 steps
        // before the object is destroyed.
        while (col.a > 0)
        {
            col.a -= 0.01f;
            m_renderer.color = col;
            yield return new WaitForFixedUpdate();
        }

        Destroy(gameObject);
    }

    void SetFrame(int frame)
    {
        m_currentFrame = frame;
        m_timer = 0;

        m_renderer.sprite = Clips[currentplay].Frames[frame];    
    }
}
