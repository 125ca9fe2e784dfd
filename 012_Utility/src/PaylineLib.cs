/*
 * Turns inspector payline strings into row-index arrays at Awake, then reads the matching symbols
 * from the middle part of each reel in ReelOptions, where entry i is the row on reel i.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaylineLib : MonoBehaviour {
	public static PaylineLib Instance;
	public string[] PaylineStrings;
	public List<int[]> Paylines;
	void Awake () {
		Instance = this;
		// Each string is a comma list of row numbers, e.g. "1,0,2" becomes {1, 0, 2}; int.Parse
		// throws on any non-numeric entry.
		Paylines = new List<int[]>(PaylineStrings.Length);
		for (int i = 0; i < PaylineStrings.Length; i++)
		{
			string[] SplitString = PaylineStrings[i].Split(',');
			int[] t = new int[SplitString.Length];
			for (int j = 0; j < SplitString.Length; j++)
			{
				t[j] = int.Parse(SplitString[j]);
			}
			Paylines.Add(t);
		}
	}
	/// <summary>
	/// Takes at most count symbols, one per reel from the left.
	/// </summary>
	public List<Symbol> GetPaylineSymbols(int payline, int count)
	{
		List<Symbol> Result = new List<Symbol>();
		for (int i = 0; i < Paylines[payline].Length; i++)
		{

			if (i < count)
			{
				Result.Add(ReelOptions.Instance.Reels[i].PartMid.StripSymbols[Paylines[payline][i]]);
			}
		}
		return Result;
	}

	/// <summary>
	/// Returns every strip symbol except the payline's row, reel by reel.
	/// </summary>
	public List<Symbol> GetInvertedPaylineSymbols(int payline)
	{
		List<Symbol> Result = new List<Symbol>();
		for (int i = 0; i < Paylines[payline].Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				if (!(j == Paylines[payline][i]))
				{
					Result.Add(ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j]);
				}
			}
		}
		return Result;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
