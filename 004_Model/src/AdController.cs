/*
 * Requests, downloads and shows image adverts for game milestones such as bet counts, big wins,
 * doubled balance, play time and days since install. Callers run Initialize after Awake, then
 * report bets, balance and wins; each milestone calls TriggerAdEvent, which asks the server for an
 * advert. DownloadedAd fetches the image, and TextureLoadDone either shows it or raises
 * AdReadyEvent so a listener can call ShowAd later. The static Showing flag blocks new requests
 * while an advert is on screen, and install date, bet count and the day flags persist in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utility.SimpleJSON;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// Used both to write and to parse the install date with the invariant culture, so the saved
    /// string reads back the same on any device locale.
    /// </summary>
    private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
    public static AdController instance;

    public string AppId;

    public UnityEvent AdReadyEvent;
    public static bool Showing = false;
    public static bool AdReady = false;
    /// <summary>
    /// RectTransform of this object; SizeToParent fits the advert image inside its rect.
    /// </summary>
    private static RectTransform Me;

    private static RawImage AdImage;
    private static Graphic[] AdImages;

    /// <summary>
    /// Balance at start-up; UpdateBalance compares against twice this value.
    /// </summary>
    private static float InitializationBalance = 0.0f;

    /// <summary>
    /// Maps each milestone to the event id sent to the ad server; these AdEvent objects are shared
    /// statics, so a Triggered flag lasts for the whole session.
    /// </summary>
    private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
    {
        {AdEventsType.Default, new AdEvent("54A06085-9B44-4C72-957F-8CFF9205EC20")},
        {AdEventsType.BigWin, new AdEvent("2451198E-F92A-4A82-9051-0BCB278ACE7D")},
        {AdEventsType.HugeWin, new AdEvent("AEE8B924-49CB-4B21-9DC4-0804344FD423")},
        {AdEventsType.MegaWin, new AdEvent("41E6CC3E-C9C9-4332-8ED8-342727761DC8")},
        {AdEventsType.Spins10, new AdEvent("843AED0F-0223-49C0-BD8E-173D54EDD928")},
        {AdEventsType.Spins100, new AdEvent("AAB26D40-3547-47D0-BC01-1B6BAF042789")},
        {AdEventsType.Spins500, new AdEvent("FBE86F83-F265-4FF6-BA9C-62908A6E0A13")},
        {AdEventsType.Spins1000, new AdEvent("A8BEDD34-B7EB-4160-B64A-D4C8FC034C33")},
        {AdEventsType.CreditsX2, new AdEvent("8CEA34EF-0177-4BAC-90A6-7A18F61A03ED")},
        {AdEventsType.Time2MinPlay, new AdEvent("83819E7A-0087-4E56-B7C1-7EA3BD286C7E")},
        {AdEventsType.Time1DayInstall, new AdEvent("3F8D279B-1237-44FD-AF18-2D5E91460FB3")},
        {AdEventsType.Time5DayInstall, new AdEvent("5772EF83-CBF3-496D-AF7A-70F594E1E62F")},
        {AdEventsType.PurchaseReset, new AdEvent("01693BFD-6A7F-492A-9E71-18423491B742")},
        {AdEventsType.DailyRepeatedVisit, new AdEvent("E7D2D138-6177-40F6-98CC-2DECA61878BC")},
    };

    private static string ClickUrl;
    /// <summary>
    /// Sent with every ad request; "0" when no track id has been given.
    /// </summary>
    private static string TrackId = "0";

    private static Texture2D returnTexture;

    private static DateTime InstallDate;
    private static int Bets;
    private static bool Time1DayShowed = false;
    private static bool Time5DayShowed = false;

    /// <summary>
    /// Only the presence of this key matters: LoadVariables treats its absence as a first install.
    /// </summary>
    private static string MainKey = "AdVars";
    private static string InstallDateKey = "AdInstallDate";
    private static string BetsKey = "AdBets";
    private static string Time1DayShowedKey = "Ad1DayShowed";
    private static string Time5DayShowedKey = "Ad5DayShowed";
    
    private void Awake()
    {
        instance = this;

        // AdImage receives the downloaded texture, while AdImages holds every Graphic underneath
        // so ToggleAd can show or hide the whole advert at once.
        AdImage = this.GetComponentInChildren<RawImage>();
        AdImages = this.GetComponentsInChildren<Graphic>();
        Me = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Started by Initialize to fire the play-time advert after the delay; it also marks the event
    /// Triggered.
    /// </summary>
    private IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
    {
        yield return new WaitForSeconds(Delay);

        AdEvent AdEvent = AdEventIds[EventType];
        AdEvent.Triggered = true;

        TriggerAdEvent(AdEvent);
    }

    private static void LoadVariables()
    {
        if (!PlayerPrefs.HasKey(MainKey))
        {
            //Do this stuff on first install/deletion of saved data
            InstallDate = DateTime.Now;
            Bets = 0;

            SaveVariables();
        }
        else
        {
            // Whole days are compared after truncation, so 1.7 days counts as 1 and fires the
            // one-day advert once; the else-if lets only one day advert fire per load.
            InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
            Bets = PlayerPrefs.GetInt(BetsKey);

            Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1;
            Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1;

            TimeSpan timeDif = DateTime.Now - InstallDate;

            if ((int)timeDif.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);

                Time1DayShowed = true;

                SaveVariables();
            }
            else if ((int)timeDif.TotalDays == 5 && !Time5DayShowed)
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
    /// Does nothing while an advert is showing; otherwise sends the app id, event id and track id
    /// to the ad server, and the reply arrives in DownloadedAd. Needs instance to be set.
    /// </summary>
    private static void TriggerAdEvent(AdEvent AdEvent)
    {
        if (!Showing)
        {
            var Call = string.Format(
                "https://promo-service.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", 
                instance.AppId, 
                AdEvent.AdEventId,
                TrackId
            );

            Server.instance.Call(Call, DownloadedAd);
        }
    }

    private static void DownloadedAd(ServiceCallResult result)
    {
        if (result.Success)
        {
            JSONNode json = JSON.Parse(result.Message);

            string VideoUrl = (string)json["video_url"];
            string ImageUrl = (string)json["img_url"];
            string AdClickUrl = (string)json["click_url"];
            bool Show = json["show_advert"].AsBool;

            // Only image adverts are handled: when the reply carries a video url, or show_advert
            // is false, nothing is loaded. The click url travels as the state object and comes
            // back in TextureLoadDone.
            if (Show)
            {
                if (String.IsNullOrEmpty(VideoUrl))
                {
                    Server.instance.GetTexture(ImageUrl, TextureLoadDone, AdClickUrl);
                }
            }
        }
    }

    private static void TextureLoadDone(Texture2D tex, object obj)
    {
        // A texture that arrives while another advert is showing is dropped.
        if (tex != null && !Showing)
        {
            AdReady = true;

            AdImage.texture = tex;
            ClickUrl = obj as string;

            //Trigger AdReadyEvent if pointers are registered
            //This gives the user the option for a delayed show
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
    /// Sets Showing, which blocks new ad requests until Exit hides the advert again.
    /// </summary>
    private static void ToggleAd(bool Display)
    {
        Showing = Display;

        foreach (var adImage in AdImages)
        {
            adImage.enabled = Display;
        }
    }

    /// <summary>
    /// Fits the image inside the parent rect while keeping its aspect ratio. Example: parent
    /// 800x600 and texture 1000x500 (ratio 2) give h 600 and w 1200; 1200 is wider than 800, so w
    /// becomes 800 and h 400. Padding is a fraction of the rect, so 0.1 leaves 90 percent.
    /// </summary>
    private static void SizeToParent(float padding = 0)
    {
        float w = 0, h = 0;
        var parent = Me;
        var rect = AdImage.GetComponent<RectTransform>();


        if (AdImage.texture != null)
        {
            padding = 1 - padding;

            var ratio = (float)AdImage.texture.width / (float)AdImage.texture.height;
            var bounds = new Rect(0, 0, parent.rect.width, parent.rect.height);
            // At a z rotation of 90 or 270 degrees the image's width runs along the parent's
            // height, so the bounds are swapped.
            if (Mathf.RoundToInt(rect.eulerAngles.z) % 180 == 90)
            {
                //Invert the bounds if the image is rotated
                bounds.size = new Vector2(bounds.height, bounds.width);
            }

            //Size by height first
            h = bounds.height * padding;
            w = h * ratio;

            //If it doesn't fit, fallback to width;
            if (w > bounds.width*padding)
            {
                w = bounds.width*padding;
                h = w / ratio;
            }

            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        }
    }

    /// <summary>
    /// Must run after Awake, because it uses instance to start the two-minute play-time timer.
    /// </summary>
    public static void Initialize(string trackId, string gameId, float initializationBalance)
    {
        TrackId = trackId ?? "0";

        // The game id is appended to the base key, so a game opened again reads the same keys.
        MainKey = "AdVars" + gameId;
        InstallDateKey = "AdInstallDate" + gameId;
        BetsKey = "AdBets" + gameId;

        LoadVariables();

        InitializationBalance = initializationBalance;

        instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120));
    }

    /// <summary>
    /// Sets only the track id, without loading saved data or starting the timer, for callers that
    /// trigger adverts through OverrideAd.
    /// </summary>
    public static void InitializeForOverride(string trackId)
    {
        TrackId = trackId ?? "0";
    }

    /// <summary>
    /// The track id the ad requests carry, for games that take a new one from each reply.
    /// </summary>
    public static string trackId
    {
        get { return TrackId; }
        set { TrackId = value; }
    }

    public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
    {
        TriggerAdEvent(AdEventIds[Type]);
    }

    /// <summary>
    /// Returns true only on exactly the 10th, 100th, 500th and 1000th bet; counts past 1000 never
    /// trigger again.
    /// </summary>
    public static bool Bet()
    {
        // Bets is written to PlayerPrefs on every bet so the count survives a restart.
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

        return false;
    }

    public static bool UpdateBalance(float balance)
    {
        var Event = AdEventIds[AdEventsType.CreditsX2];

        // Fires once per session. Example: a start balance of 500 triggers at 1000.01 but not at
        // exactly 1000. With a start balance of 0, any positive balance triggers.
        if (!Event.Triggered && (balance > (InitializationBalance * 2)))
        {
            Event.Triggered = true;

            TriggerAdEvent(Event);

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
    
    //Resizes a showing advert when the screen changes orientation
    public static void ScreenChange()
    {
        if (Showing)
        {
            SizeToParent(0);
        }
    }

    /// <summary>
    /// Clears AdReady so a downloaded advert is shown only once; ScreenChange resizes it later if
    /// the orientation changes.
    /// </summary>
    public static void ShowAd()
    {
        if (AdReady && !Showing && AdImage.texture != null)
        {
            AdReady = false;

            SizeToParent(0);
            ToggleAd(true);
        }
    }

    /// <summary>
    /// Runs through a coroutine on instance, so the controller object must stay active until the
    /// delay ends.
    /// </summary>
    public static void ShowAd(float Delay)
    {
        instance.StartCoroutine(instance.DelayShowAd(Delay));
    }

    private IEnumerator DelayShowAd(float Delay)
    {
        yield return new WaitForSeconds(Delay);

        ShowAd();
    }

    public void Exit()
    {
        ToggleAd(false);
    }

    public void Click()
    {
        // Opens the click url that came with the last downloaded advert.
        Application.OpenURL(ClickUrl);
    }
}

/// <summary>
/// Holds a server event id and a session flag; only UpdateBalance reads Triggered.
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
