/*
 * Drives the HUD of a reel-spinning game. It fades in the bottom bar, the texts, the spin button
 * and the payline buttons, and switches layout between landscape and portrait. It counts the
 * balance and win displays toward new values. It turns pointer input into payline hovering, a tap
 * to spin, or a hold that starts autospin. The flags HudShowing, HudChanging, CanSpin, Spinning,
 * AutoSpinOn and the two Tracking flags are shared by these paths and decide whether input is
 * acted on. ShowScreen fades the bar with BarShowDone as its callback, which chains into ShowSpin,
 * and SpinShowDone clears HudChanging. Spin charges the bet and asks the server for a result,
 * SpinDone clears Spinning, and SpinIfAutoSpin picks what follows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class HudController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	/// <summary>
	/// Shared instance set in Awake; any later HudController destroys its own GameObject.
	/// </summary>
	public static HudController instance;
	public RectTransform MainCanvas;
	public Canvas Canvas;

	// status
	[Header("Status")]
	public bool HudShowing = true;
	/// <summary>
	/// While true, OnPointerDown and Spin do nothing; it is cleared by BarShowDone or SpinShowDone.
	/// </summary>
	public bool HudChanging = false;
	/// <summary>
	/// BarShowDone reads this together with CanSpin to decide whether to chain into ShowSpin.
	/// </summary>
	public bool SpinShouldShow = false;
	public bool CanSpin = true;
	/// <summary>
	/// True from Spin until SpinDone; it keeps SpinArrow re-queuing itself and blocks a second
	/// Spin.
	/// </summary>
	public bool Spinning = false;
	/// <summary>
	/// Set when a press lands on a payline button, so OnDrag keeps updating the hover until
	/// OnPointerUp clears it.
	/// </summary>
	public bool TrackingPaylines = false;
	/// <summary>
	/// True while a press on the spin button is held; releasing while it is still true counts as a
	/// tap spin.
	/// </summary>
	public bool TrackingSpinButton = false;

	// transition speeds
	[Header("Transition Speeds")]
	public float FadeSpeed = 1.0f;
	public float MoveSpeed = 1.0f;
	public float SpinSpeed = 1.0f;
	/// <summary>
	/// Seconds the press must be held, counted after the 0.3 s delay in CheckAutoSpin, to start
	/// autospin; it also scales the arrow fill.
	/// </summary>
	public float AutoSpinTime = 0.5f;

	// autospin
	private System.DateTime BeginPressSpinButton;

	// buttons
	[Header("Bar")]
	public Image BottomBar;
	public Image BottomBarDetail;
	public RectTransform InfoTextCenter;
	public Color BottomBarDetailColor;
	/// <summary>
	/// Same RGB as BottomBarDetailColor with alpha 0, so a fade between the two changes only
	/// opacity.
	/// </summary>
	private Color BottomBarDetailInvisible;

	[Header("Spin Button")]
	public Image SpinHorizontal;
	public Image SpinVertical;
	public Image SpinHorizontalArrow;
	public Image SpinVerticalArrow;
	public Image SpinHorizontalArrowChild;
	public Image SpinVerticalArrowChild;
	/// <summary>
	/// While on, SetSpinButtonInactive leaves the arrows lit and SpinIfAutoSpin starts the next
	/// spin.
	/// </summary>
	public bool AutoSpinOn = false;

	public Color InactiveColor;

	[Header("Settigns")]
	public Image SettingsButton;

	// text
	[Header("Text")]
	public Text BalanceText;
	public Text BetText;
	public Text WinText;
	public Text BalanceHeader;
	public Text BetHeader;
	public Text WinHeader;

	// text colours
	[Header("Text Colours")]
	public Color HeaderColour;
	public Color TextColour;
	private Color HeaderColourInvisible;
	private Color TextColourInvisible;

	// paylines
	[Header("Paylines")]
	public GameObject PaylineHorizontalContainer;
	private PaylineButton[] PaylineHorizontalButtons;
	public GameObject PaylineVerticalContainer1;
	public GameObject PaylineVerticalContainer2;
	/// <summary>
	/// Buttons of both portrait containers in one array, the first container's buttons before the
	/// second's.
	/// </summary>
	private PaylineButton[] PaylineVerticalButtons;

	void Awake () {
		// enforce singleton
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			// Destroy takes effect later, so the rest of Awake still runs on the duplicate.
			Destroy (this.gameObject);
		}

		// The alpha-0 colours must be built before Invisible() assigns them.
		BottomBarDetailInvisible = new Color (BottomBarDetailColor.r, BottomBarDetailColor.g, BottomBarDetailColor.b, 0f);
		HeaderColourInvisible = new Color (HeaderColour.r, HeaderColour.g, HeaderColour.b, 0f);
		TextColourInvisible = new Color (TextColour.r, TextColour.g, TextColour.b, 0f);

		Invisible ();
		// The default GetComponentsInChildren skips inactive objects, so only buttons active at
		// Awake are collected.
		PaylineHorizontalButtons = PaylineHorizontalContainer.GetComponentsInChildren<PaylineButton> ();
		List<PaylineButton> TempList = new List<PaylineButton> ();
		PaylineVerticalContainer1.GetComponentsInChildren<PaylineButton> (TempList);
		List<PaylineButton> TempList2 = new List<PaylineButton> ();
		PaylineVerticalContainer2.GetComponentsInChildren<PaylineButton> (TempList2);
		TempList.AddRange (TempList2);
		PaylineVerticalButtons = TempList.ToArray ();
	}
		
	/// <summary>
	/// Returns to the hidden state: clears the status flags, gives the bar, spin images and texts
	/// alpha 0, and empties the arrow fill. The settings button and payline buttons are left
	/// untouched.
	/// </summary>
	public void Invisible () {
		HudShowing = false;
		HudChanging = false;
		CanSpin = false;
		SpinShouldShow = false;

		BottomBar.color = Common.Invisible;
		BottomBarDetail.color = BottomBarDetailInvisible;

		SpinHorizontal.color = Common.Invisible;
		SpinVertical.color = Common.Invisible;
		SpinHorizontalArrow.color = Common.Invisible;
		SpinVerticalArrow.color = Common.Invisible;
		SpinHorizontalArrowChild.color = Common.Invisible;
		SpinVerticalArrowChild.color = Common.Invisible;

		BalanceText.color = TextColourInvisible;
		BetText.color = TextColourInvisible;
		WinText.color = TextColourInvisible;
		BalanceHeader.color = HeaderColourInvisible;
		BetHeader.color = HeaderColourInvisible;
		WinHeader.color = HeaderColourInvisible;

		// The arrows start empty; CheckAutoSpin fills them while the spin button is held.
		SpinHorizontalArrow.fillAmount = 0f;
		SpinVerticalArrow.fillAmount = 0f;
	}

	public void ShowScreen () {
		HudChanging = true;
		HudShowing = true;
		SpinShouldShow = true;

		EnumeratorManager.instance.AddColorImage (BottomBar, Common.Invisible, Common.Visible, FadeSpeed, false, true, false, BarShowDone);
		EnumeratorManager.instance.AddColorImage (BottomBarDetail, BottomBarDetailInvisible, BottomBarDetailColor, FadeSpeed, false, true, false, null);
		EnumeratorManager.instance.AddColorImage (SettingsButton, Common.Invisible, Common.Visible, FadeSpeed, false, true, false, null);

		MummyController.instance.HideClouds ();

		// Texts appear at once while the bar, its detail and the settings button fade.
		BalanceText.color = TextColour;
		BetText.color = TextColour;
		WinText.color = TextColour;
		BalanceHeader.color = HeaderColour;
		BetHeader.color = HeaderColour;
		WinHeader.color = HeaderColour;
	}

	/// <summary>
	/// Sets CanSpin before BarShowDone can run again, so a later BarShowDone only clears
	/// HudChanging and does not call ShowSpin twice.
	/// </summary>
	public void ShowSpin () {
		SpinShouldShow = true;

		CanSpin = true;
		HudChanging = true;

		MummyController.instance.ShowMummy ();

		// Landscape fades the horizontal button in. Portrait makes the vertical button visible at
		// once and slides it from (50,50) to (-50,50). Both paths hand SpinShowDone to
		// EnumeratorManager.
		if (Common.IsLandscape) {
			EnumeratorManager.instance.AddColorImage (SpinHorizontal, Common.Invisible, Common.Visible, FadeSpeed, false, true, false, SpinShowDone);
			EnumeratorManager.instance.AddColorImage (SpinHorizontalArrow, Common.Invisible, Common.Visible, FadeSpeed, false, true, false, null);
			EnumeratorManager.instance.AddColorImage (SpinHorizontalArrowChild, Common.Invisible, Common.Visible, FadeSpeed, false, true, false, null);
		} else {
			Vector3 Start = new Vector3 (50, 50, 0);
			Vector3 End = new Vector3 (-50, 50, 0);
			SpinVertical.rectTransform.anchoredPosition3D = Start;
			SpinVertical.color = Common.Visible;
			SpinVerticalArrow.color = Common.Visible;
			SpinVerticalArrowChild.color = Common.Visible;
			EnumeratorManager.instance.AddMoveRectTransform (SpinVertical.rectTransform, Start, End, MoveSpeed, false, false, false, SpinShowDone);
		}
	}

	public void ShowPaylineButtons () {
		// Buttons of both layouts are reset to invisible and faded in, including the set whose
		// container is then deactivated.
		foreach (PaylineButton button in PaylineHorizontalButtons) {
			button.myImg.color = Common.Invisible;
			EnumeratorManager.instance.AddColorImage (button.myImg, Common.Invisible, Common.Visible, FadeSpeed, false, false, false, null);
		}
		foreach (PaylineButton button in PaylineVerticalButtons) {
			button.myImg.color = Common.Invisible;
			EnumeratorManager.instance.AddColorImage (button.myImg, Common.Invisible, Common.Visible, FadeSpeed, false, false, false, null);
		}

		if (Common.IsLandscape) {
			PaylineHorizontalContainer.SetActive (true);
			PaylineVerticalContainer1.SetActive (false);
			PaylineVerticalContainer2.SetActive (false);
		} else {
			PaylineHorizontalContainer.SetActive (false);
			PaylineVerticalContainer1.SetActive (true);
			PaylineVerticalContainer2.SetActive (true);
		}
	}

	/// <summary>
	/// Fades every payline button of both layouts from visible to invisible at the given speed.
	/// </summary>
	public void HidePaylineButtons (float speed) {
		foreach (PaylineButton button in PaylineHorizontalButtons) {
			EnumeratorManager.instance.AddColorImage (button.myImg, Common.Visible, Common.Invisible, speed, false, false, false, null);
		}
		foreach (PaylineButton button in PaylineVerticalButtons) {
			EnumeratorManager.instance.AddColorImage (button.myImg, Common.Visible, Common.Invisible, speed, false, false, false, null);
		}
	}

	/// <summary>
	/// Shows only the spin button for the given orientation. The rest applies only while the HUD is
	/// showing: the info text's right offset becomes -10 (landscape) or -100 (portrait) with y
	/// unchanged, the matching payline containers turn on, and the arrows are lit when CanSpin or
	/// AutoSpinOn, otherwise tinted InactiveColor.
	/// </summary>
	public void ConfigureScreens (bool IsLandscape) {
		if (IsLandscape) {
			SpinHorizontal.gameObject.SetActive (true);
			SpinVertical.gameObject.SetActive (false);

			if (HudShowing) {
				InfoTextCenter.offsetMax = new Vector2 (-10, InfoTextCenter.offsetMax.y);

				PaylineHorizontalContainer.SetActive (true);
				PaylineVerticalContainer1.SetActive (false);
				PaylineVerticalContainer2.SetActive (false);

				SpinHorizontal.color = Common.Visible;
				if (CanSpin || AutoSpinOn) {
					SpinHorizontalArrow.color = Common.Visible;
					SpinHorizontalArrowChild.color = Common.Visible;
				} else {
					SpinHorizontalArrow.color = InactiveColor;
					SpinHorizontalArrowChild.color = InactiveColor;
				}
			}
		} else {
			SpinHorizontal.gameObject.SetActive (false);
			SpinVertical.gameObject.SetActive (true);

			if (HudShowing) {
				InfoTextCenter.offsetMax = new Vector2 (-100, InfoTextCenter.offsetMax.y);

				PaylineHorizontalContainer.SetActive (false);
				PaylineVerticalContainer1.SetActive (true);
				PaylineVerticalContainer2.SetActive (true);
				SpinVertical.color = Common.Visible;
				if (CanSpin || AutoSpinOn) {
					SpinVerticalArrow.color = Common.Visible;
					SpinVerticalArrowChild.color = Common.Visible;
				} else {
					SpinVerticalArrow.color = InactiveColor;
					SpinVerticalArrowChild.color = InactiveColor;
				}
			}
		}
	}

	// text stuff
	public void UpdateBet () {
		BetText.text = Common.TotalBet.ToString ();
	}

	public void UpdateWin () {
		// Counts from the number shown, so the text must hold an integer for Convert.ToInt32. If
		// the display is above the new win, for example 500 against 120, counting restarts from 0
		// and runs 0→120.
		int InitialWin = System.Convert.ToInt32 (WinText.text);
		if (InitialWin > Common.Win)
			InitialWin = 0;
		EnumeratorManager.instance.AddCountText (WinText, InitialWin, Common.Win, 1, false, false, null);
	}

	public void SetBalance (double Balance) {
		Common.Balance = Balance;
		// Convert.ToInt32(double) rounds to nearest with ties to even: 10.5 shows as 10 and 11.5
		// as 12.
		BalanceText.text = System.Convert.ToInt32 (Common.Balance).ToString ();
	}

	public void UpdateBalance (double Balance) {
		// The shown value is read before Common.Balance changes. With 1000 shown and a bet of 50,
		// Spin passes 950 and the text counts 1000→950.
		int InitialBalance = System.Convert.ToInt32 (BalanceText.text);
		Common.Balance = Balance;
		EnumeratorManager.instance.AddCountText (BalanceText, InitialBalance, Balance, 1, false, false, null);
	}

	private void ShowBroke () {
		// Tints the balance header and text red; ShowBrokeDone, given to the header's tint,
		// returns them to white and HeaderColour.
		EnumeratorManager.instance.AddColorText (BalanceHeader, null, Color.red, 4, false, false, false, ShowBrokeDone);
		EnumeratorManager.instance.AddColorText (BalanceText, null, Color.red, 4, false, false, false, null);
	}

	private void ShowBrokeDone (object obj) {
		EnumeratorManager.instance.AddColorText (BalanceText, null, Color.white, 4, false, false, false, null);
		EnumeratorManager.instance.AddColorText (BalanceHeader, null, HeaderColour, 4, false, false, false, null);
	}

	public void SpinIfAutoSpin () {
		// A ready ad takes priority: it is shown, autospin stops and the button is re-enabled
		// instead of spinning.
		if (AdController.AdReady) {
			AdController.ShowAd ();
			TurnOffAutospin ();
			SetSpinButtonActive ();
		} else if (AutoSpinOn) {
			// Spin requires CanSpin, which SetSpinButtonInactive cleared during the previous spin.
			CanSpin = true;
			Spin ();
		} else {
			SetSpinButtonActive ();
		}
	}

	public void SetSpinButtonInactive () {
		CanSpin = false;

		if (!AutoSpinOn) {
			SpinHorizontalArrow.color = InactiveColor;
			SpinHorizontalArrowChild.color = InactiveColor;
			SpinVerticalArrow.color = InactiveColor;
			SpinVerticalArrowChild.color = InactiveColor;
		}
	}

	public void SetSpinButtonActive () {
		CanSpin = true;

		SpinHorizontalArrow.color = Common.Visible;
		SpinHorizontalArrowChild.color = Common.Visible;
		SpinVerticalArrow.color = Common.Visible;
		SpinVerticalArrowChild.color = Common.Visible;
	}

	// spin button
	public void Spin () {
		// Spins only when no HUD transition is running, no spin is in progress, spinning is
		// allowed and the splash is not showing.
		if (!HudChanging && !Spinning && CanSpin && !SplashController.instance.SplashShowing) {
			// If the balance cannot cover TotalBetCoinsize, the balance flashes and autospin
			// stops, which ends an autospin chain.
			if (Common.Balance < Common.TotalBetCoinsize) {
				ShowBroke ();
				TurnOffAutospin ();
			} else {
				UpdateBalance (Common.Balance - Common.TotalBetCoinsize);
				// Only manual spins are counted here; autospin is counted once, in CheckAutoSpin,
				// when it starts.
				if (!AutoSpinOn) {
					StatTracker.instance.AddIntStat (Common.Stats.mf_spin.ToString (), 1);
				}

				SoundController.instance.Click (0, 0.5f);
				SetSpinButtonInactive ();
				// Spinning must be true before SpinArrow, which rotates only while it is set.
				Spinning = true;
				SpinArrow (null);

				if (SettingsController.instance.SettingsShowing)
					SettingsController.instance.Settings ();
				if (WinController.instance.WinShowing)
					WinController.instance.HideWin ();

				// The server request comes last, after the balance, button and flags are updated.
				ServerInteractionAsync.instance.Spin ();
			}
		}

	}

	public void SpinDone () {
		// Clearing Spinning makes SpinArrow stop re-queuing after its current turn.
		Spinning = false;
		GameController.instance.StartActions ();
	}

	/// <summary>
	/// Turns both arrow children -360° about z. Only the vertical rotation passes SpinArrow as its
	/// callback, so that chain alone repeats the loop for both.
	/// </summary>
	private void SpinArrow (object obj) {
		if (Spinning) {
			EnumeratorManager.instance.AddRotateRectTransform (SpinVerticalArrowChild.rectTransform, null, new Vector3 (0, 0, -360), SpinSpeed, false, false, false, true, SpinArrow);
			EnumeratorManager.instance.AddRotateRectTransform (SpinHorizontalArrowChild.rectTransform, null, new Vector3 (0, 0, -360), SpinSpeed, false, false, false, true, null);
		}
	}

	// done methods within component
	private void BarShowDone (object obj) {
		// The spin button is chained in only when it should show and has not been enabled yet;
		// otherwise the transition ends here.
		if (SpinShouldShow && !CanSpin) {
			ShowSpin ();
		} else {
			HudChanging = false;
		}
	}

	private void SpinShowDone (object obj) {
		HudChanging = false;
	}

	// pointer stuff
	public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData) {
		if (!HudChanging && HudShowing) {
			// Payline buttons win over the spin button when a press hits both.
			if (UpdatePaylines (eventData.position)) {
				TrackingPaylines = true;
			} else if (AutoSpin (eventData.position) && !TrackingSpinButton) {
				// 1st: set tracking to true
				// 2nd: start checking duration to know whether to start autospin
				// 3rd: stop checking duration when 'up' is detected

				if (!AutoSpinOn) {
					if (CanSpin) {
						TrackingSpinButton = true;
						// Stopping by name first keeps a single hold timer running.
						StopCoroutine ("CheckAutoSpin");
						StartCoroutine ("CheckAutoSpin");
					}
				} else {
					// A press during autospin only turns it off; TrackingSpinButton stays false,
					// so the release does not spin.
					TurnOffAutospin ();
				}
			}
		}
	}

	/// <summary>
	/// After 0.3 s it fills the arrows with elapsed/AutoSpinTime: with AutoSpinTime 0.5 and 0.25 s
	/// elapsed, fill is 0.5. A release during the delay or the loop clears TrackingSpinButton, so
	/// OnPointerUp makes a tap spin and this coroutine ends without autospin.
	/// </summary>
	IEnumerator CheckAutoSpin () {
		yield return new WaitForSeconds (0.3f);
		// Timing starts after the delay, so the full hold is about 0.3 s + AutoSpinTime.
		BeginPressSpinButton = System.DateTime.Now;
		System.TimeSpan dif = System.DateTime.Now - BeginPressSpinButton;

		while (dif.TotalSeconds < AutoSpinTime && TrackingSpinButton) {
			dif = System.DateTime.Now - BeginPressSpinButton;
			float fillAmount = (float) dif.TotalSeconds / AutoSpinTime;
			SpinHorizontalArrow.fillAmount = fillAmount;
			SpinVerticalArrow.fillAmount = fillAmount;
			yield return new WaitForFixedUpdate ();
		}

		// Still tracking means the hold lasted the full time. Clearing TrackingSpinButton before
		// Spin keeps OnPointerUp from spinning a second time.
		if (TrackingSpinButton) {
			SpinHorizontalArrowChild.color = InactiveColor;
			SpinVerticalArrowChild.color = InactiveColor;

			TrackingSpinButton = false;
			AutoSpinOn = true;
			StatTracker.instance.AddIntStat (Common.Stats.mf_autospin.ToString (), 1);
			Spin ();
		}
	}

	public void OnPointerUp (PointerEventData eventData) {
		if (TrackingPaylines) {
			TrackingPaylines = false;
			// -1 is passed to PaylineHover when a payline drag ends.
			PaylineController.instance.PaylineHover (-1);
		}
		if (TrackingSpinButton) {
			TrackingSpinButton = false;
			TurnOffAutospin ();
			Spin ();
		}
	}

	/// <summary>
	/// Drains both arrow fills to 0 over FadeSpeed; FadeSpinButtonDone is handed only to the
	/// horizontal drain.
	/// </summary>
	public void TurnOffAutospin () {
		// turn autospin off and reset spin button + arrows
		if (AutoSpinOn) {
			AutoSpinOn = false;
			EnumeratorManager.instance.AddFillImage (SpinHorizontalArrow, null, 0f, FadeSpeed, false, false, false, FadeSpinButtonDone);
			EnumeratorManager.instance.AddFillImage (SpinVerticalArrow, null, 0f, FadeSpeed, false, false, false, null);
		}
	}

	private void FadeSpinButtonDone (object obj) {
		// The arrows are not recoloured while the camera is at the Splash position.
		if (GameController.instance.CameraPosition == Common.CameraPosition.Splash)
			return;

		// continue making spin button interactable
		if (Common.IsLandscape) {
			if (CanSpin) {
				SpinHorizontalArrow.color = Common.Visible;
				SpinHorizontalArrowChild.color = Common.Visible;
			} else {
				SpinHorizontalArrow.color = InactiveColor;
				SpinHorizontalArrowChild.color = InactiveColor;
			}
		} else {
			if (CanSpin) {
				SpinVerticalArrow.color = Common.Visible;
				SpinVerticalArrowChild.color = Common.Visible;
			} else {
				SpinVerticalArrow.color = InactiveColor;
				SpinVerticalArrowChild.color = InactiveColor;
			}		
		}
	}

	public void OnDrag (PointerEventData eventData) {
		if (TrackingPaylines) {
			UpdatePaylines (eventData.position);
		}
	}

	// check for paylines
	private bool UpdatePaylines (Vector2 point) {
		// No payline hover while the settings or win panel is showing.
		if (SettingsController.instance.SettingsShowing || WinController.instance.WinShowing)
			return false;

		bool found = false;
		if (PaylineHorizontalContainer.gameObject.activeSelf) {
			foreach (PaylineButton button in PaylineHorizontalButtons) {
				// Every button under the point whose payline is not already showing gets
				// PaylineHover, and the click then plays once.
				if (button.OnButton (point) && !PaylineController.instance.PaylineShowing (button.Payline)) {
					found = true;
					PaylineController.instance.PaylineHover (button.Payline);
				}
			}
		}
		if (PaylineVerticalContainer1.gameObject.activeSelf || PaylineVerticalContainer2.gameObject.activeSelf) {
			foreach (PaylineButton button in PaylineVerticalButtons) {
				if (button.OnButton (point) && !PaylineController.instance.PaylineShowing (button.Payline)) {
					found = true;
					PaylineController.instance.PaylineHover (button.Payline);
				}
			}
		}

		if (found) {
			SoundController.instance.Click (0, 0.5f);
		}

		return found;
	}

	// detect whether pointer being down is detecting autospin
	private bool AutoSpin (Vector2 point) {
		// Both spin button rects are tested with the main camera whatever the orientation; a hit
		// on either counts.
		bool CheckHorizontal = RectTransformUtility.RectangleContainsScreenPoint (SpinHorizontal.rectTransform, point, Camera.main);
		bool CheckVertical = RectTransformUtility.RectangleContainsScreenPoint (SpinVertical.rectTransform, point, Camera.main);
		return (CheckHorizontal || CheckVertical);
	}
}
