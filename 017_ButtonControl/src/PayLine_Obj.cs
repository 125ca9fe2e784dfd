/*
 * Raises or lowers the number of active paylines, stored in the shared Slot_Type_SetUp object.
 * Each change redraws the paylines and the bet display, and shows an overlay for a short time.
 */
using UnityEngine;
using PayLine_Control;

public class PayLine_Obj : MonoBehaviour
{
	private Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
	private PayLines_SetUp payLineSetUp;
	private Bet_Obj betObj;
	public TextMesh payLineNum;
	public SpriteRenderer plusIndi, minusIndi;
	bool hasClicked;
	GameObject blackOverSym;
	int clickedCount;

	void Start ()
	{
		slotSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp> ();
		payLineSetUp = GameObject.Find ("Payline_SetUp").GetComponent<PayLines_SetUp> ();
		betObj = GameObject.Find ("Bet_Obj").GetComponent<Bet_Obj> ();
		blackOverSym = GameObject.Find ("FullPayline_Home").transform.Find ("BlackOverSym").gameObject;
		payLineNum.text = slotSetUp.payLinesTot.ToString ();
	}

	void Update ()
	{
		// Counts frames after the last click. After 150 frames it hides the overlay and clears the
		// paylines. A new click sets the count back to 0, so the overlay stays up until 150 frames
		// after the most recent click.
		if (hasClicked) {
			if (clickedCount < 150)
				clickedCount++;
			else {
				blackOverSym.SetActive (false);
				payLineSetUp.DeleteAllPayLines ();
				hasClicked = false;
			}
		}
	}

	public void AddOrMinusPaylines (bool addOrMinus)
	{
		clickedCount = 0;
		hasClicked = true;
		blackOverSym.SetActive (true);
		payLineSetUp.DeleteAllPayLines ();
		// The total is kept between 1 and 25. Clicks at either limit still redraw the lines and
		// reset the overlay timer.
		if (!addOrMinus) {
			if (slotSetUp.payLinesTot > 1)
				slotSetUp.payLinesTot--;
		} else {
			if (slotSetUp.payLinesTot < 25)
				slotSetUp.payLinesTot++;
		}

		if (slotSetUp.payLinesTot == 1) {
		}
		if (slotSetUp.payLinesTot == 25) {
		}

		payLineSetUp.CreateFullPayline ();
		betObj.DisplayBet ();
		payLineNum.text = slotSetUp.payLinesTot.ToString ();
	}

	/// <summary>
	/// Unlike AddOrMinusPaylines, this only stores the total and updates the label.
	/// </summary>
	public void SetPaylinesAmm(int amm)
	{
		slotSetUp.payLinesTot = amm;
		payLineNum.text = slotSetUp.payLinesTot.ToString ();
	}
}
