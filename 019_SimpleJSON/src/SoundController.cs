/*
 * Audio switchboard reached through the static Instance, which is set in Start: each Play method
 * starts its AudioSource only while SoundOn is set, and music is governed separately by MusicOn.
 * Both flags are saved to PlayerPrefs when toggled and read back in Start, defaulting to on when
 * no key is stored.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
	public static SoundController Instance;

	public AudioSource SteamSource;
	public AudioSource WooshSource;
	public AudioSource ReelStop1;
	public AudioSource PoofSound;
	public AudioSource ScreechSound;
	public AudioSource MusicSource;
	public AudioSource Sparks;
	public AudioSource Bells;
	public AudioSource ScatterStop;
	public AudioSource Clicky;
	public AudioSource ScatterWin;
	public bool SoundOn = true;
	public bool MusicOn = true;



	public void PlayScatterWin()
	{
		if (SoundOn == true)
		{
			ScatterWin.Play();
		}
	}

	public void PlayScatterStop()
	{
		if (SoundOn == true)
		{
			ScatterStop.Play();
		}
	}

	public void PlayClick()
	{
		if (SoundOn == true)
		{
			Clicky.Play();
		}
	}

	public void PlaySparksAndBells()
	{
		if (SoundOn == true)
		{
			Sparks.Play();
			Bells.Play();
		}
	}

	public void PlayScreech()
	{
		if (SoundOn == true)
		{
			ScreechSound.Play();
		}
	}

	/// <summary>
	/// Stopping is not gated by SoundOn, so a screech that is already playing can still be stopped
	/// after sound is turned off.
	/// </summary>
	public void StopScreech()
	{
		ScreechSound.Stop();
	}

	public void PlaySteamBlow()
	{
		if (SoundOn == true)
		{
			SteamSource.Play();
		}
	}

	public void PlayReelStop()
	{
		if (SoundOn == true)
		{
			ReelStop1.Play();
		}
	}

	public void PlayPoof()
	{
		if (SoundOn == true)
		{
			PoofSound.Play();
		}
	}

	public void PlayWoosh()
	{
		if (SoundOn == true)
		{
			WooshSource.Play();
		}
	}

	public void ToggleMusic()
	{
		if (MusicOn == true)
		{
			// The stat names the state being switched to, the opposite of the current flag.
			StatTracker.instance.AddIntStat("music_off", 1);
		}
		else
		{
			StatTracker.instance.AddIntStat("music_on", 1);
		}

		MusicOn = !MusicOn;

		// bool.ToString gives "True" or "False", which bool.Parse in Start reads back.
		PlayerPrefs.SetString("MusicOn", MusicOn.ToString());

		if (MusicOn == true)
		{
			MusicSource.Play();
		}
		else
		{
			MusicSource.Stop();
		}
	}

	public void ToggleSound()
	{
		if (SoundOn == true)
		{
			StatTracker.instance.AddIntStat("sound_off", 1);
		}
		else
		{
			StatTracker.instance.AddIntStat("sound_on", 1);
		}

		SoundOn = !SoundOn;

		// Unlike ToggleMusic, this stops no source already playing; it only gates later Play
		// calls.
		PlayerPrefs.SetString("SoundOn", SoundOn.ToString());
	}

	// Use this for initialization
	void Start () 
	{
		Instance = this;

		if (PlayerPrefs.HasKey("SoundOn") == true)
		{
			SoundOn = bool.Parse(PlayerPrefs.GetString("SoundOn"));
		}
		else
		{
			SoundOn = true;
		}

		if (PlayerPrefs.HasKey("MusicOn") == true)
		{
			MusicOn = bool.Parse(PlayerPrefs.GetString("MusicOn"));

			// A saved off state leaves music silent, while a missing key falls through to the
			// branch that starts music by default.
			if (MusicOn == true)
			{
				MusicSource.Play();
			}
		}
		else
		{
			MusicOn = true;
			MusicSource.Play();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
