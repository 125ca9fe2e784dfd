/*
 * Plays the big-win effect: RunBigWin starts the particles and fades BigWinImage from FromColor to
 * ToColor through EnumeratorManager. The event passed with that fade is wired to FadeOut, which
 * tells AdController and fades the image back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BigWinSequence : MonoBehaviour {
	public ParticleSystem BigWinParticles;
	public Image BigWinImage;
	public Color FromColor;
	public Color ToColor;
	public float Speed;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RunBigWin(){
		BigWinParticles.Play ();
		FadeIn ();
	}

	public void FadeIn(){
		
		TargetedEvent tempEvent = new TargetedEvent ();
		tempEvent.AddListener (new UnityAction<object> (FadeOut));
		EnumeratorManager.instance.AddColorImage (BigWinImage, FromColor, ToColor, Speed, false, true, true, tempEvent);
	
	}
	public void FadeOut(object obj){
		AdController.BigWin ();
		// No event is passed, so nothing else is chained after the fade back.
		EnumeratorManager.instance.AddColorImage (BigWinImage, ToColor, FromColor, Speed, false, true, true, null);
	}

}
