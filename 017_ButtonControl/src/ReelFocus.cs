/*
 * Makes a focus image blink while isAnimating is true. A caller sets the flag and starts
 * AnimatedFocus. Clearing the flag ends the blinking after the current cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;





public class ReelFocus : MonoBehaviour
{
	GameObject reelFocus_Img;
	[HideInInspector]public bool isAnimating;

	void Start ()
	{
		reelFocus_Img = transform.Find ("FocusBlock").gameObject;
		reelFocus_Img.SetActive (false);
	}
		
	public IEnumerator AnimatedFocus ()
	{
		if (isAnimating) {
			yield return new WaitForSeconds (0.1f);
			reelFocus_Img.SetActive (true);
			yield return new WaitForSeconds (0.1f);
			reelFocus_Img.SetActive (false);
			// Each 0.2 s cycle starts a new coroutine, which checks isAnimating again before
			// blinking.
			StartCoroutine (AnimatedFocus ());
		}
	}
}
