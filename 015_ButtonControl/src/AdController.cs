/*
 * Fetches and shows image adverts for game events. Each trigger builds a request from AppId, the
 * event's id and TrackId. The server callback parses the JSON reply, and when an image arrives it
 * is put in the child RawImage and then either handed to AdReadyEvent listeners or shown at once.
 * All state lives in static fields reached through the instance set in Awake, so Awake must run
 * before Initialize or any trigger. The install date, bet count and day-milestone flags persist in
 * PlayerPrefs between sessions, and no request is sent while an ad is on screen.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Utility.SimpleJSON;

public class AdController : MonoBehaviour
{
	/// <summary>
	/// Both writing and parsing use the invariant culture, so the stored install date round-trips
	/// whatever the device locale.
	/// </summary>
	private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

	public static AdController instance;
	public string AppId;

	public UnityEvent AdReadyEvent;

	/// <summary>
	/// Other scripts read this, such as the tutorial's tap handler, to ignore input while the ad
	/// covers the screen; while it is true, TriggerAdEvent sends no requests.
	/// </summary>
	public static bool Showing = false;
	/// <summary>
	/// Set when a texture has arrived but is not yet shown; ShowAd clears it, so each downloaded
	/// image is shown once.
	/// </summary>
	public static bool AdReady = false;
	static RectTransform Me;
	
	static RawImage AdImage;
	static Graphic[] AdImages;
	static string TrackId = "0";
	//initial balance that triggers the doubled-credits ad
	static float InitializationBalance;	

	//hash map of events that influence ad view
	static Dictionary<AdEventsType, AdEvent> AdEventIds = new Dictionary<AdEventsType, AdEvent> ()
	{		
		{ AdEventsType.Default, new AdEvent ("54A06085-9B44-4C72-957F-8CFF9205EC20") },
		{ AdEventsType.BigWin, new AdEvent ("2451198E-F92A-4A82-9051-0BCB278ACE7D") },
		{ AdEventsType.HugeWin, new AdEvent ("AEE8B924-49CB-4B21-9DC4-0804344FD423") },
		{ AdEventsType.MegaWin, new AdEvent ("41E6CC3E-C9C9-4332-8ED8-342727761DC8") },
		{ AdEventsType.Spins10, new AdEvent ("843AED0F-0223-49C0-BD8E-173D54EDD928") },
		{ AdEventsType.Spins100, new AdEvent ("AAB26D40-3547-47D0-BC01-1B6BAF042789") },
		{ AdEventsType.Spins500, new AdEvent ("FBE86F83-F265-4FF6-BA9C-62908A6E0A13") },
		{ AdEventsType.Spins1000, new AdEvent ("A8BEDD34-B7EB-4160-B64A-D4C8FC034C33") },
		{ AdEventsType.CreditsX2, new AdEvent ("8CEA34EF-0177-4BAC-90A6-7A18F61A03ED") },
		{ AdEventsType.Time2MinPlay, new AdEvent ("83819E7A-0087-4E56-B7C1-7EA3BD286C7E") },
		{ AdEventsType.Time1DayInstall, new AdEvent ("3F8D279B-1237-44FD-AF18-2D5E91460FB3") },
		{ AdEventsType.Time5DayInstall, new AdEvent ("5772EF83-CBF3-496D-AF7A-70F594E1E62F") },
		{ AdEventsType.PurchaseReset, new AdEvent ("01693BFD-6A7F-492A-9E71-18423491B742") },
		{ AdEventsType.DailyRepeatedVisit, new AdEvent ("E7D2D138-6177-40F6-98CC-2DECA61878BC") }
	};
	static string ClickUrl;

	static Texture2D returnTexture;

	static DateTime InstallDate;
	static int Bets;
	static bool Time1DayShowed = false;
	static bool Time5DayShowed = false;

	/// <summary>
	/// These are base keys; Initialize appends the game id to the first three before anything is
	/// loaded.
	/// </summary>
	static string MainKey = "AdVars";
	static string InstallDateKey = "AdInstallDate";
	static string BetsKey = "AdBets";
	static string Time1DayShowedKey = "Ad1DayShowed";
	static string Time5DayShowedKey = "Ad5DayShowed";

	void Awake()
	{
		instance = this;
		AdImage = GetComponentInChildren<RawImage>();
		AdImages = GetComponentsInChildren<Graphic>();
		Me = GetComponent<RectTransform>();
	}

    /// <summary>
    /// Waits Delay seconds, marks the event triggered and requests it; Initialize starts it with
    /// 120 seconds for the two-minute-play event.
    /// </summary>
    IEnumerator DelayAdEvent(AdEventsType EventType, float Delay) {
        yield return new WaitForSeconds(Delay);
        AdEvent Event = AdEventIds[EventType];
        Event.Triggered = true;
        TriggerAdEvent(Event);
    }

	static void LoadVariables()
	{
		// The presence of MainKey is the only first-run test; on a first run the install date
		// becomes now and the defaults are written.
		if (!PlayerPrefs.HasKey (MainKey)) {
			InstallDate = DateTime.Now;
			Bets = 0;
			SaveVariables();
		} else {
			InstallDate = DateTime.ParseExact(PlayerPrefs.GetString(InstallDateKey), DateTimeFormat, CultureInfo.InvariantCulture);
			Bets = PlayerPrefs.GetInt(BetsKey);
			Time1DayShowed = PlayerPrefs.GetInt(Time1DayShowedKey) == 1;
			Time5DayShowed = PlayerPrefs.GetInt(Time5DayShowedKey) == 1;

			TimeSpan Span = DateTime.Now - InstallDate;
			// Casting TotalDays truncates, so the one-day event fires on a load from 24 to just
			// under 48 hours after install, e.g. 30 hours gives 1.25, then 1. The else-if lets at
			// most one of the two fire per load, and the saved flag stops repeats.
			if ((int)Span.TotalDays == 1 && !Time1DayShowed) {
				TriggerAdEvent (AdEventIds [AdEventsType.Time1DayInstall]);
				Time1DayShowed = true;
				SaveVariables ();
			} else if ((int)Span.TotalDays == 5 && !Time5DayShowed) {
				TriggerAdEvent (AdEventIds [AdEventsType.Time5DayInstall]);
				Time5DayShowed = true;
				SaveVariables ();
			}
		}
	}

	//used for storing app state values	
	static void SaveVariables()
	{
		// The value does not matter; LoadVariables only checks that this key exists.
		PlayerPrefs.SetInt(MainKey, 0);
		PlayerPrefs.SetString(InstallDateKey, InstallDate.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt(BetsKey, Bets);
		PlayerPrefs.SetInt(Time1DayShowedKey, Time1DayShowed ? 1 : 0);
		PlayerPrefs.SetInt(Time5DayShowedKey, Time5DayShowed ? 1 : 0);
	}

	static void TriggerAdEvent(AdEvent AdEvent)
	{
		if (!Showing)
		{
			string URL = string.Format("https://ads.example/api/Advert/GetAdG?App={0}&Event={1}&TrackId={2}", instance.AppId, AdEvent.AdEventId, TrackId);
			// The request URL goes to the server helper, with DownloadedAd as the callback for the
			// reply.
			Server.instance.Call(URL, DownloadedAd);
		}
	}

	static void DownloadedAd(ServiceCallResult result)
	{
		if (result.Success)
		{
			JSONNode Node = JSON.Parse(result.Message);
			string video_url = (string)Node["video_url"];
			string img_url = (string)Node["img_url"];
			string click_url = (string)Node["click_url"];
			bool show_ad = Node["show_advert"].AsBool;
			if (show_ad)
			{
				if (!string.IsNullOrEmpty(video_url))
				{

				}
				else
				{
					// click_url is passed along as the state object and comes back as obj in
					// TextureLoadDone.
					Server.instance.GetTexture(img_url, TextureLoadDone, click_url);
				}
			}
		}
	}

	static void TextureLoadDone(Texture2D tex, object obj)
	{
		// A texture that arrives while an ad is already visible is dropped.
		if (tex != null && !Showing)
		{
			AdReady = true;
			AdImage.texture = tex;
			ClickUrl = obj as string;
			// GetPersistentEventCount counts only listeners assigned in the Inspector; if there
			// are any, showing is left to them (for example through ShowAd with a delay),
			// otherwise the ad appears at once.
			if (instance.AdReadyEvent.GetPersistentEventCount() > 0) {
				instance.AdReadyEvent.Invoke ();
			} else {
				ShowAd ();
			}		
		}
	}
	
	static void ToggleAd(bool Display)
	{
		Showing = Display;
		// AdImages holds every Graphic under this object, the RawImage included, so the whole ad
		// panel shows and hides together.
		foreach (Graphic Graphic in AdImages)
		{
			Graphic.enabled = Display;
		}
	}

	//when screen scales, we scale the ad image too
	static void SizeToParent(float padding = 0f)
	{
		float w = 0f;
		float h = 0f;
		
		RectTransform imageTransform = AdImage.GetComponent<RectTransform>();
		
		if (AdImage.texture)
		{
			// padding is the fraction of the parent left empty, e.g. 0.1 leaves 0.9 of each side.
			padding = 1f - padding;
			float WidthPerHeight = (float)AdImage.texture.width / (float)AdImage.texture.height;
			Rect r = new Rect(0f, 0f, Me.rect.width, Me.rect.height);
			// At 90 or 270 degrees the image is turned sideways, so the parent's width and height
			// swap before fitting.
			if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90)
			{
				r.size = new Vector2(r.height, r.width);
			}
			// Fits the image inside the parent and keeps its aspect ratio: height first, then
			// width if too wide. A 1000x500 parent with a 300x100 texture gives h 500 and w 1500,
			// which exceeds 1000, so w becomes 1000 and h about 333.
			h = r.height * padding;
			w = h * WidthPerHeight;
			if (w > r.width * padding)
			{
				w = r.width * padding;
				h = w / WidthPerHeight;
			}
			
			imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
			imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
		}
	}

	//init ad system with trackId plus current balance
	public static void Initialize(string trackId, string gameId, float initializationBalance)
	{
		//if we don't track we use the fallback track id 0
		TrackId = trackId!=null?trackId:"0";
		// Suffixing the base keys with gameId keeps per-game counters apart, also when a game is
		// opened again.
		MainKey = "AdVars" + gameId;
		InstallDateKey = "AdInstallDate" + gameId;
		BetsKey = "AdBets" + gameId;

		// Must come after the key renaming above; the load may also request a day-milestone ad
		// right away.
		LoadVariables();

		InitializationBalance = initializationBalance;

		instance.StartCoroutine(instance.DelayAdEvent(AdEventsType.Time2MinPlay, 120));
	}

	/// <summary>
	/// Sets only the track id, for callers that request ads through OverrideAd without the counters
	/// or balance tracking.
	/// </summary>
	public static void InitializeForOverride(string trackId){
		TrackId = trackId !=null? trackId : "0";
	}

	//call this method when an ad event happens
	public static void OverrideAd(AdEventsType Type = AdEventsType.Default)
	{
		TriggerAdEvent(AdEventIds[Type]);
	}

    /// <summary>
    /// Counts one bet and saves at once. Returns true when this bet reached a milestone, even if no
    /// request was sent because an ad was showing.
    /// </summary>
    public static bool Bet() {
        Bets++;
        SaveVariables();
        // Milestones fire only when the count equals the value exactly.
        if (Bets == 10) {
			TriggerAdEvent (AdEventIds [AdEventsType.Spins10]);
			return true;
        } else if (Bets == 100) {
			TriggerAdEvent (AdEventIds [AdEventsType.Spins100]);
			return true;
		}else if (Bets == 500) {
			TriggerAdEvent (AdEventIds [AdEventsType.Spins500]);
			return true;
		}else if (Bets == 1000) {
			TriggerAdEvent (AdEventIds [AdEventsType.Spins1000]);
			return true;
		}
		return false;
    }

	public static bool UpdateBalance(float balance) {
		AdEvent Event = AdEventIds[AdEventsType.CreditsX2];
		// Fires at most once per run, because Triggered is kept only in memory. With an initial
		// balance of 1000, a balance of 2000 does not fire but 2000.01 does.
		if (!Event.Triggered && balance > InitializationBalance * 2) {
			Event.Triggered = true;
			TriggerAdEvent(Event);
			return true;
		}
		return false;
	}

	public static void BigWin() {
		TriggerAdEvent (AdEventIds [AdEventsType.BigWin]);
	}

	public static void HugeWin() {
		TriggerAdEvent (AdEventIds [AdEventsType.HugeWin]);
	}

	public static void MegaWin() {
		TriggerAdEvent (AdEventIds [AdEventsType.MegaWin]);
	}
	
	public static void ScreenChange()
	{
		if (Showing)
		{
			SizeToParent(0f);
		}
	}

	public static void ShowAd()
	{
		// Needs a loaded texture that has not been shown yet and no ad on screen; otherwise the
		// call does nothing.
		if (AdReady && !Showing && AdImage.texture != null)
		{
			AdReady = false;
			SizeToParent();
			ToggleAd(true);
		}
	}

	/// <summary>
	/// Runs on the instance because a coroutine must be started from a MonoBehaviour.
	/// </summary>
	public static void ShowAd(float Delay) {
		instance.StartCoroutine(instance.DelayShowAd(Delay));
	}

	IEnumerator DelayShowAd(float Delay) {
		yield return new WaitForSeconds(Delay);
		ShowAd();
	}

	// When the X is clicked, hide the ad
	internal void Exit()
	{
		// Clearing Showing also lets the next event request a new ad.
		ToggleAd(false);
	}

	// When the Ad is clicked, open it's url
	internal void Click()
	{
        Application.OpenURL(ClickUrl);
	}
}
