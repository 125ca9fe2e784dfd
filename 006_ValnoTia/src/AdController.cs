using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility.SimpleJSON;

namespace ValnoTia
{
    /// <summary>
    /// Displays advertisements downloaded from the ad server. The ad is sized to fit
    /// within the area of this component.
    /// </summary>
    public class AdController : MonoBehaviour
    {

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static AdController instance;

        /// <summary>
        /// ID of the app. The app id references the game.
        /// </summary>
        public string AppId;
        /// <summary>
        /// Event called when an ad is made ready and waiting on it to be played or not.
        /// </summary>
        public UnityEvent AdReadyEvent;
        /// <summary>
        /// Whether an ad is currently showing or not.
        /// </summary>
        public static bool Showing;
        /// <summary>
        /// Whether an ad is ready or not. This is set to false when Showing
        /// is triggered.
        /// </summary>
        public static bool AdReady;

        /// <summary>
        /// Reference to the RectTransform on this component.
        /// </summary>
        static RectTransform Me;
        /// <summary>
        /// Reference to the RawImage holding the ad texture.
        /// </summary>
        static RawImage AdImage;
        /// <summary>
        /// Reference to the graphic objects in this ad object.
        /// </summary>
        static Graphic[] AdImages;
        /// <summary>
        /// Amount of money the player had when he or she logged in. Used to trigger X2
        /// ad and your money is doubled ad.
        /// </summary>
        static float InitializationBalance;

        /// <summary>
        /// These AdEvent objects are static and shared. Their Triggered flags last for the whole
        /// process, whichever instance is active.
        /// </summary>
        static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>()
        {
        {AdEventsType.Default, new AdEvent("54A06085-9B44-4C72-957F-8CFF9205EC20")},
        {AdEventsType.BigWin, new AdEvent("2451198E-F92A-4A82-9051-0BCB278ACE7D")},
        {AdEventsType.HugeWin, new AdEvent("AEE8B924-49CB-4B21-9DC4-0804344FD423")},
        {AdEventsType.MegaWin,new AdEvent("41E6CC3E-C9C9-4332-8ED8-342727761DC8")},
        {AdEventsType.Spins10, new AdEvent("843AED0F-0223-49C0-BD8E-173D54EDD928")},
        {AdEventsType.Spins100, new AdEvent("AAB26D40-3547-47D0-BC01-1B6BAF042789")},
        {AdEventsType.Spins500, new AdEvent("FBE86F83-F265-4FF6-BA9C-62908A6E0A13")},
        {AdEventsType.Spins1000, new AdEvent("A8BEDD34-B7EB-4160-B64A-D4C8FC034C33")},
        {AdEventsType.CreditsX2, new AdEvent("8CEA34EF-0177-4BAC-90A6-7A18F61A03ED")},
        {AdEventsType.Time2MinPlay, new AdEvent("83819E7A-0087-4E56-B7C1-7EA3BD286C7E")},
        {AdEventsType.Time1DayInstall, new AdEvent("3F8D279B-1237-44FD-AF18-2D5E91460FB3")},
        {AdEventsType.Time5DayInstall, new AdEvent("5772EF83-CBF3-496D-AF7A-70F594E1E62F")},
        {AdEventsType.PurchaseReset, new AdEvent("01693BFD-6A7F-492A-9E71-18423491B742")},
        {AdEventsType.DailyRepeatedVisit, new AdEvent("E7D2D138-6177-40F6-98CC-2DECA61878BC")}
        };

        /// <summary>
        /// The URL to visit when the ad is clicked.
        /// </summary>
        static string ClickUrl;
        /// <summary>
        /// Track ID for this player. 0 if no ID has been set.
        /// </summary>
        static string TrackId = "0";

        static Texture2D returnTexture;

