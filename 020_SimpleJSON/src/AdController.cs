/*
 * Requests and shows a single image advert when gameplay milestones are reached. The public static
 * hooks (Initialize's timed event, Bet, UpdateBalance, the win methods and OverrideAd) each look
 * up an AdEvent and pass it to TriggerAdEvent. TriggerAdEvent asks Server for advert JSON, and
 * DownloadedAd parses the reply and fetches the image only when show_advert is true and no video
 * URL is given. TextureLoadDone marks the advert ready and then either raises AdReadyEvent or
 * shows it at once. ShowAd fits the image to the parent and enables every Graphic child, and Exit
 * hides them again. All state is static and install data lives in PlayerPrefs, so Awake must run
 * on the single instance before any static call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Utility.SimpleJSON;


public class AdController : MonoBehaviour {

    /// <summary>
    /// Used both to write the install date in SaveVariables and to read it back with ParseExact, so
    /// both sides must keep the same pattern.
    /// </summary>
    const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss"; //ensure to use invariant culture

    /// <summary>
    /// Assigned in Awake. The static methods read AppId through it and start coroutines on it, so
    /// they throw until Awake has run.
    /// </summary>
    public static AdController instance;
    public string AppId;

    public UnityEvent AdReadyEvent;

    /// <summary>
    /// True from ToggleAd(true) until ToggleAd(false). While it is set, TriggerAdEvent sends no
    /// request, TextureLoadDone drops loaded textures, and Buttons ignores taps.
    /// </summary>
    public static bool Showing;
    /// <summary>
    /// Set when a texture arrives and cleared by ShowAd, so each downloaded texture is shown at
    /// most once.
    /// </summary>
    public static bool AdReady;
    static RectTransform Me;
    static RawImage AdImage;
    static Graphic[] AdImages;

    /// <summary>
    /// Baseline for the CreditsX2 event. With 500 stored here, UpdateBalance fires on the first
    /// balance above 1000.
    /// </summary>
    static float InitializationBalance;
    /// <summary>
    /// Each AdEvent is one shared object for the session. Its Triggered flag is kept only in
    /// memory, and UpdateBalance is the only code that reads it.
    /// </summary>
    static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent> {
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
        { AdEventsType.DailyRepeatedVisit, new AdEvent("YOUR_DAILY_REPEATED_VISIT_EVENT_ID") }
    };
    /// <summary>
    /// ClickUrl is overwritten by every successful reply, even when that advert is never shown.
    /// TrackId stays "0" until Initialize or InitializeForOverride sets it.
    /// </summary>
    static string ClickUrl, TrackId = "0";
    static Texture2D returnTexture;

    /// <summary>
    /// In-memory copies of the persisted values. LoadVariables fills them and SaveVariables writes
    /// them back.
    /// </summary>
    static DateTime InstallDate;
    static int Bets;
    static bool Time1DayShowed = false;
    static bool Time5DayShowed = false;

    /// <summary>
    /// Initialize appends the game id to the first three keys before loading.
    /// </summary>
    static string MainKey = "AdVars";
    static string InstallDateKey = "AdInstallDate";
    static string BetsKey = "AdBets";
    static string Time1DayShowedKey = "Ad1DayShowed";
    static string Time5DayShowedKey = "Ad5DayShowed";

    /// <summary>
    /// AdImages also contains the RawImage, so ToggleAd shows and hides the image together with any
    /// other Graphic under this object.
    /// </summary>
    void Awake() {
        instance = this;
        AdImage = GetComponentInChildren<RawImage>();
        AdImages = GetComponentsInChildren<Graphic>();
        Me = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Initialize starts this with a 120 second delay for Time2MinPlay. Every Initialize call
    /// starts another wait, and each one sends its own request.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay) {
        yield return new WaitForSeconds(Delay);

        AdEvent Event = AdEventIds[EventType];
        Event.Triggered = true;
        TriggerAdEvent(Event);
    }

    /// <summary>
    /// A missing MainKey means a first run. That run records the current time as the install date
    /// and saves it. Later runs restore the values and check the install age. The whole-day cast
    /// truncates, so 1.9 days counts as 1: the day-1 advert fires only on a load between 24 and 48
    /// hours after install. The else-if lets at most one install advert fire per load.
    /// </summary>
    static void LoadVariables() {
        if (!PlayerPrefs.HasKey(MainKey)) {
            InstallDate = System.DateTime.Now;
            Bets = 0;

            SaveVariables();
        }
        else {
            // ParseExact throws FormatException if the stored string does not match
            // DateTimeFormat.
            InstallDate = System.DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);
            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;

            TimeSpan Span = System.DateTime.Now - InstallDate;
            if ((int)Span.TotalDays == 1 && !Time1DayShowed) {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
            else if ((int)Span.TotalDays == 5 && !Time5DayShowed) {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
    }

    static void SaveVariables() {
        // Only the presence of this key is checked, with HasKey. The stored 0 is never read.
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
    }

    /// <summary>
    /// Skipped while an advert is on screen. Otherwise every call sends a new request, even if a
    /// ready texture is still waiting to be shown. The reply arrives later through DownloadedAd.
    /// </summary>
    static void TriggerAdEvent(AdEvent AdEvent) {
        if (!Showing) {
            string Url = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
            Server.instance.Call(Url, DownloadedAd);
        }
    }

    /// <summary>
    /// Failed calls are ignored. Only image adverts are handled: when video_url is non-empty,
    /// nothing further happens.
    /// </summary>
    static void DownloadedAd(ServiceCallResult result) {
        if (result.Success) {
            JSONNode N = JSON.Parse(result.Message);

            //Check if we have a video
            string Video = (string)N["video_url"];

            //Check if we have an image
            string Image = (string)N["img_url"];

            //Check if we have an click url
            ClickUrl = (string)N["click_url"];

            //See if we should show the ad
            bool ShowAd = N["show_advert"].AsBool;

            if (ShowAd) {
                //No video, just image
                if (string.IsNullOrEmpty(Video)) {
                    //Get our image
                    Server.instance.GetTexture(Image, TextureLoadDone, null);
                }
            }
        }
    }

    /// <summary>
    /// When the Inspector has wired listeners to AdReadyEvent, they decide when to call ShowAd.
    /// Otherwise the advert appears immediately. GetPersistentEventCount counts only Inspector
    /// listeners, so listeners added by code alone do not stop the immediate show and are not
    /// invoked.
    /// </summary>
    static void TextureLoadDone(Texture2D tex, System.Object obj) {
        //check image has loaded and we're not already showing an ad
        if (tex != null && !Showing) {
            AdReady = true;
            AdImage.texture = tex;

            if (instance.AdReadyEvent.GetPersistentEventCount() > 0) {
                instance.AdReadyEvent.Invoke();
            }
            else {
                ShowAd();
            }
        }
    }

    /// <summary>
    /// Sets the flag and the visibility together, so Showing always matches what is on screen.
    /// </summary>
    static void ToggleAd(bool Display) {
        Showing = Display;

        foreach (var Part in AdImages) {
            Part.enabled = Display;
        }
    }

    //Resizes the image to fill the parent
    static void SizeToParent(float padding = 0) {
        // Fits the image inside the parent and keeps the texture's aspect ratio. Padding is the
        // fraction trimmed off, so 0.1 uses 90% of the parent. Example: a 1024x512 texture (aspect
        // 2) in an 800x600 parent starts at height 600 and width 1200. That is wider than 800, so
        // the image becomes 800x400.
        float newWidth = 0f;
        float newHeight = 0f;

        RectTransform parent = Me;
        RectTransform rectTransform = AdImage.GetComponent<RectTransform>();

        if (AdImage.texture != null) {
            padding = 1 - padding;
            float mOrgSize = AdImage.texture.width / (float)AdImage.texture.height;
            var targetAR = new Rect(0, 0, parent.rect.width, parent.rect.height);

            //is it vertical?
            if (Mathf.RoundToInt(rectTransform.eulerAngles.z) % 180 == 90) {
                //invert the bounds
                targetAR.size = new Vector2(targetAR.height, targetAR.width);
            }

            newHeight = targetAR.height * padding;
            newWidth = newHeight * mOrgSize;

            //if we're too wide, change dimentions.
            if (newWidth > targetAR.width * padding) {
                newWidth = targetAR.width * padding;
                newHeight = newWidth / mOrgSize;
            }

            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
        }
    }

    /// <summary>
    /// The keys are the base keys with gameId appended, so a second call reads the same stored values.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance) {
        // A null track id falls back to "0".
        TrackId = trackId ?? "0";
        MainKey = "AdVars" + gameId;
        InstallDateKey = "AdInstallDate" + gameId;
        BetsKey = "AdBets" + gameId;
        LoadVariables();

        InitializationBalance = initializationBalance;
        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
    }

    public static void InitializeForOverride(string trackId) {
        TrackId = trackId ?? "0";
    }

    /// <summary>
    /// Sends a request for the given event regardless of milestones, still subject to the Showing
    /// check.
    /// </summary>
    public static void OverrideAd(AdEventsType Type = AdEventsType.Default) {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Returns true only on the call that reaches 10, 100, 500 or 1000 bets; the count is saved on
    /// each call.
    /// </summary>
    public static bool Bet() {
        // The count is written straight to PlayerPrefs. Checks use equality and the count only
        // grows, so each threshold fires once per saved count.
        Bets += 1;
        PlayerPrefs.SetInt(BetsKey, Bets);
        if (Bets == 10) {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins10]);
            return true;
        }
        else if (Bets == 100) {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins100]);
            return true;
        }
        else if (Bets == 500) {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins500]);
            return true;
        }
        else if (Bets == 1000) {
            TriggerAdEvent(AdEventIds[AdEventsType.Spins1000]);
            return true;
        }
        else return false;
    }

    /// <summary>
    /// Fires at most once per session, because Triggered is never cleared.
    /// </summary>
    public static bool UpdateBalance(float balance) {
        AdEvent Event = AdEventIds[AdEventsType.CreditsX2];
        if (!Event.Triggered && balance > (InitializationBalance * 2f)) {
            Event.Triggered = true;
            TriggerAdEvent(Event);
            return true;
        }
        else return false;
    }

    public static void BigWin() {
        TriggerAdEvent(AdEventIds[AdEventsType.BigWin]);
    }

    public static void HugeWin() {
        TriggerAdEvent(AdEventIds[AdEventsType.HugeWin]);
    }

    public static void MegaWin() {
        TriggerAdEvent(AdEventIds[AdEventsType.MegaWin]);
    }

    /// <summary>
    /// Refits the advert to the parent when the screen changes, but only while it is visible.
    /// </summary>
    public static void ScreenChange() {
        if (Showing) {
            SizeToParent();
        }
    }

    public static void ShowAd()
    {
        // All three conditions must hold, so a call with nothing ready, or while an advert is
        // already showing, does nothing.
        if(AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;
            SizeToParent();
            ToggleAd(true);
        }
    }

    /// <summary>
    /// The delay runs as a coroutine on instance, and the same readiness checks apply when it ends.
    /// </summary>
    public static void ShowAd(float Delay) {
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    IEnumerator DelayShowAd(float Delay) {
        yield return new WaitForSeconds(Delay);
        ShowAd();
    }

    /// <summary>
    /// Hides the advert but keeps AdImage.texture. ShowAd still needs AdReady, which only a new
    /// download sets.
    /// </summary>
    internal void Exit() {
        ToggleAd(false);
    }

    /// <summary>
    /// Opens the stored click URL only when it parses as an absolute http or https address.
    /// </summary>
    internal void Click() {
        Uri Target;
        if (!string.IsNullOrEmpty(ClickUrl)
            && Uri.TryCreate(ClickUrl, UriKind.Absolute, out Target)
            && (Target.Scheme == Uri.UriSchemeHttp || Target.Scheme == Uri.UriSchemeHttps)) {
            Application.OpenURL(Target.AbsoluteUri);
        }
    }
}

/// <summary>
/// Holds an event id for the request URL and a per-session Triggered flag.
/// </summary>
public class AdEvent {
    public string AdEventId;
    public bool Triggered;

    public AdEvent(string AdEventId) {
        this.AdEventId = AdEventId;
    }
}
