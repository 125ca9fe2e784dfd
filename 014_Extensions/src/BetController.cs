/*
 * Builds a bet picker whose text entries come from a list of coin-per-line values, shows and hides
 * it with fades and a slide, and maps a 0–1 slider value to both a rotation of the radial layout
 * and a selected entry. Show and Hide queue colour and move animations on EnumeratorManager.
 * ChangePosition is driven by the slider and, when the nearest entry changes, updates the shared
 * coin-per-line bet and the UI. BetShowing stays true from Show until HideBetDone runs as the
 * callback of Hide's slide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class BetController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other components can reach it only after this object has awoken.
	/// </summary>
	public static BetController instance;

	public bool BetShowing = false;
	public float ShowSpeed = 3;
	public float TextSpeed = 6;

	public GameObject BetContainer;
	public RectTransform Movables;
	public RectTransform TextContainer;
	public GameObject BetTextPrefab;
	public Image BetOverlay;
	public BetSlider Slider;
	public RadialLayout RadialSlider;
	/// <summary>
	/// Values[i] holds the text for the i-th value passed to SetValues, and SelectedIndex indexes
	/// into it.
	/// </summary>
	List<Text> Values = new List<Text>();
	public int SelectedIndex = 0;
	public int SelectedBet = 1;
	public Color DefaultColor = Color.white;
	public Color HighlightColor = Color.blue;
	/// <summary>
	/// Start and End are degrees for the radial layout's StartAngle at slider 0 and slider 1.
	/// </summary>
	public float Start = 300;
	public float End = 82;

	void Awake() {
		instance = this;

		// Requires GameController.instance to be assigned before this Awake runs.
		SetValues(GameController.instance.CoinPerLineValues);
	}

	/// <summary>
	/// Replaces every previous entry; ChangePosition parses these texts back with Convert.ToInt32,
	/// so each value must print as a whole number.
	/// </summary>
	public void SetValues(double[] values) {
		if (Values.Count > 0) {
			for (int Value = 0; Value < Values.Count; Value++) {
				Destroy(Values[Value].gameObject);
			}
		}

		Values = new List<Text>();
		// Walks the values backwards and inserts at index 0, so Values keeps the input order while
		// the sibling order under TextContainer runs last value first.
		for (int Value = values.Length - 1; Value >= 0; Value--) {
			GameObject BetText = Instantiate(BetTextPrefab);
			BetText.transform.SetParent(TextContainer);
			BetText.transform.localScale = new Vector3(1, 1, 1);
			Text TextValue = BetText.GetComponent<Text>();
			TextValue.text = values[Value].ToString();
			Values.Insert(0, TextValue);
		}
	}

	public void Show() {
		SoundController.instance.IncrementalClick(SelectedIndex, true);
		BetShowing = true;

		BetOverlay.enabled = true;

		// The bet texts are skipped here because ColourText gives them default or highlight
		// colours instead of plain white.
		Graphic[] Graphics = BetContainer.GetComponentsInChildren<Graphic>();
		for (int Graphic = 0; Graphic < Graphics.Length; Graphic++) {
			if (BetTextContainsGraphic(Graphics[Graphic]) == false) {
				EnumeratorManager.instance.AddColorGraphic(Graphics[Graphic], null, Color.white, ShowSpeed);
			}
		}
		ColourText();

		EnumeratorManager.instance.AddMoveRectTransform(Movables, null, new Vector3(0.0f, 0.0f, 0.0f), ShowSpeed);
	}

	/// <summary>
	/// Compares by reference, so only the exact Text components created by SetValues match.
	/// </summary>
	bool BetTextContainsGraphic(Graphic g) {
		for (int Text = 0; Text < Values.Count; Text++) {
			if (Values[Text] == g) {
				return true;
			}
		}
		return false;
	}

	void ColourText() {
		for (int Text = 0; Text < Values.Count; Text++) {
			Color NewColor = DefaultColor;
			if (Text == SelectedIndex) {
				NewColor = HighlightColor;
			}
			EnumeratorManager.instance.AddColorGraphic(Values[Text], null, NewColor, TextSpeed);
		}
	}

	public void Hide() {
		SoundController.instance.Click();
		Graphic[] Graphics = BetContainer.GetComponentsInChildren<Graphic>();
		// Unlike Show, this also fades the bet texts, taking every graphic to alpha 0.
		for (int Graphic = 0; Graphic < Graphics.Length; Graphic++) {
			EnumeratorManager.instance.AddColorGraphic(Graphics[Graphic], null, Common.CustomVisibility(Color.white, 0), ShowSpeed);
		}
		// HideBetDone is handed to this move as its callback; the overlay and BetShowing are
		// cleared only there.
		EnumeratorManager.instance.AddMoveRectTransform(Movables, null, new Vector3(0.0f, -250.0f, 0.0f), ShowSpeed, false, false, false, HideBetDone);
	}

	public void ChangePosition() {
		float SliderValue = Slider.Value;
		float EndAngle = End;
		// A wrapping range is lifted past 360 so it runs forward over zero, e.g. Start 300, End 82
		// becomes 300 to 442; a Degree above 360 is wrapped back below.
		if (End < Start) {
			EndAngle += 360;
		}

		float Degree = Common.PercentageBetween(Start, EndAngle, SliderValue);
		// Convert.ToInt32 rounds to the nearest index, e.g. 5 entries and slider 0.6 give 2.4,
		// which becomes 2.
		int CalculatedIndex = System.Convert.ToInt32(Common.PercentageBetween(0, Values.Count - 1, SliderValue));

		if (CalculatedIndex != SelectedIndex) {
			SoundController.instance.IncrementalClick(CalculatedIndex, false);
			//for some reason it seems to need to be called twice for the first play to happen
			SoundController.instance.IncrementalClick(CalculatedIndex, false);
			SelectedIndex = CalculatedIndex;
			SelectedBet = System.Convert.ToInt32(Values[SelectedIndex].text);

			Common.CoinsPerLine = SelectedBet;

			UIController.instance.UpdateBet();

			ColourText();
		}

		if (Degree > 360) {
			Degree -= 360;
		}
		RadialSlider.StartAngle = Degree;
		RadialSlider.CalculateLayoutInputHorizontal();
	}

	void HideBetDone(object obj) {
		BetOverlay.enabled = false;
		BetShowing = false;

		UIController.instance.BetHideDone();
	}
}
