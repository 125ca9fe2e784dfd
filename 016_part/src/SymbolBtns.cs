/*
 * Makes each reel symbol a press-and-hold trigger for the payout popup, showing it on press and
 * hiding it on release.
 */
using UnityEngine;

public class SymbolBtns : MonoBehaviour {
		private SymPayoutDisplay symPayoutDisplay;

		private int reelNum = 0;
		private int symNum = 0;

		// Use this for initialization
		void Start () {
			// The popup is found by the path ReelsHold/PayoutHolder; Transform.Find also returns
			// inactive children, which matters because ClosePayoutHolder deactivates it.
			symPayoutDisplay = GameObject.Find ("ReelsHold").transform.Find ("PayoutHolder").GetComponent<SymPayoutDisplay> ();

			// Row and reel come from the parent's and grandparent's names, e.g. Symbol_2 under
			// Reel_4 gives symNum 2 and reelNum 4; a name that matches none keeps 0.
			if (transform.parent.name == "Symbol_0") {
				symNum = 0;
			} else if (transform.parent.name == "Symbol_1") {
				symNum = 1;
			} else if (transform.parent.name == "Symbol_2") {
				symNum = 2;
			}

			if (transform.parent.transform.parent.name == "Reel_0") {
				reelNum = 0;
			} else if (transform.parent.transform.parent.name == "Reel_1") {
				reelNum = 1;
			} else if (transform.parent.transform.parent.name == "Reel_2") {
				reelNum = 2;
			} else if (transform.parent.transform.parent.name == "Reel_3") {
				reelNum = 3;
			} else if (transform.parent.transform.parent.name == "Reel_4") {
				reelNum = 4;
			}
		}

		void OnMouseDown(){
			symPayoutDisplay.ShowPayoutHolder (GetComponent <SpriteRenderer> ().sprite, reelNum, symNum, transform.position.x, transform.position.y);
		}

		void OnMouseUp(){
			symPayoutDisplay.ClosePayoutHolder ();
		}
	}
