/*
 * Runs a full-screen black cover that fades out to reveal a page, or fades in to hide a page swap.
 * A call with inOut false darkens the cover, then ChangeMenu switches pages or game state for the
 * given code. Unless that code quits the game, it starts a fresh fade back to clear. Start looks
 * up every page and controller by scene path, so those objects must exist when it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class FadeScript : MonoBehaviour {

	/// <summary>
	/// Stays 0 while the splash page is the base screen; code 0 sets it to 1. Codes 9 and 10 use it
	/// to decide whether the notice page replaces the splash page or the game page.
	/// </summary>
	public int isWhere;
	Menu_Control MC;
	Game_Control GC;
	PrizeBar PB;

	Image thisImage;
	GameObject splashPg;
	GameObject gamePg;
	GameObject menuPg;
	GameObject giftPg;
	GameObject noticePg;

	float alpha = 0;

	// Use this for initialization
	void Start () {
		thisImage = gameObject.GetComponent<Image> ();
		splashPg = GameObject.Find ("Canvas").transform.Find ("Splash").gameObject;
		gamePg = GameObject.Find ("Canvas").transform.Find ("Game").gameObject;
		menuPg = GameObject.Find ("Canvas").transform.Find ("Menu").gameObject;
		giftPg = GameObject.Find ("Canvas").transform.Find ("Gift").gameObject;
		noticePg = GameObject.Find ("Canvas").transform.Find ("Notice").gameObject;

		MC = GameObject.Find ("Menu_Control").GetComponent<Menu_Control> ();
		GC = GameObject.Find ("Game_Control").GetComponent<Game_Control> ();
		PB = gamePg.transform.Find ("TopHolder").transform.Find ("PrizeBar").GetComponent<PrizeBar> ();

		// The cover begins opaque, so the first fade reveals the scene from black.
		alpha = 1;
		StartCoroutine (FadeInAndOutScript (true, -1));
	}

	public IEnumerator FadeInAndOutScript(bool inOut, int changeToMenu){
		if (inOut == false) {
			while (alpha < 1) {
				// Each step moves the alpha by 0.2, so a full fade takes about five waits.
				alpha += 0.2f;
				thisImage.color = new Color (0, 0, 0, alpha);
				yield return new WaitForSeconds (0.005f);
			}
			// The page swap happens only once the cover is fully dark, so the player never sees
			// it.
			ChangeMenu (changeToMenu);
		} else {
			while (alpha > 0) {
				alpha -= 0.2f;
				thisImage.color = new Color (0, 0, 0, alpha);
				yield return new WaitForSeconds (0.005f);
			}
		}
	}

	void ChangeMenu(int changeToMenu){
		bool quit = false;
		// Codes 0 to 5 and 9 to 10 swap pages, codes 6 to 8 only set the next game state, and code
		// 11 quits. Any other code changes nothing but still fades back in.
		switch (changeToMenu) {
		case 0:

			splashPg.SetActive (false);
			// When "FirstStart" is 0 (also the default for a missing key), leaving the splash
			// opens the menu instead of the game.
			if (PlayerPrefs.GetInt ("FirstStart") == 0) {
				MC.OpenMenu (false);
			} else {
				MC.MoveCardExamplesBack();
				gamePg.SetActive(true);
				GC.signalIndi1.gameObject.SetActive(false);
				GC.signalIndi2.gameObject.SetActive(true);
			}
			GC.ResetCardRotation ();
			isWhere = 1;
			break;
		case 1:
			MC.OpenMenu (false);
			GC.signalIndi1.gameObject.SetActive(true);
			GC.signalIndi2.gameObject.SetActive(false);

			break;
		case 2:
			MC.OpenMenu (true);
			GC.signalIndi1.gameObject.SetActive(false);
			GC.signalIndi2.gameObject.SetActive(true);
			break;
		case 3:
			//Remove Glow
			PB.giftBuildUp.gameObject.SetActive(false);
			GC.signalIndi1.gameObject.SetActive(true);
			GC.signalIndi2.gameObject.SetActive(false);


			MC.OpenGiftMenu (false);
			break;
		case 4:
			MC.OpenGiftMenu(true);
			GC.GameState.State = State.ResetGame;
			GC.ResetCardRotation ();
			break;
		case 5:
			if(PlayerPrefs.GetInt("PlayerLevel") == 5){
			// The prize bar is turned off only at player level 5.
			PB.TurnMeOff();
			}
			giftPg.SetActive (false);
			gamePg.SetActive (true);
			GC.signalIndi1.gameObject.SetActive(false);
			GC.signalIndi2.gameObject.SetActive(true);
			GC.GameState.State = State.ResetGame;
			GC.ResetCardRotation ();
 			break;
		case 6:
			GC.GameState.State = State.SetUpDouble;
			break;
		case 7:
			GC.GameState.State = State.SettingNewPhase;
			break;
		case 8:
			GC.GameState.State = State.ResetGame;
			break;
		case 9:
			if(isWhere == 0){
				splashPg.SetActive(false);
				noticePg.SetActive(true);
			} else{
				gamePg.SetActive(false);
				noticePg.SetActive(true);
				GC.signalIndi1.gameObject.SetActive(true);
				GC.signalIndi2.gameObject.SetActive(false);
			}
			break;
		case 10:
			if(isWhere == 0){
				splashPg.SetActive(true);
				noticePg.SetActive(false);
			} else{
				gamePg.SetActive(true);
				noticePg.SetActive(false);
				GC.ResetUpButtons();
				GC.signalIndi1.gameObject.SetActive(false);
				GC.signalIndi2.gameObject.SetActive(true);
				GC.ResetCardRotation();
			}
			break;
		case 11:
			quit = true;
			Debug.Log ("Game Quit");

			// Flips "SwitchMusic" between 0 and 1 on every quit.
			if (PlayerPrefs.GetInt ("SwitchMusic") == 0) {
				PlayerPrefs.SetInt ("SwitchMusic", 1);
			} else {
				PlayerPrefs.SetInt ("SwitchMusic", 0);
			}

			PlayerPrefs.SetInt("Tuts", 0);

			// Time.time is the number of seconds since startup, and Convert.ToInt32 rounds it to
			// the nearest integer, so 125.6 seconds is recorded as 126.
			StatTracker.instance.AddIntStat(GC.gameName + "_playtime", Convert.ToInt32(Time.time));
			StatTracker.instance.OverrideUpload();
			ParameterScript.Quit ();
			break;
		}
		// After quitting, the cover is left dark and no fade-in is started.
		if (!quit) {
			StartCoroutine (FadeInAndOutScript (true, -1));
		}
	}
}
