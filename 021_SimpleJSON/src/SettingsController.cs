/*
 * Runs the settings panel. Music, sound and vibration are toggled through SaveData, and their
 * icons are refreshed from the Common flags. Each change is counted in StatTracker. The panel also
 * opens the tutorial or payouts menus and recomputes the total bet from the two sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour 
{

    public static SettingsController instance;

    [Header("Images")]
    public Image Music;
    public Image Sound;
    public Image Vibrate;

    [Header("Sprites")]
    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Sprite VibrateOn;
    public Sprite VibrateOff;

    [Header("Sliders")]
    public ValueSlider Payline;
    public ValueSlider Bet;

    void Awake()
    {
        instance = this;
        // Starts the payline slider at its last value.
        Payline.ChangePosition(Payline.Values.Count - 1);
    }

    void Start()
    {
        UpdateMusic();
        UpdateSound();
        UpdateVibrate();
    }

    public void MusicClick()
    {
        // The icon and the stat read Common.IsMuteMusic after the save call, so they follow
        // whatever value SetIsMuteMusic leaves there; sound and vibration use the same pattern.
        SaveData.instance.SetIsMuteMusic(!Common.IsMuteMusic);
        UpdateMusic();

        SoundController.instance.Click();
        if (Common.IsMuteMusic)
            StatTracker.instance.AddIntStat(Common.Stats.tt_musicoff.ToString(), 1);
        else
            StatTracker.instance.AddIntStat(Common.Stats.tt_musicon.ToString(), 1);
    }

    public void TutorialClick()
    {
        StatTracker.instance.AddIntStat(Common.Stats.tt_tut.ToString(), 1);
        // MenuController.Show swaps from the open settings menu to the tutorial once the settings
        // banner has popped out.
        MenuController.instance.Show(MenuType.Tutorial);
        SoundController.instance.Click();
    }

    public void PayoutClick()
    {
        StatTracker.instance.AddIntStat(Common.Stats.tt_payouts.ToString(), 1);
        MenuController.instance.Show(MenuType.Payouts);
        SoundController.instance.Click();
    }

    void UpdateMusic()
    {
        if (Common.IsMuteMusic)
        {
            Music.sprite = MusicOff;
        }
        else
        {
            Music.sprite = MusicOn;
        }
    }

    public void SoundClick()
    {
        SaveData.instance.SetIsMuteSound(!Common.IsMuteSound);
        UpdateSound();

        SoundController.instance.Click();
        if (Common.IsMuteSound)
            StatTracker.instance.AddIntStat(Common.Stats.tt_soundoff.ToString(), 1);
        else
            StatTracker.instance.AddIntStat(Common.Stats.tt_soundon.ToString(), 1);
    }

    void UpdateSound()
    {
        if (Common.IsMuteSound)
        {
            Sound.sprite = SoundOff;
        }
        else
        {
            Sound.sprite = SoundOn;
        }
    }

    public void VibrateClick()
    {
        SaveData.instance.SetIsVibrate(!Common.IsVibrate);
        UpdateVibrate();

        SoundController.instance.Click();
    }

    void UpdateVibrate()
    {   
        // Records a stat on every refresh, so Start also adds one vibrate stat on each load, which
        // music and sound do not.
        if (Common.IsVibrate)
        {
            Vibrate.sprite = VibrateOn;
            StatTracker.instance.AddIntStat(Common.Stats.tt_vibrateon.ToString(), 1);
        }
        else
        {
            Vibrate.sprite = VibrateOff;
            StatTracker.instance.AddIntStat(Common.Stats.tt_vibrateoff.ToString(), 1);
        }
    }

    public void UpdateBet()
    {
        // Both slider texts must be plain integers, or Convert.ToInt32 throws FormatException. The
        // HUD receives the total, for example 20 paylines times a bet of 5 gives 100.
        Common.Bet = System.Convert.ToInt32(Bet.TextValue);
        Common.Paylines = System.Convert.ToInt32(Payline.TextValue);

        HudController.instance.SetBet(Common.Paylines * Common.Bet);
    }
}
