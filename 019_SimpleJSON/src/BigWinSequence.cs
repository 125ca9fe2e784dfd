/*
 * Plays the big-win sequence: a sparks sound and particles, then an overlay and the win image fade
 * in together. Completion of the image fade, reported through a TargetedEvent, drives each next
 * step. FadeOut shows the amount currently on WinDisplay and fades the image back, then FadeDone
 * fades the overlay back. The overlay fades carry no event, so their timing does not drive the
 * chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigWinSequence : MonoBehaviour {
	public ParticleSystem BigWinParticles;
	public Image BigWinImage;
	public Color FromColor;
	public Color ToColor;
	public Image OverlayImage;
	public Color OverlayFromColor;
	public Color OverlayToColor;
	public float OverlaySpeed;
	public float Speed;
	public GameWinEffects BigWinAmount;
	public TubeDisplay WinDisplay;
	public static BigWinSequence Instance;
	// Use this for initialization
	void Start () {
		Instance = this;
	}

	// Update is called once per frame
	void Update () {	
	}
	public void RunBigWin()
	{
		SoundController.Instance.PlaySparksAndBells ();
		BigWinParticles.Play ();
		FadeIn ();
	}
	public void FadeIn()
	{
		TargetedEvent evt = new TargetedEvent ();
		evt.AddListener (FadeOut);
		EnumeratorManager.instance.AddColorImage(OverlayImage, OverlayFromColor, OverlayToColor, OverlaySpeed, false, true, true, null);
		EnumeratorManager.instance.AddColorImage (BigWinImage, FromColor, ToColor, Speed, false, true, true, evt);
	}
	public void FadeOut(object obj)
	{
		BigWinAmount.PlayNoMoveWin (WinDisplay.DisplayNumber);
		TargetedEvent evt = new TargetedEvent ();
		evt.AddListener (FadeDone);
		EnumeratorManager.instance.AddColorImage (BigWinImage, ToColor, FromColor, Speed, false, true, true, evt);
	}
	public void FadeDone(object obj)
	{
		EnumeratorManager.instance.AddColorImage(OverlayImage, OverlayToColor, OverlayFromColor, OverlaySpeed, false, true, true, null);
	}
}
