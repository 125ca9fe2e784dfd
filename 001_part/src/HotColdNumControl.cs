using UnityEngine;
using UnityEngine.UI;
using Utility.SimpleJSON;

/// <summary>
/// Counts how often each pocket has won this session, from every wheel of the last result
/// (GameControl.result), and shows the most frequent (hot) and least frequent (cold) numbers.
/// </summary>
public class HotColdNumControl : MonoBehaviour
{
	public Text[] hotTxts = new Text[1];
	public Text[] coldTxts = new Text[1];

	// Indexed like the board's highlights: 0 is "0", 1 is "00" and n + 1 is number n.
	private int[] hits = new int[38];

	public void UpdateHotCold()
	{
		JSONNode wheels = GameControl.result["GameResult"];

		for (int i = 0; i < wheels.Count; i++)
		{
			string num = (string)wheels[i]["GameSymbol"]["Character"];
			int index;
			if (num == "00")
			{
				hits[1]++;
			}
			else if (int.TryParse(num, out index) && index >= 0 && index <= 36)
			{
				hits[index == 0 ? 0 : index + 1]++;
			}
		}

		// Pockets ordered by hits, most first; equal counts keep the board's order.
		int[] order = new int[hits.Length];
		for (int i = 0; i < order.Length; i++)
		{
			order[i] = i;
		}
		for (int i = 1; i < order.Length; i++)
		{
			int hold = order[i];
			int j = i - 1;
			while (j >= 0 && hits[order[j]] < hits[hold])
			{
				order[j + 1] = order[j];
				j--;
			}
			order[j + 1] = hold;
		}

		for (int i = 0; i < hotTxts.Length; i++)
		{
			hotTxts[i].text = PocketName(order[i]);
		}
		for (int i = 0; i < coldTxts.Length; i++)
		{
			coldTxts[i].text = PocketName(order[order.Length - 1 - i]);
		}
	}

	private static string PocketName(int index)
	{
		if (index == 0)
			return "0";
		if (index == 1)
			return "00";
		return (index - 1).ToString();
	}
}
