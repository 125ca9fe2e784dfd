/*
 * Builds a 6 by 9 grid of Text cells from template at Start. Column 0 holds hand names; columns 1
 * to 5 hold multipliers from BetUpdater.Instance.Values, filled by SetLabels, which needs Start to
 * have run first. Each frame, column BetLimitter.CurrentPosition + 1 is coloured SelectedColor and
 * the rest NormalColor. SetWinItem picks a cell in that column to flash and moves WinBar onto its
 * row; ResetWinItem stops the flash and hides the bar.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Handles the Paytable object. Initialies the paytable, handles updating the labels.
/// </summary>
public class Paytable : MonoBehaviour 
{
	public static Paytable Instance;
	public GameObject template;
	public GameObject WinBar;

	public BetLimits BetLimitter;

	/// <summary>
	/// One label column plus five bet columns.
	/// </summary>
	private int cols = 6;
	/// <summary>
	/// Nine hands, with row 0 at the bottom for Jacks or better and row 8 at the top for Royal
	/// Flush.
	/// </summary>
	private int rows = 9;

	/// <summary>
	/// Indexed as [column, row].
	/// </summary>
	private GameObject[,] items;

	private float[] columnSpacings;
	private float[] rowSpacings;

	private float[] columnWidths;
	private float[] rowHeights;

	public Color SelectedColor;
	public Color NormalColor;
	public Color WinColor;
	GameObject FlashingObject;

	int ColumnSelection = 0;
	bool HasChanged = true;

	/// <summary>
	/// An index of -1 means no win and changes nothing. Otherwise WinBar's y is (index + 1) * 25.
	/// For example, index 0 gives 25, the same y as the row 0 cells.
	/// </summary>
	public void SetWinItem(int paytableIndex)
	{
		if(paytableIndex != -1)
		{
			// The +1 skips the label column.
			FlashingObject = items[ColumnSelection + 1, paytableIndex];
			WinBar.SetActive(true);
			WinBar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, (paytableIndex + 1) * 25, 0);
		}
	}

	public void ResetWinItem()
	{
		if(FlashingObject != null)
		{
			// The flash may have left WinColor on the cell, so SelectedColor is restored before
			// releasing it.
			FlashingObject.GetComponent<Text>().color = SelectedColor;
			FlashingObject = null;
			WinBar.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () 
	{
		Instance = this;
		items = new GameObject[cols, rows];

		columnSpacings = new float[cols];
		rowSpacings = new float[rows];
		columnWidths = new float[cols];
		rowHeights = new float[rows];

		SetUpTable();
	}

	// Update is called once per frame
	void Update () 
	{
		// The bet position is polled every frame, and a recolour runs only when it differs from
		// the last value seen.
		if(ColumnSelection != BetLimitter.CurrentPosition)
		{
			HasChanged = true;
			ColumnSelection = BetLimitter.CurrentPosition;
		}

		if(HasChanged)
		{
			HasChanged = false;
			//Paytable font colours
			for(int xval = 0; xval < cols; xval ++)
			{
				for(int yval = 0; yval < rows; yval ++)
				{
					// For example, CurrentPosition 2 highlights column 3, the third bet column.
					if(xval == ColumnSelection + 1)
					{
						items[xval, yval].GetComponent<Text>().color = SelectedColor;
					}
					else
					{
						items[xval, yval].GetComponent<Text>().color = NormalColor;
					}
				}
			}
		}

		if(FlashingObject != null)
		{
			DoFlash();
		}
	}

	/// <summary>
	/// A single timer shared by every flashing cell; it is not reset when SetWinItem picks a new
	/// cell.
	/// </summary>
	float elapsed = 0f;

	void DoFlash()
	{
		elapsed += Time.deltaTime;
		Text flashingText = FlashingObject.GetComponent<Text>();
		
		// Toggles once a second. Any colour other than an exact WinColor match, such as the
		// SelectedColor highlight, turns into WinColor after the first second.
		if(flashingText.color == WinColor)
		{
			if(elapsed >= 1f)
			{
				flashingText.color = SelectedColor;
				elapsed = 0f;
			}
		}
		else
		{
			if(elapsed >= 1f)
			{
				flashingText.color = WinColor;
				elapsed = 0f;
			}
		}
	}

	void SetUpTable()
	{
		//Sets paytable spacings and width and heights for each row and column
		SetSpacings();

		//Instantiates the paytable objects, adjusts the rect position, width and height.
		for(int xval = 0; xval < cols; xval ++)
		{
			for(int yval = 0; yval < rows; yval ++)
			{
				items[xval, yval] = Instantiate(template) as GameObject;
				items[xval, yval].transform.SetParent(this.transform);
				items[xval, yval].transform.localScale = new Vector3(1, 1, 1);
				// x is 100 plus the widths and gaps of the earlier columns. Column 1 is at 100 +
				// 10 + 150 = 260, and column 2 at 260 + 20 + 50 = 330. With zero row spacing, y is
				// 25 + 25 * row, so row 8 sits at 225.
				items[xval, yval].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100 + GetX(xval), 25 + GetY(yval), 0);
				items[xval, yval].GetComponent<RectTransform>().sizeDelta = new Vector2(columnWidths[xval], rowHeights[yval]);
			}
		}
	}

	void SetSpacings()
	{
		//Sets the spacings between each column
		columnSpacings[0] = 10;
		columnSpacings[1] = 20;
		columnSpacings[2] = 20;
		columnSpacings[3] = 20;
		columnSpacings[4] = 20;
		columnSpacings[5] = 20;

		//Sets the width of each column
		columnWidths[0] = 150;
		columnWidths[1] = 50;
		columnWidths[2] = 50;
		columnWidths[3] = 50;
		columnWidths[4] = 50;
		columnWidths[5] = 50;

		//Sets the height of each row
		rowHeights[0] = 25;
		rowHeights[1] = 25;
		rowHeights[2] = 25;
		rowHeights[3] = 25;
		rowHeights[4] = 25;
		rowHeights[5] = 25;
		rowHeights[6] = 25;
		rowHeights[7] = 25;
		rowHeights[8] = 25;

		//Sets the spacing between each row
		rowSpacings[0] = 0;
		rowSpacings[1] = 0;
		rowSpacings[2] = 0;
		rowSpacings[3] = 0;
		rowSpacings[4] = 0;
		rowSpacings[5] = 0;
		rowSpacings[6] = 0;
		rowSpacings[7] = 0;
		rowSpacings[8] = 0;
	}

	/// <summary>
	/// Requires at least five value arrays in BetUpdater.Instance.Values, each with at least nine
	/// entries.
	/// </summary>
	public void SetLabels()
	{
		//Sets the left labels which describe each item
		items[0,8].GetComponent<Text>().text = "Royal Flush";
		items[0,7].GetComponent<Text>().text = "Straight Flush";
		items[0,6].GetComponent<Text>().text = "4 of a kind";
		items[0,5].GetComponent<Text>().text = "Fullhouse";
		items[0,4].GetComponent<Text>().text = "Flush";
		items[0,3].GetComponent<Text>().text = "Straight";
		items[0,2].GetComponent<Text>().text = "3 of a kind";
		items[0,1].GetComponent<Text>().text = "2 Pairs";
		items[0,0].GetComponent<Text>().text = "Jacks or better";

		items[0,8].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,7].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,6].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,5].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,4].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,3].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,2].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,1].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		items[0,0].GetComponent<Text>().alignment = TextAnchor.MiddleLeft;

		//Sets the table multiplier values
		for(int i = 0; i < 5; i ++)
		{
			// Entry j of Values[i] goes to row 8 - j, so the first entry lands on Royal Flush.
			items[i+1,8].GetComponent<Text>().text = BetUpdater.Instance.Values[i][0].ToString();
			items[i+1,7].GetComponent<Text>().text = BetUpdater.Instance.Values[i][1].ToString();
			items[i+1,6].GetComponent<Text>().text = BetUpdater.Instance.Values[i][2].ToString();
			items[i+1,5].GetComponent<Text>().text = BetUpdater.Instance.Values[i][3].ToString();
			items[i+1,4].GetComponent<Text>().text = BetUpdater.Instance.Values[i][4].ToString();
			items[i+1,3].GetComponent<Text>().text = BetUpdater.Instance.Values[i][5].ToString();
			items[i+1,2].GetComponent<Text>().text = BetUpdater.Instance.Values[i][6].ToString();
			items[i+1,1].GetComponent<Text>().text = BetUpdater.Instance.Values[i][7].ToString();
			items[i+1,0].GetComponent<Text>().text = BetUpdater.Instance.Values[i][8].ToString();
		}
	}

	/// <summary>
	/// Sums the spacing and width of every column before index, so index 0 gives 0. Each spacing is
	/// counted after its own column.
	/// </summary>
	float GetX(int index)
	{
		float val = 0;
		for(int i = 0; i < index; i ++)
		{
			val += columnSpacings[i] + columnWidths[i];
		}

		return val;
	}

	/// <summary>
	/// Sums the heights and spacings of all rows below index, so row 3 gives 75.
	/// </summary>
	float GetY(int index)
	{
		float val = 0;
		for(int i = 0; i < index; i ++)
		{
			val += rowSpacings[i] + rowHeights[i];
		}
		
		return val;
	}
}
