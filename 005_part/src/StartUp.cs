/*
 * Runs the opening sequence, the player login and registration hand-off, and the shared music and
 * sound playback. Start applies the saved mute flags and launches StartUpAnim. StartUpAnim plays
 * the logo, registers token and endpoint callbacks with ParameterScript, and then calls
 * StartLogin. Those callbacks and StartLogin all go through one check that asks serverIntr to
 * register the player once ParameterScript allows it. StartGame and EndStartUp both bring in the
 * side elements and start the reel sweep, depending on whether the saved SkipFeature flag hides
 * the explain panel. Other code plays audio through PlaySound, LowerRaiseMusicVolume and
 * MuteUnmuteMusicAndSound.
 */
using UnityEngine;
using System.Collections;

public class StartUp : MonoBehaviour { 
	[HideInInspector]
	public RuntimePlatform platform = Application.platform; 
	[Header("Game Info")] public string _gamePackageName; 
	[Header("Slot ID")] public string gameID = "";
	public string statsID = "";
	public string _appKey; 
	public int _appId; 
	string playerToken;
	AndroidJavaObject _hwExtension;

	public GameObject fairy, isLoadingObj, signalIndi;
	public Animation sceneAnim, startUpExplain, sideElements;
	public AudioClip start, correct, twinkle,
	btnHit, smallBtnHit, menuBtnHit, noticeUp, thud, chestOpen, coin1, coin2, coin3, wildSpin, winSuccess, bigWin, buildUp, chuckle, grumble, fire, thunder, ice;
	public AudioSource music1, music2, sound1, sound2, sound3, sound4, sound5;
	int skipFeatures;
	float timeCheck;
	public ServerInteraction serverIntr;
	public GameEngine gameEngine;

	void Start () { 
		// A stored 1 means muted: the "Music" key controls music1 and the "Sound" key controls
		// music2. A key that was never saved reads as 0, so both play by default.
		if(PlayerPrefs.GetInt("Music") == 1){ 
			music1.mute = true;
		} 
		if(PlayerPrefs.GetInt("Sound") == 1){ 
			music2.mute = true;
		}
		// A value of 1 ("don't show again") means the explain panel is hidden when the game starts.
		skipFeatures = PlayerPrefs.GetInt("SkipFeature");
		StartCoroutine(StartUpAnim());
	} 

	void StartLogin() { 
		timeCheck = Time.time; 
		CheckCanContinueToRegister(); 
	} 
	void EndpointConfigSetEvent() { 
		CheckCanContinueToRegister(); 
	} 

	void TokenSetEvent() { 
		playerToken = ParameterScript.Instance.Token; 
		CheckCanContinueToRegister(); 
	} 

	/// <summary>
	/// StartLogin and both callbacks end here, so registration goes ahead whichever of them arrives
	/// after ParameterScript reports ContinueToRegister, regardless of the order they come in.
	/// </summary>
	private void CheckCanContinueToRegister() { 
		if (ParameterScript.Instance.ContinueToRegister) { 
			serverIntr.RegisterPlayer(ParameterScript.Instance.Token); 
		} 
	} 

	IEnumerator StartUpAnim () {
		sceneAnim.Play ("LogoStartAnim");
		yield return GameEngine.Get(3f);
		PlaySound(1, "Start", 2);
		fairy.SetActive (true);
		yield return GameEngine.Get(1f);
		signalIndi.SetActive(true);
		isLoadingObj.SetActive(true);
		// The callbacks are set up before StartLogin runs, so a token or endpoint event that
		// arrives later still reaches the registration check.
		ParameterScript.Instance.SetUpCallbacks (TokenSetEvent, EndpointConfigSetEvent); 

		yield return GameEngine.Get (0.1f); 
		StartLogin ();
	}
	/// <summary>
	/// Whether the explain panel was skipped decides the path: with SkipFeature equal to 1, this
	/// method itself starts the music and plays the game intro.
	/// </summary>
	public IEnumerator StartGame () { 
		yield return GameEngine.Get(3f);
		isLoadingObj.SetActive(false);
		signalIndi.transform.localPosition = new Vector2(-0.36f, 4.64f);

		sceneAnim.Play ("StartLogoAway");
		yield return GameEngine.Get(sceneAnim["StartLogoAway"].length);
		sceneAnim.transform.Find("StartLogo").gameObject.SetActive(false);
		if(skipFeatures == 1){
			startUpExplain.gameObject.SetActive(false);
			StartCoroutine(PlayMusic());
			sceneAnim.Play("BonusToGame");
			yield return GameEngine.Get(sceneAnim["BonusToGame"].length);
		} else {
			// The panel stays up; its continue button (EndStartUp) brings the game in.
			yield break;
		}
		sideElements.Play("SideElementsIn");
		yield return GameEngine.Get(0.75f);
		// Skipping the call while a sweep is already running keeps a second AnimateReelSweep
		// coroutine from overlapping it.
		if(!gameEngine.isAnimatingSweep){
			StartCoroutine(gameEngine.AnimateReelSweep());
		}
	}
	public IEnumerator EndStartUp(){
		StartCoroutine(PlayMusic());
		sceneAnim.Play("BonusToGame");
		startUpExplain.Play("FadeExplainOut");
		yield return GameEngine.Get(sceneAnim["BonusToGame"].length); 
		sideElements.Play("SideElementsIn");
		startUpExplain.gameObject.SetActive(false);
		yield return GameEngine.Get(0.75f);
		if(!gameEngine.isAnimatingSweep){
			StartCoroutine(gameEngine.AnimateReelSweep());
		}
	}

