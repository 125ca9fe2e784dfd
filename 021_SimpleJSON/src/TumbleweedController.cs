/*
 * Plays an idle animation. A coroutine waits waitTime seconds, then checks whether any Activity
 * call came in the last waitTime - 1 seconds (19 s with the default 20). If none did, it plays
 * wind, shows the tumbleweed sprites and starts the animator; otherwise it waits again.
 * TumbleweedDone hides it and restarts the cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TumbleweedController : MonoBehaviour 
{
	public static TumbleweedController instance;

	public float waitTime = 20f;
	public SpriteRenderer TumbleweedSprite;
	public SpriteRenderer TumbleweedShadowSprite;

	string tumbleweedAnimation = "BlowTumbleweed";
	Animator animator;
	DateTime lastTime;
	Coroutine tumbleweed;

	void Awake()
	{
		instance = this;
		animator = GetComponent<Animator>();
		StartTumbleweed();
	}

	void StartTumbleweed()
	{
		// Stops a running wait so only one cycle runs at a time.
		if (tumbleweed != null)
		{
			StopCoroutine(tumbleweed);
		}
		tumbleweed = StartCoroutine("Tumbleweed");
	}

	IEnumerator Tumbleweed()
	{
		// Resetting the clock here means the check after the wait fails on any Activity call
		// during the wait.
		Activity();
		yield return new WaitForSeconds(waitTime);

		TimeSpan span = (DateTime.Now - lastTime);

		if (span.TotalSeconds >= waitTime - 1f)
		{
			SoundController.instance.PlayWind();
			TumbleweedSprite.enabled = true;
			TumbleweedShadowSprite.enabled = true;
			SoundController.instance.ResetMusicIntensity();
			animator.SetBool(tumbleweedAnimation, true);
		}
		else
		{
			StartTumbleweed();
		}
	}

	public void TumbleweedDone()
	{
		TumbleweedSprite.enabled = false;
		TumbleweedShadowSprite.enabled = false;
		animator.SetBool(tumbleweedAnimation, false);

		StartTumbleweed();
	}

	public void Activity()
	{
		lastTime = DateTime.Now;
	}
}