        void Awake()
        {
            // Static members read instance, so Awake must run before Initialize, ShowAd(float) or
            // any ad event.
            instance = this;
            AdImage = GetComponentInChildren<RawImage>();
            // Every Graphic under this object, including the RawImage, is enabled and disabled
            // together.
            AdImages = GetComponentsInChildren<Graphic>();
            Me = GetComponent<RectTransform>();
        }
        /// <summary>
        /// Start the timer to for ad event.
        /// </summary>
        /// <param name="EventType">Event to trigger when timer elapses.</param>
        /// <param name="Delay">Amount of time before triggering event.</param>
        /// <returns>Coroutine called after delay.</returns>
        IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
        {
            // WaitForSeconds uses scaled time, so Time.timeScale stretches the delay. The
            // coroutine stops if this object is disabled or destroyed.
            yield return new WaitForSeconds(Delay);
            AdEvent adEvent = AdEventIds[EventType];
            adEvent.Triggered = true;
            TriggerAdEvent(adEvent);
        }

        /// <summary>
        /// Trigger an event on the back-end which will return an advertisement to display.
        /// If no ad what shown by the event then they ad won't be displayed. Waits for
        /// ad to download before proceeding with playback.
        /// </summary>
        /// <param name="AdEvent">Ad event to trigger.</param>
        static void TriggerAdEvent(AdEvent AdEvent)
        {
            // While an ad is showing, no request is sent and the event is not retried later.
            if (!Showing)
            {
                string Url = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
                Server.instance.Call(Url, DownloadedAd);
            }
        }

