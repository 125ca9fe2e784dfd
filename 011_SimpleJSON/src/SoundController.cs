/*
 * Plays the game's sound effects through one shared one-shot source and a looping spin source,
 * reached through the static instance. Each effect checks Common.IsMuteSound before playing, while
 * the spin loop is muted by volume through SetSound. Click and win sounds step through clip
 * arrays: IncrementalClick picks a clip by distance from a stored start position. WinIncremental
 * advances an index that ResetWinIncremental returns to zero. SpinWinded records whether the loop
 * has been wound during the current spin, and StopSpinLoop clears it.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{ 

    /// <summary>
    /// Each Awake overwrites this, so with several controllers the last one to wake is the one
    /// used.
    /// </summary>
    public static SoundController instance;

    int ClickPos = 0;
    int WinPos = 0;

    [Header("Audio Sources")]
    public AudioSource SFX;
    public AudioSource SpinLoop;

    [Header("Audio Clips")]
    public AudioClip[] ClickSnds;
    public AudioClip[] WinSnds;
    public AudioClip BigWinSnd;
    public AudioClip AllWinSnd;
    public AudioClip ScatterWinSnd;
    public AudioClip ReelStopSnd;
    public AudioClip AutospinOnSnd;

    [Header("Settings")]
    public float ClickVolume;
    public float WinVolume;
    public float ScatterVolume;
    public float BigWinVolume;
    public float AllWinVolume;
    public float ReelStopVolume;
    public float SpinLoopVolume;
    public float AutospinOnVolume;

    [Header("Wind Reels")]
    public float WindPitch = 3;
    [HideInInspector]
    public bool SpinWinded;

    /// <summary>
    /// A winding reel raises the spin loop's pitch once a spin; StopSpinLoop allows it again.
    /// </summary>
    public bool ShouldWindSpinSound
    {
        get { return !SpinWinded; }
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// StartSpinLoop never checks mute, so this volume setting is what silences the loop.
    /// </summary>
    public void SetSound()
    {
        if (Common.IsMuteSound)
            SpinLoop.volume = 0.0f;
        else
            SpinLoop.volume = SpinLoopVolume;
    }

    public void AutospinOn()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(AutospinOnSnd, AutospinOnVolume);
    }

    public void Click()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(ClickSnds[0], ClickVolume);
    }

    /// <summary>
    /// The clip index is the distance from the start position, clamped to the last clip. For
    /// example, a start at 5 and a call with 8 plays clip 3; with only two clips it plays clip 1.
    /// </summary>
    public void IncrementalClick(int Pos, bool IsStart = false)
    {
        if (Common.IsMuteSound) return;

        if (IsStart)
            ClickPos = Pos;

        // Abs makes moving in either direction raise the index equally.
        int sndIndex = Mathf.Min(Mathf.Abs(ClickPos - Pos), ClickSnds.Length - 1);
        SFX.PlayOneShot(ClickSnds[sndIndex], ClickVolume);
    }

    public void ResetWinIncremental()
    {
        WinPos = 0;
    }

    /// <summary>
    /// WinPos advances even when muted, so the sequence stays in step with the wins shown.
    /// </summary>
    public void WinIncremental()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(WinSnds[WinPos], WinVolume);

        // The index stops at the last clip, so any later wins repeat the final sound until reset.
        if (WinPos < WinSnds.Length - 1)
            WinPos++;
    }

    public void BigWin()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(BigWinSnd, BigWinVolume);
    }

    public void AllWin()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(AllWinSnd, AllWinVolume);
    }

    public void ScatterWin()
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(ScatterWinSnd, ScatterVolume);
    }

    public void ReelStop(int ReelPos)
    {
        if (!Common.IsMuteSound)
            SFX.PlayOneShot(ReelStopSnd, ReelStopVolume);
    }

    public void StartSpinLoop()
    {
        // Pitch goes back to normal at each start, so a wound pitch never begins a spin.
        SpinLoop.pitch = 1f;
        SpinLoop.Play();
    }

    public void SetSpinPitch(float pitch)
    {
        SpinLoop.pitch = pitch;
    }

    public void StopSpinLoop()
    {
        SpinLoop.Stop();
        // Pitch is reset so a SetSpinPitch from this spin does not carry into the next play.
        SpinLoop.pitch = 1f;
        SpinWinded = false;
    }

}
