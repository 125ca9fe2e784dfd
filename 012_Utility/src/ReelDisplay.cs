/*
 * Keeps a 5-reel by 3-row grid of symbol ids and a matching final grid; SetRandom fills one reel
 * randomly and SetFinal copies in that reel's final ids.
 */
using UnityEngine;

public class ReelDisplay : MonoBehaviour {
	public static ReelDisplay Instance;
	//Cell[Index, row]
	public int[][] Symbols;
	public int[][] FinalSymbols;
	// Use this for initialization
	void Start () {
		Instance = this;
		Symbols = new int[5][];
		FinalSymbols = new int[5][];
		for (int i = 0; i < 5; i++)
		{
			Symbols[i] = new int[3];
			FinalSymbols[i] = new int[3];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void SetRandom (int index) {
		for(int i = 0; i < 3; i++)
		{
			// The int overload excludes its upper bound, so ids run 0 to 9.
			Symbols[index][i] = Random.Range(0, 10);
		}
	}
	public void SetFinal(int index)
	{
		for (int i = 0; i < 3; i++)
		{
			Symbols[index][i] = FinalSymbols[index][i];
		}
	}
}
