/*
 * Fetches and displays full-screen image adverts in response to game events such as spin counts,
 * big wins, doubling the balance, play time and days since install. A static API forwards each
 * event to TriggerAdEvent, which asks the ad server for an advert. DownloadedAd and
 * TextureLoadDone then load the image into a RawImage, and ShowAd sizes it and enables the
 * graphics. All state is static, and the single instance set in Awake supplies AppId, AdReadyEvent
 * and coroutines, so Awake must run before any static call. Install date, bet count and day-shown
 * flags persist in PlayerPrefs between runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// Writing and parsing the install date use the same format and the invariant culture, so the
    /// stored string round-trips with whole-second precision.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

    /// <summary>
    /// Set in Awake, and the static methods use it for AppId, AdReadyEvent and StartCoroutine.
    /// </summary>
    public static AdController instance;
    public string AppId;
    public UnityEvent AdReadyEvent;

    /// <summary>
    /// True while the ad graphics are enabled; TriggerAdEvent and TextureLoadDone do nothing while
    /// it is set.
    /// </summary>
    public static bool Showing;
    /// <summary>
    /// Set when a texture has arrived; cleared when ShowAd puts that texture on screen.
    /// </summary>
    public static bool AdReady;

    private static RectTransform Me;
    private static RawImage AdImage;
    private static Graphic[] AdImages;

    private static float InitializationBalance;
    private static Dictionary<AdEventsType, AdEvent> AdEventIds;
    private static string ClickUrl;
    private static string TrackId;
    private static Texture2D returnTexture;

    private static DateTime InstallDate;
    private static int Bets;
    private static bool Time1DayShowed;
    private static bool Time5DayShowed;

    /// <summary>
    /// PlayerPrefs key names; Initialize rebuilds the first three with the game id appended.
    /// </summary>
    private static string MainKey;
    private static string InstallDateKey;
    private static string BetsKey;
    private static string Time1DayShowedKey;
    private static string Time5DayShowedKey;

    #region Initialization
    static AdController()
    {
        AdEventIds = new Dictionary<AdEventsType, AdEvent>()
        {
            { AdEventsType.Default, new AdEvent("YOUR_DEFAULT_EVENT_ID") },
            { AdEventsType.BigWin, new AdEvent("YOUR_BIG_WIN_EVENT_ID") },
            { AdEventsType.HugeWin, new AdEvent("YOUR_HUGE_WIN_EVENT_ID") },
            { AdEventsType.MegaWin, new AdEvent("YOUR_MEGA_WIN_EVENT_ID") },
            { AdEventsType.Spins10, new AdEvent("YOUR_SPINS_10_EVENT_ID") },
            { AdEventsType.Spins100, new AdEvent("YOUR_SPINS_100_EVENT_ID") },
            { AdEventsType.Spins500, new AdEvent("YOUR_SPINS_500_EVENT_ID") },
            { AdEventsType.Spins1000, new AdEvent("YOUR_SPINS_1000_EVENT_ID") },
            { AdEventsType.CreditsX2, new AdEvent("YOUR_CREDITS_X2_EVENT_ID") },
            { AdEventsType.Time2MinPlay, new AdEvent("YOUR_TIME_2_MIN_PLAY_EVENT_ID") },
            { AdEventsType.Time1DayInstall, new AdEvent("YOUR_TIME_1_DAY_INSTALL_EVENT_ID") },
            { AdEventsType.Time5DayInstall, new AdEvent("YOUR_TIME_5_DAY_INSTALL_EVENT_ID") },
            { AdEventsType.PurchaseReset, new AdEvent("YOUR_PURCHASE_RESET_EVENT_ID") },
            { AdEventsType.DailyRepeatedVisit, new AdEvent("YOUR_DAILY_REPEATED_VISIT_EVENT_ID") },
        };
        // TrackId stays "0" until Initialize or InitializeForOverride replaces it.
        TrackId = "0";
        Time1DayShowed = false;
        Time5DayShowed = false;

        MainKey = "AdVars";
        InstallDateKey = "AdInstallDate";
        BetsKey = "AdBets";
        Time1DayShowedKey = "Ad1DayShowed";
        Time5DayShowedKey = "Ad5DayShowed";
    }

    void Awake()
    {
        instance = this; // Sets the instance at the start so we know where to find this class

        // The first RawImage found holds the ad texture, while every Graphic found is switched on
        // and off together by ToggleAd.
        AdImage = GetComponentInChildren<RawImage>();
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Marks the event Triggered before requesting it; TriggerAdEvent itself never checks that
    /// flag.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        AdEvent AdEvent = AdEventIds[EventType];
        AdEvent.Triggered = true;
        TriggerAdEvent(AdEvent);
    }

    private static void LoadVariables()
    {
        // Only the presence of MainKey matters, since its stored value is always 0. On a first run
        // the install date becomes now and the counters start at zero.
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

            TimeSpan Elapsed = DateTime.Now - InstallDate;
            // The cast truncates, so the 1-day event matches only from 1 to under 2 days, e.g. 1.7
            // days gives 1; the 5-day event likewise needs 5 to under 6 days. The else-if fires at
            // most one per load, and saving the flag keeps each from firing again.
            if ((int)Elapsed.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if ((int)Elapsed.TotalDays == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }

    }

    /// <summary>
    /// Writes all five keys together, while Bet writes BetsKey on its own after every spin.
    /// </summary>
    private static void SaveVariables()
    {
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }
    #endregion

    #region Website communication
    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        // While an ad is on screen, new requests are dropped rather than queued.
        if (!Showing)
        {
            string Endpoint = string.Format("{0}/api/Advert/GetAdG?App={1}&Event={2}&TrackId={3}", "https://adserver.example", instance.AppId, AdEvent.AdEventId, TrackId);

            // Asynchronous: DownloadedAd runs later with the server reply.
            Server.instance.Call(Endpoint, (result) => DownloadedAd(result));
        }
    }

    private static void DownloadedAd(ServiceCallResult result)
    {
        // Failed calls and replies with show_advert false are ignored. The click URL is passed as
        // GetTexture's state object and comes back as obj in TextureLoadDone.
        if (result.Success)
        {
            Utility.SimpleJSON.JSONNode Res = Utility.SimpleJSON.JSON.Parse(result.Message);
            string VideoURL = (string)Res["video_url"];
            string ImageURL = (string)Res["img_url"];
            string AdClickUrl = (string)Res["click_url"];

            bool showAd = Res["show_advert"].AsBool;
            if (showAd)
            {
                // An image is fetched only when video_url is empty.
                if (!String.IsNullOrEmpty(VideoURL))
                {
                    return;
                }
                else
                {
                    Server.instance.GetTexture(ImageURL, TextureLoadDone, AdClickUrl);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        // Showing is checked again because an ad may have gone on screen while this texture
        // downloaded.
        if (tex != null && !Showing)
        {
            AdReady = true;
            AdImage.texture = tex;
            ClickUrl = obj as string;

            // Persistent listeners on AdReadyEvent take over the decision to show; with none, the
            // ad is shown at once.
            if (instance.AdReadyEvent.GetPersistentEventCount() > 0)
                instance.AdReadyEvent.Invoke();
            else
                ShowAd();
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Enables or disables every Graphic gathered in Awake, RawImage included, and mirrors that
    /// state in Showing.
    /// </summary>
    private static void ToggleAd(bool Display)
    {
        Showing = Display;
        foreach(Graphic g in AdImages)
        {
            g.enabled = Display;
        }
    }

    /// <summary>
    /// Fits the ad image inside the controller's rect while keeping the texture's aspect ratio.
    /// Example: parent 800x600 with a 400x200 texture (ratio 2) gives h=600 and w=1200; 1200
    /// exceeds 800, so the result is 800x400.
    /// </summary>
    private static void SizeToParent(float padding = 0f)
    {
        float w = 0;
        float h = 0;

        var RectTransform = AdImage.GetComponent<RectTransform>();
        if (AdImage.texture != null)
        {
            // Converts the padding into the share of the parent to use, so 0.1 fits the image into
            // 90% of it.
            padding = 1 - padding;
            float aspectRatio = (float)AdImage.texture.width / (float)AdImage.texture.height;
            Rect TempRect = new Rect(0, 0, Me.rect.width, Me.rect.height);
            // At 90 or 270 degrees the image's width lies along the parent's height, so the parent
            // dimensions are swapped; in the example above this gives 600x300.
            if (Mathf.RoundToInt(RectTransform.eulerAngles.z) % 180 == 90)
                TempRect.size = new Vector2(TempRect.height, TempRect.width);

            h = TempRect.height * padding;
            w = h * aspectRatio;

            if (w > TempRect.width * padding)
            { // if texture is too wide for parent
                w = TempRect.width * padding;
                h = w / aspectRatio;
            }
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    /// <summary>
    /// Suffixing keys with gameId keeps each game's counters apart, but the two day-shown keys are
    /// not suffixed. The id goes on the base keys, so calling this again builds the same keys.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId ?? "0";
        MainKey = string.Format("{0}{1}", "AdVars", gameId);
        InstallDateKey = string.Format("{0}{1}", "AdInstallDate", gameId);
        BetsKey = string.Format("{0}{1}", "AdBets", gameId);
        // LoadVariables can already request a day-install ad here, before InitializationBalance is
        // assigned.
        LoadVariables();
        InitializationBalance = initializationBalance;
        // Each call schedules another Time2MinPlay request 120 seconds later.
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
    }

    public static void InitializeForOverride(string trackId)
    {
        TrackId = trackId ?? "0";
    }
    #endregion

    #region Ad events
    /// <summary>
    /// Requests any event type directly, ignoring its Triggered flag.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Returns true only on the exact spin counts 10, 100, 500 and 1000. Each call also saves the
    /// count.
    /// </summary>
    public static bool Bet()
    {
        Bets++;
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
        else
        {
            return false;
        }
    }

    public static bool UpdateBalance(float balance)
    {
        // Fires only once while the app runs, because Triggered is kept in memory and nothing in
        // this class clears it. Example: starting from 100, a balance of 200 does not trigger it,
        // but 200.01 does.
        AdEvent X2Event = AdEventIds[AdEventsType.CreditsX2];
        if (!X2Event.Triggered)
        {
            if (balance > InitializationBalance * 2)
            {
                X2Event.Triggered = true;
                TriggerAdEvent(X2Event);
                return true;
            }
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

    public static void ScreenChange()
    {
        if (Showing)
        {
            // Refits the visible ad after the screen size or orientation changes.
            SizeToParent(0);
        }
    }

    public static void ShowAd()
    {
        // Clearing AdReady means each downloaded texture is shown once; another download must
        // finish before ShowAd shows anything again.
        if (AdReady && !Showing)
        {
            if (AdImage.texture != null)
            {
                AdReady = false;
                SizeToParent(0);
                ToggleAd(true);
            }
        }
    }

    public static void ShowAd(float Delay)
    {
        // The delay runs as a coroutine on the instance's GameObject.
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    private IEnumerator DelayShowAd(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        ShowAd();
    }

    #endregion

    #region Events
    internal void Exit()
    {
        // Clearing Showing lets later events request new ads.
        ToggleAd(false);
    }

    internal void Click()
    {
        // Opens the click URL stored with the most recently loaded texture.
        Application.OpenURL(ClickUrl);
    }
    #endregion
}
