/*
 * Runs the big-win overlay. ShowIfNeeded opens it for wins above the big-win threshold: it fades
 * in a black backdrop, hides the HUD, fires one tiered ad event and starts feathers and sounds.
 * AnimationDone runs after each banner or sign animation and counts the shown amount up tier by
 * tier, swapping the sign and raising the feather target between tiers. Transitioning blocks Show
 * and Hide until the count reaches the win. Hide then reverses the fade and HideDone reports to
 * TotemController; Feathers tracks pending and live feathers so spawning only tops up.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Event = UnityEngine.Event;

public class WinController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the last-awoken instance for global access.
    /// </summary>
    public static WinController instance;

	public GameObject WinBannerObj;
	public Animator WinBanner;
    public Image Black;
    public float FadeSpeed = 3;
    public float SignShowTime = 1.5f;
    public bool Showing;
    public bool Transitioning;
    public Color BackColor;

    public SpriteRenderer WinSign;
    public Sprite Win;
    public Sprite HugeWin;
    public Sprite MegaWin;
    public WinState WinState;

    public Numbers WinBannerNumber;

    /// <summary>
    /// Full win being presented; ShowIfNeeded sets it, and comparisons with CurrentAmnt truncate it
    /// to int.
    /// </summary>
    public double WinAmnt = 300;
    /// <summary>
    /// Target of the current counting stage; once it reaches the win, the next AnimationDone ends
    /// the sequence.
    /// </summary>
    public int CurrentAmnt = 0;

    /// <summary>
    /// Tier thresholds; these defaults hold until UpdateBigWinAmnt recomputes them from a bet.
    /// </summary>
    private int BigWinAmnt = 1000;
    private int HugeWinAmnt = 3000;
    private int MegaWinAmnt = 8000;

    public int WinAmountMinimum = 1000;
    public float BigWinPerc = 2f;
    public float HugeWinPerc = 3f;
    public float MegaWinPerc = 4f;

    public GameObject FeatherPrefab;
    /// <summary>
    /// Feathers scheduled or on screen: raised when a spawn is scheduled, lowered when one is
    /// dropped or finishes.
    /// </summary>
    public int Feathers = 0;

    public int BigWinFeathers = 10;
    public int HugeWinFeathers = 20;
    public int MegaWinFeathers = 30;

    /// <summary>
    /// Passed to each new feather's Play; Show sets 2 and later stages 3 or 4.
    /// </summary>
    public int FeatherLimit;

    public float FeatherDelayMin = .1f;
    public float FeatherDelayMax = .6f;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        ConfigureScreen();
    }

    public void UpdateBigWinAmnt(double bet)
    {
        // Each threshold is the minimum plus bet times its factor, rounded: bet 500 with the
        // defaults gives 2000, 2500 and 3000.
        BigWinAmnt = WinAmountMinimum + Convert.ToInt32(bet * BigWinPerc);
        HugeWinAmnt = WinAmountMinimum + Convert.ToInt32(bet * HugeWinPerc);
        MegaWinAmnt = WinAmountMinimum + Convert.ToInt32(bet * MegaWinPerc);
    }

    public void ConfigureScreen()
    {
        // Banner scale is 110 in landscape and 150 otherwise; Start applies it once.
        if (Common.IsLandscape)
        {
            WinBannerObj.transform.localScale = new Vector3(110, 110, 110);
        }
        else
        {
            WinBannerObj.transform.localScale = new Vector3(150, 150, 150);
        }
    }

    public bool ShowIfNeeded(double win)
    {
        // Strictly greater, so a win equal to BigWinAmnt shows nothing; true is returned even when
        // Show returns early during a transition.
        if (win > BigWinAmnt)
        {
            WinAmnt = win;
            Show();
            return true;
        }
        return false;
    }

    public void Show()
    {
        // Ignored while a show or hide is in progress.
        if (Transitioning)
            return;

        Transitioning = true;
        Showing = true;

        // Backdrop starts transparent, then AddColorImage fades it to BackColor over FadeSpeed.
        Black.color = Common.CustomVisibility(BackColor, 0);
        Black.enabled = true;

        // Starting at 0 makes the first AnimationDone enter the Banner stage instead of finishing.
        CurrentAmnt = 0;
        WinState = WinState.Banner;
        WinBanner.SetTrigger("WinBannerPopIn");
        
        EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinBannerPopIn", AnimationDone);
        EnumeratorManager.instance.AddColorImage(Black, null, BackColor, FadeSpeed, false, false, true);

        HudController.instance.Hide(false, false);

        FeatherLimit = 2;

        // CurrentAmnt is 0 here, so this schedules feathers up to the BigWinFeathers target.
        SpawnFeathers();

        AdEvent();
        
        SoundController.instance.PlayCoinLoop();
        SoundController.instance.ResetMusicIntensity();
        SoundController.instance.RestartWin();
    }

    /// <summary>
    /// Each animation end advances one stage. With thresholds 2000/2500/3000 and a 3500 win: Banner
    /// counts to 2500, PopOut picks HugeWin, HugeWin counts to 3000, PopOut picks MegaWin, MegaWin
    /// counts to 3500, and the next call finishes. A 2200 win finishes right after the Banner
    /// stage.
    /// </summary>
    void AnimationDone(object obj = null)
    {
        // Finishing clears Transitioning, which is what lets Hide run; in autospin Hide is
        // scheduled SignShowTime later.
        if (CurrentAmnt >= (int)WinAmnt)
        {
            Transitioning = false;
            SoundController.instance.StopCoinLoop();
            SoundController.instance.PlayWinDone();
            SoundController.instance.Vibrate();
            if (HudController.instance.IsAutospin)
            {
                EnumeratorManager.instance.AddDelayCallback(this, SignShowTime, AutospinSkip);
            }
        }
        else
        {
            switch (WinState)
            {
                // Only this stage resets the banner number to 0 and shows it; later stages just
                // call CountNumber with the next target.
                case WinState.Banner:
                    WinState = WinState.PopOut;
                    WinSign.sprite = Win;
                    EnumeratorManager.instance.AddWaitAfterExecute(SignShowTime);
                    EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinSignPopIn", AnimationDone, 1);
                    WinBanner.SetTrigger("WinSignPopIn");
                    WinBanner.SetTrigger("WinSignPoppedInNormal");
                    // Caps this stage at the huge threshold, e.g. 2500 for a 3500 win, or the
                    // whole win if smaller.
                    CurrentAmnt = Mathf.Min(HugeWinAmnt,(int) WinAmnt);
                    WinBannerNumber.SetNumber(0);
                    WinBannerNumber.CountNumber(CurrentAmnt, SignShowTime);
                    WinBannerNumber.Show();
                    
                    SoundController.instance.IncrementalWin();
                    break;
                case WinState.HugeWin:
                    WinState = WinState.PopOut;
                    WinSign.sprite = HugeWin;
                    EnumeratorManager.instance.AddWaitAfterExecute(SignShowTime);
                    EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinSignPopIn", AnimationDone, 1);
                    WinBanner.SetTrigger("WinSignPopIn");
                    WinBanner.SetTrigger("WinSignPoppedInHuge");
                    // Caps this stage at the mega threshold, or the whole win if smaller.
                    CurrentAmnt = Mathf.Min(MegaWinAmnt, (int)WinAmnt);
                    WinBannerNumber.CountNumber(CurrentAmnt, SignShowTime);
                    
                    SoundController.instance.IncrementalWin();
                    break;
                case WinState.MegaWin:
                    WinState = WinState.PopOut;
                    WinSign.sprite = MegaWin;
                    EnumeratorManager.instance.AddWaitAfterExecute(SignShowTime);
                    EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinSignPopIn", AnimationDone, 1);
                    WinBanner.SetTrigger("WinSignPopIn");
                    WinBanner.SetTrigger("WinSignPoppedInMega");
                    CurrentAmnt = (int)WinAmnt;
                    WinBannerNumber.CountNumber(CurrentAmnt, SignShowTime);
                    
                    SoundController.instance.IncrementalWin();
                    break;
                case WinState.PopOut:
                    WinBanner.SetTrigger("WinSignPopOut");
                    EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinSignPopOut", AnimationDone, 1);
                    // HugeWin when CurrentAmnt lies in [HugeWinAmnt, MegaWinAmnt), otherwise
                    // MegaWin, so a count that reached MegaWinAmnt goes to the mega stage next.
                    if (CurrentAmnt >= HugeWinAmnt && CurrentAmnt < MegaWinAmnt)
                    {
                        WinState = WinState.HugeWin;
                        FeatherLimit = 3;
                    }
                    else
                    {
                        WinState = WinState.MegaWin;
                        FeatherLimit = 4;
                    }
                    // Tops feathers up to the target for the tier of the new CurrentAmnt.
                    SpawnFeathers();
                    break;
            }
        }
    }

    void AutospinSkip(object obj = null)
    {
        Hide();
    }

    public void Hide()
    {
        // Ignored while counting or fading and when nothing is shown, so a Hide during the count
        // does nothing.
        if(Transitioning || !Showing)
            return;

        WinBannerNumber.Hide(false);
        
        Transitioning = true;

        WinBanner.SetTrigger("WinBannerPopOut");
        WinBanner.SetTrigger("WinSignPopOut");
        EnumeratorManager.instance.AddAnimationDoneCallback(WinBanner, "WinBannerPopOut", HideDone);
        // Fades the backdrop back to BackColor with zero visibility.
        EnumeratorManager.instance.AddColorImage(Black, null, Common.CustomVisibility(BackColor, 0), FadeSpeed, false, false, true);
        HudController.instance.Show();
    }

    void HideDone(object obj)
    {
        // Disabled only after the banner has popped out; clearing Showing also makes pending
        // feather spawns drop out.
        Black.enabled = false;
        Showing = false;
        Transitioning = false;
        TotemController.instance.ActionsDone();
    }

    void SpawnFeathers()
    {
        // Picks the target by CurrentAmnt's tier and schedules only the shortfall: 7 pending and a
        // huge target of 20 schedule 13, and none if already at or above target.
        int winning = BigWinFeathers;

        if (CurrentAmnt < HugeWinAmnt)
        {
            winning = BigWinFeathers;
        }
        else if (CurrentAmnt >= HugeWinAmnt && CurrentAmnt < MegaWinAmnt)
        {
            winning = HugeWinFeathers;
        }
        else
        {
            winning = MegaWinFeathers;
        }

        for (int i = Feathers; i < winning; i++)
        {
            // Counted when scheduled, not when spawned, so repeated calls don't over-schedule.
            Feathers++;
            EnumeratorManager.instance.AddDelayCallback(this, Common.RandomBetween(FeatherDelayMin, FeatherDelayMax), SpawnFeatherDelayed);
        }
    }

    void AdEvent()
    {
        // Tier uses the whole WinAmnt rather than the running count, so the one ad event per Show
        // matches the final tier.
        if (WinAmnt < HugeWinAmnt)
        {
            AdController.BigWin();
        }
        else if (WinAmnt >= HugeWinAmnt && WinAmnt < MegaWinAmnt)
        {
            AdController.HugeWin();
        }
        else
        {
            AdController.MegaWin();
        }
    }

    void SpawnFeatherDelayed(object obj)
    {
        // Spawns falling due after the banner closes are dropped and give back their slot.
        if (!Showing)
        {
            Feathers--;
            return;
        }

        // Random x across the camera's world width, centered on zero, at height 6.
        float x = Common.RandomBetween(-CommonCameraInfo.instance.CameraWorldSize.x / 2, CommonCameraInfo.instance.CameraWorldSize.x / 2);
        Vector3 Pos = new Vector3(x, 6, 0);
        var go = Instantiate(FeatherPrefab, Pos, Quaternion.identity);
        Feather feather = go.GetComponent<Feather>();
        feather.Play(FeatherLimit);
    }

    public void FeatherDone()
    {
        // Frees one slot; while showing, SpawnFeathers refills to the current tier's target, so
        // feathers keep coming until Hide.
        Feathers--;

        if (Showing)
        {
            SpawnFeathers();
        }
    }
}
