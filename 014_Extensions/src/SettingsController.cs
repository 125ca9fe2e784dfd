/*
 * Runs the settings panel: it fills the payline and coin-size sliders from GameController, fades
 * the panel in and out, and turns button and slider events into changes to Common values. It then
 * asks UIController to refresh the display. Hide ends in HideDone, which clears the showing flag
 * and tells UIController the panel is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public static SettingsController instance;

    public GameObject SettingsContainer;
    public Text Versioning;

    [Header("Images")]
    public Image SoundBtn;
    public Image TutorialBtn;
    public Image PayoutBtn;
    public Image ExitBtn;
    public Image Panel;
    public Image SettingsOverlay;

    [Header("Sprites")]
    public Sprite SoundOn;
    public Sprite SoundOff;

    [Header("Sliders")]
    public ValueSlider PaylineSlider;
    public ValueSlider CoinsizeSlider;

    public bool SettingsShowing = false;
    public float ShowSpeed = 3.0f;

    /// <summary>
    /// Reads GameController.instance, so GameController must have set its instance before this
    /// Awake runs.
    /// </summary>
    void Awake()
    {
        instance = this;

        PaylineSlider.SetValues(GameController.instance.PaylineValues);
        // Starts the payline slider on the last entry of PaylineValues.
        PaylineSlider.ChangePosition(GameController.instance.PaylineValues.Length - 1);

        CoinsizeSlider.SetValues(GameController.instance.CoinSizeValues);

        // The custom format puts a literal v before the number, so a version of 2 is shown as
        // "v2.0".
        Versioning.text = GameController.instance.TemplateVersioning.ToString("v0.0") + " / " + GameController.instance.GameVersioning.ToString("v0.0");
    }

    private void Start()
    {
        // Fixed settings hide their sliders, but Show and Hide still call Show and Hide on them.
        if(GameController.instance.FixedPaylines)
        {
            PaylineSlider.gameObject.SetActive(false);
        }

        if (GameController.instance.FixedCoinSize)
        {
            CoinsizeSlider.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        SoundController.instance.Click();

        UpdateSound();

        SettingsShowing = true;
        SettingsOverlay.enabled = true;

        EnumeratorManager.instance.AddColorImage(SoundBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(TutorialBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(PayoutBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(Panel, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(SettingsOverlay, null, Color.white, ShowSpeed);

        PaylineSlider.Show(ShowSpeed);
        CoinsizeSlider.Show(ShowSpeed);
    }

    public void Hide()
    {
        SoundController.instance.Click();

        EnumeratorManager.instance.AddColorImage(SoundBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(TutorialBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(PayoutBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        // Only the Panel fade carries HideDone, so the panel counts as closed when that fade ends.
        EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed, false, false, false, HideDone);
        EnumeratorManager.instance.AddColorImage(SettingsOverlay, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);

        PaylineSlider.Hide(ShowSpeed);
        CoinsizeSlider.Hide(ShowSpeed);
    }

    private void HideDone(object obj)
    {
        SettingsShowing = false;
        SettingsOverlay.enabled = false;
        UIController.instance.SettingsHideDone();
    }

    public void Sound()
    {
        // The mute flag is flipped first, so UpdateSound and the stat below both see the new
        // state.
        SaveData.instance.SetIsMuteSound(!Common.IsMuteSound);

        SoundController.instance.Click();

        UpdateSound();

        // Records which way the sound was switched, one count per press.
        if(Common.IsMuteSound)
        {
            StatTracker.instance.AddIntStat(Common.Stats.ss_soundoff.ToString(), 1);
        }
        else
        {
            StatTracker.instance.AddIntStat(Common.Stats.ss_soundon.ToString(), 1);
        }
    }

    private void UpdateSound()
    {
        if (Common.IsMuteSound)
        {
            SoundBtn.sprite = SoundOff;
        }
        else
        {
            SoundBtn.sprite = SoundOn;
        }
    }

    public void Payouts()
    {
        // Opens the paytable without hiding settings, unlike Tutorial.
        UIController.instance.Paytable();
    }

    public void Tutorial()
    {
        // Settings are hidden before the tutorial is opened.
        Hide();
        UIController.instance.Tutorial();
    }

    public void PaylineChange()
    {
        // The slider value is cast to int, so any fractional part is dropped.
        Common.Paylines = (int)PaylineSlider.TextValue;
        UIController.instance.UpdateBet();
    }

    public void CoinsizeChange()
    {
        Common.CoinValue = (decimal)CoinsizeSlider.TextValue;
        // Both the value and its slider index are stored in Common.
        Common.CoinValueIndex = CoinsizeSlider.Position;
        // Bet, balance and win are all refreshed, since their display depends on the coin value.
        UIController.instance.UpdateBet();
        UIController.instance.UpdateBalance();
        UIController.instance.UpdateWin();
    }
}
