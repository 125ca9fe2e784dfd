/*
 * Plays music, a spin loop and one-shot effects through three AudioSources, gated by SoundOn and
 * MusicOn flags that Start loads from PlayerPrefs and the toggles save back as text. Most effect
 * methods play one clip at its own volume only when SoundOn is set, while two counters step
 * through the click and win clip arrays. The spin loop methods do not check SoundOn, so SetSound
 * is what silences that loop, by setting its volume to zero.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public static SoundController instance;
	[Header("Wind Reels On Scatter Possibility")]
	public bool WindSpinSoundOnScatterPossibility = true;
	public float WindPitch = 3;

	#region Inspector Variables

	[Header("Audio Sources")]
	public AudioSource SFX;
	public AudioSource SpinLoop;
	public AudioSource Music;
    [Header("Audio Clips")]
    public AudioClip[] ClickSnds;
	public AudioClip[] WinSnds;
	public AudioClip[] ReelStopSounds;
	public AudioClip BigWinSnd;
	public AudioClip AllWinSnd;
	public AudioClip AllLoseSnd;
	public AudioClip ScatterWinSnd;
	public AudioClip AutospinOnSnd;
	public AudioClip ReelStartSnd;
	public AudioClip ReelStopSnd;
	public AudioClip SplashSnd;
	public AudioClip BonusWinSnd;
	public AudioClip BonusLoseSnd;
	public AudioClip BonusDoneSnd;
	public AudioClip JackpotSound;
    [Header("Settings")]
    public float ClickVolume;
	public float WinVolume;
	public float ScatterVolume;
	public float BigWinVolume;
	public float AllWinVolume;
	public float AllLoseVolume;
	public float ReelStopVolume;
	public float SpinLoopVolume;
	public float AutospinOnVolume;
	public float ReelStartVolume;
	public float SplashVolume;
	public float BonusWinVolume;
	public float BonusLoseVolume;
	public float BonusDoneVolume;
	public float JackpotVolume;

	#endregion

	#region Other Variables

	private int ClickPos = 0;
	private int WinPos = 0; 
	[HideInInspector]
	public bool SpinWinded;
	
	/// <summary>
	/// True only while the spin has not been wound yet and winding is enabled; StopSpinLoop clears
	/// SpinWinded, reopening it for the next spin.
	/// </summary>
	public bool ShouldWindSpinSound
	{
		get
		{
			return !SpinWinded && WindSpinSoundOnScatterPossibility;
		}
	}

	public bool MusicOn;
	public bool SoundOn;

	#endregion

	void Awake() //Instance
	{
		instance = this;
	}
	
	void Start () //Set booleans from saved settings
	{
		if (PlayerPrefs.HasKey("SoundOn"))
		{
            // bool.Parse accepts the "True"/"False" text that the toggles write; any other stored
            // text throws.
            SoundOn = bool.Parse(PlayerPrefs.GetString("SoundOn"));
        }
		else
		{
			// Both settings default to on when nothing has been saved.
			SoundOn = true;
		}
		if (PlayerPrefs.HasKey("MusicOn"))
		{
            MusicOn = bool.Parse(PlayerPrefs.GetString("MusicOn"));
        }
		else
		{
			MusicOn = true;
		}
	}

	public void ToggleMusic () //Music Button
	{
        // The stat names the new state, so it is chosen before the flag flips.
        if (MusicOn)
        {
            StatTracker.instance.AddIntStat ("ROR_music_off", 1);
        }
        else
        {
            StatTracker.instance.AddIntStat ("ROR_music_on", 1);
        }

        MusicOn = !MusicOn;
		// Stored as a string because PlayerPrefs has no bool type; Start parses it back.
		PlayerPrefs.SetString("MusicOn", MusicOn.ToString());
		if (MusicOn) // Music play state
		{
			Music.Play();
		}
        else
		{
			Music.Stop();
		}
	}
	public void ToggleSound () //Sounds Button
	{
        if (SoundOn)
        {
            StatTracker.instance.AddIntStat("ROR_sound_off", 1);
        }
        else
        {
            StatTracker.instance.AddIntStat("ROR_sound_on", 1);
        }

        // Unlike ToggleMusic this stops nothing already playing; the spin loop keeps its volume
        // until SetSound runs.
        SoundOn = !SoundOn;
		PlayerPrefs.SetString("SoundOn", SoundOn.ToString());
	}
	public void PlayMusic()
	{
		if(MusicOn)
		Music.Play();
	}
	public void SetSound()
	{
		if (!SoundOn)
		{
			SpinLoop.volume = 0;
		}
		else
		{
			SpinLoop.volume = SpinLoopVolume;
		}
   
	}
	public void AutospinOn()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(AutospinOnSnd, AutospinOnVolume);
        }
	}
	public void Click()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(ClickSnds[0], ClickVolume);
        }
	}
	/// <summary>
	/// Picks a click clip by distance from the position saved on the start call, clamped to the
	/// last clip: with 4 clips, starting at 2 and moving to 7 gives index min(5, 3) = 3.
	/// </summary>
	public void IncrementalClick (int Pos, bool IsStart = false)
	{
			if(!SoundOn)
			return;
			if (IsStart)
			{
			ClickPos = Pos;
			}
			int SoundValue = Mathf.Min(Mathf.Abs(ClickPos - Pos), ClickSnds.Length - 1);
            SFX.PlayOneShot(ClickSnds[SoundValue], ClickVolume);
		
    }
	public void ResetWinIncremental()
	{
		WinPos = 0;
	}
	/// <summary>
	/// Plays the current win clip, then advances until it sticks on the last one;
	/// ResetWinIncremental restarts the sequence. The index advances even when sound is off.
	/// </summary>
	public void WinIncremental()
	{
		if (SoundOn)
		{
			SFX.PlayOneShot(WinSnds[WinPos], WinVolume);
		}
		if (WinPos < WinSnds.Length - 1)
		{
			WinPos++;
		}
	}
	public void BigWin()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(BigWinSnd, BigWinVolume);
        }
	}
	/// <summary>
	/// index is unused here and in ReelStop, so every reel plays the same clip.
	/// </summary>
	public void ReelStart(int index)
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(ReelStartSnd, ReelStartVolume);
        }
	}
	public void ReelStop(int index)
	{
        if (SoundOn)
		{
			SFX.PlayOneShot(ReelStopSnd, ReelStopVolume);
		}
	}
	public void AllWin()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(AllWinSnd, AllWinVolume);
        }
	}
	public void AllLose()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(AllLoseSnd, AllLoseVolume);
        }
	}
	public void ScatterWin()
	{
		if (SoundOn)
		{
            SFX.PlayOneShot(ScatterWinSnd, ScatterVolume);
        }
	}
	
	public void Splash()
	{
        if (SoundOn)
		{
			SFX.PlayOneShot(SplashSnd, SplashVolume);
		}
	}
	public void BonusWin()
	{
        if (SoundOn)
		{
			SFX.PlayOneShot(BonusWinSnd, BonusWinVolume);
		}
	}
	public void BonusLose()
	{
        if (SoundOn)
		{
			SFX.PlayOneShot(BonusLoseSnd, BonusLoseVolume);
		}
	}
	public void BonusDone()
	{
        if (SoundOn)
		{
			SFX.PlayOneShot(BonusDoneSnd, BonusDoneVolume);
		}
	}
    public void Jackpot()
    {
        if (SoundOn)
        {
            SFX.PlayOneShot(JackpotSound, JackpotVolume);
        }
    }
    #region Sound Playing
    /// <summary>
    /// Resets pitch so a pitch raised by SetSpinPitch in an earlier spin does not carry over.
    /// </summary>
    public void StartSpinLoop()
	{
		SpinLoop.pitch = 1;
		SpinLoop.Play();
	}
	public void SetSpinPitch(float pitch)
	{
		SpinLoop.pitch = pitch;
	}
	/// <summary>
	/// Clearing SpinWinded lets the next spin wind the sound again.
	/// </summary>
	public void StopSpinLoop()
	{
		SpinLoop.Stop();
		SpinLoop.pitch = 1;
		SpinWinded = false;
	}
	#endregion 
}
