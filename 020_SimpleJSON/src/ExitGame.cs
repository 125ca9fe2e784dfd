/*
 * Drives the exit confirmation panel. Start caches the game controller and fade cover, then fills
 * the close label with the "ExitGame" text from TextFile. OpenCloseExitPg starts a coroutine that
 * plays "FadeInExit" when passed false. When passed true, it plays "FadeOutExit" and waits for
 * that clip's length before it clears GC.isInExit and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class ExitGame : MonoBehaviour {

	Game_Control GC;
	FadeScript FS;
	TextFile TF;
	Text closeTxt;

	Animation thisAnim;

	// Use this for initialization
	void Start () {
		//Get script
		TF = GameObject.Find ("TextFile").GetComponent<TextFile>();
		FS = GameObject.Find ("FadeCover").GetComponent<FadeScript>();
		GC = GameObject.Find ("Scripts").transform.Find ("Game_Control").GetComponent<Game_Control> ();
		closeTxt = transform.Find ("CloseDetailsHolder").transform.Find ("Close_Txt").GetComponent<Text> ();
		closeTxt.text = TF.GetText ("ExitGame");
	}

	public void OpenCloseExitPg(bool openClose){
		StartCoroutine (OpenCloseExitPgAnim (openClose));
	}

	public IEnumerator OpenCloseExitPgAnim(bool openClose){
		thisAnim = GetComponent<Animation> ();

		if (!openClose) {
			thisAnim.Play ("FadeInExit");
			yield return new WaitForSeconds(thisAnim["FadeInExit"].length);
		} else {
			thisAnim.Play ("FadeOutExit");
			Debug.Log ("GetsHere");
			yield return new WaitForSeconds(thisAnim["FadeOutExit"].length);
			// The flag is cleared only after the fade-out clip has finished, so the game stays in
			// exit mode until the panel is gone.
			GC.isInExit = false;
			gameObject.SetActive (false);
		}
	}
}
