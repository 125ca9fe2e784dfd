using Component;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility.SimpleJSON;

/// <summary>
/// Ad presenter whose state is all static. `instance` is set in Awake and supplies AppId,
/// coroutines and the ready event, so Awake must run before any static call.
/// </summary>
public class AdController : MonoBehaviour
{
    /// <summary>
    /// Install date is saved and parsed with this format and the invariant culture; changing either
    /// breaks reading dates already stored.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

    public static AdController instance;

    public string AppId;

    public UnityEvent AdReadyEvent;

    // Date
    private static DateTime InstallDate;
    // Ads
    private static int Bets;
    /// <summary>
    /// Persisted so each install-age ad fires at most once per device.
    /// </summary>
    private static bool Time1DayShowed;
    private static bool Time5DayShowed;

    // Current
    public static bool Showing;
    /// <summary>
    /// True between a loaded image and ShowAd consuming it.
    /// </summary>
    public static bool AdReady;

    private static RectTransform Me;

    private static RawImage AdImage;

    private static Graphic[] AdImages;

    private static float InitializationBalance;

    /// <summary>
    /// Only CreditsX2 and Time2MinPlay set Triggered and nothing clears it, so CreditsX2 fires once
    /// per process.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
    {
        {AdEventsType.Default, new AdEvent("AD_EVENT_ID_DEFAULT")},
        {AdEventsType.BigWin, new AdEvent("AD_EVENT_ID_BIG_WIN")},
        {AdEventsType.HugeWin, new AdEvent("AD_EVENT_ID_HUGE_WIN")},
        {AdEventsType.MegaWin, new AdEvent("AD_EVENT_ID_MEGA_WIN")},
        {AdEventsType.Spins10, new AdEvent("AD_EVENT_ID_SPINS_10")},
        {AdEventsType.Spins100, new AdEvent("AD_EVENT_ID_SPINS_100")},
        {AdEventsType.Spins500, new AdEvent("AD_EVENT_ID_SPINS_500")},
        {AdEventsType.Spins1000, new AdEvent("AD_EVENT_ID_SPINS_1000")},
        {AdEventsType.CreditsX2, new AdEvent("AD_EVENT_ID_CREDITS_X2")},
        {AdEventsType.Time2MinPlay, new AdEvent("AD_EVENT_ID_TIME_2_MIN_PLAY")},
        {AdEventsType.Time1DayInstall, new AdEvent("AD_EVENT_ID_TIME_1_DAY_INSTALL")},
        {AdEventsType.Time5DayInstall, new AdEvent("AD_EVENT_ID_TIME_5_DAY_INSTALL")},
        {AdEventsType.PurchaseReset, new AdEvent("AD_EVENT_ID_PURCHASE_RESET")},
        {AdEventsType.DailyRepeatedVisit, new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT")}
    };

    private static string ClickUrl;

    /// <summary>
    /// Sent with every ad request; "0" when no id has been supplied.
    /// </summary>
    private static string TrackId = "0";

    // Helpers

    private static Texture2D returnTexture;

    // Keys
    private const string MainKeyBase = "AdVars";
    private const string InstallDateKeyBase = "AdInstallDate";
    private const string BetsKeyBase = "AdBets";
    private static string MainKey = MainKeyBase;
    private static string InstallDateKey = InstallDateKeyBase;
    private static string BetsKey = BetsKeyBase;
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";

    void Awake()
    {
        instance = this;
        AdImage = this.GetComponentInChildren<RawImage>();
        AdImages = this.GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Fires after the delay whatever the state; TriggerAdEvent drops the request if an ad is on
    /// screen.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        AdEvent _AdEvent = AdEventIds[EventType];
        _AdEvent.Triggered = true;
        TriggerAdEvent(_AdEvent);
    }

    private static void LoadVariables()
    {
        // MainKey only marks that data exists; its stored value is always 0.
        if (!PlayerPrefs.HasKey(MainKey))
        {
            InstallDate = DateTime.Now;
            Bets = 0;
            SaveVariables();
        }
        else
        {
            // ParseExact throws FormatException if the stored text does not match DateTimeFormat.
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);
            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;

            TimeSpan TimeSinceInstall = DateTime.Now - InstallDate;

            // Truncated days: fires only on a load between 24 and 48 hours after install (1.9 days
            // casts to 1). A device not opened in that window never gets this event.
            if ((int)TimeSinceInstall.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if ((int)TimeSinceInstall.TotalDays == 5 && !Time5DayShowed)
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

    /// <summary>
    /// Requests are skipped while an ad is shown; the reply arrives later through DownloadedAd.
    /// </summary>
    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        if (!Showing)
        {
            string URL = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
            Server.instance.Call(URL, DownloadedAd);
        }
    }

    private static void DownloadedAd(ServiceCallResult result)
    {
        if (result.Success)
        {
            var N = JSON.Parse(result.Message);
            var VideoUrl = (string)N["video_url"];
            var ImageUrl = (string)N["img_url"];
            ClickUrl = (string)N["click_url"];
            var ShowAd = N["show_advert"].AsBool;

            if (ShowAd)
            {
                // Only image adverts are fetched; a reply carrying a video_url shows nothing.
                if (string.IsNullOrEmpty(VideoUrl))
                {
                    Server.instance.GetTexture(ImageUrl, TextureLoadDone, null);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        // Duplicate Ad request passthrough
        if (tex != null && !Showing)
        {
            AdReady = true;
            AdImage.texture = tex;

            // Relegate showing to client
            if (instance.AdReadyEvent.GetPersistentEventCount() > 0)
            {
                // Only inspector-wired listeners count; runtime AddListener subscribers alone
                // still get an immediate ShowAd.
                instance.AdReadyEvent.Invoke();
            }
            else
            {
                ShowAd();
            }
        }
    }

    /// <summary>
    /// Enables every Graphic under this object, the image included, so the overlay shows or hides
    /// as one.
    /// </summary>
    private static void ToggleAd(bool Display)
    {
        Showing = Display;

        Graphic _AdImage;
        for (int i = 0; i < AdImages.Length; i++)
        {
            _AdImage = AdImages[i];
            _AdImage.enabled = Display;
        }
    }

    /// <summary>
    /// padding is the fraction of the parent to leave free: 0.1 fits the image within 90% of it.
    /// </summary>
    private static void SizeToParent(float padding = 0)
    {
        float w = 0, h = 0;
        var parent = Me;
        var imageTransform = AdImage.GetComponent<RectTransform>();

        // check if there is something to do
        if (AdImage.texture != null)
        {
            padding = 1 - padding;
            // Example: 1200x600 texture, 800x800 parent, padding 0: h=800, w=1600 exceeds 800, so
            // w=800, h=400.
            float ratio = (float)AdImage.texture.width / (float)AdImage.texture.height;
            Rect rect = new Rect(0, 0, parent.rect.width, parent.rect.height);
            if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90)
            {
                //Invert the bounding box for a 90° or 270° rotation
                rect.size = new Vector2(rect.height, rect.width);
            }

            // fit to height
            h = rect.height * padding;
            w = h * ratio;
            // fit to width
            if (w > rect.width * padding)
            {
                w = rect.width * padding;
                h = w / ratio;
            }

            imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    /// <summary>
    /// Loads and checks ads preferences and features, preloads an ad for a future immediate display
    /// </summary>
    /// <param name="trackId">Play session ID</param>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId ?? "0";

        MainKey = string.Format("{0}{1}", MainKeyBase, gameId);
        InstallDateKey = string.Format("{0}{1}", InstallDateKeyBase, gameId);
        BetsKey = string.Format("{0}{1}", BetsKeyBase, gameId);

        // Must run after the keys get the game id, or it reads the unsuffixed entries.
        LoadVariables();

        InitializationBalance = initializationBalance;

        // Scheduled again on every Initialize call.
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120));
    }

    /// <summary>
    /// Instantly passthrough for OverrideAd
    /// </summary>
    /// <param name="trackId">Action click ID</param>
    public static void InitializeForOverride(string trackId)
    {
        // Sets only the id; install date and bet count are not loaded.
        TrackId = trackId ?? "0";
    }

    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Checks if a certain number of bets have been made and fetches the ad if it has.
    /// </summary>
    /// <returns>true if an ad will play. false otherwise.</returns>
    public static bool Bet()
    {
        // Saved on every bet, so the count survives a restart. A true return means a fetch was
        // requested, which may still show nothing.
        Bets += 1;
        PlayerPrefs.SetInt(BetsKey, Bets);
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
    /// Once per initialization, fetches an ad when the balance is doubled.
    /// </summary>
    /// <returns>true if an ad will play. false otherwise.</returns>
    public static bool UpdateBalance(float balance)
    {
        AdEvent CreditsX2 = AdEventIds[AdEventsType.CreditsX2];
        // Strictly more than double: a start of 500 needs above 1000. With a start of 0 any
        // positive balance fires.
        if (!CreditsX2.Triggered && balance > InitializationBalance * 2)
        {
            CreditsX2.Triggered = true;
            TriggerAdEvent(CreditsX2);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Calls the tracking URL, games should fetch and display an ad when the client shows a big win signal.
    /// </summary>
    public static void BigWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.BigWin]);
    }

    /// <summary>
    /// Calls the tracking URL, games should fetch and display an ad when the client shows a huge win signal.
    /// </summary>
    public static void HugeWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.HugeWin]);
    }

