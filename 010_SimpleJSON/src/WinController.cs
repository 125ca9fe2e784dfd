/*
 * Runs a staged win celebration whose depth depends on how Common.Win compares with the BigWin,
 * HugeWin and MegaWin thresholds. ShowWin resets WinType and, for a win of at least BigWin,
 * schedules NextLevel. NextLevel is a state machine on WinType: each stage sets the next stage,
 * then queues an action whose completion calls NextLevel again, until SequenceDone clears
 * WinShowSequence. HideWin waits on that flag through WaitToClose before reversing the visuals.
 * ConfigureScreens re-fits the shown elements to MainCanvas.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class WinController : MonoBehaviour
{
	#region Reference-WinController
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static WinController instance = null;
	
	public RectTransform MainCanvas = null;
	
	[Header("Status")]
	public bool WinShowSequence = false;
	/// <summary>
	/// Set by ShowWin for every win and cleared only in HideWin's closing branch; it gates
	/// ConfigureScreens and the glow rotation.
	/// </summary>
	public bool WinShowing = false;	
	/// <summary>
	/// Names the stage the next NextLevel call will run, so each stage sets it before queuing the
	/// action that calls back.
	/// </summary>
	public WinType WinType = WinType.None;
	
	[Header("Transition Speeds")]
	public float WinSpeed = 1f;
	
	[Header ("Bar")]
	public Image BottomBarDetail = null;

	[Header("Settigns")]
	public Image SettingsButton = null;

	[Header ("Win")]
	public Image Win = null;
	public Image WinBannerBg = null;
	public Image WinBannerGlow = null;
	public Image FlamesTop = null;
	public Image FlamesBottom = null;
	public Image FlamesTopMega = null;
	public Image FlamesBottomMega = null;
	public Animator WinBanner = null;
	public ImageAnimation FlamesTopAnim = null;
	public ImageAnimation FlamesBottomAnim = null;
	public ImageAnimation FlamesTopAnimMega = null;
	public ImageAnimation FlamesBottomAnimMega = null;
	public Text WinAmount = null;
	/// <summary>
	/// Thresholds compared with Common.Win, and also used as count start and end points. For
	/// Common.Win 120, the text counts 0 to 100 in the BigWin stage, then 100 to 120 in the HugeWin
	/// stage, and the MegaWin stage never runs.
	/// </summary>
	public int BigWin = 50;
	public int HugeWin = 100;
	public int MegaWin = 150;
	public Color HugeWinTextColour;
	public Color MegaWinTextColour;
	public Sprite BigWinSprite = null;
	public Sprite HugeWinSprite = null;
	public Sprite MegaWinSprite = null;
	#endregion	
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
		
		Common.Win = 3500;
	}
	
	public void ConfigureScreens(bool IsLandscape)
	{
		// Without a shown win nothing is resized. Sizes come from MainCanvas.sizeDelta, so they
		// follow the canvas after an orientation change.
		if(WinShowing)
		{
			BottomBarDetail.rectTransform.sizeDelta = new Vector2(0f, MainCanvas.sizeDelta.y);
			EnumeratorManager.instance.AddScaleRectTransform(BottomBarDetail.rectTransform, new Vector3(0f, 100f, 0f), new Vector3(0f, MainCanvas.sizeDelta.y, 0f), WinSpeed);

			Vector2 tempVector;
			tempVector = new Vector2(MainCanvas.sizeDelta.x + 5f, 220f);
			WinBannerBg.rectTransform.sizeDelta = tempVector;
			// While the opening banner scale runs (WinType BigWin) this one replaces it, so it takes
			// over its NextLevel; later a resize does not advance the win sequence.
			EnumeratorManager.instance.AddScaleRectTransform(
				WinBannerBg.rectTransform, 
				null, 
				tempVector, 
				WinSpeed,
				false, 
				false, 
				false, 
				WinType == WinType.BigWin ? NextLevel : (UnityAction<object>)null);

			if(WinType == WinType.HugeWin || WinType == WinType.MegaWin)
			{
				FlamesTop.rectTransform.sizeDelta = new Vector2(MainCanvas.sizeDelta.x, 50f);
				FlamesBottom.rectTransform.sizeDelta = new Vector2(MainCanvas.sizeDelta.x, 50f);
				EnumeratorManager.instance.AddScaleRectTransform(
					FlamesTop.rectTransform, 
					null, 
					new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
					WinSpeed);
				EnumeratorManager.instance.AddScaleRectTransform(
					FlamesBottom.rectTransform, 
					null, 
					new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
					WinSpeed);
				if(WinType == WinType.MegaWin)
				{
					FlamesTopMega.rectTransform.sizeDelta = new Vector2(MainCanvas.sizeDelta.x, 50f);
					FlamesBottomMega.rectTransform.sizeDelta = new Vector2(MainCanvas.sizeDelta.x, 50f);
					EnumeratorManager.instance.AddScaleRectTransform(
						FlamesTopMega.rectTransform, 
						null, 
						new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
						WinSpeed);
					EnumeratorManager.instance.AddScaleRectTransform(
						FlamesBottomMega.rectTransform, 
						null, 
						new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
						WinSpeed);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the sequence only when Common.Win is at least BigWin; below that WinShowing is
	/// still set true but WinShowSequence stays false.
	/// </summary>
	public void ShowWin(float delay = 0f)
	{
		WinType = WinType.None;
		
		WinShowing = true;
		WinShowSequence = Common.Win >= BigWin;
		if(Common.Win >= BigWin)
		{
			SoundController.instance.FadeToWinMusic();
			SoundController.instance.PlayCoinLoop();
			
			// NextLevel runs after delay seconds with WinType None, which begins the chain. For
			// Common.Win 30 with BigWin 50, nothing is queued.
			EnumeratorManager.instance.AddDelayCallback(gameObject, delay, NextLevel);
		}
	}
	
	void NextLevel(object obj)
	{
		// Each case advances WinType and queues its visuals. The callback that continues the chain
		// hangs on the stage's last action: the banner scale, the banner hide animation, or the
		// count.
		switch(WinType)
		{
		// Opening stage: it grows the bottom bar and fades out the settings button. A 0.5 s wait
		// is queued before the banner widening, and the widening's completion runs the BigWin
		// stage.
		case WinType.None:
			HudController.instance.HidePaylineButtons(WinSpeed);
			
			WinType = WinType.BigWin;
			EnumeratorManager.instance.AddScaleRectTransform(
				BottomBarDetail.rectTransform, 
				new Vector3(0f, 100f, 0f), 
				new Vector3(0f, MainCanvas.sizeDelta.y, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddColorImage(SettingsButton, Common.Visible, Common.Invisible, WinSpeed);
			EnumeratorManager.instance.AddWaitBeforeExecute(0.5f);
			EnumeratorManager.instance.AddScaleRectTransform(
				WinBannerBg.rectTransform, 
				null, 
				new Vector3(MainCanvas.sizeDelta.x + 5f, 220f, 0f), 
				WinSpeed,
				false, 
				false, 
				false, 
				NextLevel);
			
			MummyController.instance.JoyJump();
			
			break;
		// Shows the banner with the big win sprite and fades in the amount and glow. It then
		// either escalates through the banner hide animation or counts to the final win and
		// finishes.
		case WinType.BigWin:
			Win.sprite = BigWinSprite;
			Win.enabled = true;
			WinBanner.SetTrigger("Show");
			
			UIController.instance.ShakeCamera();
			SoundController.instance.BlockLand(1f);
			Common.Vibrate();
			
			WinAmount.color = Common.Invisible;
			WinAmount.gameObject.SetActive(true);
			EnumeratorManager.instance.AddColorText(WinAmount, null, Common.Visible, WinSpeed);
			
			WinBannerGlow.color = Common.Invisible;
			WinBannerGlow.gameObject.SetActive(true);
			// A lambda is passed instead of the value, so WinShowing is read each time the
			// condition is evaluated.
			EnumeratorManager.instance.AddRotateRectTransformWhile(WinBannerGlow.rectTransform, () => WinShowing, new Vector3(0f, 0f, 1f));
			EnumeratorManager.instance.AddColorImage(WinBannerGlow, Common.Invisible, Common.Visible, WinSpeed);
			
			// At or above HugeWin, the count stops at HugeWin and the end of the hide animation
			// triggers the next stage. Below it, the count runs to Common.Win and its end triggers
			// SequenceDone.
			if(Common.Win >= HugeWin)
			{
				WinType = WinType.HugeWin;
				
				WinBanner.SetTrigger("Hide");
				EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "HideWinBanner", NextLevel);
				EnumeratorManager.instance.AddCountText(WinAmount, 0, HugeWin, WinSpeed, false, true);
			}
			else
			{
				// Only the final tier reached reports to AdController, so a mega win reports
				// MegaWin alone.
				AdController.BigWin();
				WinType = WinType.SequenceDone;
				
				EnumeratorManager.instance.AddCountText(WinAmount, 0, Common.Win, WinSpeed, false, true, NextLevel);
			}
			break;
		case WinType.HugeWin:
			Win.sprite = HugeWinSprite;
			WinBanner.SetTrigger("Show");
			
			SoundController.instance.BlockLand(1f);
			Common.Vibrate();
			UIController.instance.ShakeCamera();
			
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesTop.rectTransform, 
				null, 
				new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesBottom.rectTransform, 
				null, 
				new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
				WinSpeed);
			
			FlamesTopAnim.Play(0);
			FlamesBottomAnim.Play(0);
			
			EnumeratorManager.instance.AddColorText(WinAmount, null, HugeWinTextColour, WinSpeed);
			
			if(Common.Win >= MegaWin)
			{
				WinType = WinType.MegaWin;
				
				WinBanner.SetTrigger("Hide");
				EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "HideWinBanner", NextLevel);
				EnumeratorManager.instance.AddCountText(WinAmount, HugeWin, MegaWin, WinSpeed, false, true);
			}
			else
			{
				AdController.HugeWin();
				WinType = WinType.SequenceDone;
				EnumeratorManager.instance.AddCountText(WinAmount, HugeWin, Common.Win, WinSpeed, false, true, NextLevel);
			}
			break;
		case WinType.MegaWin:
			Win.sprite = MegaWinSprite;
			WinBanner.SetTrigger("Show");
			SoundController.instance.BlockLand(1f);
			Common.Vibrate();
			UIController.instance.ShakeCamera();
			
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesTopMega.rectTransform, 
				null, 
				new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesBottomMega.rectTransform, 
				null, 
				new Vector3(MainCanvas.sizeDelta.x, 50f, 0f), 
				WinSpeed);
			
			FlamesTopAnimMega.Play(0);
			FlamesBottomAnimMega.Play(0);
			
			EnumeratorManager.instance.AddColorText(WinAmount, null, MegaWinTextColour, WinSpeed);
			
			// Set before the count is queued so that the count's NextLevel callback lands in
			// SequenceDone.
			WinType = WinType.SequenceDone;
			EnumeratorManager.instance.AddCountText(WinAmount, MegaWin, Common.Win, WinSpeed, false, true, NextLevel);
			
			AdController.MegaWin();
			break;
		// Clearing WinShowSequence lets a waiting WaitToClose go on to HideWin. The balance shown
		// comes from the current spin result before any auto spin starts.
		case WinType.SequenceDone:
			WinShowSequence = false;			
			
			SoundController.instance.StopCoinLoop();
			
			HudController.instance.UpdateBalance(GameController.instance.SpinResult.Balance);
			HudController.instance.SpinIfAutoSpin();
			
			break;
		}
	}
	
	/// <summary>
	/// Callback for the banner hide animation queued in HideWin. Once the banner is gone, it hides
	/// the win image and stops all four flame animations.
	/// </summary>
	void WinHideDone(object obj)
	{
		Win.enabled = false;
		
		FlamesTopAnim.Stop(false);
		FlamesBottomAnim.Stop(false);
		
		FlamesTopAnimMega.Stop(false);
		FlamesBottomAnimMega.Stop(false);
	}
	
	/// <summary>
	/// Closes the win, deferring through WaitToClose while the sequence is still running so the
	/// stages play out.
	/// </summary>
	public void HideWin()
	{
		if(WinShowing && WinShowSequence)
		{
			StartCoroutine(WaitToClose());
		}
		else
		{
			// Also taken after a win below BigWin, where ShowWin set WinShowing without a
			// sequence, so the closing animations run then too.
			SoundController.instance.FadeToNormalMusic();
			
			WinShowing = false;
			
			EnumeratorManager.instance.AddColorImage(
				WinBannerGlow, 
				Common.Visible, 
				Common.Invisible, 
				WinSpeed,
				true);
			
			EnumeratorManager.instance.AddColorText(WinAmount, null, Common.Invisible, WinSpeed);
			
			EnumeratorManager.instance.AddScaleRectTransform(
				BottomBarDetail.rectTransform, 
				new Vector3(0f, MainCanvas.sizeDelta.y, 0f), 
				new Vector3(0f, 100f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddColorImage(SettingsButton, Common.Invisible, Common.Visible, WinSpeed);
			// Widths go to 0 while heights stay, so each element collapses sideways. Flames of
			// both tiers collapse whether or not they were shown.
			EnumeratorManager.instance.AddScaleRectTransform(
				WinBannerBg.rectTransform, 
				null, 
				new Vector3(0f, 220f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesTop.rectTransform, 
				null, 
				new Vector3(0f, 50f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesBottom.rectTransform, 
				null, 
				new Vector3(0f, 50f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesTopMega.rectTransform, 
				null, 
				new Vector3(0f, 50f, 0f), 
				WinSpeed);
			EnumeratorManager.instance.AddScaleRectTransform(
				FlamesBottomMega.rectTransform, 
				null, 
				new Vector3(0f, 50f, 0f), 
				WinSpeed);
			
			WinBanner.SetTrigger("Hide");
			
			MummyController.instance.AfterJoyJump();
			
			EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "HideWinBanner", WinHideDone);
			
			// Only the normal flames are stopped here; WinHideDone stops the mega ones, along with
			// the normal ones again.
			FlamesTopAnim.Stop(false);
			FlamesBottomAnim.Stop(false);
			
			HudController.instance.ShowPaylineButtons();
		}
	}
	
	/// <summary>
	/// Polls WinShowSequence every 0.1 s, waiting at least once even if the flag is already false.
	/// It then calls HideWin again, which takes the closing branch.
	/// </summary>
	IEnumerator WaitToClose()
	{
		do
		{
			yield return new WaitForSeconds(0.1f);
		}
		while(WinShowSequence);
		HideWin();
	}
}
