/*
 * Plays sprite-frame clips on a UI Image, one clip at a time, advancing frames in Update. Play
 * resets every clip's isPlaying flag, then selects one clip and shows its first frame. Update
 * first waits out the clip's waitBeforePlay, then moves on one frame each time the timer exceeds
 * the frame time. When the last frame is passed, GetNextFrame applies the clip's end rule. That
 * rule can loop, destroy the object, fade and then destroy, or stop and optionally chain to the
 * clip named by afterDone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageAnimation : MonoBehaviour
{

    /// <summary>
    /// An index into Clips that Awake plays at once; -1 disables autoplay.
    /// </summary>
    public int playAuto = -1;

    public Clips[] Clips;

    private float m_frameTime;
    private int m_currentFrame;

    private float m_timer = 0.0f;
    private Image m_renderer;

    int currentplay = -1;
    bool doneWaiting = false;

    public bool isPlayingSomething
    {
        get
        {
            if (currentplay < 0)
                return false;
            else if (currentplay > Clips.Length - 1)
                return false;
            else
                return Clips[currentplay].isPlaying;
        }
    }

    public bool isPlayingClip(int clip)
    {
        if (clip < 0)
            return false;
        else if (clip > Clips.Length - 1)
            return false;
        else
            return Clips[clip].isPlaying;
    }

    public void Play(int pos)
    {
        foreach (Clips clip in Clips)
            clip.isPlaying = false;

        currentplay = pos;

        if (currentplay >= Clips.Length)
            Debug.LogError("Not a valid clip no");
        else if (!(Clips[currentplay].fps > 0))
            Debug.LogError("SpriteAnimation frame rate must be positive non-zero");
        else
        {
            doneWaiting = false;
            // With fps 12, each frame is held for about 0.083 s. The fps check above keeps this
            // division from using zero.
            m_frameTime = 1.0f / Clips[currentplay].fps;
            Clips[currentplay].isPlaying = true;
            SetFrame(0);
        }
    }

    public void Stop(bool resetFrame = false)
    {
        if (currentplay != -1)
        {
            Clips[currentplay].isPlaying = false;

            if (resetFrame)
                m_renderer.sprite = Clips[currentplay].Frames[0];
        }
    }

    void Update()
    {
        if (currentplay != -1 && Clips[currentplay].isPlaying)
        {
            m_timer += Time.deltaTime;

            // The first frame is already on screen from SetFrame(0). The wait only delays the
            // first advance, and the timer is zeroed so that frame gets a full frame time of its
            // own.
            if (!doneWaiting)
            {
                if (m_timer > Clips[currentplay].waitBeforePlay)
                {
                    doneWaiting = true;
                    m_timer = 0f;
                }
            }
            else
            {
                // At most one frame advances per Update, and SetFrame zeroes the timer, so time
                // left over beyond the frame time is dropped.
                if (m_timer > m_frameTime)
                    GetNextFrame();
            }
        }
    }

    void Awake()
    {
        m_renderer = GetComponent<Image>();

        if (playAuto != -1)
            Play(playAuto);
    }

    void GetNextFrame()
    {
        m_currentFrame++;
        // End rules are checked in order: loop, then deleteAfterPlay, then fadeAfterPlay, then the
        // plain stop/chain case. Only the first one that is set applies.
        if (m_currentFrame >= Clips[currentplay].Frames.Length)
        {
            if (Clips[currentplay].loop)
            {
                m_currentFrame = 0;
                SetFrame(m_currentFrame);
            }
            else if (Clips[currentplay].deleteAfterPlay)
            {
                Destroy(gameObject);
            }
            else if (Clips[currentplay].fadeAfterPlay)
            {
                // The clip stops being marked playing, so later Updates do not land here again
                // while the fade runs.
                Clips[currentplay].isPlaying = false;
                StartCoroutine(fadeOut());
            }
            else
            {
                // With keepPlayingAfterDone, the clip stays marked playing and keeps its last
                // sprite.
                if (!Clips[currentplay].keepPlayingAfterDone)
                    Clips[currentplay].isPlaying = false;

                // Play resets every clip's flag and starts the chained clip from frame zero.
                if (Clips[currentplay].afterDone != -1)
                    Play(Clips[currentplay].afterDone);
            }
        }
        else
            SetFrame(m_currentFrame);
    }

    IEnumerator fadeOut()
    {

        Color col = m_renderer.color;
        while (col.a > 0f)
        {
            // From full alpha this takes 100 fixed steps, about 2 seconds at a 50 Hz physics rate,
            // before the object is destroyed.
            col.a -= 0.01f;
            m_renderer.color = col;
            yield return new WaitForFixedUpdate();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Every frame change comes through here, so the frame index, the timer reset and the sprite
    /// stay in step.
    /// </summary>
    void SetFrame(int frame)
    {
        m_currentFrame = frame;
        m_timer = 0.0f;
        m_renderer.sprite = Clips[currentplay].Frames[frame];
    }
}

[System.Serializable]
public class Clips
{
    public string name;
    public Sprite[] Frames;
    public int fps = 1;

    public bool loop = false;
    public bool isPlaying = false;
    public bool keepPlayingAfterDone = false;
    public bool deleteAfterPlay = false;
    public bool fadeAfterPlay = false;

    /// <summary>
    /// Seconds counted from Play before the first frame advances.
    /// </summary>
    public float waitBeforePlay = 0f;

    /// <summary>
    /// Index of the clip to play once this one ends without loop, delete or fade; -1 means none.
    /// </summary>
    public int afterDone = -1;
}
