/*
 * A spot on the roulette betting grid that reacts while the "TouchBox_Model" collider rests on it.
 * During contact it registers itself with the TouchGrid as the chosen bet button and asks the grid
 * to highlight what it covers. Named outside and line spots go through OverideBetChoice; all
 * others reset the grid, then show one number or a four-number group. Leaving contact hides its
 * indicator unless an override holds it on. It also keeps its placed chip and stake, and can spawn
 * a chip to restore an earlier bet.
 */
using UnityEngine;

public class TouchGridObject : MonoBehaviour {

	private Roulette_Control rouletteControl;
	private TouchGrid touchGrid;

	private GameObject indi; //indicates what value the touch spot corresponds to

	/// <summary>
	/// Copy of the GameObject name taken in Start; every name check below reads it, so it is unset
	/// until Start has run.
	/// </summary>
	private string name;

	[HideInInspector]	//hidden in the inspector
	public int betNumber;
	public BetChip betChip;
	public bool multipleNumberBtn;
	/// <summary>
	/// Read only when multipleNumberBtn is true, and all four entries are always passed on.
	/// </summary>
	public int[] multipleBetNumberArr = new int[4];
	public bool isBeingOveridden;
	public int chipCount;
	public double totalBetAmm;

	public int ID;

	/// <summary>
	/// True only for the outside bets and Line_1 to Line_12 set in Start; only those look up an
	/// "Indi" child, so indi stays null otherwise and every use is guarded by this flag.
	/// </summary>
	bool specialTouchObj;


	void Start () {
		rouletteControl = GameObject.Find ("Roulette_Control").GetComponent<Roulette_Control>();
		touchGrid = GameObject.Find ("Touch_Grid").GetComponent<TouchGrid>();

		name = gameObject.name;

		if (name == "2To1_Top" || name == "2To1_Middle" || name == "2To1_Bottom" || 
			name == "1st12" || name == "2nd12" || name == "3rd12" || name == "Num_1To18" || name == "Num_19To36"
			|| name == "ODD" || name == "EVEN" || name == "Black" || name == "Red" || name == "Line_1" || name == "Line_2"
			|| name == "Line_3" || name == "Line_4" || name == "Line_5" || name == "Line_6" || name == "Line_7" || name == "Line_8"
			|| name == "Line_9" || name == "Line_10" || name == "Line_11" || name == "Line_12"){

			specialTouchObj = true;
			// Throws if a listed spot has no child named "Indi".
			indi = transform.Find("Indi").gameObject;
			indi.SetActive(false);
		}
	}


