/*
 * Plays music and effects through AudioSources set in the inspector, kept as one shared instance:
 * Awake keeps the first copy, and Start starts the background music looping. Coin and PlayCoinLoop
 * set their pitch from the CoinAt and WinAt counters, and each call raises that counter by one.
 * Music changes are volume fades handed to EnumeratorManager. Win music that fades out is stopped
 * by a callback once the fade finishes.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. CoinAt and WinAt count this spin's coin sounds and win
/// sequences (the spin resets them); each one raises the pitch of the next.
/// </summary>
public class SoundController : MonoBehaviour {
	public static SoundController instance;

	[Header("Music")]
	public AudioSource Music;
	public AudioSource WinMusic;
	public float MusicVolume = 0.5f;
	public float MusicFadeSpeed = 1f;

	[Header("Effects")]
	public AudioSource Thunderclap;
	public AudioSource MummyHappy;
	public AudioSource MummyImpatient;
	public AudioSource MummyAngry;
	public AudioSource CoinSound;
	public AudioSource CoinLoop;
	public AudioSource BlockLanding;
	public AudioSource[] Clicks;
	public float PitchStep = 0.05f;

	[Header("Status")]
	public bool SoundOn = true;
	public int CoinAt = 0;
	public int WinAt = 0;

	/// <summary>
	/// A second controller destroys its whole GameObject, so other components on that object are
	/// removed with it.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	void Start () {
		Music.volume = MusicVolume;
		Music.loop = true;
		Music.Play ();
	}

	/// <summary>
	/// Turns every sound and the music on or off.
	/// </summary>
	public void SetSound (bool on) {
		SoundOn = on;
		// Passing true includes inactive children, so sources on disabled objects are muted as
		// well. Sources outside this object's hierarchy are not touched.
		foreach (AudioSource source in GetComponentsInChildren<AudioSource> (true)) {
			source.mute = !on;
		}
	}

	public void Thunder () {
		Thunderclap.Play ();
	}

	public void PlayMummyHappy () {
		MummyHappy.Play ();
	}

	public void PlayMummyInpatient () {
		MummyImpatient.Play ();
	}

	public void PlayMummyAngry () {
		MummyAngry.Play ();
	}

	public void Coin (float volume) {
		// The pitch is read before the counter rises, so the first coin plays at pitch 1. For
		// example, with PitchStep 0.05 and CoinAt 3, the pitch is 1.15. The counter has no upper
		// bound here.
		CoinSound.pitch = 1f + CoinAt * PitchStep;
		CoinSound.volume = volume;
		CoinSound.Play ();
		CoinAt++;
	}

	public void PlayCoinLoop () {
		// This follows the same pitch rule as Coin, using WinAt. The loop keeps playing until
		// StopCoinLoop is called.
		CoinLoop.pitch = 1f + WinAt * PitchStep;
		CoinLoop.loop = true;
		CoinLoop.Play ();
		WinAt++;
	}

	public void StopCoinLoop () {
		CoinLoop.Stop ();
	}

	public void FadeToWinMusic () {
		// This is a crossfade. Music fades to 0 but keeps playing, while WinMusic starts silent
		// and fades up to MusicVolume. Because Music still plays, FadeToNormalMusic can fade it
		// back in.
		EnumeratorManager.instance.AddVolumeAudioSource (Music, null, 0f, MusicFadeSpeed, false, false);
		WinMusic.volume = 0f;
		WinMusic.loop = true;
		WinMusic.Play ();
		EnumeratorManager.instance.AddVolumeAudioSource (WinMusic, null, MusicVolume, MusicFadeSpeed, false, false);
	}

	public void FadeToNormalMusic () {
		// Win music fades out only if it is playing. WinMusicFadeDone stops it once the fade ends.
		if (WinMusic.isPlaying) {
			EnumeratorManager.instance.AddVolumeAudioSource (WinMusic, null, 0f, MusicFadeSpeed, false, false, false, WinMusicFadeDone);
		}
		EnumeratorManager.instance.AddVolumeAudioSource (Music, null, MusicVolume, MusicFadeSpeed, false, false);
	}

	/// <summary>
	/// This is the fade's completion callback. Its argument is ignored.
	/// </summary>
	void WinMusicFadeDone (object obj) {
		WinMusic.Stop ();
	}

	public void BlockLand (float volume) {
		BlockLanding.volume = volume;
		BlockLanding.Play ();
	}

	/// <summary>
	/// Plays click sound 'index' at 'volume'.
	/// </summary>
	public void Click (int index, float volume) {
		// The index must lie within Clicks; otherwise an IndexOutOfRangeException is thrown.
		Clicks[index].volume = volume;
		Clicks[index].Play ();
	}
}
