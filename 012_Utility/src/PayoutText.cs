/*
 * Every frame, writes the payout for BasePayout[Index] × coins per line × coin value × Multiplier;
 * e.g. base 10, 2 coins, value 0.5 and Multiplier 3 give 30.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PayoutText : MonoBehaviour
{
	public int Index;

	public int Multiplier;

	public Text TextItem;

	public void UpdatePayout()
	{
		TextItem.text = (SymbolLib.Instance.BasePayout[Index] * Common.CoinsPerLine * Common.CoinValue * Multiplier).ToString();
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdatePayout();
	}
}