	/// <summary>
	/// Loops by restarting music1 and then starting a fresh copy of itself every 50 units of
	/// GameEngine.Get, rather than relying on the source's own loop setting.
	/// </summary>
	IEnumerator PlayMusic () {
		music1.Play ();
		yield return GameEngine.Get(50f);
		StartCoroutine(PlayMusic());
	}

	/// <summary>
	/// False re-applies the "Sound" flag to music2 and true re-applies the "Music" flag to music1.
	/// The value is read from PlayerPrefs, so the caller must save the new flag before calling.
	/// </summary>
	public void MuteUnmuteMusicAndSound (bool soundOrMusic) {
		if (soundOrMusic == false) {
			if(PlayerPrefs.GetInt("Sound") == 1){
				music2.mute = true;
			} else {
				music2.mute = false;
			}
		} else {
			if(PlayerPrefs.GetInt("Music") == 1){
				music1.mute = true;
			} else {
				music1.mute = false;
			}
		}
	}

	/// <summary>
	/// True fades music1 down in steps of 0.1 and finally pins it to exactly 0; false fades it up
	/// and pins it to 0.75. From 0 it takes eight steps (0.1 up to 0.8) before the loop ends and
	/// the volume is set back to 0.75.
	/// </summary>
	public IEnumerator LowerRaiseMusicVolume (bool lowRaise) {
		if(lowRaise){
			while(music1.volume > 0){
				music1.volume -= 0.1f;
				yield return GameEngine.Get(0.1f);
			}
			music1.volume = 0f;
		} else {
			while(music1.volume < 0.75f){
				music1.volume += 0.1f;
				yield return GameEngine.Get(0.1f);
			}
			music1.volume = 0.75f;
		}
	}

	/// <summary>
	/// Plays only when the "Sound" flag is 0. An unknown source number (anything outside 1 to 5) or
	/// an unmatched clip name plays nothing. Because the clip and pitch are set on a shared source,
	/// a new call on the same source replaces whatever that source was playing.
	/// </summary>
	public void PlaySound (int audioS, string audioC, float pitch) {
		AudioSource audioSource = null;
		AudioClip audioClip = null;
		if(PlayerPrefs.GetInt("Sound") == 0){
			switch(audioS) {
			case 1 :
				audioSource = sound1;
				break;
			case 2 :
				audioSource = sound2;
				break;
			case 3 :
				audioSource = sound3;
				break;
			case 4 :
				audioSource = sound4;
				break;
			case 5 :
				audioSource = sound5;
				break;
			}
			switch(audioC) {
			case "Start" :
				audioClip = start;
				break;
			case "Correct" :
				audioClip = correct;
				break;
			case "Twinkle" :
				audioClip = twinkle;
				break;
			case "BtnHit" :
				audioClip = btnHit;
				break;
			case "SmallBtnHit" :
				audioClip = smallBtnHit;
				break;
			case "MenuBtnHit" :
				audioClip = menuBtnHit;
				break;
			case "NoticeUp" :
				audioClip = noticeUp;
				break;
			case "Thud" :
				audioClip = thud;
				break;
			case "ChestOpen" :
				audioClip = chestOpen;
				break;
			case "Coin1" :
				audioClip = coin1;
				break;
			case "Coin2" :
				audioClip = coin2;
				break;
			case "Coin3" :
				audioClip = coin3;
				break;
			case "WildSpin" :
				audioClip = wildSpin;
				break;
			case "WinSuccess" :
				audioClip = winSuccess;
				break;
			case "BigWin" :
				audioClip = bigWin;
				break;
			case "BuildUp" :
				audioClip = buildUp;
				break;
			case "Chuckle" :
				audioClip = chuckle;
				break;
			case "Grumble" :
				audioClip = grumble;
				break;
			case "Fire" :
				audioClip = fire;
				break;
			case "Thunder" :
				audioClip = thunder;
				break;
			case "Ice" :
				audioClip = ice;
				break;
			}
			if(audioSource != null && audioClip != null){
				audioSource.clip = audioClip;
				audioSource.pitch = pitch;
				audioSource.Play();
			}
		}
	}
}
