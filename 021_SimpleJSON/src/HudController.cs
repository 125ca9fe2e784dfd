using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/* 
 * This controller is used to control logic for the HUD (the overlaid info graphics for the user that appear in 
 * the bottom left and right corner of the screen). These are the bet, balance, win, paylines, and settings buttons. 
 * The spin button is also essentially a part of the HUD.
 */
public class HudController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	// A global instance based on this class, available to all other classes through this.
    public static HudController instance;
    public bool Showing = false;
    public bool ShowingPlay = false;
    public bool ShowingHud = false;
    public bool WaitTillCanSpin = false;
    public bool CanSpin = true;
    public bool Spinning = false;
    public bool TrackingAutospin = false;
    public bool AutospinOn = false;
    public bool AutospinOnce = false;

    private bool PlayAfterHide = false;
    private bool HudAfterHide = false;

    [Header("Properties")]
    public float FadeSpeed = 3f;
    public float SpinSpeed = 3f;
    public float AutoSpinTime = 0.5f;
    public float PaylineSliderSpeed = 2f;
    private DateTime BeginPressSpinButton;

    [Header("Container")]
    public RectTransform PortraitRect;
    public RectTransform LandscapeRect;
        
    public GameObject Portrait;
    public GameObject Landscape;

	[Header("Settings Button")]
	public Image SettingsPortrait; // Settings button image on top of the console
    public Image SettingsLandscape; 

    [Header("Spin Button Arrow")]
    public Image ArrowPortrait; // Shows the main arrow on the spin button
    public Image ArrowLandscape;

    [Header("Spin Button Arrow Autospin")]
    public Image ArrowAutospinPortrait; // Shows the autospin arrow on the spin button
    public Image ArrowAutospinLandscape;

	[Header("Autospin")]
	public Image AutospinWord; // Shows the Autospin image word
	public Image AutospinWordOverlay;

    [Header("Button GameObject")]
    public GameObject PortraitSettingsObj;
    public GameObject LandscapeSettingsObj;

    public GameObject PortraitSpinObj;
    public GameObject LandscapeSpinObj;
    [Header("Text")]
    public GameObject HudTextContainerLandscape;
    public GameObject HudTextContainerPortrait;

    [Header("Text - Balance")]
	public Text BalanceLandscape;
    public Text BalancePortrait;

    [Header("Text - Bet")]
    public Text BetLandscape;
    public Text BetPortrait;

    [Header("Text - Win")]
	public Text WinLandscape;
    public Text WinPortrait;
	
    [Header("Payline Viewer")]
    public ValueSliderVertical PaylineViewerLandscape;
    public ValueSlider PaylineViewerPortrait;
    public RectTransform PaylineViewerLandscapeRect;
    public RectTransform PaylineViewerPortraitRect;
    public PaylineSpline CurrentDemoPaylineLandscape;
    public PaylineSpline CurrentDemoPaylinePortrait;


    public Color InactiveColor;

    void Awake()
    {
        instance = this;

        // For this to work properly, the Value Slider scripts need OverrideDisable = true
        // They will actually be disabled and on function calls, the internal logic won't run unless it's enabled. OverrideDisable overwrites this so that I can
        // have an initial starting position while it's disabled as the internal logic won't do this.
        PaylineViewerLandscape.OverrideDisable = true;
        PaylineViewerPortrait.OverrideDisable = true;

        ConfigureScreen();
    }

	// This is used to show the user an example of what each payline does by activating the visual element in the background and
    //  switching the payline the slider is on.
    public void UpdateViewPayline()
    {
        HidePayline();
        ViewPayline();
    }
    public void ViewPayline()
    {
        // Slider text is 1-based while the payline arrays are 0-based, so a slider showing "1"
        // selects element 0. A text that does not parse as a number throws here.
        int indexLandscape = Convert.ToInt32(PaylineViewerLandscape.TextValue) - 1;
        int indexPortrait = Convert.ToInt32(PaylineViewerPortrait.TextValue) - 1;

        CurrentDemoPaylineLandscape = TotemController.instance.PaylinesLandscape[indexLandscape];
        CurrentDemoPaylinePortrait = TotemController.instance.PaylinesPortrait[indexPortrait];

        CurrentDemoPaylinePortrait.ShowInstant();
        CurrentDemoPaylineLandscape.ShowInstant();
    }
    public void HidePayline()
    {
        if (CurrentDemoPaylineLandscape != null)
            CurrentDemoPaylineLandscape.HideInstant();
        
        if (CurrentDemoPaylinePortrait != null)
            CurrentDemoPaylinePortrait.HideInstant();
    }

    // Is called in TweakValueControls class and used to move the slider handle to the desired position.
    public void SliderMoveToPayline(int payline)
    {
        PaylineViewerLandscape.MoveToPostion(payline, PaylineSliderSpeed);
        PaylineViewerPortrait.MoveToPostion(payline, PaylineSliderSpeed);
    }

	// Used in other controllers to check if autospin is currently on.
	public bool IsAutospin
    { 
        get { return AutospinOn || AutospinOnce; } 
    }

    // Updates various HUD texts with the information from the Common class.
    //  - These are called as soon as the user registers/loginss or a spin is processed.
    //  - All information in the common class is gathered from the server.
	public void SetBalance(double balance) {
        // The count animation starts from the number currently shown, so the label text must
        // always stay a plain integer. A formatted string such as "1,000" makes Convert.ToInt32
        // throw.
        EnumeratorManager.instance.AddCountText(BalanceLandscape, Convert.ToInt32(BalanceLandscape.text), balance, FadeSpeed);
        EnumeratorManager.instance.AddCountText(BalancePortrait, Convert.ToInt32(BalancePortrait.text), balance, FadeSpeed);
    }
    public void SetBet(double bet) {
        // Convert.ToInt32 rounds half to even, so a bet of 2.5 shows "2" and 3.5 shows "4".
        BetLandscape.text = Convert.ToInt32(bet).ToString();
        BetPortrait.text = Convert.ToInt32(bet).ToString();
    }
    public void SetWin(double win) {
        EnumeratorManager.instance.AddCountText(WinLandscape, Convert.ToInt32(WinLandscape.text), win, FadeSpeed);
        EnumeratorManager.instance.AddCountText(WinPortrait, Convert.ToInt32(WinPortrait.text), win, FadeSpeed);
    }

	// This shows the whole HUD; if it is already showing, it is hidden first and shown again afterwards
	public void Show()
    {
        // Calling Show while already showing does not reset in place. It hides with HudAfterHide
        // set, and HideDone calls Show again once the slide-out completes.
        if (Showing)
        {
            Hide(false, true);
        }
        else
        {
            Showing = true;
            ShowingPlay = false;
            ShowingHud = true;

            // The panels are snapped off-screen first so the slide-in always starts from the same
            // place, whatever position an earlier animation left them in.
            PortraitRect.anchoredPosition3D = new Vector2(PortraitRect.anchoredPosition3D.x, -150);
            LandscapeRect.anchoredPosition3D = new Vector2(LandscapeRect.anchoredPosition3D.x, -150);

            LandscapeSpinObj.SetActive(true);
            PortraitSpinObj.SetActive(true);
            LandscapeSettingsObj.SetActive(true);
            PortraitSettingsObj.SetActive(true);


            // Portrait and landscape rest at different heights (155 and 105). Both panels are
            // animated regardless of which one is active, so a rotation mid-show still finds the
            // other one in place.
            EnumeratorManager.instance.AddMoveRectTransform(PortraitRect, null, new Vector2(PortraitRect.anchoredPosition3D.x, 155), FadeSpeed);
            EnumeratorManager.instance.AddMoveRectTransform(LandscapeRect, null, new Vector2(LandscapeRect.anchoredPosition3D.x, 105), FadeSpeed);

            FadeHudText(1f);
        }        
    }
    private void FadeHudText(float visibility)
    {
        FadeTextCollection(HudTextContainerLandscape.GetComponentsInChildren<Text>(), visibility);
        FadeTextCollection(HudTextContainerPortrait.GetComponentsInChildren<Text>(), visibility);

        FadeImageCollection(HudTextContainerLandscape.GetComponentsInChildren<Image>(), visibility);
        FadeImageCollection(HudTextContainerPortrait.GetComponentsInChildren<Image>(), visibility);
    }
    private void FadeTextCollection(Text[] texts, float visibility)
    {
        foreach(Text self in texts)
            EnumeratorManager.instance.AddColorText(self, null, Common.CustomVisibility(self.color, visibility), FadeSpeed);
    }
    private void FadeImageCollection(Image[] imgs, float visibility)
    {
        foreach (Image self in imgs)
            EnumeratorManager.instance.AddColorImage(self, null, Common.CustomVisibility(self.color, visibility), FadeSpeed);
    }
    public void ShowPaylines() {
        EnumeratorManager.instance.AddMoveRectTransform(PaylineViewerLandscapeRect, null, new Vector2(5, PaylineViewerLandscapeRect.anchoredPosition3D.y), FadeSpeed);
        EnumeratorManager.instance.AddMoveRectTransform(PaylineViewerPortraitRect, null, new Vector2(PaylineViewerPortraitRect.anchoredPosition3D.x, 5), FadeSpeed);
    }
    public void HidePaylines() {
        PaylineViewerLandscape.MoveToPostion(0, PaylineSliderSpeed);
        PaylineViewerPortrait.MoveToPostion(0, PaylineSliderSpeed);

        EnumeratorManager.instance.AddMoveRectTransform(PaylineViewerLandscapeRect, null, 
            new Vector2(-150, PaylineViewerLandscapeRect.anchoredPosition3D.y), FadeSpeed);
        EnumeratorManager.instance.AddMoveRectTransform(PaylineViewerPortraitRect, null,
            new Vector2(PaylineViewerPortraitRect.anchoredPosition3D.x, -150), FadeSpeed);
    }



	// Used to show the entire HUD after the user registers
    public void RegisterPlayerDone(object obj = null)
    {
        UIController.instance.HideStatus();
        Show();

        GameController.instance.MoveToGame();
    }

	// Used to hide the entire HUD
    public void Hide(bool PlayAfterHide, bool HudAfterHide)
    {
        // These flags are kept because HideDone runs later as an animation callback and needs to
        // know what to do after the hide.
        this.PlayAfterHide = PlayAfterHide;
        this.HudAfterHide = HudAfterHide;

        EnumeratorManager.instance.AddMoveRectTransform(PortraitRect, null, new Vector2(PortraitRect.anchoredPosition3D.x, -150), FadeSpeed);
        // Only the landscape move carries the completion callback. Both moves use the same
        // FadeSpeed, so HideDone fires about when both panels are off-screen.
        EnumeratorManager.instance.AddMoveRectTransform(LandscapeRect, null, new Vector2(LandscapeRect.anchoredPosition3D.x, -150), FadeSpeed, 
            false, false, true, 
            new UnityEngine.Events.UnityAction<object>(HideDone));

        FadeHudText(0f);
    }
    private void HideDone(object obj)
    {
        // Showing is cleared only when the slide-out ends. A Show call during the hide therefore
        // takes the hide-then-show branch again.
        Showing = false;
        if (HudAfterHide)
            Show();
    }

    public void ConfigureScreen()
    {
        if (Common.IsLandscape)
        {
            Landscape.SetActive(true);
            Portrait.SetActive(false);

            HudTextContainerLandscape.SetActive(true);
            HudTextContainerPortrait.SetActive(false);

            PaylineViewerLandscape.gameObject.SetActive(true);
            PaylineViewerPortrait.gameObject.SetActive(false);

            // The autospin label is inset by equal top and bottom offsets, 110 in landscape and
            // 175 in portrait, so it stays vertically centred on the spin button in each layout.
            AutospinWord.rectTransform.offsetMax = new Vector2(AutospinWord.rectTransform.offsetMax.x, -110f);
            AutospinWord.rectTransform.offsetMin = new Vector2(AutospinWord.rectTransform.offsetMin.x, 110f);
        }
        else
        {
            Landscape.SetActive(false);
            Portrait.SetActive(true);

            HudTextContainerLandscape.SetActive(false);
            HudTextContainerPortrait.SetActive(true);

            PaylineViewerLandscape.gameObject.SetActive(false);
            PaylineViewerPortrait.gameObject.SetActive(true);

            AutospinWord.rectTransform.offsetMax = new Vector2(AutospinWord.rectTransform.offsetMax.x, -175f);
            AutospinWord.rectTransform.offsetMin = new Vector2(AutospinWord.rectTransform.offsetMin.x, 175f);
        }
    }

	// All logic for the spin button includes its autospin logic, which is in charge of checking 
    //  the user's input and see if they meant to autospin it.
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnSpin(eventData.position))
        {
            if (!AutospinOn)
            {
                // While a spin is in progress, a press asks the totems to cut their current
                // actions short instead of queuing another spin.
                if (CanSpin)
                {
                    TrackingAutospin = true;
                    // The coroutine is restarted by name so a quick second press never leaves two
                    // timers running against the same TrackingAutospin flag.
                    StopCoroutine("CheckAutoSpin");
                    StartCoroutine("CheckAutoSpin");
                }
                else
                {
                    TotemController.instance.TryInterruptActions();
                }
            }
            else
            {
                TurnOffAutospin();
            }
        }
    }
    public void TurnOffAutospin()
    {
        EnumeratorManager.instance.AddFillImage(ArrowAutospinLandscape, null, 0f, FadeSpeed);
        EnumeratorManager.instance.AddFillImage(ArrowAutospinPortrait, null, 0f, FadeSpeed);
        AutospinOn = false;
        AutospinOnce = false;
    }
    IEnumerator CheckAutoSpin()
    {
        // A press shorter than 0.6 s never shows autospin feedback. Releasing in that window is
        // handled by OnPointerUp as a normal tap.
        yield return new WaitForSeconds(.6f);

        // The hold is timed from here, after the initial delay. Autospin therefore needs 0.6 s
        // plus AutoSpinTime of holding, 1.1 s with the default 0.5.
        BeginPressSpinButton = DateTime.Now;

        AutospinWordOverlay.fillAmount = 0;

        EnumeratorManager.instance.AddColorImage(AutospinWord, null, Color.white, FadeSpeed);
        EnumeratorManager.instance.AddColorImage(AutospinWordOverlay, null, Color.white, FadeSpeed);
        // The colour tweens were queued toward white, and the alpha is then zeroed at once. Both
        // images start invisible and fade in.
        AutospinWord.color = Common.CustomVisibility(Color.white, 0f);
        AutospinWordOverlay.color = Common.CustomVisibility(Color.white, 0f);
        AutospinWord.gameObject.SetActive(true);

        TimeSpan diff = DateTime.Now - BeginPressSpinButton;
        while (diff.TotalSeconds < AutoSpinTime && TrackingAutospin)
        {
            diff = DateTime.Now - BeginPressSpinButton;
            // This is the fill fraction of the hold. For example, 0.25 s into a 0.5 s AutoSpinTime
            // gives a fill of 0.5.
            float current = (float)diff.TotalSeconds / AutoSpinTime;

            ArrowAutospinLandscape.fillAmount = current;
            ArrowAutospinPortrait.fillAmount = current;
            AutospinWordOverlay.fillAmount = current;
            yield return new WaitForFixedUpdate();
        }

        // TrackingAutospin still being true means the finger stayed down for the whole hold.
        // OnPointerUp clears it on release.
        if (TrackingAutospin)
        {
            TrackingAutospin = false;
            AutospinOn = true;
            StatTracker.instance.AddIntStat(Common.Stats.tt_autospin.ToString(), 1);
            // When the totems are busy, AutospinOn stays set and no spin starts here. The next
            // spin is left to whatever code reads IsAutospin after the current action.
            if (!TotemController.instance.Busy)
                Spin();
            else
                AutospinOn = true;
        }

        EnumeratorManager.instance.AddColorImage(AutospinWord, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed, false, false, false, 
            new UnityEngine.Events.UnityAction<object>(AutospinWordFadeOutDone));  
        EnumeratorManager.instance.AddColorImage(AutospinWordOverlay, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed);
    }


    private void AutospinWordFadeOutDone(object obj)
    {
        AutospinWord.gameObject.SetActive(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Settings is checked on release, not on press, so dragging off the button cancels the
        // tap.
        if (OnSettings(eventData.position))
        {
            MenuController.instance.Show(MenuType.Settings);
            SoundController.instance.Click();
        }
        else if (TrackingAutospin)
        {
            AutospinOn = false;
            TrackingAutospin = false;

            EnumeratorManager.instance.AddFillImage(ArrowAutospinLandscape, null, 0f, FadeSpeed);
            EnumeratorManager.instance.AddFillImage(ArrowAutospinPortrait, null, 0f, FadeSpeed);

            if (!TotemController.instance.Busy)
                Spin();
            else
                TotemController.instance.TryInterruptActions();
            
        }
    }
    public void Spin()
    {
        // Used to update stats for this user.
        StatTracker.instance.AddIntStat(Common.Stats.tt_spin.ToString(), 1);

        // Update the ui based on this user's spin
        TumbleweedController.instance.Activity();
        SoundController.instance.SetMusicIntensity(SoundController.instance.SpinIntensityAmount);
        // A temporary calculation of what this user's balance may be if they don't win anything.
        double bet = Common.Paylines * Common.Bet;
        // PredictedBalance is written before the check, so it holds a negative value even when the
        // spin is refused.
        Common.PredictedBalance = Common.Balance - bet;

		// Won't allow the user to spin if they don't have the balance they need.
		// It will also turn off autospin if they have them on.
        if (Common.PredictedBalance < 0)
        {
            if (IsAutospin)
                TurnOffAutospin();

            MenuController.instance.LocalInsufficientBalanceError(ErrorAction.Ignore);
        }
        else
        {
            // Reset the spin button's arrow movement and coloring
            CanSpin = false;
            // Spinning drives both arrow rotations through their lambdas. The arrows keep turning
            // until SpinDone clears it.
            Spinning = true;
            // AutospinOnce is consumed by this spin, so it covers one spin only.
            AutospinOnce = false;

            ArrowLandscape.color = InactiveColor;
            ArrowPortrait.color = InactiveColor;


            EnumeratorManager.instance.AddRotateRectTransformWhile(ArrowLandscape.rectTransform, 
                                                    new Func<bool>(() => Spinning), 
                                                    new Vector3(0f, 0f, -SpinSpeed));
		    EnumeratorManager.instance.AddRotateRectTransformWhile(ArrowPortrait.rectTransform, 
                                                    new Func<bool>(() => Spinning), 
                                                    new Vector3(0f, 0f, -SpinSpeed));

		    // The win should show 0 when someone is currently spinning.
		    Common.Win = 0f;
            SetWin(Common.Win);
            WinController.instance.UpdateBigWinAmnt(bet);

		    // Interact with the server for the next result
		    ServerInteractionAsync.instance.Spin();
            SoundController.instance.Click();
        }
    }

    /// <summary>
    /// The controller itself never sets CanSpin back to true. This method restores it and the
    /// active arrow colour once another controller calls it.
    /// </summary>
    public void SetCanSpin()
    {
        CanSpin = true;
        ArrowLandscape.color = Color.white;
        ArrowPortrait.color = Color.white;
    }
    public void SpinDone()
    {
        Spinning = false;
        
        HidePaylines();

        TumbleweedController.instance.Activity();
    }

    bool OnSpin(Vector2 point)
    {
        // Each hit test needs both a point inside the rect and an active image. The inactive
        // orientation's arrow can still overlap the touch point.
        bool landscape = RectTransformUtility.RectangleContainsScreenPoint(ArrowLandscape.rectTransform, point, Camera.main) &&
                ArrowLandscape.IsActive();
        bool portrait = RectTransformUtility.RectangleContainsScreenPoint(ArrowPortrait.rectTransform, point, Camera.main) &&
                ArrowPortrait.IsActive();
        return landscape || portrait;
    }
    bool OnSettings(Vector2 point)
    {
        bool landscape = RectTransformUtility.RectangleContainsScreenPoint(SettingsLandscape.rectTransform, point, Camera.main) &&
            SettingsLandscape.IsActive();
        bool portrait = RectTransformUtility.RectangleContainsScreenPoint(SettingsPortrait.rectTransform, point, Camera.main) &&
                SettingsPortrait.IsActive();
        return landscape || portrait;
    }
}
