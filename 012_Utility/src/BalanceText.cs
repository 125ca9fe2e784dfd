/*
 * Writes a balance from Common into a UI text with two decimals ("F2", so 12.5 shows as 12.50).
 * One method reads the balance without the bonus game and the other reads the full balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalanceText : MonoBehaviour
{
	public static BalanceText Instance;

	public Text TargetText;

	private void Start()
	{
		// Assigned in Start, so Instance stays null for anyone reading it before this object's
		// Start runs.
		Instance = this;
	}

	private void Update()
	{
	}

	public void UpdateBalanceText()
	{
		TargetText.text = Common.BalanceWithoutBonusGame.ToString("F2");
	}

	public void UpdateBalanceWithBonus()
	{
		TargetText.text = Common.Balance.ToString("F2");
	}
}
