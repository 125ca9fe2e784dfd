/*
 * Boots the game: applies stored mute preferences, caches the feature-skip and tutorial flags, and
 * shows the loading indicator. After short pauses it hooks ParameterScript's token and endpoint
 * callbacks and starts login, and player registration through ServerCalls begins whenever a check
 * finds ParameterScript ready. After a successful registration, ServerCalls runs
 * WaitAndCheckForFeatures, which holds the splash and then fades. SetPage and StartGame then lead
 * through the features page or the tutorial to GameControl.SetGameStarted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StartUp : MonoBehaviour {

	[Header("Game Info")]
	public string _gamePackageName;
	public string _appKey;
	public int _appId;

	private string playerToken;
	public GameObject splash;
	public GameObject features;
	public GameObject tutorial;
	private AndroidJavaObject _hwExtension;

	public int menuType;
	private int skipFeatures;
	private int tut;

	[HideInInspector]
	public RuntimePlatform platform = Application.platform;

	[Header("Slot ID")]
	public string gameID = "";
	public string statsID = "";

	private float timeCheck;

	public Fade fadeObj;
	public ServerCalls serverCalls;
	public GameControl gameControl;
	public Text registerTxt;
	public GameObject loadingIndi;
	public AudioSource music1;
	public AudioSource music2;
	public AudioSource sound1;
	public AudioSource sound2;
	public AudioSource sound3;
	public AudioSource sound4;
	public AudioSource sound5;
	public AudioClip[] audioClips;

	// Use this for initialization
	void Start () {

		// PlayerPrefs.GetInt returns 0 for a missing key, so both channels start unmuted. A stored
		// 1 mutes, with Music controlling music2 and Sound controlling music1.
		if (PlayerPrefs.GetInt ("Music") == 1) {
			music2.mute = true;

		} 
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			music1.mute = true;

		} 
		
		PlayerPrefs.Save();

		// Read once at start. StartGame and SetPage use these cached values.
		skipFeatures = PlayerPrefs.GetInt ("SkipFeature");
		tut = PlayerPrefs.GetInt ("Tut");

		loadingIndi.SetActive (true);

		StartCoroutine (StartUpAnim ());
	}

	public void PlaySound(string sound){

		// Names map to a clip index and a source. Chip, Coins and AmericanRoulette share sound1,
		// and Click and Switch share sound2, so a new sound on a shared source replaces the one
		// playing.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			AudioSource src = null;
			int num = -1;
			switch(sound){

			case "Chip":
				num = 0;
				src = sound1;
				break;

			case "Click":
				num = 1;

				src = sound2;
				break;

			case "Switch":
				num = 2;

				src = sound2;
				break;

			case "MenuInOut":				
				num = 3;

				src = sound3;
				break;
			case "Coins":
				num = 4;

				src = sound1;
				break;
			case "Notice":
				num = 5;

				src = sound4;
				break;
			case "WinUp":
				num = 6;

				src = sound5;
				break;
			case "AmericanRoulette":
				num = 7;

				src = sound1;
				break;
			}

			src.clip = audioClips [num];
			src.Play ();
		}

	}

	public void SetMusicOnOff(bool offOn, bool musicSound){


		if (!musicSound) {

			// musicSound picks the channel: false is music2, true is music1. Turning on unmutes
			// only when the saved preference is 0, so a stored mute wins.
			if (!offOn) {
				music2.mute = true;
			} else {
				if (PlayerPrefs.GetInt ("Music") == 0) {
					music2.mute = false;
				}
			}         

		} else {

			if (!offOn) {
				music1.mute = true;
			} else {
				if (PlayerPrefs.GetInt ("Sound") == 0) {
					music1.mute = false;
				}
			}    

		}
	}

	private IEnumerator StartUpAnim(){
		// Callbacks are registered with ParameterScript after a first pause, and login begins
		// after a second.
		yield return GameControl.Get (1f);

		ParameterScript.Instance.SetUpCallbacks (TokenSetEvent, EndpointConfigSetEvent);

		yield return GameControl.Get (0.1f);
		StartLogin ();
	}

	void StartLogin(){

		timeCheck = Time.time;
		CheckCanContinueToRegister ();

	}

	private void EndpointConfigSetEvent ()
	{
		CheckCanContinueToRegister ();
	}

	private void TokenSetEvent ()
	{
		playerToken = ParameterScript.Instance.Token;
		CheckCanContinueToRegister ();
	}


	/// <summary>
	/// Called from StartLogin and from both ParameterScript callbacks, so registration can begin
	/// from whichever one runs when ContinueToRegister is true.
	/// </summary>
	private void CheckCanContinueToRegister ()
	{
		if (ParameterScript.Instance.ContinueToRegister) {
			serverCalls.RegisterPlayer (ParameterScript.Instance.Token);
		}

	}

	public IEnumerator WaitAndCheckForFeatures(){

		if (PlayerPrefs.GetInt ("Vibrate") == 0) {

			Handheld.Vibrate ();

		}

		registerTxt.text = "Success!";

		// Pads the splash to about four seconds from StartLogin. If registration took 1.5 s, the
		// remaining 2.5 s is passed. If it took 5 s, over is -1, so 1 s is used instead.
		float over = Time.time - timeCheck;

		over = 4f - over;

		if (over > 0) {
			yield return GameControl.Get (over);
		} else {
			yield return GameControl.Get (1f);
		}

		StartCoroutine (fadeObj.FadeInOut(true));
	}

	public void StartGame()
	{	

			features.SetActive (false);

		// The tutorial shows only when Tut was 0 at launch. Storing 1 skips it on later launches,
		// while the cached tut stays unchanged for this session.
		if (tut == 0) {
			tutorial.SetActive (true);
			PlayerPrefs.SetInt ("Tut", 1);
		} else {

			gameControl.ActivateChipTxts ();
			StartCoroutine(gameControl.SetGameStarted());
		}

	}


	public void OpenCloseTut(bool openClose){

		// Either value hides the tutorial and starts the game.
		if (!openClose) {
			tutorial.SetActive (false);
			StartCoroutine(gameControl.SetGameStarted());
		} else {
			tutorial.SetActive (false);
			StartCoroutine (gameControl.SetGameStarted());
		}
	}

	public void SetPage(int setType){

		// 0 leaves the splash and shows the features page unless SkipFeature is set. 1 goes
		// straight to StartGame.
		if (setType == 0) {
			splash.SetActive (false);

			menuType = 1;
			if (skipFeatures == 0) {
				features.SetActive (true);
			} else {
				StartGame ();
			}

		} else if (setType == 1) {
			StartGame ();
		}
	}

}
