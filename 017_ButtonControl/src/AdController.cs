/*
 * Requests, loads and displays a full-screen image advert when game milestones occur, and keeps
 * the counters behind those milestones in PlayerPrefs. Public static entry points (spins, balance,
 * wins, timed events) turn a milestone into an ad-event id. TriggerAdEvent sends that id to the ad
 * server through Server.instance, DownloadedAd reads the JSON reply and fetches the image, and
 * TextureLoadDone marks the ad ready and either raises AdReadyEvent or shows the ad at once.
 * Everything is static but relies on the scene objects cached by the instance in Awake, so
 * Initialize and the event calls only work after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Utility;

public class AdController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last AdController to wake becomes the one the static methods use for
	/// AppId, AdReadyEvent and coroutines.
	/// </summary>
	public static AdController instance;

	public string AppId;
	public UnityEvent AdReadyEvent;

	/// <summary>
	/// True from ShowAd until Exit; while it is set, TriggerAdEvent sends no request and a finished
	/// texture download is dropped.
	/// </summary>
	public static bool Showing;
	/// <summary>
	/// Set when a downloaded texture is in place and cleared by ShowAd, so one download is shown at
	/// most once.
	/// </summary>
	public static bool AdReady;

	static RectTransform Me;
	static RawImage AdImage;
	static Graphic[] AdImages;

	static float InitializationBalance;
	/// <summary>
	/// Maps each milestone to the event id sent to the server. Triggered is read only by
	/// UpdateBalance, so the other events can fire repeatedly.
	/// </summary>
	static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent>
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
		{AdEventsType.DailyRepeatedVisit, new AdEvent("AD_EVENT_ID_DAILY_REPEATED_VISIT")},
	};
	static string ClickUrl;
	/// <summary>
	/// Sent with every request; stays "0" until Initialize or InitializeForOverride supplies an id,
	/// and a null id supplied there falls back to "0".
	/// </summary>
	static string TrackId = "0";

	/// <summary>
	/// Fixed, culture-invariant format, so the install date written by SaveVariables parses back
	/// with ParseExact in LoadVariables under any device locale.
	/// </summary>
	const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
	static Texture2D returnTexture;

	static DateTime InstallDate;
	static int Bets;
	static bool Time1DayShowed = false;
	static bool Time5DayShowed = false;

	static string MainKey = "AdVars";
	static string InstallDateKey = "AdInstallDate";
	static string BetsKey = "AdBets";
	static string Time1DayShowedKey = "Ad1DayShowed";
	static string Time5DayShowedKey = "Ad5DayShowed";

	/// <summary>
	/// Caches the child RawImage that shows the ad, every child Graphic that ToggleAd switches
	/// together, and this RectTransform, which serves as the sizing bounds.
	/// </summary>
	void Awake()
	{
		instance = this;
		AdImage = GetComponentInChildren<RawImage>();
		AdImages = GetComponentsInChildren<Graphic>();
		Me = GetComponent<RectTransform>();
	}

	/// <summary>
	/// Started by Initialize for the two-minute play event; after Delay seconds it marks the event
	/// Triggered and requests it, unless an ad is showing at that moment.
	/// </summary>
	private IEnumerator DelayAdEvent(AdEventsType EventType, float Delay)
	{
		yield return new WaitForSeconds(Delay);
		AdEvent AdEvent = AdEventIds[EventType];
		AdEvent.Triggered = true;
		TriggerAdEvent(AdEvent);
	}
	static void LoadVariables()
	{
		// The absence of MainKey means a first run for this game id, so the install date starts
		// now and is saved at once.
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

			// TotalDays is truncated, so 1.7 days counts as day 1 and 5.9 days as day 5. The
			// else-if lets at most one install event fire per load, and each one is flagged and
			// saved so it fires only once.
			TimeSpan TimeSpan = DateTime.Now - InstallDate;
			if ((int)TimeSpan.TotalDays == 1 && !Time1DayShowed)
			{
				TriggerAdEvent(AdEventIds[AdEventsType.Time1DayInstall]);
				Time1DayShowed = true;
				SaveVariables();
			}
			else if ((int)TimeSpan.TotalDays == 5 && !Time5DayShowed)
			{
				TriggerAdEvent(AdEventIds[AdEventsType.Time5DayInstall]);
				Time5DayShowed = true;
				SaveVariables();
			}
		}
	}
	static void SaveVariables()
	{
		PlayerPrefs.SetInt(MainKey, 0);
		PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt(BetsKey, Bets);
		PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
		PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
	}
	/// <summary>
	/// Requests an ad for the event unless one is already on screen; the reply goes to
	/// DownloadedAd, and AppId comes from the instance's inspector value.
	/// </summary>
	static void TriggerAdEvent(AdEvent AdEvent)
	{
		if (!Showing)
		{
			string AdUrl = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
			Server.instance.Call(AdUrl, DownloadedAd);
		}
	}
	static void DownloadedAd(ServiceCallResult result)
	{
		// Failed calls and replies with show_advert false end here. Replies that carry a video_url
		// are also dropped, so only image ads load, and the click URL travels as the state object
		// to TextureLoadDone.
		if (result.Success)
		{
			string AdClickUrl = (string)Utility.SimpleJSON.JSON.Parse(result.Message)["click_url"];
			string VidUrl = (string)Utility.SimpleJSON.JSON.Parse(result.Message)["video_url"];
			string ImgUrl = (string)Utility.SimpleJSON.JSON.Parse(result.Message)["img_url"];
			bool AdShow = Utility.SimpleJSON.JSON.Parse(result.Message)["show_advert"].AsBool;

			if (AdShow)
			{
				if (!string.IsNullOrEmpty(VidUrl))
				{
					return;
				}
				Server.instance.GetTexture(ImgUrl, TextureLoadDone, AdClickUrl);
			}
		}
	}

	/// <summary>
	/// A null texture, or an ad already showing, discards the result. Only persistent
	/// (inspector-assigned) listeners are counted; with none, the ad appears immediately, otherwise
	/// the listeners decide when to call ShowAd.
	/// </summary>
	static void TextureLoadDone(Texture2D tex, object obj)
	{
		if (tex != null && !Showing)
		{
			AdReady = true;
			AdImage.texture = tex;
			ClickUrl = obj as string;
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
	static void ToggleAd(bool Display)
	{
		Showing = Display;
		foreach(Graphic Graphic in AdImages)
		{
			Graphic.enabled = Display;
		}
	}
	/// <summary>
	/// Gives the image the largest size with the texture's aspect ratio that fits inside this
	/// RectTransform, shrunk by padding as a fraction. Example: bounds 800x600, texture 1024x512
	/// (ratio 2), padding 0; h=600 gives w=1200, which exceeds 800, so w=800 and h=400.
	/// </summary>
	static void SizeToParent(float padding = 0f)
	{
		float w = 0, h = 0;
		var imageRectTrans = AdImage.GetComponent<RectTransform>();
		if (AdImage.texture == null) { return; }
		padding = 1 - padding;
		float spriteRatio = AdImage.texture.width / (float)AdImage.texture.height;

		var rect = new Rect(0, 0, Me.rect.width, Me.rect.height);
		// An image turned by 90 or 270 degrees fits its width against the bounds' height, so the
		// bounds are swapped.
		if (Mathf.RoundToInt(imageRectTrans.eulerAngles.z) % 180 == 90)
			rect.size = new Vector2(rect.height, rect.width);

		h = rect.height * padding;
		w = h * spriteRatio;
		if (w > rect.width * padding)
		{
			w = rect.width * padding;
			h = w / spriteRatio;
		}

		imageRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		imageRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
	}

	#region ZenveRix API Methods

	public static void Initialize(string trackId, string gameId, float initializationBalance)
	{
		TrackId = trackId ?? "0";
		// Suffixes the base keys with gameId so several games keep separate counters, also when a
		// game is opened again. The day-shown keys are not suffixed.
		MainKey = "AdVars" + gameId;
		InstallDateKey = "AdInstallDate" + gameId;
		BetsKey = "AdBets" + gameId;
		LoadVariables();
		InitializationBalance = initializationBalance;
		// The coroutine runs on the instance, so deactivating its GameObject or destroying it
		// before two minutes pass cancels the event.
		instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 2 * 60));
	}

	/// <summary>
	/// Sets only the track id; the PlayerPrefs counters and per-game keys are not loaded and no
	/// timed event is scheduled.
	/// </summary>
	public static void InitializeForOverride(string trackId)
	{
		TrackId = trackId ?? "0";
	}

	public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
	{
		TriggerAdEvent(AdEventIds[Type]);
	}

	/// <summary>
	/// Counts a spin and saves the total. Returns true only on the spin that reaches 10, 100, 500
	/// or 1000, whether or not a request was actually sent.
	/// </summary>
	public static bool Bet()
	{
		Bets++;
		SaveVariables();
		// Exact equality, so each spin milestone fires once per count; the count is saved on
		// every bet.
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
	/// Fires the doubled-credits event once per session and returns true on that call. The balance
	/// must be strictly above twice the value given to Initialize: with 500, a balance of 1001
	/// triggers it but 1000 does not. The Triggered flag is kept in memory only.
	/// </summary>
	public static bool UpdateBalance(float balance)
	{
		AdEvent AdEvent = AdEventIds[AdEventsType.CreditsX2];
		if (!AdEvent.Triggered && balance > InitializationBalance * 2)
		{
			AdEvent.Triggered = true;
			TriggerAdEvent(AdEvent);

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

	/// <summary>
	/// Refits a visible ad to the current bounds, for example after a resolution or orientation
	/// change.
	/// </summary>
	public static void ScreenChange()
	{
		if (Showing)
		{
			SizeToParent();
		}
	}

	/// <summary>
	/// Needs a ready, unshown ad with a texture. AdReady is cleared first, so repeated calls show
	/// it once; the ad is sized before its graphics are enabled.
	/// </summary>
	public static void ShowAd()
	{
		if (AdReady && !Showing && AdImage.texture != null)
		{
			AdReady = false;
			SizeToParent();
			ToggleAd(true);
		}
	}

	public static void ShowAd(float Delay)
	{
		instance.StartCoroutine(instance.DelayShowAd(Delay));
	}

	IEnumerator DelayShowAd(float Delay)
	{
		yield return new WaitForSeconds(Delay);
		AdController.ShowAd();
	}

	#endregion

	/// <summary>
	/// Hides every child graphic and clears Showing, which allows the next ad request.
	/// </summary>
	internal void Exit()
	{
		ToggleAd(false);
	}

	/// <summary>
	/// Opens the click URL of the last loaded ad; the URL is null until an ad has loaded.
	/// </summary>
	internal void Click()
	{
		Application.OpenURL(ClickUrl);
	}
}

public class AdEvent
{
	public string AdEventId;
	public bool Triggered = false;

	public AdEvent(string AdEventId)
	{
		this.AdEventId = AdEventId;
	}
}
