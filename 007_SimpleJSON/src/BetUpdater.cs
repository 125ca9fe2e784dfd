/*
 * Builds a pay table scaled by every bet amount and writes rows 0 to 4 as newline-separated
 * columns into the five Text fields. Each frame it also copies the selected bet's label into the
 * InputField on the same GameObject. SetValues reads BetLimits.Instance, so it must run after
 * BetLimits.Start has set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetUpdater : MonoBehaviour {
	public static BetUpdater Instance;

	public BetLimits BetSelector;

	// Index of arrays are for each bet amount.
	// Second set of indexes are for pays
	public double[][] Values;
	public int[] intBaseValues;

	public Text Txt1, Txt2, Txt3, Txt4, Txt5;
	private GameObject Column1, Column2, Column3, Column4, Column5;

	// Use this for initialization
	void Start () {
		Instance = this;

		Column1 = GameObject.Find ("WinColumn1");
		Column2 = GameObject.Find ("WinColumn2");
		Column3 = GameObject.Find ("WinColumn3");
		Column4 = GameObject.Find ("WinColumn4");
		Column5 = GameObject.Find ("WinColumn5");
	}
	
	// Update is called once per frame
	void Update () {
		string bet = BetSelector.GetBetDisplay ();
		// GetComponent runs every frame and needs an InputField on this GameObject.
		GetComponent<InputField> ().text = bet.ToString();
	}

	public void SetValues() {
		int size = BetLimits.Instance.Amounts.Length;

		Values = new double[size][];

		for (int inc = 0; inc < size; inc++) {
			Values [inc] = new double[intBaseValues.Length];
			for (int inc2 = 0; inc2 < intBaseValues.Length; inc2++) {
				// Row index is the bet, column index is the pay; a base pay of 250 at amount 0.5
				// gives 125.
				Values [inc] [inc2] = intBaseValues [inc2] * BetLimits.Instance.Amounts [inc];
			}
		}

		string txtVal=""; 

		// Rows 0 to 4 are read directly, so Amounts needs at least five entries or this indexing
		// throws.
		for (int i = 0; i < Values[0].Length; i++) {
			txtVal += Values[0][i]+"\n";
		}

		// Drops the trailing newline left by the loop, so values 125 and 250 become "125\n250".
		txtVal = txtVal.TrimEnd('\n');

		Txt1.text = txtVal;

		txtVal = "";
		for (int i = 0; i < Values[1].Length; i++) {
			txtVal += Values[1][i]+"\n";
		}

		txtVal = txtVal.TrimEnd('\n');

		Txt2.text = txtVal;

		txtVal = "";
		for (int i = 0; i < Values[2].Length; i++) {
			txtVal += Values[2][i]+"\n";
		}

		txtVal = txtVal.TrimEnd('\n');

		Txt3.text = txtVal;

		txtVal = "";
		for (int i = 0; i < Values[3].Length; i++) {
			txtVal += Values[3][i]+"\n";
		}

		txtVal = txtVal.TrimEnd('\n');

		Txt4.text = txtVal;

		txtVal = "";
		for (int i = 0; i < Values[4].Length; i++) {
			txtVal += Values[4][i]+"\n";
		}

		txtVal = txtVal.TrimEnd('\n');

		Txt5.text = txtVal;
	}
}
