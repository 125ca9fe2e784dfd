/*
 * Cycles TargetImage through AnimSprites, one frame every WaitBetweenFrames seconds, wrapping back
 * to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimScroller : MonoBehaviour
{
	public float WaitBetweenFrames = .5f;
	public Image TargetImage;
	public Sprite[] AnimSprites;
	public bool Running;
	public int CurrentIndex = 0;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (StepAnim ());
	}
	
	void Update ()
	{
	
	}
	IEnumerator StepAnim()
	{
		// Running is read at Start and after each frame; once it is false the loop ends and
		// nothing here restarts it.
		while(Running)
		{
			yield return new WaitForSeconds(WaitBetweenFrames);
			CurrentIndex++;
			if(CurrentIndex >= AnimSprites.Length)
			{
				CurrentIndex = 0;
			}
			TargetImage.sprite = AnimSprites[CurrentIndex];
		}
	}
}
