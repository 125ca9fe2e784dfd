/*
 * Plays a frame-by-frame splash starting 0.2 s after Start, along with the splash sound and music.
 * Once at least 3 s have passed since updates began and login is complete, it waits one more
 * second, runs the first-run check and disables DisableObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashAnim : MonoBehaviour {
	public GameObject DisableObject;
	public Image TargetSprite;
	public Sprite[] Frames;

	public bool IsAnimating = false;
	public int Frame = 0;
	public float ElapsedTime = 0;
	public float MainElapsedTime = 0;
	/// <summary>
	/// Lets the hide be queued only once: cleared when the delayed hide is queued, and set again on
	/// enable or when the frames finish.
	/// </summary>
	public bool TriggerHide = true;

	void Start()
	{
		EnumeratorManager.instance.AddDelayCallback(this.gameObject, 0.2f, StartAnim);
	}

	/// <summary>
	/// Shown again (an error's re-login), the splash hides again once that login completes.
	/// </summary>
	void OnEnable()
	{
		TriggerHide = true;
	}

	public void StartAnim(object sender)
	{
		IsAnimating = true;

		SoundController.instance.Splash();
		SoundController.instance.PlayMusic();
	}

	void Update()
	{
		MainElapsedTime += Time.deltaTime;

		if (IsAnimating)
		{
			// Frame is elapsed time over FpsRatio, e.g. 0.12 s at 0.04 gives frame 3; past the
			// last frame the animation ends and the last sprite shown stays.
			Frame = Mathf.RoundToInt(ElapsedTime / ReelOptions.Instance.FpsRatio);

			if (Frame < Frames.Length)
			{
				ElapsedTime += Time.deltaTime;

				TargetSprite.sprite = Frames[Frame];
			}else{
				IsAnimating = false;
				TriggerHide = true;
			}
		}

		if (!IsAnimating && MainElapsedTime > 3 && TriggerHide)
		{
			if (ServerInteractionAsync.instance.LoginComplete)
			{
				TriggerHide = false;

				EnumeratorManager.instance.AddDelayCallback(this.gameObject, 1, HideSplash);
			}
		}
	}

	public void HideSplash(object sender)
	{
		GameController.instance.CheckFirstRun();
		DisableObject.SetActive(false);
	}
}
