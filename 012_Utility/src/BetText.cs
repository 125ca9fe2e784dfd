/*
 * Computes the total bet as coin size × coin count × paylines from three sliders and shows it with
 * two decimals. It then copies the slider values into Common for the payout texts and other
 * scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetText : MonoBehaviour
{
	public static BetText Instance;

	public ValueSlider CoinSize;

	public ValueSlider CoinCount;

	public ValueSlider Paylines;

	public Text TargetText;

	private void Start()
	{
		Instance = this;
		// Runs once at start so the text matches the sliders; e.g. 0.1 × 1 × 25 shows 2.50, while
		// sliders not yet given values still hold -1 each and give -1.00.
		Instance.UpdateBet();
	}

	private void Update()
	{
	}

	public void UpdateBet()
	{
		double bet = CoinSize.TextValue * CoinCount.TextValue * Paylines.TextValue;
		TargetText.text = bet.ToString("F2");
		// Casting to int truncates any fraction in the slider values.
		Common.Paylines = (int)Paylines.TextValue;
		Common.CoinsPerLine = (int)CoinCount.TextValue;
		Common.CoinValue = CoinSize.TextValue;
		Common.CoinValueIndex = CoinSize.Position;
	}
}
