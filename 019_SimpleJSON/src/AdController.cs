/*
 * Fetches, stores and shows one image advert. All its state is kept in static fields, reached
 * through the instance set in Awake. Game code reports milestones such as spin counts, balance
 * doubling, big wins, install age and two minutes of play, and each passes through TriggerAdEvent.
 * TriggerAdEvent asks the server for an advert unless one is already on screen. DownloadedAd reads
 * the JSON reply and requests the image, and TextureLoadDone stores it, then either raises
 * AdReadyEvent or shows it at once. Install date, bet count and day flags persist in PlayerPrefs,
 * and Initialize must run after Awake because it starts a coroutine on the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Utility.SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdController : MonoBehaviour {
	/// <summary>
	/// The date is written and parsed with the invariant culture, so the stored install date
	/// round-trips whatever the device locale is.
	/// </summary>
	private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

	public static AdController instance;

	public string   AppId;
	public UnityEvent AdReadyEvent;

	public static bool Showing;
	public static bool AdReady;
	private static RectTransform Me;

	//Image
	private static RawImage AdImage;
	private static Graphic[] AdImages;

	// AdEvents
	private static float InitializationBalance;
	/// <summary>
	/// Maps each event kind to the id sent to the server; the Triggered flags live only in memory
	/// and start false on each launch.
	/// </summary>
	private static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent> {
		{ AdEventsType.Default,				new AdEvent("AD_EVENT_ID_DEFAULT") },
		{ AdEventsType.BigWin,				new AdEvent("AD_EVENT_ID_BIG_WIN") },
		{ AdEventsType.HugeWin,				new AdEvent("AD_EVENT_ID_HUGE_WIN") },
		{ AdEventsType.MegaWin,				new AdEvent("AD_EVENT_ID_MEGA_WIN") },
		{ AdEventsType.Spins10,				new AdEvent("AD_EVENT_ID_SPINS_10") },
		{ AdEventsType.Spins100,			new AdEvent("AD_EVENT_ID_SPINS_100") },
		{ AdEventsType.Spins500,			new AdEvent("AD_EVENT_ID_SPINS_500") },
		{ AdEventsType.Spins1000,			new AdEvent("AD_EVENT_ID_SPINS_1000") },
		{ AdEventsType.CreditsX2,			new AdEvent("AD_EVENT_ID_CREDITS_X2") },
		{ AdEventsType.Time2MinPlay,		new AdEvent("AD_EVENT_ID_TIME_2_MIN_PLAY") },
		{ AdEventsType.Time1DayInstall,		new AdEvent("AD_EVENT_ID_TIME_1_DAY_INSTALL") },
		{ AdEventsType.Time5DayInstall,		new AdEvent("AD_EVENT_ID_TIME_5_DAY_INSTALL") },
		{ AdEventsType.PurchaseReset,		new AdEvent("AD_EVENT_ID_PURCHASE_RESET") },
		{ AdEventsType.DailyRepeatedVisit,	new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT") },
	};

	private static string ClickUrl;

	private static string TrackId = "0";
	private static Texture2D returnTexture;

	private static DateTime InstallDate;
	private static int Bets;
	private static bool Time5DayShowed = false, Time1DayShowed = false;
	/// <summary>
	/// Initialize suffixes the first three keys with gameId before loading, while the two day-flag
	/// keys keep these names.
	/// </summary>
	private static string MainKey = "AdVars", InstallDateKey = "AdInstallDate", BetsKey = "AdBets",
						 Time1DayShowedKey = "Ad1DayShowed", Time5DayShowedKey = "Ad5DayShowed";


	private void Awake() {
		instance = this;

		AdImage = GetComponentInChildren<RawImage>();
		AdImages = GetComponentsInChildren<Graphic>();
		Me = GetComponent<RectTransform>();
	}

	/// <summary>
	/// Waits Delay seconds, marks the event triggered and requests its advert; Initialize uses it
	/// to fire Time2MinPlay after 120 seconds.
	/// </summary>
	private IEnumerator DelayAdEvent(AdEventsType EventType, float Delay) {
		yield return new WaitForSeconds(Delay);

		var evt = AdEventIds[EventType];
		evt.Triggered = true;
		TriggerAdEvent(evt);
	}

	/// <summary>
	/// With no MainKey stored, this is a first run: it records now as the install date and saves.
	/// Otherwise it restores the values and fires at most one install-age event. Whole days are
	/// truncated, so 1.9 days counts as 1, and the one-day event fires only while one to two days
	/// have passed, once, thanks to the persisted flag.
	/// </summary>
	private static void LoadVariables() {
		if (!PlayerPrefs.HasKey(MainKey)) {
			InstallDate = DateTime.Now;
			Bets = 0;

			SaveVariables();
		} else {
			InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), AdController.DateTimeFormat, CultureInfo.InvariantCulture);
			Bets = PlayerPrefs.GetInt(BetsKey);

			Time1DayShowed = (PlayerPrefs.GetInt(Time1DayShowedKey) == 1);
			Time5DayShowed = (PlayerPrefs.GetInt(Time5DayShowedKey) == 1);

			var Span = DateTime.Now - InstallDate;
			if ((int)Span.TotalDays == 1 && !Time1DayShowed) {
				TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
				Time1DayShowed = true;

				SaveVariables();
			} else if ((int)Span.TotalDays == 5 && !Time5DayShowed) {
				TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
				Time5DayShowed = true;

				SaveVariables();
			}
		}
	}

	private static void SaveVariables() {
		// Stored only as a marker so HasKey in LoadVariables can tell a first run; its value is
		// not read here.
		PlayerPrefs.SetInt(MainKey, 0);
		PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt(BetsKey, Bets);
		PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
		PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
	}


	/// <summary>
	/// Appends gameId to the base keys, so a second call reads the same entries.
	/// </summary>
	public static void Initialize(string trackId, string gameId, float initializationBalance) {
		TrackId = trackId ?? "0";

		MainKey			= "AdVars" + gameId;
		InstallDateKey	= "AdInstallDate" + gameId;
		BetsKey			= "AdBets" + gameId;

		LoadVariables();

		InitializationBalance = initializationBalance;
		instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120f));
	}

	public static void InitializeForOverride(string trackId) {
		TrackId = trackId ?? "0";
	}


	public static void OverrideAd(AdEventsType Type = AdEventsType.Default) {
		TriggerAdEvent(AdEventIds[Type]);
	}

	/// <summary>
	/// No request is made while an advert is on screen; otherwise the reply arrives later through
	/// DownloadedAd.
	/// </summary>
	private static void TriggerAdEvent(AdEvent AdEvent) {
		if (!Showing) {
			var url = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
			Server.instance.Call(url, DownloadedAd);
		}
	}

	private static void DownloadedAd(ServiceCallResult result) {
		if (result.Success) {
			var jsonData		= JSON.Parse(result.Message);
			var VideoUrl_str	= jsonData["video_url"];
			var ImageUrl_str	= jsonData["img_url"];
			ClickUrl			= jsonData["click_url"];

			// With show_advert true and an empty video_url, the image at img_url is downloaded.
			var ShowAd = jsonData["show_advert"].AsBool;
			if (ShowAd) {
				if (!string.IsNullOrEmpty(VideoUrl_str)) {

				} else {
					Server.instance.GetTexture(ImageUrl_str, TextureLoadDone);
				}
			}
		}
	}

	private static void TextureLoadDone(Texture2D tex, object obj) {
		// A texture that arrives while another advert is showing is dropped. If persistent
		// (inspector) listeners are wired to AdReadyEvent, they decide when to call ShowAd;
		// listeners added at runtime don't count, so without persistent ones the advert shows
		// immediately.
		if ((tex != null) && !Showing) {
			AdReady = true;
			AdImage.texture = tex;

			if (instance.AdReadyEvent.GetPersistentEventCount() > 0) {
				instance.AdReadyEvent.Invoke();
			} else {
				ShowAd();
			}
		}
	}

	/// <summary>
	/// Returns true only on the exact spin counts 10, 100, 500 and 1000. Bets is saved on each call.
	/// </summary>
	public static bool Bet() {
		Bets++;
		PlayerPrefs.SetInt(BetsKey, Bets);

		if (Bets == 10) {
			TriggerAdEvent(AdEventIds[AdEventsType.Spins10]);
			return true;
		} else if (Bets == 100) {
			TriggerAdEvent(AdEventIds[AdEventsType.Spins100]);
			return true;
		} else if (Bets == 500) {
			TriggerAdEvent(AdEventIds[AdEventsType.Spins500]);
			return true;
		} else if (Bets == 1000) {
			TriggerAdEvent(AdEventIds[AdEventsType.Spins1000]);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Fires CreditsX2 at most once per run, when the balance strictly exceeds twice the Initialize
	/// balance: starting at 500, 1000 does nothing and 1000.5 fires.
	/// </summary>
	public static bool UpdateBalance(float balance) {
		var evt = AdEventIds[AdEventsType.CreditsX2];

		if (!evt.Triggered && balance > (InitializationBalance * 2)) {
			evt.Triggered = true;
			TriggerAdEvent(evt);

			return true;
		}

		return false;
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
	/// Showing gates new requests in TriggerAdEvent and TextureLoadDone; toggling every child
	/// Graphic shows or hides the advert as a whole.
	/// </summary>
	private static void ToggleAd(bool Display) {
		Showing = Display;

		foreach (var item in AdImages) {
			item.enabled = Display;
		}
	}

	/// <summary>
	/// Fits the image inside this object's rect, keeping the texture's aspect ratio; padding is the
	/// fraction trimmed, so 0.1 keeps 90%. For example, an 800x600 rect and a 1600x900 texture (r
	/// 1.78) give h 600 and w 1067, which is too wide, so w becomes 800 and h 450.
	/// </summary>
	private static void SizeToParent(float padding = 0f) {
		float w = 0;
		float h = 0;
		var rt = AdImage.GetComponent<RectTransform>();

		if (AdImage.texture != null) {
			padding = 1 - padding;
			var r = ((float)AdImage.texture.width / (float)AdImage.texture.height);
			var rc = new Rect(0, 0, Me.rect.width, Me.rect.height);

			// At 90 or 270 degrees the image's width lies along the parent's height, so the bounds
			// are swapped.
			if (Mathf.RoundToInt(rt.eulerAngles.z) % 180 == 90) {
				//Invert the bounds if the image is rotated
				rc.size = new Vector2(rc.height, rc.width);
			}

			//Size by height first
			h = rc.height * padding;
			w = h * r;

			if (w > rc.width * padding) { //If it doesn't fit, fallback to width;
				w = rc.width * padding;
				h = w / r;
			}

			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
		}
	}

	public static void ScreenChange() {
		if (Showing) {
			SizeToParent();
		}
	}

	public static void ShowAd() {
		// Clearing AdReady means one download is shown at most once.
		if (AdReady && !Showing && (AdImage.texture != null)) {
			AdReady = false;
			SizeToParent();
			ToggleAd(true);
		}
	}

	public static void ShowAd(float Delay) {
		instance.StartCoroutine(instance.DelayShowAd(Delay));
	}

	private IEnumerator DelayShowAd(float Delay) {
		yield return new WaitForSeconds(Delay);
		ShowAd();
	}

	/// <summary>
	/// Hides the advert and clears Showing, so new events can request adverts again.
	/// </summary>
	internal void Exit() {
		ToggleAd(false);
	}

	internal void Click() {
		Application.OpenURL(ClickUrl);
	}
}


/// <summary>
/// Event id sent to the server, plus a Triggered flag that UpdateBalance reads to keep CreditsX2
/// from repeating.
/// </summary>
public class AdEvent {
	public string	AdEventId;
	public bool		Triggered;

	public AdEvent(string AdEventId) {
		this.AdEventId = AdEventId;
	}
}
