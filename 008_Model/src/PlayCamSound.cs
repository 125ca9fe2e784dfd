/*
 * Plays a walking or sitting clip on this object's AudioSource while sound is on, and can stop it.
 */
using UnityEngine;

public class PlayCamSound : MonoBehaviour {

    public AudioClip walking;
    public AudioClip sitting;

    AudioSource thisAud;

    // Use this for initialization
    void Start () {
        thisAud = GetComponent<AudioSource>();
	}
	
	//Walking
	public void PlayWalking()
    {
        // Sound is enabled when the stored Sound value is 0, the same convention NoticeMenu uses.
        if (PlayerPrefs.GetInt("Sound") == 0) {
            thisAud.clip = walking;
            thisAud.Play();
        }
    }

    //Sitting
    public void PlaySitting()
    {
        if (PlayerPrefs.GetInt("Sound") == 0) {
            thisAud.clip = sitting;
            thisAud.Play();
        }
    }

    public void StopPlaying() {
        thisAud.Stop();
    }
}