    /// <summary>
    /// Calls the tracking URL, games should fetch and display an ad when the client shows a mega win signal.
    /// </summary>
    public static void MegaWin()
    {
        TriggerAdEvent(AdEventIds[AdEventsType.MegaWin]);
    }

    /// <summary>
    /// Handles the resizing of ads.
    /// </summary>
    public static void ScreenChange()
    {
        if (Showing)
        {
            SizeToParent();
        }
    }

    /// <summary>
    /// Shows a freshly fetched ad.
    /// </summary>
    public static void ShowAd()
    {
        // Guard makes repeated or delayed calls do nothing once the ad is shown or consumed.
        if (AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;
            // Sized before enabling so the image never appears at a stale size.
            SizeToParent();
            ToggleAd(true);
        }
    }

    /// <summary>
    /// Shows a freshly fetched ad after a delay.
    /// </summary>
    public static void ShowAd(float Delay)
    {
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    IEnumerator DelayShowAd(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        AdController.ShowAd();
    }

    /// <summary>
    /// Callback from when a client exits an ad, closing it.
    /// </summary>
    internal void Exit()
    {
        ToggleAd(false);
    }

    /// <summary>
    /// Handles opening the Ad URL on successful ad interaction.
    /// </summary>
    internal void Click()
    {
        // Uses the click_url from the most recent successful reply.
        Application.OpenURL(ClickUrl);
    }
}

public class AdEvent
{
    public string AdEventId;
    public bool Triggered;

    public AdEvent(string AdEventId)
    {
        this.AdEventId = AdEventId;
    }
}
