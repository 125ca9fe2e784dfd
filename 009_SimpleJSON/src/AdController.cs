/*
 * Decides when to request an ad from a server and shows the returned image fitted inside this
 * object's rect. Game code reports bets, balance, wins and play or install time, and each report
 * maps to an AdEvent id. TriggerAdEvent sends a request through Server.instance, DownloadedAd
 * parses the JSON reply and fetches the image, and TextureLoadDone stores the texture and then
 * either raises AdReadyEvent or shows the ad at once. The install date, bet count and
 * day-milestone flags persist in PlayerPrefs. Awake must run before Initialize or any trigger,
 * because the static methods reach AppId, AdReadyEvent, StartCoroutine and the child graphics
 * through it.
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
    /// Used both to write and to parse InstallDate with the invariant culture, so the stored string
    /// round-trips on any device locale. Changing it makes ParseExact throw on prefs already saved
    /// in the old format.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

    /// <summary>
    /// Set in Awake and null until then; the static methods depend on it.
    /// </summary>
    public static AdController instance;

    public string AppId;
    public UnityEvent AdReadyEvent;

    /// <summary>
    /// One shared AdEvent per type. The Triggered flag lives on these objects, so a one-shot event
    /// such as CreditsX2 stays fired for the rest of the process but not across restarts.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
    {
        {AdEventsType.Default,         new AdEvent("AD_EVENT_ID_DEFAULT")},
        {AdEventsType.BigWin,          new AdEvent("AD_EVENT_ID_BIG_WIN")},
        {AdEventsType.HugeWin,         new AdEvent("AD_EVENT_ID_HUGE_WIN")},
        {AdEventsType.MegaWin,         new AdEvent("AD_EVENT_ID_MEGA_WIN")},
        {AdEventsType.Spins10,         new AdEvent("AD_EVENT_ID_SPINS_10")},
        {AdEventsType.Spins100,        new AdEvent("AD_EVENT_ID_SPINS_100")},
        {AdEventsType.Spins500,        new AdEvent("AD_EVENT_ID_SPINS_500")},
        {AdEventsType.Spins1000,       new AdEvent("AD_EVENT_ID_SPINS_1000")},
        {AdEventsType.CreditsX2,       new AdEvent("AD_EVENT_ID_CREDITS_X2")},
        {AdEventsType.Time2MinPlay,    new AdEvent("AD_EVENT_ID_TIME_2_MIN_PLAY")},
        {AdEventsType.Time1DayInstall, new AdEvent("AD_EVENT_ID_TIME_1_DAY_INSTALL")},
        {AdEventsType.Time5DayInstall, new AdEvent("AD_EVENT_ID_TIME_5_DAY_INSTALL")},
        {AdEventsType.PurchaseReset,   new AdEvent("AD_EVENT_ID_PURCHASE_RESET")},
        {AdEventsType.DailyRepeatedVisit, new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT")},
    };

    /// <summary>
    /// Sent with every ad request. Initialize and InitializeForOverride replace a null id with "0".
    /// </summary>
    private static string TrackId = "0";
    /// <summary>
    /// True while the ad graphics are enabled. TriggerAdEvent, TextureLoadDone and ShowAd all skip
    /// their work while it is set.
    /// </summary>
    public static bool Showing;
    /// <summary>
    /// Set when a texture finishes loading and cleared by ShowAd, so one loaded ad is shown at most
    /// once.
    /// </summary>
    public static bool AdReady;
    private static RectTransform Me;
    private static RawImage AdImage;
    /// <summary>
    /// Every Graphic under this object, AdImage included; ToggleAd switches them all together.
    /// </summary>
    private static Graphic[] AdImages;
    private static Texture2D returnTexture;
    /// <summary>
    /// Overwritten by every successful reply, including replies that are not displayed.
    /// </summary>
    private static string ClickUrl;

    /// <summary>
    /// UpdateBalance fires CreditsX2 once the balance is more than twice this value.
    /// </summary>
    private static float InitializationBalance;
    private static DateTime InstallDate;
    private static int Bets;
    private static bool Time1DayShowed = false;
    private static bool Time5DayShowed = false;
    
    /// <summary>
    /// Base names only. Initialize rebuilds the first three with gameId appended. LoadVariables
    /// checks only whether MainKey exists to tell a first run from a later one.
    /// </summary>
    private static string MainKey = "AdVars";
    private static string InstallDateKey = "AdInstallDate";
    private static string BetsKey = "AdBets";
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";

    private void Awake()
    {
        instance = this;
        // GetComponentInChildren also searches this object itself. The RawImage it finds receives
        // the texture and is the rect that SizeToParent resizes.
        AdImage = GetComponentInChildren<RawImage>();
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Waits Delay seconds, then marks and requests the event. Initialize starts this for
    /// Time2MinPlay with a delay of 120 seconds.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        AdEvent ThisEvent = AdEventIds[EventType];
        ThisEvent.Triggered = true;
        TriggerAdEvent(ThisEvent);
    }

    private static void LoadVariables()
    {
        // First run: the current time becomes the install date and the defaults are written. No
        // day milestone can fire on this call.
        if (!PlayerPrefs.HasKey(MainKey))
        {
            InstallDate = DateTime.Now;
            Bets = 0;
            SaveVariables();
        }
        else
        {
            // Parses with the same format that SaveVariables writes. A stored string in any other
            // shape makes ParseExact throw.
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);

            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;

            TimeSpan span = DateTime.Now - InstallDate;
            // The cast truncates, so 1.9 days gives 1. Time1DayInstall therefore fires only on a
            // load made between 24 and 48 hours after install.
            int days = (int)span.TotalDays;
            
            // Because of the else-if, at most one day milestone fires per load. The flag is saved
            // at once, so later loads in the same window do not fire it again.
            if (days == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if (days == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
    }

    private static void SaveVariables()
    {
        // The stored value is never read; only the key's existence matters.
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }
    
    /// <summary>
    /// Each call builds the keys from their base names and gameId, so a game opened again reads
    /// the same prefs.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId == null ? "0" : trackId;

        MainKey = string.Format("{0}{1}", "AdVars", gameId);
        InstallDateKey = string.Format("{0}{1}", "AdInstallDate", gameId);
        BetsKey = string.Format("{0}{1}", "AdBets", gameId);

        // LoadVariables reads the rebuilt keys, so they must be set first. This call can also fire
        // a day-milestone ad.
        LoadVariables();
        InitializationBalance = initializationBalance;
        // Runs on the instance, so Awake must already have run.
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
    }

    /// <summary>
    /// Unlike Initialize, this loads no prefs and starts no timer.
    /// </summary>
    public static void InitializeForOverride(string trackId)
    {
        TrackId = trackId == null ? "0" : trackId;
    }

    /// <summary>
    /// Requests the ad for the given type directly, bypassing Triggered flags and counters.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Counts one bet; the exact-equality checks fire each milestone ad once per count, e.g. only
    /// the 100th bet fires Spins100. The count is saved on each bet.
    /// </summary>
    public static bool Bet()
    {
        Bets++;
        // Only the bet count is written here; the other prefs are written by SaveVariables.
        PlayerPrefs.SetInt(BetsKey, Bets);

        // Returns true when a milestone is reached, even if TriggerAdEvent drops the request
        // because an ad is showing.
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
        else
        {
            return false;
        }
    }

    public static bool UpdateBalance(float balance)
    {
        var ThisEvent = AdEventIds[AdEventsType.CreditsX2];

        // The comparison is strict. With a start balance of 100, a balance of 200 does not fire
        // and 200.01 does. Once fired, Triggered blocks it for the rest of the process.
        if (!ThisEvent.Triggered && balance > InitializationBalance * 2)
        {
            ThisEvent.Triggered = true;
            TriggerAdEvent(ThisEvent);
            return true;
        }
        else
        {
            return false;
        }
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
    /// Drops the event while an ad is showing. Otherwise it builds the request from AppId, the
    /// event id and TrackId, with DownloadedAd as the callback.
    /// </summary>
    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        if (!Showing)
        {
            var AdEventId = AdEvent.AdEventId;

            var EndPoint = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEventId, TrackId);
            Server.instance.Call(EndPoint, DownloadedAd);
        }
    }
    
    /// <summary>
    /// Expects a JSON object with video_url, img_url, click_url and show_advert. Only a reply with
    /// show_advert true and an empty video_url goes on to fetch the image.
    /// </summary>
    private static void DownloadedAd(ServiceCallResult result)
    {
        if (result.Success)
        {
            var response = JSON.Parse(result.Message);
            var VideoURL = (string)response["video_url"];
            var ImageURL = (string)response["img_url"];
            ClickUrl = (string)response["click_url"];
            var Display = response["show_advert"].AsBool;

            if (Display)
            {
                if (string.IsNullOrEmpty(VideoURL))
                {
                    Server.instance.GetTexture(ImageURL, TextureLoadDone, null);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        // Showing is checked again because another ad can be shown while this download runs.
        if (tex != null && !Showing)
        {
            AdReady = true;
            AdImage.texture = tex;
            // Only Inspector-added listeners are counted. With none, the ad shows immediately;
            // otherwise showing is left to whatever those listeners do.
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
    /// Refits the ad on layout changes while it is visible; a hidden ad is sized when ShowAd runs.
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
        if (AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;
            SizeToParent();
            ToggleAd(true);
        }
    }

    /// <summary>
    /// The coroutine runs on the instance, and ShowAd's checks happen when the delay ends, not at
    /// this call.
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

    private static void ToggleAd(bool Display)
    {
        Showing = Display;
        foreach (var Graphic in AdImages)
        {
            Graphic.enabled = Display;
        }
    }

    /// <summary>
    /// Fits AdImage inside this object's rect while keeping the texture's aspect ratio; padding 0.1
    /// uses 90% of each side. For bounds of 800x500 and a 1920x1080 texture (ratio 1.778), sizing
    /// by height gives 889x500, which is too wide, so the width is used instead and gives 800x450.
    /// </summary>
    private static void SizeToParent(float padding = 0)
    {
        var w = 0f;
        var h = 0f;
        // This is AdImage's own RectTransform, the one that gets resized.
        var parentRectTransform = ((Component)AdImage).GetComponent<RectTransform>();

        if ((AdImage.texture) != null)
        {
            padding = 1 - padding;
            var ratio = (float)AdImage.texture.width / (float)AdImage.texture.height;
            var bounds = new Rect(0, 0, Me.rect.width, Me.rect.height);
            // A z rotation of 90 or 270 degrees swaps the axes, so the bounds' width and height
            // are exchanged before fitting.
            if (Mathf.RoundToInt(parentRectTransform.eulerAngles.z) % 180 == 90)
            {
                //Invert the bounds if the image is rotated
                bounds.size = new Vector2(bounds.height, bounds.width);
            }

            //Size by height first
            h = bounds.height * padding;
            w = h * ratio;

            if (w > bounds.width * padding)
            { //If it doesn't fit, fallback to width;
                w = bounds.width * padding;
                h = w / ratio;
            }
            parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    internal void Exit()
    {
        // The texture stays on AdImage, but AdReady is already false, so ShowAd shows nothing
        // until a new texture loads.
        ToggleAd(false);
    }

    internal void Click()
    {
        Uri clickUri;
        // Only absolute http or https values are opened; an empty, relative or other-scheme value
        // does nothing.
        if (Uri.TryCreate(ClickUrl, UriKind.Absolute, out clickUri) &&
            (clickUri.Scheme == Uri.UriSchemeHttp || clickUri.Scheme == Uri.UriSchemeHttps))
        {
            Application.OpenURL(ClickUrl);
        }
    }
}
