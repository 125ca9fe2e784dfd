/*
 * Plays a frame-by-frame big-win animation on an overlay, then hides it. StartAnim activates
 * DisableObject and zeroes the timers. Update derives the frame from elapsed time and
 * ReelOptions.Instance.FpsRatio, and after the last frame it notifies AdController and arms
 * TriggerHide. HideBigWin then records a stat, calls CheckFirstRun and deactivates the overlay.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BigWin : MonoBehaviour
{
	public bool IsAnimating;

	public static BigWin Instance;

	public GameObject DisableObject;

	public Image TargetSprite;

	public Sprite[] Frames;

	public int Frame;

	public float ElapsedTime;

	public float MainElapsedTime;

	public bool TriggerHide;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}

	public void StartAnim(object sender)
	{
		DisableObject.SetActive(true);
		Frame = 0;
		ElapsedTime = 0f;
		MainElapsedTime = 0f;
		IsAnimating = true;
	}

	private void Update()
	{
		MainElapsedTime += Time.deltaTime;
		if (IsAnimating)
		{
			// Rounded frame index, e.g. ElapsedTime 0.13 with FpsRatio 0.04 gives 3.25, so frame
			// 3; an index reaching Frames.Length ends the animation.
			Frame = Mathf.RoundToInt(ElapsedTime / ReelOptions.Instance.FpsRatio);
			if (Frame < Frames.Length)
			{
				ElapsedTime += Time.deltaTime;
				TargetSprite.sprite = Frames[Frame];
			}
			else
			{
				IsAnimating = false;
				TriggerHide = true;
				AdController.BigWin();
			}
		}
		// MainElapsedTime counts from StartAnim even after the frames finish, so a short animation
		// still waits until over three seconds have passed before the one-second delayed hide is
		// scheduled.
		if (!IsAnimating && MainElapsedTime > 3f && TriggerHide)
		{
			// Cleared first so the delayed hide is scheduled once rather than on every later
			// frame.
			TriggerHide = false;
			EnumeratorManager.instance.AddDelayCallback(base.gameObject, 1f, HideBigWin);
		}
	}

	public void HideBigWin(object sender)
	{
		StatTracker.instance.AddIntStat("ROR_BigWin", 1);
		GameController.instance.CheckFirstRun();
		DisableObject.SetActive(false);
	}
}
