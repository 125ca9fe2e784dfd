/*
 * Blinks a focus block: each cycle waits 0.1 s, shows the block for 0.1 s, hides it, and starts a
 * new cycle while isAnimating stays true.
 */
using UnityEngine;
using System.Collections;

public class ReelFocus : MonoBehaviour {

	GameObject reelFocus_Img;

	[HideInInspector]
	public bool isAnimating;

	void Start(){
		reelFocus_Img = transform.Find ("FocusBlock").gameObject;
		reelFocus_Img.SetActive (false);
	}

	public IEnumerator AnimatedFocus(){
		if (isAnimating) {
			yield return new WaitForSeconds (0.1f);

			reelFocus_Img.SetActive (true);

			yield return new WaitForSeconds (0.1f);

			reelFocus_Img.SetActive (false);

			StartCoroutine (AnimatedFocus ());
		}
	}
}
