/*
 * Copies the symbol ids in GameState.Display onto the reel sprites: for each reel, rows
 * StartIndexes to StopIndexes inclusive go in order into SymbolSprites, which sets sprite,
 * material and sorting order, and the positions of scatter symbols are recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolControl : MonoBehaviour
{
	public static SymbolControl Instance;

	public int[] StartIndexes;
	public int[] StopIndexes;

	public SpriteRenderer[] SymbolSprites;

	public List<int> SymbolIds;

	public Sprite[] SymbolLib;

	public int ScatterID;
	public List<int> ScatterSymbols;

	public Material[] SymbolMaterials;
	public int[] MaterialIndexes;

	public void UpdateSymbols()
	{
		List<int> lines = new List<int>();
		SymbolIds.Clear();
		ScatterSymbols.Clear();

		for (int j = 0; j < StartIndexes.Length; j++)
		{
			for (int i = StartIndexes[j]; i <= StopIndexes[j]; i++)
			{
				// int.Parse throws on a non-numeric symbol; with StartIndexes {0,0} and
				// StopIndexes {2,2}, sprites 0–2 show reel 0 and sprites 3–5 show reel 1.
				int value = int.Parse(GameState.Display[j, i]);
				lines.Add(value);

				SymbolIds.Add(value);
			}
		}

		for (int i = 0; i < lines.Count; i++)
		{
			SymbolSprites[i].sprite = SymbolLib[lines[i]];
			SymbolSprites[i].material = SymbolMaterials[MaterialIndexes[lines[i]]];
			// Material index 5 gives a sortingOrder of 2.
			SymbolSprites[i].sortingOrder = MaterialIndexes[lines[i]] - 3;

			if (lines[i] == ScatterID)
			{
				ScatterSymbols.Add(i);
			}
		}
	}

	void Start()
	{
		Instance = this;
		ScatterSymbols = new List<int>();
	}

	void Update ()
	{
		
	}
}
