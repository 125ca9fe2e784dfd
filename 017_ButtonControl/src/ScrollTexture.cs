/*
 * Scrolls a renderer's texture vertically while canScroll is set. It also plays drop and exit
 * animations that turn the scrolling on and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;





public class ScrollTexture : MonoBehaviour
{
	public float scrollSpeed;
	public bool canScroll;
	public float xOffset;
	Renderer rend;
	public float offset;

	void Start ()
	{
		rend = GetComponent<Renderer> ();
	}

	void Update ()
	{
		if (canScroll) {
			// The offset grows each frame. With scrollSpeed 2 at 60 fps it rises by about 0.033
			// per frame, while the x offset stays at xOffset.
			offset += (scrollSpeed * Time.deltaTime);

			rend.material.SetTextureOffset ("_MainTex", new Vector2 (xOffset, offset));
		}
	}

	public IEnumerator PlayDrop ()
	{
		rend.material.SetTextureOffset ("_MainTex", new Vector2 (xOffset, offset));
		GetComponent<Animation> ().Play ("ScrollReelDrop");
		// Scrolling starts only after the full length of the drop clip.
		yield return new WaitForSeconds (GetComponent<Animation> () ["ScrollReelDrop"].length);
		canScroll = true;
	}

	public void PlayExit()
	{
		GetComponent<Animation> ().Play ("ScrollReelExit");
		// The offset is kept, so the next PlayDrop continues from where scrolling stopped.
		canScroll = false;
	}
}
