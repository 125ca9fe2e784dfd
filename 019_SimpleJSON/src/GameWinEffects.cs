/*
 * Shows a signed win amount on a tube display with a dollar sign and background. PlayWin slides it
 * from one marker to another, while PlayNoMoveWin holds it in place for WaitTime seconds. Both
 * paths end in DoneMove, which hides the graphics and clears IsPlaying, so callers can poll
 * DonePlaying to wait for the effect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//This handles the end of game win effects
public class GameWinEffects : MonoBehaviour
{
	public static GameWinEffects Instance;
	public Transform WinObj;
	public Transform FromTargetObj;
	public Transform ToTargetObj;
	public TubeDisplay NumberDisp;
	public Image Dollar;
	public Image Background;
	public float Speed;
	public float WaitTime = 4f;
	public bool IsPlaying = false;
	public bool OverrideSingleTon = true;
	public void PlayWin(int Amount)
	{
		IsPlaying = true;
		bool Negative = Amount < 0;
		int w = Mathf.Abs(Amount);
		// The display gets the magnitude; the sign goes into the first tube after Refresh, so it
		// is the last sprite set there.
		NumberDisp.DisplayNumber = w;
		NumberDisp.Refresh ();
		if (Negative) {
			NumberDisp.Tubes [0].sprite = NumberMap.Instance.GetSprite ("-");
		} else {
			NumberDisp.Tubes [0].sprite = NumberMap.Instance.GetSprite ("+");
		}
		TargetedEvent evt = new TargetedEvent ();
		evt.AddListener (DoneMove);
		transform.position = FromTargetObj.position;
		EnumeratorManager.instance.AddMoveTransformLocal (WinObj, FromTargetObj.position, ToTargetObj.position, Speed, autoDisableShader: false, autoDeleteGameObject: true, disableUiElementOnDone: true, doneEvent: evt);
		Show ();
	}
	public void PlayNoMoveWin(int Amount)
	{
		IsPlaying = true;
		bool Negative = Amount < 0;
		int w = Mathf.Abs(Amount);
		NumberDisp.DisplayNumber = w;
		NumberDisp.Refresh ();
		if (Negative) {
			NumberDisp.Tubes [0].sprite = NumberMap.Instance.GetSprite ("-");
		} else {
			NumberDisp.Tubes [0].sprite = NumberMap.Instance.GetSprite ("+");
		}
		Show ();
		StartCoroutine (WaitForTime ());
	}
	IEnumerator WaitForTime()
	{
		yield return new WaitForSeconds (WaitTime);
		// DoneMove ignores its argument, so null is enough here.
		DoneMove (null);
	}
	void DoneMove(object obj)
	{
		Hide ();
		IsPlaying = false;
	}
	void Show()
	{
		Dollar.enabled = true;
		Background.enabled = true;
		for (int i = 0; i < NumberDisp.Tubes.Length; i++) {
			NumberDisp.Tubes [i].enabled = true;
		}
	}
	void Hide()
	{
		Dollar.enabled = false;
		Background.enabled = false;
		for (int i = 0; i < NumberDisp.Tubes.Length; i++) {
			NumberDisp.Tubes [i].enabled = false;
		}
	}
	public bool DonePlaying()
	{
		return !IsPlaying;
	}
	void Start ()
	{
		// With OverrideSingleTon off, this copy leaves Instance to another GameWinEffects.
		if (OverrideSingleTon) {
			Instance = this;
		}
	}
	void Update ()
	{
	}
}
