/*
 * Every frame, writes the wild payout as SymbolLib's WildBase × coins per line × coin value ×
 * Multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class WildText : MonoBehaviour
{
	public int Multiplier;

	public Text TextItem;

	public void UpdatePayout()
	{
		TextItem.text = (SymbolLib.Instance.WildBase * Common.CoinsPerLine * Common.CoinValue * Multiplier).ToString();
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdatePayout();
	}
}
