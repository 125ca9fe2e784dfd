using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility;
using Utility.SimpleJSON;

/// <summary>
/// Singleton with mostly static state. Awake must run before any static method is called, because
/// they all use instance, AdImage or Me.
/// </summary>
public class AdController : MonoBehaviour
{
	private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

	public static bool Showing;
	public static AdController instance;
	public string AppId;
	public UnityEvent AdReadyEvent;
	public static bool AdReady;
	private static RectTransform Me;
	private static RawImage AdImage;
	private static Graphic[] AdImages;
	private static float InitializationBalance;
	/// <summary>
	/// Each event pairs a server id with a Triggered flag. The flags live in static objects, so
	/// they last for the process, not across sessions.
	/// </summary>
	private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>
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
        {AdEventsType.Time2MinPlay, new AdEvent("AD_EVENT_ID_TIME_2MIN_PLAY")},
        {AdEventsType.Time1DayInstall, new AdEvent("AD_EVENT_ID_TIME_1DAY_INSTALL")},
        {AdEventsType.Time5DayInstall, new AdEvent("AD_EVENT_ID_TIME_5DAY_INSTALL")},
        {AdEventsType.PurchaseReset, new AdEvent("AD_EVENT_ID_PURCHASE_RESET")},
        {AdEventsType.DailyRepeatedVisit, new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT")}
    };
	private static string ClickUrl;
	private static string TrackId = "0";
	private static Texture2D returnTexture;
	private static DateTime InstallDate;
	private static int Bets;
	private static bool Time1DayShowed = false;
	private static bool Time5DayShowed = false;
	private const string MainKeyBase = "AdVars";
	private const string InstallDateKeyBase = "AdInstallDate";
	private const string BetsKeyBase = "AdBets";
	private static string MainKey = MainKeyBase;
	private static string InstallDateKey = InstallDateKeyBase;
	private static string BetsKey = BetsKeyBase;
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
	/// Triggers an AdEvent after a delay.
	/// </summary>
	/// <param name="EventType">The id of the AdEvent.</param>
	/// <param name="Delay">Seconds to wait till calling the triggerevent.</param>
	private IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
	{
		yield return new WaitForSeconds(Delay);
		// Marks the event as fired before requesting it, so this event is recorded even if the
		// request fails.
		var adEvent = AdEventIds[EventType];
		adEvent.Triggered = true;
		TriggerAdEvent(adEvent);
	}

	#region Load and Save Variables

	/// <summary>
	/// Loads the saved variables from the player prefs
	/// </summary>
	private static void LoadVariables()
	{
        // MainKey is only a presence marker. If it is missing, this is treated as a first run and
        // the install date is set to now.
        if (!PlayerPrefs.HasKey(MainKey))
        {
            InstallDate = DateTime.Now;
            Bets = 0;
            SaveVariables();
        }
		else
        {
			// Must use the same DateTimeFormat and culture as SaveVariables, or ParseExact throws.
			InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
			Bets = PlayerPrefs.GetInt(BetsKey);
			Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1;
			Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1;
            var timeSinceInstall = (DateTime.Now - InstallDate);
            // The cast truncates, so "1 day" means from 24 up to under 48 hours since install. For
            // example, 30 hours gives 1. With else-if, at most one install event fires per load.
            if ((int) timeSinceInstall.TotalDays == 1 && !Time1DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
                Time1DayShowed = true;
                SaveVariables();
            }
		    else if ((int)timeSinceInstall.TotalDays == 5 && !Time5DayShowed)
            {
                TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
                Time5DayShowed = true;
                SaveVariables();
            }
        }
	}

	/// <summary>
	/// Saves the variables to the player prefs.
	/// </summary>
	private static void SaveVariables()
	{
        // The stored value is unused. Only the key's existence matters.
        PlayerPrefs.SetInt(MainKey, 0);
        PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(BetsKey, Bets);
        PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
        PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
	}

	#endregion

