/*
 * Fetches an advert from a server when gameplay milestones are reached, then shows its image over
 * the game. Everything is static except the component fields, so Awake must run before any static
 * call: it sets instance, AdImage, AdImages and Me. Each milestone method calls TriggerAdEvent,
 * which requests an advert unless one is already showing. DownloadedAd parses the JSON reply and
 * loads the image, and TextureLoadDone either raises AdReadyEvent or shows the ad at once. ShowAd
 * sizes and enables the graphics, and Exit hides them. The install date, bet count and
 * day-milestone flags are kept in PlayerPrefs.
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
    /// Both saving and parsing use this format with the invariant culture, so ParseExact still
    /// reads the stored date after the device locale changes.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
    /// <summary>
    /// Set in Awake. The static methods reach AppId, AdReadyEvent and StartCoroutine through it, so
    /// they fail with a null reference before Awake has run.
    /// </summary>
    public static AdController instance;
    public string AppId;

    public UnityEvent AdReadyEvent;

    /// <summary>
    /// True while the ad graphics are enabled. TriggerAdEvent and TextureLoadDone both do nothing
    /// while it is set, so no new advert is requested or swapped in over a visible one.
    /// </summary>
    public static Boolean Showing;
    public static Boolean AdReady;

    private static RectTransform Me;
    private static RawImage AdImage;
    private static Graphic[] AdImages;

    private static float InitializationBalance;

    /// <summary>
    /// One shared AdEvent per type. Its Triggered flag is in memory only, so the CreditsX2 and
    /// Time2MinPlay events stay triggered for the session but not across launches.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>{
        {AdEventsType.Default , new AdEvent("<AD_EVENT_ID_DEFAULT>")},
        {AdEventsType.BigWin , new AdEvent("<AD_EVENT_ID_BIG_WIN>")},
        {AdEventsType.HugeWin , new AdEvent("<AD_EVENT_ID_HUGE_WIN>")},
        {AdEventsType.MegaWin , new AdEvent("<AD_EVENT_ID_MEGA_WIN>")},
        {AdEventsType.Spins10 , new AdEvent("<AD_EVENT_ID_SPINS_10>")},
        {AdEventsType.Spins100 , new AdEvent("<AD_EVENT_ID_SPINS_100>")},
        {AdEventsType.Spins500 , new AdEvent("<AD_EVENT_ID_SPINS_500>")},
        {AdEventsType.Spins1000 , new AdEvent("<AD_EVENT_ID_SPINS_1000>")},
        {AdEventsType.CreditsX2 , new AdEvent("<AD_EVENT_ID_CREDITS_X2>")},
        {AdEventsType.Time2MinPlay , new AdEvent("<AD_EVENT_ID_TIME_2MIN_PLAY>")},
        {AdEventsType.Time1DayInstall , new AdEvent("<AD_EVENT_ID_TIME_1DAY_INSTALL>")},
        {AdEventsType.Time5DayInstall , new AdEvent("<AD_EVENT_ID_TIME_5DAY_INSTALL>")},
        {AdEventsType.PurchaseReset , new AdEvent("<AD_EVENT_ID_PURCHASE_RESET>")},
        {AdEventsType.DailyRepeatedVisit , new AdEvent("<AD_EVENT_ID_DAILY_REPEATED_VISIT>")},
    };

    private static string ClickUrl;
    private static string TrackId = "0";
    private static Texture2D returnTexture;

    private static DateTime InstallDate;
    private static int Bets;

    private static Boolean Time1DayShowed = false;
    private static Boolean Time5DayShowed = false;

    /// <summary>
    /// Only the existence of MainKey is checked. Initialize appends the game id to this key and to
    /// the install-date and bets keys before they are read.
    /// </summary>
    private static string MainKey = "AdVars";
    private static string InstallDateKey = "AdInstallDate";
    private static string BetsKey = "AdBets";
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";

    void Awake()
    {
        instance = this;
        AdImage = GetComponentInChildren<RawImage>();
        // This includes AdImage itself, because RawImage is a Graphic, so ToggleAd shows and hides
        // the image together with its frame and buttons.
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Sets Triggered before requesting the advert, so UpdateBalance-style checks on this event see
    /// it as used even if the request is skipped because an ad is showing.
    /// </summary>
    private IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        AdEvent ae = AdEventIds[EventType];
        ae.Triggered = true;
        TriggerAdEvent(ae);
    }

    /// <summary>
    /// On first run it stamps the install time and saves. Otherwise it restores the stored values
    /// and checks the day milestones. TotalDays is truncated, so 1.9 days counts as 1 and fires the
    /// one-day event, while 2.0 counts as 2 and fires nothing. Because of the else-if, at most one
    /// milestone fires per load.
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
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);
            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;

            TimeSpan daySpan = (DateTime.Now - InstallDate);
            if ((int)daySpan.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if ((int)daySpan.TotalDays == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
    }

    private static void SaveVariables()
    {
        // The stored value is irrelevant; LoadVariables only tests HasKey.
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }

    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        if (!Showing)
        {
            // Reads instance.AppId, so this needs Awake to have run. The reply is handed to
            // DownloadedAd.
            string url = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
            Server.instance.Call(url, DownloadedAd);
        }
    }

    /// <summary>
    /// On a failed call nothing changes. ClickUrl is replaced on every successful reply, even when
    /// show_advert is false. When video_url is empty, the image at img_url is requested.
    /// </summary>
    private static void DownloadedAd(ServiceCallResult result)
    {
        if (result.Success)
        {
            JSONNode root = JSON.Parse(result.Message);
            string videoUrl = (string)root["video_url"];
            string imgUrl = (string)root["img_url"];
            ClickUrl = (string)root["click_url"];
            Boolean showAdVert = root["show_advert"].AsBool;

            if (showAdVert)
            {
                if (!(String.IsNullOrEmpty(videoUrl)))
                {
                }
                else
                {
                    Server.instance.GetTexture(imgUrl, TextureLoadDone, null);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        if (tex != null)
            if (!Showing)
            {
                AdReady = true;
                AdImage.texture = tex;

                // GetPersistentEventCount counts only listeners assigned in the inspector, not
                // ones added with AddListener at runtime. With none, the ad is shown immediately.
                if (instance.AdReadyEvent.GetPersistentEventCount() > 0)
                    instance.AdReadyEvent.Invoke();
                else
                    ShowAd();
            }
    }

    private static void ToggleAd(Boolean Display)
    {
        Showing = Display;

        foreach (Graphic g in AdImages)
            g.enabled = Display;
    }

    /// <summary>
    /// Fits the texture inside the parent rect, scaled by 1 minus padding, and keeps its aspect
    /// ratio. For example, a parent of 800x600 with a 1920x1080 texture (ratio 1.778) and padding 0
    /// gives h=600 and w=1066.7. That is wider than 800, so the size becomes w=800, h=450.
    /// </summary>
    private static void SizeToParent(float padding = 0f)
    {
        float w = 0f;
        float h = 0f;

        RectTransform RT = AdImage.GetComponent<RectTransform>();
        if (AdImage.texture != null)
        {
            // Converts the padding into a scale factor, so 0.1 becomes 0.9 of the parent size.
            padding = 1f - padding;

            float imageRatio = (float)AdImage.texture.width / (float)AdImage.texture.height;
            Rect r = new Rect(0, 0, Me.rect.width, Me.rect.height);

            // At 90 or 270 degrees the image's width lies along the parent's height, so the bounds
            // are swapped before fitting.
            if (Mathf.RoundToInt(RT.eulerAngles.z) % 180 == 90)
            {
                //Invert the bounds if the image is rotated
                r.size = new Vector2(r.height, r.width);
            }

            //Size by height first
            h = r.height * padding;
            w = h * imageRatio;

            //If it doesn't fit, fallback to width;
            if (w > r.width * padding)
            {
                w = r.width * padding;
                h = w / imageRatio;
            }
            RT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            RT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId ?? "0";

        // The keys must carry the suffix before LoadVariables reads them. LoadVariables may itself
        // trigger a day-milestone advert.
        MainKey = string.Format("{0}{1}", MainKey, gameId);
        InstallDateKey = string.Format("{0}{1}", InstallDateKey, gameId);
        BetsKey = string.Format("{0}{1}", BetsKey, gameId);

        LoadVariables();

        InitializationBalance = initializationBalance;

        // Requests the two-minute-play advert 120 seconds after initialization, using a coroutine
        // on the instance.
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120));
    }

    /// <summary>
    /// Sets only the track id. Nothing is loaded from PlayerPrefs and no timer starts, so adverts
    /// come only from OverrideAd.
    /// </summary>
    public static void InitializeForOverride(string trackId)
    {
        TrackId = trackId ?? "0";
    }

    /// <summary>
    /// Ignores the event's Triggered flag, so the same event can be requested any number of times.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        AdEvent ae = AdEventIds[Type];
        TriggerAdEvent(ae);
    }

    /// <summary>
    /// Returns true exactly when the in-memory count hits 10, 100, 500 or 1000, even if the request
    /// is then skipped because an ad is showing.
    /// </summary>
    public static Boolean Bet()
    {
        Bets++;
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

    public static Boolean UpdateBalance(float balance)
    {
        AdEvent ae = AdEventIds[AdEventsType.CreditsX2];
        // The comparison is strict and fires once per session. With an initialization balance of
        // 500, a balance of 1000 does nothing and 1000.01 triggers.
        if (!ae.Triggered && balance > InitializationBalance * 2)
        {
            ae.Triggered = true;
            TriggerAdEvent(ae);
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

    //Attempts to resize the ad image if needed
    public static void ScreenChange()
    {
        if (Showing)
        {
            SizeToParent(0f);
        }
    }

    public static void ShowAd()
    {
        // Clearing AdReady means a loaded texture is shown only once. A later ShowAd does nothing
        // until another texture arrives.
        if (AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;
            SizeToParent();
            ToggleAd(true);
        }
    }

    public static void ShowAd(float Delay)
    {
        // Delegates to the instance's coroutine, which calls the no-argument ShowAd after the
        // delay and rechecks its conditions then.
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    private IEnumerator DelayShowAd(float Delay)
    {
        //Wait
        yield return new WaitForSeconds(Delay);
        ShowAd();
    }

    internal void Exit()
    {
        // Clearing Showing lets the next milestone request a new advert.
        ToggleAd(false);
    }

    internal void Click()
    {
        Uri clickUri;
        // Only absolute http or https addresses are opened. Empty, relative or other-scheme values
        // are ignored.
        if (String.IsNullOrEmpty(ClickUrl) || !Uri.TryCreate(ClickUrl, UriKind.Absolute, out clickUri))
            return;
        if (clickUri.Scheme != Uri.UriSchemeHttp && clickUri.Scheme != Uri.UriSchemeHttps)
            return;
        Application.OpenURL(clickUri.AbsoluteUri);
    }
}

/// <summary>
/// Pairs a server event id with a session flag that one-shot milestones set to mark the event as
/// used.
/// </summary>
public class AdEvent
{
    public string AdEventId;
    public Boolean Triggered;
    public AdEvent(string AdEventId)
    {
        this.AdEventId = AdEventId;
    }
}
