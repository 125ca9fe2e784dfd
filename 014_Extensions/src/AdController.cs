using Utility.SimpleJSON;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shows one downloaded advert image over the game. Its state is static, so only one live instance
/// is expected; Awake stores it in instance.
/// </summary>
public class AdController : MonoBehaviour 
{
    [HideInInspector] public string AppId;

    [HideInInspector] public UnityEvent AdReadyEvent;

    public static bool Showing = false;
    public static bool AdReady = false;

    public static AdController instance;

    private static RectTransform Me;
    private static RawImage AdImage;
    private static Graphic[] AdImages;

    private static float InitializationBalance;
    /// <summary>
    /// One entry per event type. Triggered lives only in memory, so it resets every session.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
    {
        //Add Default Ad Id
        {
            AdEventsType.Default, 
            new AdEvent("AD_EVENT_ID_DEFAULT")
        },

        //Add Big Win Ad Id
        {
            AdEventsType.BigWin, 
            new AdEvent("AD_EVENT_ID_BIG_WIN")
        },

        //Add Huge Win Ad Id
        {
            AdEventsType.HugeWin, 
            new AdEvent("AD_EVENT_ID_HUGE_WIN")
        },

        //Add Mega Win Ad Id
        {
            AdEventsType.MegaWin, 
            new AdEvent("AD_EVENT_ID_MEGA_WIN")
        },

        //Add 10 Spins Ad Id
        {
            AdEventsType.Spins10, 
            new AdEvent("AD_EVENT_ID_SPINS_10")
        },

        //Add 100 Spins Ad Id
        {
            AdEventsType.Spins100, 
            new AdEvent("AD_EVENT_ID_SPINS_100")
        },

        //Add 500 Spins Ad Id
        {
            AdEventsType.Spins500, 
            new AdEvent("AD_EVENT_ID_SPINS_500")
        },

        //Add 1000 Spins Ad Id
        {
            AdEventsType.Spins1000, 
            new AdEvent("AD_EVENT_ID_SPINS_1000")
        },

        //Add Credits X 2 Ad Id
        {
            AdEventsType.CreditsX2, 
            new AdEvent("AD_EVENT_ID_CREDITS_X2")
        },

        //Add 2 Minutes Play Time Ad Id
        {
            AdEventsType.Time2MinPlay, 
            new AdEvent("AD_EVENT_ID_TIME_2_MIN_PLAY")
        },

        //Add 1 Day Since Install Ad Id
        {
            AdEventsType.Time1DayInstall, 
            new AdEvent("AD_EVENT_ID_TIME_1_DAY_INSTALL")
        },

        //Add 5 Days Since Install Ad Id
        {
            AdEventsType.Time5DayInstall, 
            new AdEvent("AD_EVENT_ID_TIME_5_DAY_INSTALL")
        },

        //Add Purchase Reset Ad Id
        {
            AdEventsType.PurchaseReset, 
            new AdEvent("AD_EVENT_ID_PURCHASE_RESET")
        },

        //Add End Of Day Ad Id
        {
            AdEventsType.DailyRepeatedVisit, 
            new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT")
        },
    };

    /// <summary>
    /// Dates are parsed back with this exact format under the invariant culture, so changing it
    /// breaks reading dates already saved.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
    private static string ClickUrl;
    /// <summary>
    /// Sent with every ad request; Initialize replaces a null id with "0".
    /// </summary>
    private static string TrackId = "0";

    private static Texture2D returnTexture;

    private static DateTime InstallDate;
    private static int Bets;
    private static bool Time1DayShowed = false;
    private static bool Time5DayShowed = false;

    private static string MainKey = "AdVars";
    private static string InstallDateKey = "AdInstallDate";
    private static string BetsKey = "AdBets";
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";

