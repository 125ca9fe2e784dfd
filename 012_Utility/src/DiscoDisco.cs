/*
 * Flashes a set of UI images through random colors for a set time, then restores their original
 * colors. StartDisco saves each image's color and starts a round of color tweens. The tween on the
 * last image calls EndDisco, which waits SwitchDelay before DelayDone either starts another round
 * or resets. Update advances ElapsedTime only while the effect is active, and Reset also records a
 * jackpot stat and calls AdController.MegaWin.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DiscoDisco : MonoBehaviour
{
	public static DiscoDisco Instance;

	public Image[] Images;

	private Color[] Colors;

	public float Duration;

	public float SwitchSpeed = 0.2f;

	public float SwitchDelay;

	public Color ColorRangeFrom;

	public Color ColorRangeTo;

	private float ElapsedTime;

	private bool DiscoActive;

	public void StartDisco()
	{
		// Rebuilt on every start, so Reset restores the colors the images had when StartDisco was
		// last called.
		Colors = new Color[Images.Length];
		for (int i = 0; i < Images.Length; i++)
		{
			Colors[i] = Images[i].color;
		}
		ElapsedTime = 0f;
		DiscoActive = true;
		GoDisco();
	}

	public void GoDisco()
	{
		for (int i = 0; i < Images.Length - 2; i++)
		{
			// Each channel is drawn separately between the matching channels of ColorRangeFrom and
			// ColorRangeTo; alpha takes the Color constructor's default of 1.
			Color color = new Color(UnityEngine.Random.Range(ColorRangeFrom.r, ColorRangeTo.r), UnityEngine.Random.Range(ColorRangeFrom.g, ColorRangeTo.g), UnityEngine.Random.Range(ColorRangeFrom.b, ColorRangeTo.b));
			EnumeratorManager.instance.AddColorImage(Images[i], null, color, SwitchSpeed);
		}
		Color color2 = new Color(UnityEngine.Random.Range(ColorRangeFrom.r, ColorRangeTo.r), UnityEngine.Random.Range(ColorRangeFrom.g, ColorRangeTo.g), UnityEngine.Random.Range(ColorRangeFrom.b, ColorRangeTo.b));
		// Only this tween carries the EndDisco callback, so the round chain continues from the
		// last image; an empty Images array makes this index -1 and throws.
		EnumeratorManager.instance.AddColorImage(Images[Images.Length - 1], null, color2, SwitchSpeed, false, false, false, EndDisco);
	}

	public void EndDisco(object sender)
	{
		EnumeratorManager.instance.AddDelayCallback(base.gameObject, SwitchDelay, DelayDone);
	}

	public void DelayDone(object sender)
	{
		// Checked only between rounds, so the effect can run past Duration by up to one round plus
		// SwitchDelay.
		if (ElapsedTime <= Duration)
		{
			GoDisco();
			return;
		}
		DiscoActive = false;
		Reset();
	}

	public void Reset()
	{
		for (int i = 0; i < Images.Length; i++)
		{
			EnumeratorManager.instance.AddColorImage(Images[i], null, Colors[i], SwitchSpeed);
		}
		StatTracker.instance.AddIntStat("ROR_Jackpot", 1);
		AdController.MegaWin();
	}

	private void Start()
	{
		Instance = this;
	}

	private void Update()
	{
		if (DiscoActive)
		{
			ElapsedTime += Time.deltaTime;
		}
	}
}
