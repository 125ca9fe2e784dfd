/*
 * Plays named sound effects on three separate audio sources, so a sound on one source can overlap
 * sounds on the others. A new sound on the same source replaces the one already playing. Nothing
 * plays unless the Sound preference is 0, which the settings screen stores for sound on.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	//A player can play multiple sounds at once but allows for control of sound features 
	public AudioSource soundSource_1; public AudioSource soundSource_2; public AudioSource soundSource_3;
	
	public AudioClip btnClick; 
	public AudioClip menuUpAndDown; 
	public AudioClip applause;
	public AudioClip loose;
	public AudioClip coinsDrop;
	public AudioClip trumpet;
	public AudioClip chip;
	public AudioClip card;

    public void PlaySound_1(string soundType)
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            // A name not listed here leaves the source's clip unchanged, so Play repeats whatever
            // clip that source last held.
            switch (soundType)
            {
				case "BtnClick":
					soundSource_1.clip = btnClick;
					break;
				case "MenuUpAndDown":
					soundSource_1.clip = menuUpAndDown;
					break;
				case "Loose":
					soundSource_1.clip = loose;
					break;
				case "Chip":
					soundSource_1.clip = chip;
					break;
				case "Card":
					soundSource_1.clip = card;
					break;
			}
			
			soundSource_1.Play();
        }
    }
	
	public void PlaySound_2(string soundType)
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            switch (soundType)
            {
				case "Trumpet":
					soundSource_2.clip = trumpet;
					break;
				case "Card":
					soundSource_2.clip = card;
					break;
			}
			
			soundSource_2.Play();
        }
    }
	
	public void PlaySound_3(string soundType)
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            switch (soundType)
            {
				case "Applause":
					soundSource_3.clip = applause;
					break;
			}
			
			soundSource_3.Play();
        }
    }

}