    private void Awake()
    {
        instance = this;
        AdImage = GetComponentInChildren<RawImage>();
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Marks the event as triggered before the request is sent, even when an ad is already showing
    /// and the request is skipped.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        var tempAdEvent = AdEventIds[EventType];
        tempAdEvent.Triggered = true;
        TriggerAdEvent(tempAdEvent);
    }

    /// <summary>
    /// If MainKey is absent this is treated as a first install, so today becomes the install date.
    /// The day checks truncate total days, so the 1-day ad only fires on a load between 24 and 48
    /// hours after install, and the 5-day ad between 120 and 144 hours. A load outside those
    /// windows never shows them.
    /// </summary>
    private static void LoadVariables()
    {
        if (!PlayerPrefs.HasKey(MainKey))
        {
            InstallDate = DateTime.Now;
            Bets = 0;
            SaveVariables();
        }
        else
        {
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);
            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1;

            TimeSpan DaysSinceInstall = DateTime.Now - InstallDate;
            // Only one install-age ad is checked per load; the flag is saved so it is not
            // requested again.
            if ((int)DaysSinceInstall.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if ((int)DaysSinceInstall.TotalDays == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
    }

    /// <summary>
    /// MainKey only marks that values exist; its stored value is never read.
    /// </summary>
    private static void SaveVariables()
    {
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }

    /// <summary>
    /// Nothing is requested while an ad is on screen. A request that is dropped here is not
    /// retried.
    /// </summary>
    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        if (!Showing)
        {
            var url = string.Format("https://ads-service.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
            Server.instance.Call(url, DownloadedAd);
        }
    }

    /// <summary>
    /// A failed call or show_advert false leaves everything as it was. click_url is passed on with
    /// the texture and stored only when that ad is shown.
    /// </summary>
    private static void DownloadedAd(ServiceCallResult result)
    {
        if (result.Success)
        {
            var note = JSON.Parse(result.Message);
            var videoUrl = (string)note["video_url"];
            var imgUrl = (string)note["img_url"];
            var clickUrl = (string)note["click_url"];
            var ShowAd = note["show_advert"].AsBool;
            if (ShowAd)
            {
                if (!string.IsNullOrEmpty(videoUrl))
                {
                    //Temporarily disabled Video Ads
                }
                else
                {
                    Server.instance.GetTexture(imgUrl, TextureLoadDone, clickUrl);
                }
            }
        }
    }

    /// <summary>
    /// A texture that arrives while another ad is showing is dropped. If listeners were assigned in
    /// the inspector, they decide when to call ShowAd; otherwise the ad is shown at once. Listeners
    /// added only from code are not counted here.
    /// </summary>
    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        if (tex != null && !Showing)
        {
            AdReady = true;
            AdImage.texture = tex;
            ClickUrl = obj as string;
            if (instance.AdReadyEvent.GetPersistentEventCount() > 0)
            {
                instance.AdReadyEvent.Invoke();
            }
            else
            {
                ShowAd();
            }
        }
    }

    /// <summary>
    /// Enables or disables every Graphic under this object, not just the image, and keeps Showing
    /// in step with it.
    /// </summary>
    private static void ToggleAd(bool Display)
    {
        Showing = Display;
        foreach (var img in AdImages)
        {
            img.enabled = Display;
        }
    }

    /// <summary>
    /// Fits the image inside this rect while keeping the texture's aspect ratio. padding is the
    /// fraction left empty: 0.1 uses 90%. For example, a 300x100 texture in an 800x600 rect first
    /// tries h=600, w=1800; that is too wide, so w=800 and h≈266.7.
    /// </summary>
    private static void SizeToParent(float padding = 0f)
    {
        var w = 0f;
        var h = 0f;
        var r = AdImage.GetComponent<RectTransform>();

        if (AdImage.texture != null)
        {
            padding = 1f - padding;
            float rA = (float)AdImage.texture.width / (float)AdImage.texture.height;
            Rect R = new Rect(0, 0, Me.rect.width, Me.rect.height);

            // When the image is turned by 90 or 270 degrees, its width runs along the parent's
            // height, so the bounds are swapped.
            if (Mathf.RoundToInt(r.eulerAngles.z) % 180 == 90)
                R.size = new Vector2(R.height, R.width);

            h = R.height * padding;
            w = h * rA;

            if (w > R.width * padding)
            {
                w = R.width * padding;
                h = w / rA;
            }

            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    /// <summary>
    /// Must run after Awake, because it uses instance. Keys get the game id appended before
    /// loading, so different games keep separate ad counters. The id goes on the base keys, so
    /// calling this again builds the same keys.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        //Override track id in case the paramater is blank
        TrackId = trackId ?? "0";

        //Update id keys with game id
        MainKey = string.Format("{0}{1}", "AdVars", gameId);
        InstallDateKey = string.Format("{0}{1}", "AdInstallDate", gameId);
        BetsKey = string.Format("{0}{1}", "AdBets", gameId);

        //Then load variables
        LoadVariables();

        //Initialize balance
        InitializationBalance = initializationBalance;

        //Start 2 minute play time trigger
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 2 * 60f));
    }

