/*
 * Plays the sound effects behind a SoundOn switch and controls the background music through
 * MusicOn. Start restores both switches from PlayerPrefs strings, defaulting to on, and enables
 * MusicSource to match. Each toggle flips its switch, logs a stat and writes the new value back as
 * a string. Effect methods play only while SoundOn is true, so muting does not stop a clip that is
 * already playing.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public static SoundController Instance;
	public bool MusicOn;
	public bool SoundOn;
	public AudioSource MusicSource;
	public AudioSource Poof;
	public AudioSource Ping;
	public AudioSource Win;
	public AudioSource WinUp;
	public AudioSource Lose;
	public AudioSource BigWin;
	public AudioSource[] CardSounds;
	// Use this for initialization
	void Start () {
		Instance = this;
		if (PlayerPrefs.HasKey ("SoundOn")) {
			// The stored text comes from bool.ToString, which bool.Parse reads back; any other
			// text would throw.
			SoundOn = bool.Parse(PlayerPrefs.GetString ("SoundOn"));
		} else {
			SoundOn = true;
		}
		if(PlayerPrefs.HasKey("MusicOn")){
			MusicOn = bool.Parse(PlayerPrefs.GetString("MusicOn"));
		} else {
			MusicOn = true;
		}
		MusicSource.enabled = MusicOn;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ToggleSound(){
		SoundOn = !SoundOn;
		if (SoundOn) {
			StatTracker.instance.AddIntStat("lcvp_SoundOn",1);
		}else{
			StatTracker.instance.AddIntStat("lcvp_SoundOff",1);
		}
		PlayerPrefs.SetString ("SoundOn", SoundOn.ToString ());

	}
	public void ToggleMusic(){
		MusicOn = !MusicOn;
		MusicSource.enabled = MusicOn;
		if (MusicOn) {
			StatTracker.instance.AddIntStat("lcvp_MusicOn",1);
		}else{
			StatTracker.instance.AddIntStat("lcvp_MusicOff",1);
		}
		PlayerPrefs.SetString ("MusicOn", MusicOn.ToString ());
	}
	public void PlayCard(int index){
		if(SoundOn){
		// index must lie within CardSounds or the array access throws.
		CardSounds [index].Play ();
		}
	}
	public void PoofPlay(){ if (SoundOn) {
			Poof.Play ();
		}
	}
	public void PingPlay(){
		if (SoundOn) {
			Ping.Play ();
		}
	}
	public void PlayWin(){
		if (SoundOn) {
			Win.Play ();
		}
	}
	public void PlayWinUp(){
		if (SoundOn) {
			WinUp.Play ();
		}
	}
	public void PlayLose(){
		if (SoundOn) {
			Lose.Play ();
		}
	}

	public void PlayBigWin(){
		if (SoundOn) {
			BigWin.Play ();
		}
	}

}
