/*
 * Keeps the sound, music and vibration settings as static flags saved in PlayerPrefs, each on by
 * default. Start loads them, applies the music and sound settings and sets each button sprite;
 * each toggle flips its flag, saves it and updates its sprite. Every sprite update also records a
 * stat for the current setting, so both loading and toggling add to the counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour
{
	public Canvas MainCanvas;
	public Canvas OptionsCanvas;
	public AudioSource MusicSource;
	public Sprite MusicOnSprite;
	public Sprite MusicOffSprite;
	public Image MusicButtonImage;
	public Sprite SoundOnSprite;
	public Sprite SoundOffSprite;
	public Image SoundButtonImage;
	public Sprite VibrationOnSprite;
	public Sprite VibrationOffSprite;
	public Image VibrationButtonImage;
	public static bool SoundOn;
	public static bool MusicOn;
	public static bool VibrationOn;

	// Use this for initialization
	void Start()
	{
		// bool.Parse reads back the True/False text that bool.ToString saves, and the default
		// "true" turns every option on for a first run.
		SoundOn = bool.Parse(PlayerPrefs.GetString("SoundActive", "true"));
		MusicOn = bool.Parse(PlayerPrefs.GetString("MusicActive", "true"));
		VibrationOn = bool.Parse(PlayerPrefs.GetString("VibrationActive", "true"));
		MusicSource.enabled = MusicOn;
		SetMusicSprite();
		SetSoundSprite();
		SetVibrationSprite();
		SetSound();
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Reverses GameController.OptionsButton by hiding the options canvas and showing the main
	/// canvas.
	/// </summary>
	public void BackButton()
	{
		OptionsCanvas.enabled = false;
		MainCanvas.enabled = true;
		SoundController.ButtonClickSound.Play();
	}

	public void ToggleSound()
	{
		SoundOn = !SoundOn;
		PlayerPrefs.SetString("SoundActive", SoundOn.ToString());

		// SetSound runs before the click plays, so turning sound off silences this click and
		// turning it on lets it play.
		SetSound();
		SoundController.ButtonClickSound.Play();
		SetSoundSprite();
	}

	/// <summary>
	/// Turns all five effect sources on or off together; music is controlled separately through
	/// MusicSource.
	/// </summary>
	void SetSound()
	{
		SoundController.ButtonClickSound.enabled = SoundOn;
		SoundController.BigWinLoopSound.enabled = SoundOn;
		SoundController.WinSound.enabled = SoundOn;
		SoundController.DoubleLoseSound.enabled = SoundOn;
		SoundController.DoubleWinSound.enabled = SoundOn;
	}

	public void ToggleMusic()
	{
		MusicOn = !MusicOn;
		PlayerPrefs.SetString("MusicActive", MusicOn.ToString());

		MusicSource.enabled = MusicOn;
		SetMusicSprite();
	}

	void SetMusicSprite()
	{
		if (MusicOn)
		{
			StatTracker.instance.AddIntStat("jobvp_musicOn", 1);
			MusicButtonImage.sprite = MusicOnSprite;
		}
		else
		{
			StatTracker.instance.AddIntStat("jobvp_musicOff", 1);
			MusicButtonImage.sprite = MusicOffSprite;
		}
	}

	void SetSoundSprite()
	{
		if (SoundOn)
		{
			StatTracker.instance.AddIntStat("jobvp_soundOn", 1);
			SoundButtonImage.sprite = SoundOnSprite;
		}
		else
		{
			StatTracker.instance.AddIntStat("jobvp_soundOff", 1);
			SoundButtonImage.sprite = SoundOffSprite;
		}
	}

	void SetVibrationSprite()
	{
		if (VibrationOn)
		{
			StatTracker.instance.AddIntStat("jobvp_vibOn", 1);
			VibrationButtonImage.sprite = VibrationOnSprite;
		}
		else
		{
			StatTracker.instance.AddIntStat("jobvp_vibOff", 1);
			VibrationButtonImage.sprite = VibrationOffSprite;
		}
	}

	public void ToggleVibration()
	{
		VibrationOn = !VibrationOn;
		// The device vibrates once as feedback only when vibration is being turned on.
		if (VibrationOn)
		{
			Handheld.Vibrate();
		}
		SetVibrationSprite();
		PlayerPrefs.SetString("VibrationActive", VibrationOn.ToString());
	}

}