    /// <summary>
    /// Sets only the track id and loads no saved counters, so spin, install and balance milestones
    /// have no saved state behind them.
    /// </summary>
    public static void InitializeForOverride(string trackId)
    {
        //Override track id in case the paramater is blank
        TrackId = trackId ?? "0";
    }

    /// <summary>
    /// Requests an ad straight away, without checking or setting Triggered.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Counts one spin and writes the count to PlayerPrefs. Returns true only on the spin that hits
    /// 10, 100, 500 or 1000.
    /// </summary>
    public static bool Bet()
    {
        Bets++;
        PlayerPrefs.SetInt(BetsKey, Bets);

        //Trigger a spins ad event when the spins are at 10, 100, 500 or 1000
        if (Bets == 10) 
        { 
            TriggerAdEvent(AdEventIds[AdEventsType.Spins10]);
            return true;
        }
        else if (Bets == 100) 
        { 
            TriggerAdEvent(AdEventIds[AdEventsType.Spins100]);
            return true;
        }
        else if (Bets == 500) 
        { 
            TriggerAdEvent(AdEventIds[AdEventsType.Spins500]); 
            return true;
        }
        else if (Bets == 1000) 
        { 
            TriggerAdEvent(AdEventIds[AdEventsType.Spins1000]); 
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses strictly greater than: with a starting balance of 1000, a balance of 2000 does not
    /// trigger but 2000.01 does. Fires at most once per session.
    /// </summary>
    public static bool UpdateBalance(float balance)
    {
        var creditsX2 = AdEventIds[AdEventsType.CreditsX2];

        //Trigger balance x2 event when the initial balance has been doubled
        if (!creditsX2.Triggered && balance > InitializationBalance * 2f)
        {
            creditsX2.Triggered = true;
            TriggerAdEvent(creditsX2);
            return true;
        }

        return false;
    }

    public static void BigWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.BigWin]);
    }

    public static void HugeWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.HugeWin]);
    }

    public static void MegaWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.MegaWin]);
    }

    /// <summary>
    /// Call after the screen size or orientation changes so a visible ad is refitted.
    /// </summary>
    public static void ScreenChange()
    {
        if (Showing)
        {
            SizeToParent();
        }
    }

    public static void ShowAd()
    {
        // AdReady is cleared so the same texture is shown once per download.
        if (AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;
            SizeToParent();
            ToggleAd(true);
        }
    }

    /// <summary>
    /// Does not check whether a delayed show is already pending, so two calls start two waits.
    /// </summary>
    public static void ShowAd(float Delay)
    {
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    IEnumerator DelayShowAd(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        ShowAd();
    }
    
    internal void Exit()
    {
        ToggleAd(false);
    }

    internal void Click()
    {
        // Opens the click_url of the advert that was last shown.
        Application.OpenURL(ClickUrl);
    }
}
