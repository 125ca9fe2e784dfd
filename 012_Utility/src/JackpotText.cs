/*
 * Every frame, writes the jackpot payout as SymbolLib's WildBase × coins per line × coin value ×
 * paylines, using the default number format.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotText : MonoBehaviour
{
	public int Multiplier;

	public Text TextItem;

	public void UpdatePayout()
	{
		TextItem.text = (SymbolLib.Instance.WildBase * Common.CoinsPerLine * Common.CoinValue * Common.Paylines).ToString();
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdatePayout();
	}
}
