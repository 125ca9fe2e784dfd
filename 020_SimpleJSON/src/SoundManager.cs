/*
 * Plays sound effects through five AudioSources and music through music_0. PlaySound and StopSound
 * map a sound name to a fixed source. Names that share a source, such as CoinBtn, CardFlip,
 * HandsBtn, BtnClick and Minimize on sound_1, replace one another when played. The SwitchMusic
 * preference picks the music clip. The transition coroutines fade music_0's volume in small steps,
 * one step per 0.01-second wait. The Sound and Music preferences control muting, and 0 means
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{

    public AudioSource sound_1, sound_2, sound_3, sound_4, sound_5, music_0;
    public AudioClip[] soundAudioClips = new AudioClip[10], musicAudioClips = new AudioClip[3];

    void Start()
    {
        // If first music is picked, set music array[2] to all, else music array[0] to all //

        if (PlayerPrefs.GetInt("SwitchMusic") == 0)
        {
            // GetInt returns 0 when the key has never been set, so a fresh install starts with
            // clip 2.
            music_0.clip = musicAudioClips[2];
        }
        else
        {
            music_0.clip = musicAudioClips[0];
        }
        music_0.Play();
    }

    /// List of Sounds/Music ///

    // SOUNDS //
    // CoinBtn = AudioClip[0]
    // Swoosh = AudioClip[1]
    // Whoosh = AudioClip[2]
    // CardFlip = AudioClip[3]
    // HandsBtn = AudioClip[4]
    // BtnClick = AudioClip[5]
    // Minimize = AudioClip[6]
    // Incorrect = AudioClip[7]
    // DrumRoll = AudioClip[8]
    // TrumpetWin = AudioClip[9]
    // Applause = AudioClip[10]
    // SlotWinTone = AudioClip[11]
    // BuildUp = AudioClip[12]
    // OpenWin = AudioClip[13]
    // DoubleChime = AudioClip[14]

    ///                ///

    // This function plays sound //

    public void PlaySound(string type)
    {
        // A name that matches no case leaves sound null, and the Play call at the end then throws.
        AudioSource sound = null;

        switch (type)
        {
            // Set 'sound' to appropriate audio source. Set 'clip' to appropriate AudioClip ///

            case "CoinBtn":
                sound = sound_1;
                sound.clip = soundAudioClips[0];
                break;

            case "Swoosh":
                sound = sound_2;
                sound.clip = soundAudioClips[1];
                break;

            case "CardFlip":
                sound = sound_1;
                sound.clip = soundAudioClips[3];
                break;

            case "HandsBtn":
                sound = sound_1;
                sound.clip = soundAudioClips[4];
                break;

            case "BtnClick":
                sound = sound_1;
                sound.clip = soundAudioClips[5];
                break;

            case "Minimize":
                sound = sound_1;
                sound.clip = soundAudioClips[6];
                break;

            case "Incorrect":
                sound = sound_3;
                sound.clip = soundAudioClips[7];
                break;

            case "DrumRoll":
                sound = sound_3;
                sound.clip = soundAudioClips[8];
                break;

            case "TrumpetWin":
                sound = sound_3;
                sound.clip = soundAudioClips[9];
                break;

            case "Applause":
                sound = sound_4;
                sound.clip = soundAudioClips[10];
                break;

            case "BuildUp":
                sound = sound_5;
                sound.clip = soundAudioClips[12];
                break;

            case "OpenWin":
                sound = sound_3;
                sound.clip = soundAudioClips[13];
                break;

            case "DoubleChime":
                sound = sound_4;
                sound.clip = soundAudioClips[14];
                break;


        }
        sound.Play();
    }


    public void StopSound(string type)
    {

        // Only the source is chosen. Stopping it halts whatever clip it is playing, so
        // StopSound("CardFlip") also stops a CoinBtn clip.
        AudioSource sound = null;

        switch (type)
        {
            // Set 'sound' to appropriate audio source ///

            case "CoinBtn":
                sound = sound_1;
                break;

            case "Swoosh":
                sound = sound_2;
                break;

            case "CardFlip":
                sound = sound_1;
                break;

            case "HandsBtn":
                sound = sound_1;
                break;

            case "BtnClick":
                sound = sound_1;
                break;

            case "Minimize":
                sound = sound_1;
                break;

            case "Incorrect":
                sound = sound_3;
                break;

            case "DrumRoll":
                sound = sound_3;
                break;

            case "TrumpetWin":
                sound = sound_3;
                break;

            case "Applause":
                sound = sound_4;
                break;

            case "BuildUp":
                sound = sound_5;
                break;

            case "OpenWin":
                sound = sound_3;
                break;
        }
        sound.Stop();
    }

    public void PlayWinSound(float pitch, int type)
    {
        AudioSource sound = null;

        // Win sounds share sound_2 with Swoosh. The pitch set here stays on the source, so a later
        // Swoosh plays at the last win pitch.
        sound = sound_2;
        // Plays Whoosh or SlotWinTone AudioClip //

        if (type == 0)
        {
            sound.clip = soundAudioClips[2];
        }
        else
        {
            sound.clip = soundAudioClips[11];
        }

        sound.pitch = pitch;
        sound.Play();
    }

    public void SetTransitionMusic(int set)
    {
        StartCoroutine(TransitionMusic(set));
    }

    IEnumerator TransitionMusic(int set)
    {
        // The volume fades from 0.25 to zero in 0.01 steps, about 25 waits. Then the clip is
        // swapped: 0 picks the menu clip by preference, and any other value picks clip 1. Finally
        // the volume fades back up.
        float volume = 0.25f;
        while (volume > 0)
        {
            volume -= .01f;
            music_0.volume = volume;
            yield return new WaitForSeconds(.01f);
        }

        if (set == 0)
        {
            if (PlayerPrefs.GetInt("SwitchMusic") == 0)
            {
                music_0.clip = musicAudioClips[2];
            }
            else
            {
                music_0.clip = musicAudioClips[0];
            }
        }
        else
        {
            music_0.clip = musicAudioClips[1];
        }
        music_0.Play();
        // A short pause after Play comes before the fade-in begins.
        yield return new WaitForSeconds(.05f);
        
        while (volume < 0.25f)
        {
            volume += .01f;
            music_0.volume = volume;
            yield return new WaitForSeconds(.01f);
        }
    }

    public void SetTransitionToSilence()
    {
        StartCoroutine(TransitionToSilence());
    }

    IEnumerator TransitionToSilence()
    {
        // Uses a step four times smaller than TransitionMusic, about 100 waits. Playback continues
        // at zero volume rather than stopping.
        float volume = 0.25f;
        while (volume > 0)
        {
            volume -= .0025f;
            music_0.volume = volume;
            yield return new WaitForSeconds(.01f);
        }

    }

    public void SetTransitionToNoise()
    {
        StartCoroutine(TransitionToNoise());
    }

    IEnumerator TransitionToNoise()
    {
        // Always starts from zero, whatever the current volume, so a call while music is audible
        // first drops it to silence.
        float volume = 0;
        while (volume < 0.25f)
        {
            volume += .0025f;
            music_0.volume = volume;
            yield return new WaitForSeconds(.01f);
        }

    }

    public void MuteUnmuteSounds()
    {
        // If sound option enabled, unmute all sounds. Else mute all sounds //

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            // A Sound value of 0, which includes an unset key, unmutes all five effect sources.
            sound_1.mute = false; sound_2.mute = false; sound_3.mute = false; sound_4.mute = false; sound_5.mute = false;
        }
        else
        {
            sound_1.mute = true; sound_2.mute = true; sound_3.mute = true; sound_4.mute = true; sound_5.mute = true;
        }
    }

    public void MuteUnmuteMusic()
    {
        // Only music_0 is affected, so effects and music are muted separately.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            music_0.mute = false;
        }
        else
        {
            music_0.mute = true;
        }
    }
}