	void OnCollisionStay(Collision other){
		if(other.gameObject.name == "TouchBox_Model"){
			
			touchGrid.betBtnChosen = this;
			
			if(specialTouchObj){
				indi.SetActive(true);
			}

			touchGrid.gridIsTouched = true;
			
			// Adds the Line_x_y pairs and Line_0_1_2_3 to the Start list; these take the override
			// path but show no indicator.
			if (name == "2To1_Top" || name == "2To1_Middle" || name == "2To1_Bottom" || name == "1st12" || name == "2nd12" || name == "3rd12" 
				|| name ==  "Num_1To18" || name == "Num_19To36" || name == "ODD" || name == "EVEN" || name == "Black" || name == "Red" 
				|| name =="Line_1" || name == "Line_2" || name == "Line_3" || name =="Line_4" || name == "Line_5" || name == "Line_6" 
				|| name == "Line_7" || name == "Line_8" || name == "Line_9" || name == "Line_10" || name == "Line_11" || name == "Line_12"
				|| name == "Line_1_2" || name == "Line_2_3" || name == "Line_3_4" || name == "Line_4_5" || name == "Line_5_6" || name == "Line_6_7"
				|| name == "Line_7_8" || name == "Line_8_9" || name == "Line_9_10" || name == "Line_10_11" || name == "Line_11_12" || name == "Line_0_1_2_3") {
				
				touchGrid.OverideBetChoice(name, chipCount);
				
			} else {
				
				touchGrid.ResetAllNumbers();
				
				if(!multipleNumberBtn){
					touchGrid.DisplayNumberBetChoice(betNumber, chipCount);
				}else {
					touchGrid.DisplayMultipleBetChoices(transform, multipleBetNumberArr[0], multipleBetNumberArr[1], multipleBetNumberArr[2], multipleBetNumberArr[3], chipCount); 
				}
				
				// A plain number spot ends any override mode the grid was in.
				touchGrid.isOveriding = false;
				
			}
			
		}
	}
	
	
	void OnCollisionExit(Collision other){
		if(other.gameObject.name == "TouchBox_Model"){
			if(!isBeingOveridden){
				if(specialTouchObj){
					indi.SetActive(false);
				}
			}
		}
		
		// Runs on any collision exit, not only the touch box, and also includes Num_0.
		if(name == "Num_0" || name == "2To1_Top" || name == "2To1_Middle" || name == "2To1_Bottom" || name == "1st12" || name == "2nd12" || name == "3rd12" 
			|| name ==  "Num_1To18" || name == "Num_19To36" || name == "ODD" || name == "EVEN" || name == "Black" || name == "Red" 
			|| name =="Line_1" || name == "Line_2" || name == "Line_3" || name =="Line_4" || name == "Line_5" || name == "Line_6" 
			|| name == "Line_7" || name == "Line_8" || name == "Line_9" || name == "Line_10" || name == "Line_11" || name == "Line_12"
			|| name == "Line_1_2" || name == "Line_2_3" || name == "Line_3_4" || name == "Line_4_5" || name == "Line_5_6" || name == "Line_6_7"
			|| name == "Line_7_8" || name == "Line_8_9" || name == "Line_9_10" || name == "Line_10_11" || name == "Line_11_12" || name == "Line_0_1_2_3") {
			
			touchGrid.ResetAllNumbers();
			
		}
	}

	/// <summary>
	/// Holds the spot lit while another spot overrides it; a spot without an indicator redraws its
	/// number choice instead.
	/// </summary>
	public void SetOnAsOveride(){
		isBeingOveridden = true;

		if(specialTouchObj){
			indi.SetActive(true);
		} else {
			touchGrid.DisplayNumberBetChoice(betNumber, chipCount);
		}
	}

	public void SetOverrideOff(){
		isBeingOveridden = false;
		
		if(specialTouchObj){
			indi.SetActive(false);
		}
	}

	/// <summary>
	/// Needs betChip already assigned, for example by RebetSetChip.
	/// </summary>
	public void SetBetChip(){
		betChip.betAmm = totalBetAmm;
		betChip.SetBetChipType ();
		betChip.SetNumberVisable ();
	}


	public void RebetSetChip(){
		
		Debug.Log ("Rebet Set Chip");
		
		GameObject _betChip = null;

		_betChip = Instantiate(rouletteControl.betChip, transform.position, rouletteControl.betChip.transform.rotation) as GameObject;
		
		// ODD and EVEN get fixed world positions instead of the spot's own.
		if(name == "ODD"){
			_betChip.transform.position = new Vector3(-2.04f, 0.9839855f, -7.79f);
		} else if(name == "EVEN"){
			_betChip.transform.position = new Vector3(3.017f, 0.9839855f, -7.79f);
		}else{
			_betChip.transform.localPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		} 

		_betChip.GetComponent<BetChip> ().rebetChip = true;
		_betChip.gameObject.name = "BetChip_Field";
		// Keeping the new chip here lets a later SetBetChip update it; the chip links back to this
		// spot and moves toward its transform.
		betChip = _betChip.GetComponent<BetChip> ();
		_betChip.GetComponent<BetChip>().betHome = this;
		_betChip.GetComponent<BetChip> ().endMarker = transform;

		_betChip.GetComponent<BetChip> ().betAmm = totalBetAmm;

	}

}