	#region Triggering an AdEvent

	/// <summary>
	/// Triggers a AdEvent.
	/// </summary>
	/// <param name="AdEvent">The type of event to be triggered.</param>
	private static void TriggerAdEvent(AdEvent AdEvent)
	{
		// No new ad is requested while one is on screen.
		if (!Showing)
		{
			var adurl = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId,
				AdEvent.AdEventId, TrackId);
			Server.instance.Call(adurl, DownloadedAd);
		}
	}

	// Callback for the ad request, only continues on success
	private static void DownloadedAd(ServiceCallResult result)
	{
		// A failed request is dropped silently, with no retry.
		if (result.Success)
		{
			var data = JSON.Parse(result.Message);
			var videoUrl = (string) data["video_url"];
			var imgUrl = (string) data["img_url"];
			var clickUrl = (string)data["click_url"];
			var show = data["show_advert"].AsBool;

			if (show)
			{
				// Only image ads are loaded. A non-empty video_url leads to nothing being shown.
				if (!string.IsNullOrEmpty(videoUrl))
				{
				}
				else
					Server.instance.GetTexture(imgUrl, TextureLoadDone, clickUrl);
			}
		}
	}
	
	#endregion

	#region Public Functions
	/// <summary>
	/// Initializes the ad controller, SET before usage.
	/// </summary>
	/// <param name="trackId">The track id.</param>
	/// <param name="gameId">The game id.</param>
	/// <param name="initializationBalance">The starting amount of balance (for 2x bg trigger).</param>
	public static void Initialize(string trackId, string gameId, float initializationBalance)
	{
        TrackId = trackId ?? "0";
        // Keys get the game id appended so several games keep separate prefs.
        MainKey = string.Format("{0}{1}", MainKeyBase, gameId);
        InstallDateKey = string.Format("{0}{1}", InstallDateKeyBase, gameId);
		BetsKey = string.Format("{0}{1}", BetsKeyBase, gameId);
		// LoadVariables may fire install events, so AppId and TrackId must be set first.
		LoadVariables();

        InitializationBalance = initializationBalance;
		// Trigger the play time event after two minutes
		instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120));
	}

	/// <summary>
	/// Initializes the ad controller so you can call one based on action.
	/// </summary>
	/// <param name="trackId">The track id.</param>
	public static void InitializeForOverride(string trackId)
	{
		TrackId = trackId ?? "0";
	}

	/// <summary>
	/// Triggers a certain ad no matter the input or type.
	/// </summary>
	/// <param name="Type">The type of ad to trigger</param>
	public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
	{
		TriggerAdEvent(AdEventIds[Type]);
	}

	/// <summary>
	/// Updates the ad controller on number of bets
	/// </summary>
	public static bool Bet()
	{
		// Returns true only on the exact counts 10, 100, 500 and 1000, so each fires once as the
		// count passes it.
		Bets++;
		PlayerPrefs.SetInt(BetsKey, Bets);
		if (Bets == 10)
		{
			TriggerAdEvent(AdEventIds[AdEventsType.Spins10]);
			return true;
		}
		if (Bets == 100)
		{
			TriggerAdEvent(AdEventIds[AdEventsType.Spins100]);
			return true;
		}
		if (Bets == 500)
		{
			TriggerAdEvent(AdEventIds[AdEventsType.Spins500]);
			return true;
		}
		if (Bets == 1000)
		{
			TriggerAdEvent(AdEventIds[AdEventsType.Spins1000]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Updates balance for credits x2 trigger
	/// </summary>
	/// <param name="balance">The current balance to check.</param>
	public static bool UpdateBalance(float balance)
	{
		var doubleWin = AdEventIds[AdEventsType.CreditsX2];
		// The balance must be strictly greater than double. For example, with 500 at start, 1001
		// fires but 1000 does not. It fires at most once per run.
		if (!doubleWin.Triggered && balance > InitializationBalance * 2)
		{
			doubleWin.Triggered = true;
			TriggerAdEvent(doubleWin);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Triggers an event based on the type of win.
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
	#endregion
	#region Ad Display and Size

	/// <summary>
	/// Resizes the shown ad to its parent after a screen change
	/// </summary>
	public static void ScreenChange()
	{
		if (Showing)
		{
			SizeToParent();
		}
	}

	/// <summary>
	/// Shows the ad.
	/// </summary>
	public static void ShowAd()
	{
		if (AdReady)
		{
			if (!Showing)
			{
				if (AdImage.texture != null)
				{
					// Clears AdReady so the same texture cannot be shown twice.
					AdReady = false;
					SizeToParent();
					ToggleAd(true);
				}
			}
		}
	}

	/// <summary>
	/// Shows the ad after a delay.
	/// </summary>
	/// <param name="Delay">The delay, in seconds.</param>
	private IEnumerator DelayShowAd(float Delay)
	{
		yield return new WaitForSeconds(Delay);
		ShowAd();
	}

	/// <summary>
	/// Shows the ad after a delay.
	/// </summary>
	/// <param name="Delay">The delay, in seconds.</param>
	public static void ShowAd(float Delay)
	{
		instance.StartCoroutine(instance.DelayShowAd(Delay));
	}

	/// <summary>
	/// Exits the ad.
	/// </summary>
	internal void Exit()
	{
		ToggleAd(false);
	}

	/// <summary>
	/// Opens the ads url
	/// </summary>
	internal void Click()
	{
		Application.OpenURL(ClickUrl);
	}

	/// <summary>
	/// Toggles the ad graphics.
	/// </summary>
	/// <param name="Display">if set to <c>true</c> then display, else hide.</param>
	private static void ToggleAd(bool Display)
	{
		Showing = Display;
		foreach (var image in AdImages)
		{
			image.enabled = Display;
		}
	}

	/// <summary>
	/// Resizes the ad image to its parents value minus the padding.
	/// </summary>
	/// <param name="padding">The padding.</param>
	private static void SizeToParent(float padding = 0)
	{
		var w = 0f;
		var h = 0f;
		var ari = AdImage.GetComponent<RectTransform>();
		if (AdImage.texture != null)
		{
			// padding is a fraction of the parent. For example, 0.1 leaves 0.9 of each side.
			padding = 1f - padding;

			// Calculate scale for parent
			var imageRatio = (float)AdImage.texture.width / AdImage.texture.height;

			var rect = new Rect(0, 0, Me.rect.width, Me.rect.height);
			// At 90 or 270 degrees the image's width lies along the parent's height, so the bounds
			// are swapped.
			if (Mathf.RoundToInt(ari.eulerAngles.z) % 180 == 90)
			{
				//Invert the bounds if the image is rotated
				rect.size = new Vector2(rect.height, rect.width);
			}
			//Size by height first
			h = rect.height * padding;
			// Fits by height, then caps by width. For example, a 2:1 image in an 800x600 parent
			// gets h=600 and w=1200, which is over 800, so w=800 and h=400.
			w = h * imageRatio;

			//Then if width too large, size by that
			if (w > rect.width * padding)
			{
				w = rect.width * padding;
				h = w / imageRatio;
			}
			//Fit in parent
			ari.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
			ari.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
		}
	}
	#endregion

	/// <summary>
	/// Loads the texture, and links it to the ad.
	/// </summary>
	/// <param name="tex">The texture.</param>
	/// <param name="obj">The click URL of the ad.</param>
	private static void TextureLoadDone(Texture2D tex, object obj)
	{
		if (tex != null)
		{
			// A texture that arrives while another ad is showing is discarded.
			if (!Showing)
			{
				AdReady = true;
				AdImage.texture = tex;
				ClickUrl = (string)obj;
				// If persistent listeners are set in the inspector, they decide when to call
				// ShowAd. Otherwise the ad is shown at once.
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
}
