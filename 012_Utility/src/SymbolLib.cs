/*
 * Holds the scene-wide symbol art and payout values; Awake sets Instance and builds LibRefs so
 * that LibRefs[symbol][level] gives the SymbolFrames for that symbol at level 0, 1 or 2.
 */
using UnityEngine;

public class SymbolLib : MonoBehaviour {
	public static SymbolLib Instance;

	public SymbolFrames[] Level1Images;
	public SymbolFrames[] Level2Images;
	public SymbolFrames[] Level3Images;
	public double[] BasePayout;
	public double[] ScatterBase;
	public double WildBase;

	public SymbolFrames[][] LibRefs;

	public Sprite[] OptimizationSymbols;

	void Awake()
	{
		Instance = this;

		// The symbol count comes from Level1Images, so Level2Images and Level3Images need at least
		// that many entries.
		LibRefs = new SymbolFrames[Level1Images.Length][];

		for (int i = 0; i < Level1Images.Length; i++)
		{
			LibRefs[i] = new SymbolFrames[3];

			LibRefs[i][0] = Level1Images[i];
			LibRefs[i][1] = Level2Images[i];
			LibRefs[i][2] = Level3Images[i];
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
