/*
 * Runs the settings screen: three toggles for sound, music and vibration, plus a button that
 * returns to the main canvas. Each toggle is stored in PlayerPrefs as 0 for on and 1 for off. A
 * missing key reads as 0, so every option starts on. Every click is ignored while
 * AdController.Showing is true. Each toggle also records a stat through StatTracker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

    public Transform adController;
    public SoundController soundCont;
    public GameObject mainCanvas;
    public GameObject settingsCanvas;

    public Sprite sound_On;
    public Sprite sound_Off;
    public Sprite music_On;
    public Sprite music_Off;
    public Sprite vibrate_On;
    public Sprite vibrate_Off;
	
	public GameObject sound_Icon;
	public GameObject music_Icon;
	public GameObject vibrate_Icon;

	public AudioSource music;

	/// <summary>
	/// Only the off icons are set here, so an option that is on keeps the sprite assigned in the
	/// scene.
	/// </summary>
	void Start(){
		if (PlayerPrefs.GetInt("Sound") ==  1){
			sound_Icon.GetComponent<Image>().overrideSprite = sound_Off; 
		}
		
		if (PlayerPrefs.GetInt("Music") ==  1){
			music_Icon.GetComponent<Image>().overrideSprite = music_Off; 
		}
		
		if (PlayerPrefs.GetInt("Vibrate") ==  1){
			vibrate_Icon.GetComponent<Image>().overrideSprite = vibrate_Off; 
		}
	}

	public void OnClickPlayGame()
	{
		if(!AdController.Showing)
		{
			soundCont.PlaySound_1("MenuUpAndDown");
			mainCanvas.GetComponent<Canvas>().enabled = true;
			// The ad object is moved under the main canvas as the settings canvas is hidden.
			adController.parent = mainCanvas.transform;
			settingsCanvas.SetActive(false);
		}
	}
	
	public void OnClickSound()
	{
		if(!AdController.Showing)
		{
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                StatTracker.instance.AddIntStat("cb_soundOff", 1);
                sound_Icon.GetComponent<Image>().overrideSprite = sound_Off;
                PlayerPrefs.SetInt("Sound", 1);
            }
            else
            {
                StatTracker.instance.AddIntStat("cb_soundOn", 1);
                sound_Icon.GetComponent<Image>().overrideSprite = sound_On;
                PlayerPrefs.SetInt("Sound", 0);
            }
			// The click plays after the flag changes, and PlaySound_1 only plays when Sound is 0,
			// so turning sound on is heard and turning it off is silent.
			soundCont.PlaySound_1("BtnClick");
		}
	}
	
	public void OnClickMusic(){
		if(!AdController.Showing)
		{
            if (PlayerPrefs.GetInt("Music") == 0)
            {
                StatTracker.instance.AddIntStat("cb_musicOff", 1);
                music.mute = true;
                music_Icon.GetComponent<Image>().overrideSprite = music_Off;
                PlayerPrefs.SetInt("Music", 1);
            }
            else
            {
                StatTracker.instance.AddIntStat("cb_musicOn", 1);
                music.mute = false;
                music_Icon.GetComponent<Image>().overrideSprite = music_On;
                PlayerPrefs.SetInt("Music", 0);
            }

            soundCont.PlaySound_1("BtnClick");
		}
	}
	
	public void OnClickVibrate()
	{		
		if(!AdController.Showing)
		{
			if (PlayerPrefs.GetInt("Vibrate") == 0){
                StatTracker.instance.AddIntStat("cb_vibOff", 1);
				vibrate_Icon.GetComponent<Image>().overrideSprite = vibrate_Off; 
				PlayerPrefs.SetInt("Vibrate", 1);
			} else {
				StatTracker.instance.AddIntStat("cb_vibOn", 1);
				vibrate_Icon.GetComponent<Image>().overrideSprite = vibrate_On;
				PlayerPrefs.SetInt("Vibrate", 0);
			}
			
			soundCont.PlaySound_1("BtnClick");
		}
	}
	
}
