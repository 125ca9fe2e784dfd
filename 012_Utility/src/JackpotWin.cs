using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Plays a frame-by-frame jackpot animation on an overlay and hides it afterward. StartAnim
/// activates DisableObject and zeroes the timers. Update shows the frame found by rounding
/// ElapsedTime / ReelOptions.Instance.FpsRatio, and past the last frame it stops and arms
/// TriggerHide. Once over three seconds have passed since StartAnim, HideJackpotWin runs one second
/// later, calling CheckFirstRun and deactivating the overlay.
/// </summary>
public class JackpotWin : MonoBehaviour
{
	public bool IsAnimating;

	public static JackpotWin Instance;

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
			// E.g. FpsRatio 0.04 and ElapsedTime 0.13 give 3.25, shown as frame 3.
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
			}
		}
		if (!IsAnimating && MainElapsedTime > 3f && TriggerHide)
		{
			// Cleared before scheduling so only one delayed hide is queued.
			TriggerHide = false;
			EnumeratorManager.instance.AddDelayCallback(base.gameObject, 1f, HideJackpotWin);
		}
	}

	public void HideJackpotWin(object sender)
	{
		GameController.instance.CheckFirstRun();
		DisableObject.SetActive(false);
	}
}
