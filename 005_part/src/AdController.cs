/*
 * Fetches and displays image adverts chosen by a server in response to game milestones. The public
 * static hooks (Initialize, Bet, UpdateBalance, the win methods, OverrideAd) and a timed coroutine
 * pick an AdEvent and pass it to TriggerAdEvent, which asks Server for an advert. DownloadedAd
 * then requests the image, and TextureLoadDone either hands it to AdReadyEvent listeners or shows
 * it at once. Showing and AdReady are shared static flags that gate each stage. Install date, spin
 * count and day-milestone flags persist in PlayerPrefs. Awake must run before any static call,
 * since those calls read instance and the cached UI components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility.SimpleJSON;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// Storage and parsing both use this pattern with the invariant culture, so a stored date reads
    /// back the same under any device locale.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
    public static AdController instance;
    public string AppId;
    /// <summary>
    /// True while the advert graphics are enabled; TriggerAdEvent, TextureLoadDone and ShowAd all
    /// refuse to act while it is set.
    /// </summary>
    public static bool Showing;
    /// <summary>
    /// Set when a texture has arrived and cleared by ShowAd, so one downloaded image is shown at
    /// most once.
    /// </summary>
    public static bool AdReady;
    public UnityEvent AdReadyEvent;
    private static RectTransform Me;
    private static RawImage AdImage;
    private static Graphic[] AdImages;
    /// <summary>
    /// Baseline that UpdateBalance compares against; it stays 0 until Initialize sets it.
    /// </summary>
    private static float InitializationBalance;
    /// <summary>
    /// Each AdEvent instance lives for the whole process, so its Triggered flag lasts across calls
    /// but is not saved between runs.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
    {
        {AdEventsType.Default, new AdEvent("AD_EVENT_ID_DEFAULT") },
        {AdEventsType.BigWin, new AdEvent("AD_EVENT_ID_BIG_WIN") },
        {AdEventsType.HugeWin, new AdEvent("AD_EVENT_ID_HUGE_WIN") },
        {AdEventsType.MegaWin, new AdEvent("AD_EVENT_ID_MEGA_WIN") },
        {AdEventsType.Spins10, new AdEvent("AD_EVENT_ID_SPINS_10") },
        {AdEventsType.Spins100, new AdEvent("AD_EVENT_ID_SPINS_100") },
        {AdEventsType.Spins500, new AdEvent("AD_EVENT_ID_SPINS_500") },
        {AdEventsType.Spins1000, new AdEvent("AD_EVENT_ID_SPINS_1000") },
        {AdEventsType.CreditsX2, new AdEvent("AD_EVENT_ID_CREDITS_X2") },
        {AdEventsType.Time2MinPlay, new AdEvent("AD_EVENT_ID_TIME_2_MIN_PLAY") },
        {AdEventsType.Time1DayInstall, new AdEvent("AD_EVENT_ID_TIME_1_DAY_INSTALL") },
        {AdEventsType.Time5DayInstall, new AdEvent("AD_EVENT_ID_TIME_5_DAY_INSTALL") },
        {AdEventsType.PurchaseReset, new AdEvent("AD_EVENT_ID_PURCHASE_RESET") },
        {AdEventsType.DailyRepeatedVisit, new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT") }
    };
    /// <summary>
    /// Supplied with the most recent texture and opened by Click.
    /// </summary>
    private static string ClickUrl;
    /// <summary>
    /// Sent with every ad request; Initialize and InitializeForOverride replace a null value with
    /// "0".
    /// </summary>
    private static string TrackId = "0";
    private static Texture2D returnTexture;
    /// <summary>
    /// Set to the first launch time and compared with now on every later load to find whole days
    /// since install.
    /// </summary>
    private static DateTime InstallDate;
    private static int Bets;
    private static bool Time1DayShowed = false;
    private static bool Time5DayShowed = false;
    /// <summary>
    /// Only the presence of this key is checked, to tell a first launch from a later one; its
    /// stored value is always 0.
    /// </summary>
    private static string MainKey = "AdVars";
    private static string InstallDateKey = "AdInstallDate";
    private static string BetsKey = "AdBets";
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";

    void Awake()
    {
        instance = this;
        // These cached references feed the static methods, so at most one live controller is
        // expected; a later Awake overwrites them.
        AdImage = GetComponentInChildren<RawImage>();
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        // Marks the event and then requests an advert for it, after the delay has elapsed.
        var EventId = AdEventIds[EventType];
        EventId.Triggered = true;
        TriggerAdEvent(EventId);
    }

    private static void LoadVariables()
    {
        if(!PlayerPrefs.HasKey(MainKey))
        {
            // First launch: stamp the install time and write every key so later loads take the
            // else branch.
            InstallDate = DateTime.Now;
            Bets = 0;            
            SaveVariables();
        }
        else
        {
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);
            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;
            // Cast truncates elapsed time, so 1.9 days counts as 1. Each milestone fires only on a
            // load that falls in its exact day; opening the game first on day 2 means the 1-day
            // event never fires.
            var DaysInstalled = (int)(DateTime.Now - InstallDate).TotalDays;
            // The else-if means at most one day event is requested per load, and the flag is saved
            // so it is not repeated on later launches.
            if(DaysInstalled == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if(DaysInstalled == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
    }

    private static void SaveVariables()
    {
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }

    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        // While an advert is on screen, new events are dropped rather than queued.
        if(!Showing)
        {
            string Url = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
            // The request goes through Server, and its result comes back to DownloadedAd.
            Server.instance.Call(Url, DownloadedAd);
        }
    }

    private static void DownloadedAd(ServiceCallResult result)
    {
        if(result.Success)
        {
            var json = JSON.Parse(result.Message);
            string VideoUrl = json["video_url"];
            string ImgUrl = json["img_url"];
            string AdClickUrl = json["click_url"];
            bool Show = json["show_advert"].AsBool;

            // A texture is fetched only when show_advert is true and no video_url is given. The
            // click URL rides along as the state object so that TextureLoadDone gets it back.
            if(Show)
            {
                if(!string.IsNullOrEmpty(VideoUrl))
                {
                    //only images are accepted at the moment
                }
                else
                {
                    Server.instance.GetTexture(ImgUrl, TextureLoadDone, AdClickUrl);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        // A texture that arrives after another advert has started showing is discarded.
        if(tex != null && !Showing)
        {
            AdReady = true;
            AdImage.texture = tex;
            ClickUrl = obj as string;
            // Only listeners set in the inspector are counted. If any exist, they decide when to
            // call ShowAd; otherwise the advert appears immediately.
            if(instance.AdReadyEvent.GetPersistentEventCount() > 0)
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
    /// Enables or disables every child Graphic, the RawImage included, and keeps Showing in step.
    /// </summary>
    private static void ToggleAd(bool Display)
    {
        Showing = Display;
        foreach(var Image in AdImages)
        {
            Image.enabled = Display;
        }
    }

    /// <summary>
    /// Fits the image inside this object's rect while keeping the texture's aspect ratio; padding
    /// is the fraction of the container left empty.
    /// </summary>
    private static void SizeToParent(float padding = 0f)
    {
        var width = 0f;
        var height = 0f;
        var me = AdImage.GetComponent<RectTransform>();

        if(AdImage.texture != null)
        {        
            // Turns padding into a scale factor, e.g. padding 0.1 scales to 90% of the container.
            padding = 1f - padding;
            var w = (float)AdImage.texture.width;
            var h = (float)AdImage.texture.height;
            var ratio = w / h;
         
            var p = new Rect(0f, 0f, Me.rect.width, Me.rect.height);

            // At 90 or 270 degrees the image lies sideways, so the container's width and height
            // are swapped before fitting.
            if(Mathf.RoundToInt(me.eulerAngles.z) % 180 == 90)
            {
                p.size = new Vector2(p.height, p.width);
            }
         
            // Fit to height first, then to width if too wide. Example: an 800x600 container and a
            // 400x200 texture (ratio 2) give a height of 600 and a width of 1200; that exceeds
            // 800, so the result is 800x400.
            height = p.height * padding;
            width = height * ratio;
            if(width > p.width * padding)
            {
                width = p.width * padding;
                height = width / ratio;
            }
            me.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            me.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
    }

    /// <summary>
    /// Must run before Bet or UpdateBalance. gameId is appended to the base keys, so calling it
    /// again gives the same keys.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId ?? "0";
        MainKey = "AdVars" + gameId;
        InstallDateKey = "AdInstallDate" + gameId;
        BetsKey = "AdBets" + gameId;
        // Loading may request a day-milestone advert immediately, and it uses the keys set just
        // above.
        LoadVariables();
        
        InitializationBalance = initializationBalance;
        // Requests the two-minute play advert 120 seconds after initialization.
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
    }

    /// <summary>
    /// Sets only the track id without loading stored state, which is enough for OverrideAd.
    /// </summary>
    public static void InitializeForOverride(string trackId)
    {
        TrackId = trackId ?? "0";
    }

    /// <summary>
    /// Requests the given event directly, ignoring its Triggered flag.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Returns true only on the exact spin counts 10, 100, 500 and 1000. Each call also writes the
    /// new count to storage.
    /// </summary>
    public static bool Bet()
    {
        Bets++;
        // Only the bet count is written here; the other stored values are left as they are.
        PlayerPrefs.SetInt(BetsKey, Bets);
        if(Bets == 10)
        {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins10]);
            return true;
        }
        else if(Bets == 100)
        {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins100]);
            return true;
        }
        else if(Bets == 500)
        {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins500]);
            return true;
        }
        else if(Bets == 1000)
        {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins1000]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires at most once per run, since Triggered is kept only in memory. With a start balance of
    /// 100, a balance of 201 triggers it but 200 does not, because the comparison is strict.
    /// </summary>
    public static bool UpdateBalance(float balance)
    {
        AdEvent Event = AdEventIds[AdEventsType.CreditsX2];
        if(!Event.Triggered && balance > (InitializationBalance * 2))
        {
            Event.Triggered = true;
            TriggerAdEvent(Event);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The three win hooks have no Triggered guard, so every call requests an advert unless one is
    /// already showing.
    /// </summary>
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

    public static void ScreenChange()
    {
        // Layout is redone only while the advert is visible; ShowAd sizes it again before each
        // display.
        if(Showing)
        {
            SizeToParent();
        }
    }

    public static void ShowAd()
    {
        if(AdReady && !Showing && AdImage.texture != null)
        {
            // AdReady is cleared before display so the same texture cannot be shown twice.
            AdReady = false;
            SizeToParent();
            ToggleAd(true);
        }
    }

    /// <summary>
    /// Delays the call to ShowAd; its conditions are checked only after the wait, not when this is
    /// called.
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
        // Clearing Showing lets TriggerAdEvent request new adverts again.
        ToggleAd(false);
    }

    internal void Click()
    {
        Application.OpenURL(ClickUrl);
    }
}

/// <summary>
/// Pairs the event id sent to the server with a flag that DelayAdEvent and UpdateBalance set once
/// the event has fired.
/// </summary>
public class AdEvent
{
    public string AdEventId;
    public bool Triggered;
    public AdEvent(string AdEventId)
    {
        this.AdEventId = AdEventId;
    }
}
