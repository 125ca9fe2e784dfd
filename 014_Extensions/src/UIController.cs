/*
 * Acts as the single shared controller for the slot game's on-screen controls and values. A press
 * on the spin button starts a hold timer. Releasing before AutoSpinTime gives one spin, and
 * holding past it turns autospin on and spins. Balance and win are kept as exact decimal targets
 * and shown either as currency or as whole coins, so switching mode redraws from the targets
 * rather than from the animated text. Each panel toggle sets its Showing flag and activates the
 * panel. The panel's controller later calls the matching HideDone method to clear both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Assigned in Start, so it is null for any component that reads it before this one has
    /// started.
    /// </summary>
    public static UIController instance;
    /// <summary>
    /// TrackingAutospin is true from a valid spin-button press until release, and it blocks a
    /// second press from starting another hold timer.
    /// </summary>
    public bool BetShowing = false, SettingsShowing = false, PaytableShowing = false, TutorialShowing = false, TrackingAutospin = false;

    [Header("Text")]
    public Text BalanceHeader, BalanceValue, BetValue, WinValue, Status, Debug;

    [Header("Images")]
    public Image Logo, OverGameBackground, SpinBtn, SpinArrow, AutoSpinArrow, AutoSpinOff, AutoSpinOn;

    [Header("Panels")]
    public GameObject SplashPanel, BetPanel, SettingsPanel, PaytablePanel, TutorialPanel, BonusGamePanel;

    [Header("Settings")]
    public float FadeSpeed = 3f, AutoSpinTime = 0.5f;

    /// <summary>
    /// Kept so a new press can stop a hold timer that is still running before starting a fresh one.
    /// </summary>
    private Coroutine CheckAutospinRoutine;
    private System.DateTime BeginPressSpinButton;

    /// <summary>
    /// Rolling log that AddDebug keeps at no more than 20 entries.
    /// </summary>
    private List<string> DebugLines = new List<string>();

    void Start()
    {
        instance = this;
        // After a resolution change, reels and paylines are re-laid out, and the tutorial slide is
        // too when a tutorial controller exists.
        DeviceChange.OnResolutionChange += MyResolutionChange;
    }

    private void MyResolutionChange(Vector2 resolution)
    {
        ReelManager.instance.ConfigureScreen();
        PaylineManager.instance.ConfigureScreen();
        if (TutorialController.instance != null)
        {
            TutorialController.instance.SetSlide();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press only counts inside the spin button's rectangle while the button is active, and
        // not while a hold is already being tracked.
        if (!TrackingAutospin && OnSpin(eventData.position))
        {
            // If autospin is already on, a press only turns it off and starts no spin. If the
            // reels are spinning, the press is ignored.
            if (!ReelManager.instance.AutospinOn)
            {
                if (!ReelManager.instance.Spinning)
                {
                    TrackingAutospin = true;
                    if (CheckAutospinRoutine != null)
                    {
                        StopCoroutine(CheckAutospinRoutine);
                    }
                    CheckAutospinRoutine = StartCoroutine(CheckAutoSpin());
                }
            }
            else
            {
                TurnOffAutospin();
            }
        }
    }

    public void AddDebug(string Text)
    {
        DebugLines.Add(Text);
        // Adding a 21st line drops the oldest, and the text is rebuilt with each line followed by
        // a newline.
        if (DebugLines.Count > 20)
        {
            DebugLines.RemoveAt(0);
        }

        string debug = "";
        for (int i = 0; i < DebugLines.Count; i++)
        {
            debug += DebugLines[i] + System.Environment.NewLine;
        }
        Debug.text = debug;
    }

    public void TurnOffAutospin()
    {
        // Clears the autospin flag and fades the arrow's fill back to 0.
        EnumeratorManager.instance.AddFillImage(AutoSpinArrow, null, 0, FadeSpeed);
        ReelManager.instance.AutospinOn = false;
    }

    IEnumerator CheckAutoSpin()
    {
        // Timing starts only after this 0.1 s wait. If the pointer is released during the wait,
        // the loop is skipped and the labels go straight to fading out.
        yield return new WaitForSeconds(0.1f);
        BeginPressSpinButton = System.DateTime.Now;
        AutoSpinOn.fillAmount = 0;
        EnumeratorManager.instance.AddColorImage(AutoSpinOff, null, Color.white, FadeSpeed);
        EnumeratorManager.instance.AddColorImage(AutoSpinOn, null, Color.white, FadeSpeed);
        AutoSpinOff.color = Common.CustomVisibility(Color.white, 0);
        AutoSpinOn.color = Common.CustomVisibility(Color.white, 0);
        AutoSpinOff.gameObject.SetActive(true);

        System.TimeSpan ts = System.DateTime.Now - BeginPressSpinButton;
        // The fill is elapsed time over AutoSpinTime. With AutoSpinTime 0.5, a hold of 0.25 s
        // fills both images halfway. The loop ends at the limit or on release, stepping once per
        // fixed update.
        while (ts.TotalSeconds < AutoSpinTime && TrackingAutospin)
        {
            ts = System.DateTime.Now - BeginPressSpinButton;
            float Perc = (float)ts.TotalSeconds / AutoSpinTime;
            AutoSpinArrow.fillAmount = Perc;
            AutoSpinOn.fillAmount = Perc;
            yield return new WaitForFixedUpdate();
        }

        // Still held after the full time, so autospin turns on and the first spin starts here.
        // OnPointerUp then sees AutospinOn set and does not spin again.
        if (TrackingAutospin)
        {
            SoundController.instance.AutospinOn();
            ReelManager.instance.AutospinOn = true;
            StatTracker.instance.AddIntStat(Common.Stats.ss_autospin.ToString(), 1);
            Spin();
        }
        // Runs in both outcomes, and the callback deactivates the "off" label once its fade
        // completes.
        EnumeratorManager.instance.AddColorImage(AutoSpinOff, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, AutospinWordFadeOutDone);
        EnumeratorManager.instance.AddColorImage(AutoSpinOn, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false);
    }

    private void AutospinWordFadeOutDone(object obj)
    {
        AutoSpinOff.gameObject.SetActive(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (TrackingAutospin)
        {
            // Releasing before the timer finished gives a single spin and empties the arrow fill.
            TrackingAutospin = false;
            if (!ReelManager.instance.AutospinOn)
            {
                EnumeratorManager.instance.AddFillImage(AutoSpinArrow, null, 0, FadeSpeed);
                Spin();
            }
        }
    }

    public void Spin()
    {
        SoundController.instance.Click();
        // In coin mode TotalBet is converted to money. For example, 20 coins at CoinValue 0.05
        // subtracts 1.00 from Common.Balance.
        decimal Subtract = Common.TotalBet;
        if (!Common.CurrencyDisplay)
        {
            Subtract *= Common.CoinValue;
        }
        decimal Balance = Common.Balance - Subtract;
        // A spin that leaves exactly zero is allowed.
        if (Balance >= 0)
        {
            // The win is reset and the reduced balance is shown before the server spin request.
            // Only the displayed target changes here, not Common.Balance.
            SetWin(0);
            PaylineManager.instance.CalculateBigWinAmount();

            PaylineManager.instance.CheckInterrupt();
            ReelManager.instance.StartSpin();
            SetBalance(Balance);
            ServerInteractionAsync.instance.Spin();
            StatTracker.instance.AddIntStat(Common.Stats.ss_spin.ToString(), 1);
        }
        else
        {
            ErrorController.instance.LocalInsufficientBalanceError(Common.ErrorAction.Ignore);
        }
    }

    private bool OnSpin(Vector2 point)
    {
        // Converts the screen point through Camera.main.
        return RectTransformUtility.RectangleContainsScreenPoint(SpinBtn.rectTransform, point, Camera.main) && SpinBtn.IsActive();
    }

    #region Button
    public void Settings()
    {
        // When the panel is open, only Hide is requested, and the flag stays true until
        // SettingsHideDone is called back.
        if (SettingsShowing)
        {
            SettingsController.instance.Hide();
        }
        else
        {
            StatTracker.instance.AddIntStat(Common.Stats.ss_settings.ToString(), 1);
            SettingsShowing = true;
            SettingsPanel.SetActive(true);
            SettingsController.instance.Show();
        }
    }
    public void SettingsHideDone()
    {
        SettingsShowing = false;
        SettingsPanel.SetActive(false);
    }
    public void Bet()
    {
        // Same toggle pattern as Settings, but without recording a stat.
        if (BetShowing)
        {
            BetController.instance.Hide();
        }
        else
        {
            BetShowing = true;
            BetPanel.SetActive(true);
            BetController.instance.Show();
        }
    }
    public void ChangeCurrency()
    {
        SoundController.instance.Click();
        // Running count animations are stopped first so they cannot overwrite the redrawn text.
        // The values are then rebuilt from the stored targets in the new mode.
        Common.CurrencyDisplay = !Common.CurrencyDisplay;
        if (Common.CurrencyDisplay)
        {
            BalanceHeader.text = "Balance";
        }
        else
        {
            BalanceHeader.text = "Coins";
        }
        EnumeratorManager.instance.StopEnumsOnObject(BalanceValue);
        EnumeratorManager.instance.StopEnumsOnObject(WinValue);
        UpdateBalance();
        UpdateBet();
        UpdateWin();
        PaylineManager.instance.ChangeCurrency();
        if (BonusGameController.instance != null)
        {
            BonusGameController.instance.ChangeCurrency();
        }
    }
    public void BetHideDone()
    {
        BetShowing = false;
        BetPanel.SetActive(false);
    }

    public void UpdateBet()
    {
        if (Common.CurrencyDisplay)
        {
            // Currency shows two decimals in the invariant culture, while coin mode prints
            // TotalBet unformatted.
            BetValue.text = Common.TotalBet.ToString("0.00", CultureInfo.InvariantCulture);
        }
        else
        {
            BetValue.text = Common.TotalBet.ToString();
        }
    }
    public void UpdateBalance()
    {
        if(Common.CurrencyDisplay)
        {
            BalanceValue.text = BalanceTarget.ToString("0.00", CultureInfo.InvariantCulture);
        }
        else
        {
            decimal CoinValue = 0;
            // A balance at or below one coin's value shows 0. For example, 0.06 at CoinValue 0.05
            // gives 1.2, which rounds to 1. Math.Round on decimal rounds midpoints to even.
            if (BalanceTarget > Common.CoinValue)
            {
                CoinValue = System.Math.Round(BalanceTarget / Common.CoinValue, 0);
            }
            BalanceValue.text = System.Convert.ToInt32(CoinValue).ToString();
        }
    }
    public void UpdateWin()
    {
        if (Common.CurrencyDisplay)
        {
            WinValue.text = WinTarget.ToString("0.00", CultureInfo.InvariantCulture);
        }
        else
        {
            // Unlike the balance, no lower guard is applied, so a zero win shows 0 directly.
            decimal WinCoinValue = System.Math.Round(WinTarget / Common.CoinValue, 0);
            WinValue.text = System.Convert.ToInt32(WinCoinValue).ToString();
        }
    }
    public void Paytable()
    {
        if (PaytableShowing)
        {
            PaytableController.instance.Hide();
        }
        else
        {
            StatTracker.instance.AddIntStat(Common.Stats.ss_payouts.ToString(), 1);
            PaytableShowing = true;
            PaytablePanel.SetActive(true);
            PaytableController.instance.Show();
        }
    }
    public void PaytableHideDone()
    {
        PaytableShowing = false;
        PaytablePanel.SetActive(false);
    }
    public void Tutorial()
    {
        if (TutorialShowing)
        {
            TutorialController.instance.Hide();
        }
        else
        {
            StatTracker.instance.AddIntStat(Common.Stats.ss_tut.ToString(), 1);
            TutorialShowing = true;
            TutorialPanel.SetActive(true);
            TutorialController.instance.Show();
        }
    }
    public void TutorialHideDone()
    {
        TutorialShowing = false;
        TutorialPanel.SetActive(false);
    }
    #endregion

    public void SetStatus(string Text)
    {
        Status.text = Text;
    }

    public void HideStatus()
    {
        EnumeratorManager.instance.AddColorText(Status, null, Common.CustomVisibility(Status.color, 0), FadeSpeed);
    }

    public void RegisterPlayerDone(object obj = null)
    {
        HideStatus();
        EnumeratorManager.instance.AddColorImage(Logo, null, Common.CustomVisibility(Color.white, 0), FadeSpeed);
        EnumeratorManager.instance.AddColorImage(OverGameBackground, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, FadeSplashDone);
        StatTracker.instance.AddIntStat(Common.Stats.ss_clickplay.ToString(), 1);
    }

    public void Play()
    {
        SoundController.instance.Click();
    }

    public void EnableSpin()
    {
        SpinArrow.color = Color.white;
    }

    public void DisableSpin()
    {
        SpinArrow.color = ReelManager.instance.SpinDisabled;
    }

    void FadeSplashDone(object obj)
    {
        // The splash images are reset to opaque after being hidden, and Status regains full alpha
        // after HideStatus faded it.
        OverGameBackground.gameObject.SetActive(false);
        SplashPanel.SetActive(false);
        Logo.color = Color.white;
        OverGameBackground.color = Color.white;
        Status.color = Common.CustomVisibility(Status.color, 1f);
        SetBalance(Common.Balance);

        // On first run the flag is saved as false and the tutorial opens once.
        if (Common.IsFirstRun)
        {
            SaveData.instance.SetIsFirstRun(false);
            Tutorial();
        }
    }

    /// <summary>
    /// Exact values last set, which stay separate from the animated text that may still be
    /// counting.
    /// </summary>
    private decimal BalanceTarget, WinTarget;
    public void SetBalance(decimal Balance)
    {
        BalanceTarget = Balance;
        decimal BalValue = 0;
        // The current on-screen text is the count's start, and it stays 0 if it fails to parse. In
        // coin mode that text is a coin count, so "100" moving to a balance of 4.00 at CoinValue
        // 0.05 counts from 100 to 80.
        decimal.TryParse(BalanceValue.text, NumberStyles.Number, CultureInfo.InvariantCulture, out BalValue);

        if (Common.CurrencyDisplay)
        {
            EnumeratorManager.instance.AddCountTextDecimal(BalanceValue, BalValue, Balance, 1, false, true);
        }
        else
        {
            int OldCoins = System.Convert.ToInt32(BalValue);
            decimal NewBalance = System.Math.Round(Balance / Common.CoinValue, 0);
            int NewCoins = System.Convert.ToInt32(NewBalance);
            EnumeratorManager.instance.AddCountText(BalanceValue, OldCoins, NewCoins, 1, false, true);
        }
    }
    public void SetWin(decimal Win)
    {
        WinTarget = Win;
        decimal OldWin = 0;
        decimal.TryParse(WinValue.text, NumberStyles.Number, CultureInfo.InvariantCulture, out OldWin);
        if (Common.CurrencyDisplay)
        {
            EnumeratorManager.instance.AddCountTextDecimal(WinValue, OldWin, Win, 1, false, true);
        }
        else
        {
            int OldValue = System.Convert.ToInt32(OldWin);
            decimal NewWin = System.Math.Round(Win / Common.CoinValue, 0);
            int NewValue = System.Convert.ToInt32(NewWin);
            EnumeratorManager.instance.AddCountText(WinValue, OldValue, NewValue, 1, false, true);
        }
    }

    public void ShowBonusGame(List<decimal> BonusGameWinnings)
    {
        // The panel is activated before Show so the bonus controller starts on an active object.
        BonusGamePanel.SetActive(true);
        BonusGameController.instance.Show(BonusGameWinnings);
    }
}
