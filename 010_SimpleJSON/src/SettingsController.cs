using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel: the paylines played, the bet on each line, the coin size and the sound. The
/// settings button opens and closes it; a spin closes it. Nothing changes while a spin plays.
/// </summary>
public class SettingsController : MonoBehaviour {
	public static SettingsController instance;

	public RectTransform Panel;
	public Text LinesText;
	public Text BetText;
	public Text CoinSizeText;
	public Toggle SoundToggle;
	public int MaxBet = 5;

	[Header("Layout")]
	public Vector2 LandscapeSize = new Vector2 (800f, 600f);
	public Vector2 PortraitSize = new Vector2 (900f, 900f);

	[Header("Status")]
	public bool SettingsShowing = false;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	void Start () {
		SoundToggle.onValueChanged.AddListener (Sound);
		UpdateTexts ();
	}

	public void ConfigureScreens (bool IsLandscape) {
		Panel.sizeDelta = IsLandscape ? LandscapeSize : PortraitSize;
	}

	/// <summary>
	/// Opens the panel, or closes it when it is open.
	/// </summary>
	public void Settings () {
		if (!SettingsShowing && Playing ()) {
			return;
		}
		SettingsShowing = !SettingsShowing;
		Panel.gameObject.SetActive (SettingsShowing);
		SoundController.instance.Click (0, 0.5f);
		UpdateTexts ();
	}

	public void HideAll () {
		SettingsShowing = false;
		Panel.gameObject.SetActive (false);
	}

	public void LinesUp () {
		Change (ref Common.Paylines, 1, 1, PaylineController.instance.Paylines.Count);
	}

	public void LinesDown () {
		Change (ref Common.Paylines, -1, 1, PaylineController.instance.Paylines.Count);
	}

	public void BetUp () {
		Change (ref Common.Bet, 1, 1, MaxBet);
	}

	public void BetDown () {
		Change (ref Common.Bet, -1, 1, MaxBet);
	}

	/// <summary>
	/// The next or the previous coin size the server offers; the balance is counted again in coins of
	/// the new size.
	/// </summary>
	public void CoinSize (int step) {
		int index = Common.CoinSizeIndex + step;
		if (Playing () || index < 0 || index >= Common.CoinSizes.Count) {
			return;
		}
		double balance = Common.Balance * Common.CoinSize / Common.CoinSizes[index];
		Common.CoinSizeIndex = index;
		Common.CoinSize = Common.CoinSizes[index];
		HudController.instance.SetBalance (balance);
		UpdateTexts ();
	}

	void Sound (bool on) {
		SoundController.instance.SetSound (on);
	}

	void Change (ref int value, int step, int min, int max) {
		if (Playing ()) {
			return;
		}
		value = Mathf.Clamp (value + step, min, max);
		UpdateTexts ();
	}

	/// <summary>
	/// A spin is on its way or its actions are playing.
	/// </summary>
	bool Playing () {
		return HudController.instance.Spinning || GameController.instance.Actions.Count > 0;
	}

	void UpdateTexts () {
		LinesText.text = Common.Paylines.ToString ();
		BetText.text = Common.Bet.ToString ();
		CoinSizeText.text = Common.CoinSize.ToString ();
		HudController.instance.UpdateBet ();
	}
}
