/*
 * Loads the payline, coin count and coin size sliders with their default choices and selects
 * defaults by index. Index 24 selects 25 paylines, index 0 selects 1 coin and index 3 selects a
 * coin size of 1.0.
 */
using UnityEngine;

public class SetValues : MonoBehaviour
{
	public static SetValues Instance;

	public ValueSlider Paylines;

	public ValueSlider CoinCount;

	public ValueSlider CoinSize;

	private void Awake()
	{
		Instance = this;
	}

	public void SetDefaults()
	{
		Paylines.SetValues(new double[25]
		{
			1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0,
			11.0, 12.0, 13.0, 14.0, 15.0, 16.0, 17.0, 18.0, 19.0, 20.0,
			21.0, 22.0, 23.0, 24.0, 25.0
		});
		CoinCount.SetValues(new double[5] { 1.0, 2.0, 3.0, 4.0, 5.0 });
		// Set directly because CoinCount.ChangePosition(0) matches the Position 0 that SetValues
		// already set, so that slider raises no ValueChanged.
		Common.CoinsPerLine = 1;
		Common.Paylines = 25;
		// Index 24 of 25 values maps to fraction 1.0, the last label.
		Paylines.ChangePosition(24);
		CoinCount.ChangePosition(0);
		CoinSize.SetValues(new double[5] { 0.1, 0.2, 0.5, 1.0, 2.0 });
		CoinSize.ChangePosition(3);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