        /// <summary>
        /// Callback when an ad is downloaded.
        /// </summary>
        /// <param name="result">Result of ad download.</param>
        static void DownloadedAd(ServiceCallResult result)
        {
            if (result.Success)
            {
                JSONNode parsed = JSON.Parse(result.Message);
                string videoUrl = (string)parsed["video_url"];
                string imgUrl = (string)parsed["img_url"];

                string clickUrl = (string)parsed["click_url"];
                bool showAd = parsed["show_advert"].AsBool;

                if (showAd)
                {
                    // Only image adverts are handled; a response with a video_url displays
                    // nothing.
                    if (string.IsNullOrEmpty(videoUrl))
                    {
                        Server.instance.GetTexture(imgUrl, TextureLoadDone, clickUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Callback when all textures are loaded for an ad.
        /// </summary>
        /// <param name="tex">Ad texture downloaded.</param>
        /// <param name="obj">Click URL of the ad.</param>
        static void TextureLoadDone(Texture2D tex, object obj)
        {
            if (tex != null)
            {
                // A texture that arrives while an ad is on screen is dropped, not queued.
                if (!Showing)
                {
                    AdReady = true;
                    AdImage.texture = tex;
                    ClickUrl = (string)obj;
                    // GetPersistentEventCount counts only listeners assigned in the Inspector, not
                    // ones added with AddListener at runtime. With an Inspector listener, that
                    // listener decides when to call ShowAd. Otherwise the ad is shown at once.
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
        }

        /// <summary>
        /// Toggle the visibility of the ad textures.
        /// </summary>
        /// <param name="Display">True to see, false not to.</param>
        static void ToggleAd(bool Display)
        {
            // Showing stays true until Exit calls ToggleAd(false). Until then TriggerAdEvent sends
            // no requests.
            Showing = Display;
            foreach (Graphic image in AdImages)
            {
                image.enabled = Display;
            }
        }

        /// <summary>
        /// Size the RawImage texture to fit within the parent with the given padding.
        /// </summary>
        /// <param name="padding">Padding as a normalized value between 0 and 1 given
        /// how much of the parent to fill.</param>
        static void SizeToParent(float padding = 0)
        {
            float newWidth = 0;
            float newHeight = 0;

            RectTransform rawImageTransform = AdImage.GetComponent<RectTransform>();

            // With no texture the RectTransform keeps its current size.
            if (AdImage.texture != null)
            {
                // Padding becomes a fill fraction: a padding of 0.1 fills 0.9 of the parent.
                padding = 1f - padding;
                float ratio = (float)AdImage.texture.width / (float)AdImage.texture.height;

                Rect p = new Rect(0, 0, Me.rect.width, Me.rect.height);
                // At 90 or 270 degrees of rotation the image's width lies along the parent's
                // height, so the bounds are swapped.
                if (Mathf.RoundToInt(rawImageTransform.eulerAngles.z) % 180 == 90)
                {
                    //Invert the bounds if the image is rotated
                    p.size = new Vector2(p.height, p.width);
                }
                //Size by height first
                newHeight = p.height * padding;
                // Example: parent 800x600, texture 1600x900 (ratio 1.78). Height first gives 600
                // by 1067, which is wider than 800, so the fallback gives 800 by 450.
                newWidth = newHeight * ratio;

                //If it doesn't fit, fallback to width;
                if (newWidth > p.width * padding)
                {
                    newWidth = p.width * padding;
                    newHeight = newWidth / ratio;
                }

                rawImageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
                rawImageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
            }
        }
        /// <summary>
        /// Display an ad if one is waiting to be played.
        /// </summary>
        public static void ShowAd()
        {
            if (AdReady)
            {
                if (!Showing)
                {
                    if (AdImage.texture != null)
                    {
                        // AdReady is cleared before display so a second ShowAd call cannot show
                        // the same ad again.
                        AdReady = false;
                        SizeToParent();
                        ToggleAd(true);
                    }
                }
            }
        }
        /// <summary>
        /// Display an ad if one is waiting to be played after a given amount of time.
        /// </summary>
        /// <param name="Delay">Time to wait before displaying ready ad.</param>
        public static void ShowAd(float Delay)
        {
            // If no ad is ready when the delay ends, ShowAd does nothing.
            instance.StartCoroutine(instance.DelayShowAd(Delay));
        }
        /// <summary>
        /// Delay showing ad.
        /// </summary>
        /// <param name="Delay">Time to wait before displaying ready ad.</param>
        IEnumerator DelayShowAd(float Delay)
        {
            yield return new WaitForSeconds(Delay);
            ShowAd();
        }

        const string MainKeyBase = "AdVars", InstallDateKeyBase = "AdInstallDate", BetsKeyBase = "AdBets";
        static string MainKey = MainKeyBase;
        static string InstallDateKey = InstallDateKeyBase, BetsKey = BetsKeyBase, Time1DayShowedKey = "Ad1DayShowed", Time5DayShowedKey = "Ad5DayShowed";
        const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
        /// <summary>
        /// Date of original install.
        /// </summary>
        static DateTime InstallDate;
        /// <summary>
        /// Number of bets made. Used to trigger ads.
        /// </summary>
        static int Bets;
        /// <summary>
        /// True if the 1 Day client install ad has been displayed.
        /// </summary>
        static bool Time1DayShowed = false;
        /// <summary>
        /// True if the 5 Day client install ad has been displayed.
        /// </summary>
        static bool Time5DayShowed = false;

        /// <summary>
        /// Load variables from PlayerPrefs.
        /// </summary>
        private static void LoadVariables()
        {
            if (!PlayerPrefs.HasKey(MainKey))
            {
                // First run on this device. Saving here writes MainKey, so later loads take the
                // else branch and keep this install date.
                InstallDate = DateTime.Now;
                Bets = 0;
                SaveVariables();
            }
            else
            {
                // ParseExact uses the same DateTimeFormat and invariant culture that SaveVariables
                // writes with. Changing the format makes dates already saved under the old format
                // throw a FormatException here.
                InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
                Bets = PlayerPrefs.GetInt(BetsKey);
                // A missing key reads as 0, which is treated as not shown.
                Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1 ? true : false;
                Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1 ? true : false;

                TimeSpan ts = DateTime.Now - InstallDate;
                // The cast truncates whole days, so 1 means between 24 and 48 hours since install
                // (36 hours gives 1). The check runs only when LoadVariables is called. Because of
                // the else-if, at most one of the two install ads is requested per load.
                if ((int)ts.TotalDays == 1 && !Time1DayShowed)
                {
                    //Play 1 day ad
                    TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                    Time1DayShowed = true;
                    SaveVariables();
                }
                else if ((int)ts.TotalDays == 5 && !Time5DayShowed)
                {
                    //Play 5 day ad
                    TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                    Time5DayShowed = true;
                    SaveVariables();
                }
            }
        }

        /// <summary>
        /// Save all variables to PlayerPrefs.
        /// </summary>
        private static void SaveVariables()
        {
            // Only the presence of MainKey matters; LoadVariables checks HasKey and never reads
            // this value.
            PlayerPrefs.SetInt(MainKey, 0);
            PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt(BetsKey, Bets);
            PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
            PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
        }

        /// <summary>
        /// Initialize advert controller using track ID.
        /// </summary>
        /// <param name="trackId">Player ID to use when recording actions. This will record
        /// how many ads the player has viewed and how many times they clicked on an ad. If
        /// null, this field will be treated as 0.</param>
        /// <param name="gameId">Developers must replace with their game ID.</param>
        /// <param name="initializationBalance">Balance that the player had at start of game.</param>
        public static void Initialize(string trackId, string gameId, float initializationBalance)
        {
            // Null becomes "0", the same value TrackId has before any initialisation.
            if (trackId == null)
            {
                trackId = "0";
            }
            TrackId = trackId;

            // The game id is appended before LoadVariables, so the load and every later save use
            // the per-game key names.
            MainKey = String.Format("{0}{1}", MainKeyBase, gameId);
            InstallDateKey = String.Format("{0}{1}", InstallDateKeyBase, gameId);
            BetsKey = String.Format("{0}{1}", BetsKeyBase, gameId);

            LoadVariables();
            InitializationBalance = initializationBalance;
            // 120 seconds gives the two-minute-play event, counted from this call.
            instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
        }

        /// <summary>
        /// Initialize the advert controller by setting only the tracking ID, without loading
        /// stored variables or starting timed ads. This method is for use by developers
        /// integrating with platforms other than ValnoTia - use the Initialize method for
        /// integrating with ValnoTia.
        /// </summary>
        /// <param name="trackId">Player ID to use when recording actions. This will record
        /// how many ads the player has viewed and how many times they clicked on an ad. If
        /// null, this field will be treated as 0.</param>
        public static void InitializeForOverride(string trackId)
        {
            if (trackId == null)
            {
                trackId = "0";
            }
            TrackId = trackId;
        }

        /// <summary>
        /// Trigger an ad event and wait on ad to play.
        /// </summary>
        /// <param name="Type">Type of ad event to trigger when calling event.</param>
        public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
        {
            // Indexing throws KeyNotFoundException for a type with no entry in AdEventIds.
            TriggerAdEvent(AdEventIds[Type]);
        }

        /// <summary>
        /// Increment the number of bets made by the user.
        /// </summary>
        /// <returns>True is returned when a bet ad is called. This is useful if asset purchase
        /// can be enabled.</returns>
        public static bool Bet()
        {
            Bets++;
            PlayerPrefs.SetInt(BetsKey, Bets);
            // Exact equality fires each threshold once as the count passes it. Counts past 1000
            // trigger nothing more.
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
        /// Update balance value.
        /// </summary>
        /// <param name="balance">New player balance value.</param>
        /// <returns>True if player balance has doubled.</returns>
        public static bool UpdateBalance(float balance)
        {
            AdEvent adEvent = AdEventIds[AdEventsType.CreditsX2];
            // The balance must be strictly above double: a start of 500 fires at 1000.01, not at
            // 1000. Triggered lives in the static dictionary, so this fires at most once per
            // process and is not saved. With a starting balance of 0, any positive balance fires
            // it.
            if (!adEvent.Triggered && balance > InitializationBalance * 2)
            {
                adEvent.Triggered = true;
                TriggerAdEvent(adEvent);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Call this ad event when there has been a big win.
        /// </summary>
        public static void BigWin()
        {
            TriggerAdEvent(AdEventIds[AdEventsType.BigWin]);
        }

        /// <summary>
        /// Call this event when there has been a huge win.
        /// </summary>
        public static void HugeWin()
        {
            TriggerAdEvent(AdEventIds[AdEventsType.HugeWin]);
        }

        /// <summary>
        /// Call this event when there has been a mega win.
        /// </summary>
        public static void MegaWin()
        {
            TriggerAdEvent(AdEventIds[AdEventsType.MegaWin]);
        }
        /// <summary>
        /// Trigger ScreenChange Event. This changes the size of the ad.
        /// </summary>
        public static void ScreenChange()
        {
            // Only a visible ad is resized; a ready but hidden ad is sized when ShowAd runs.
            if (Showing)
            {
                SizeToParent();
            }
        }
        /// <summary>
        /// Stop showing the ad.
        /// </summary>
        public void Exit()
        {
            ToggleAd(false);
        }
        /// <summary>
        /// Open the advert URL.
        /// </summary>
        public void Click()
        {
            // ClickUrl comes from the ad last made ready and is null until one is.
            Application.OpenURL(ClickUrl);
        }
    }
}
