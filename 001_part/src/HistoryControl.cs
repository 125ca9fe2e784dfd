using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The row of the latest winning numbers, newest first; each wheel's number is added in turn.
/// </summary>
public class HistoryControl : MonoBehaviour
{
	public Text[] historyTxts = new Text[1];

	public IEnumerator UpdateHistory(string[] winNums)
	{
		for (int i = 0; i < winNums.Length; i++)
		{
			for (int h = historyTxts.Length - 1; h > 0; h--)
			{
				historyTxts[h].text = historyTxts[h - 1].text;
			}
			historyTxts[0].text = winNums[i];

			yield return GameControl.Get(0.25f);
		}
	}
}
