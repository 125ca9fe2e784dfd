using UnityEngine;

/// <summary>
/// The game's sounds. Music plays from the start with a second, more intense layer whose volume follows the
/// play (spin, line win, scatter); effects play only while sound is on, music only while music is on. The
/// incremental sounds rise in pitch with each step: slider clicks with the distance from where the press
/// began, impacts with each symbol hit of a win, win stages with each stage.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController instance;

	[Header("Audio Sources")]
	public AudioSource Music;
	public AudioSource MusicIntensity;
	public AudioSource Effects;
	public AudioSource ClickSource;
	public AudioSource ImpactSource;
	public AudioSource WinSource;
	public AudioSource CoinLoop;

	[Header("Audio Clips")]
	public AudioClip BonusGame;
	public AudioClip Coin;
	public AudioClip Pop;
	public AudioClip WinDone;
	public AudioClip Wind;
	public AudioClip Land;

	[Header("Music Intensity")]
	public float SpinIntensityAmount = 0.3f;
	public float WinIntensityAmount = 0.6f;
	public float ScatterIntensityAmount = 1f;

	[Header("Pitch Steps")]
	public float ClickPitchStep = 0.05f;
	public float ImpactPitchStep = 0.1f;
	public float WinPitchStep = 0.15f;

	int ClickStart = 0;
	int Impacts = 0;
	int Wins = 0;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		MusicIntensity.volume = 0;
		Music.Play();
		MusicIntensity.Play();
	}

	void Update()
	{
		Music.mute = Common.IsMuteMusic;
		MusicIntensity.mute = Common.IsMuteMusic;
	}

	void Play(AudioSource source, float pitch)
	{
		if (!Common.IsMuteSound)
		{
			source.pitch = pitch;
			source.Play();
		}
	}

	void PlayEffect(AudioClip clip)
	{
		if (!Common.IsMuteSound)
		{
			Effects.PlayOneShot(clip);
		}
	}

	public void Click()
	{
		Play(ClickSource, 1f);
	}

	/// <summary>
	/// A press marks where the click steps count from.
	/// </summary>
	public void IncrementalClick(int position, bool press = false)
	{
		if (press)
		{
			ClickStart = position;
		}
		Play(ClickSource, 1f + ClickPitchStep * Mathf.Abs(position - ClickStart));
	}

	public void IncrementalImapct()
	{
		Play(ImpactSource, 1f + ImpactPitchStep * Impacts);
		Impacts++;
	}

	public void RestartImpact()
	{
		Impacts = 0;
	}

	public void IncrementalWin()
	{
		Play(WinSource, 1f + WinPitchStep * Wins);
		Wins++;
	}

	public void RestartWin()
	{
		Wins = 0;
	}

	public void PlayBonusGame()
	{
		PlayEffect(BonusGame);
	}

	public void PlayCoin()
	{
		PlayEffect(Coin);
	}

	public void PlayPop()
	{
		PlayEffect(Pop);
	}

	public void PlayWinDone()
	{
		PlayEffect(WinDone);
	}

	public void PlayWind()
	{
		PlayEffect(Wind);
	}

	public void TotemLand()
	{
		PlayEffect(Land);
	}

	public void PlayCoinLoop()
	{
		Play(CoinLoop, 1f);
	}

	public void StopCoinLoop()
	{
		CoinLoop.Stop();
	}

	public void SetMusicIntensity(float amount)
	{
		MusicIntensity.volume = amount;
	}

	/// <summary>
	/// After a spin the music stays at the spin's intensity, until the player is idle.
	/// </summary>
	public void AfterSpinMusicIntensity()
	{
		SetMusicIntensity(SpinIntensityAmount);
	}

	public void ResetMusicIntensity()
	{
		SetMusicIntensity(0);
	}

	public void Vibrate()
	{
		if (Common.IsVibrate)
		{
			Handheld.Vibrate();
		}
	}
}
