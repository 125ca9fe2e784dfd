/*
 * Every frame, writes the scatter payout as ScatterBase[Shift] × coins per line × coin value ×
 * paylines; Shift must be a valid index into ScatterBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScatterText : MonoBehaviour
{
	public int Shift;

	public Text TextItem;

	public void UpdatePayout()
	{
		TextItem.text = (SymbolLib.Instance.ScatterBase[Shift] * Common.CoinsPerLine * Common.CoinValue * Common.Paylines).ToString();
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdatePayout();
	}
}
