/*
 * Shows a small popup with payouts or a rule text for the symbol pressed on the reels.
 * ShowPayoutHolder does nothing unless gameEngine.canShowMiniPayout is set. It reads the symbol id
 * from gameEngine.displaySymbols, fills either the amount panel or the text panel, places the
 * popup beside the symbol and activates it. ClosePayoutHolder hides both panels and the popup.
 */
using UnityEngine;

public class SymPayoutDisplay : MonoBehaviour {

	public Paytable payTable;
	public GameEngine gameEngine;

	public SpriteRenderer payoutSym;
	public TextMesh payoutAmmTxt;
	public TextMesh wildScatTxt;
	private int type, symType;

	public void ShowPayoutHolder(Sprite sym, int reelNum, int symNum, float posX, float posY){
		if(gameEngine.canShowMiniPayout == true){
			
			payTable.UpdatePayTable ();
			gameObject.SetActive (true);

			payoutSym.sprite = sym;
			symType = gameEngine.displaySymbols [reelNum, symNum];
			Debug.Log (symType);

			// Ids 0 to 8 use three base amounts from winHoldBaseAmmArr; each line is
			// coinPerLineAmm times base times the coin value at index coinValueAmm - 1, e.g. 2
			// coins, base 5 and coin value 0.10 give "1.00".
			if(symType < 9){
				payoutAmmTxt.text = (payTable.coinPerLineAmm * payTable.winHoldBaseAmmArr [symType,0] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2")+"\n"+(payTable.coinPerLineAmm * payTable.winHoldBaseAmmArr [symType,1] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2")+"\n"+(payTable.coinPerLineAmm * payTable.winHoldBaseAmmArr [symType,2] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2");
				type = 0;
			}else if(symType == 9){
				type = 0;
				payoutAmmTxt.text = (payTable.coinPerLineAmm * payTable.scatterHoldBaseAmmArr[0] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2")+"\n"+(payTable.coinPerLineAmm * payTable.scatterHoldBaseAmmArr[1] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2")+"\n"+(payTable.coinPerLineAmm * payTable.scatterHoldBaseAmmArr[2] * payTable.coinValueArr[(int)(payTable.coinValueAmm-1)]).ToString("F2");
			}else if(symType == 10){
				type = 1;
				wildScatTxt.text = "Wilds payout\nin any position";
			}else if(symType == 11){
				type = 1;
				wildScatTxt.text = "Expands over\nentire reel";
			}else if(symType == 12){
				type = 1;
				wildScatTxt.text = "Multiplies win\nby 2";
			}else if(symType == 13){
				type = 1;
				wildScatTxt.text = "Freezes reel.\nAwards additional\nspin";
			}

			// The popup sits 3.5 units to the right of symbols on reels 0 to 2 and 3.5 units to
			// the left on reels 3 and 4.
			if(reelNum < 3){
				gameObject.transform.position = new Vector2 (posX+3.5f, posY);
			}else{
				gameObject.transform.position = new Vector2 (posX-3.5f, posY);
			}

			// Only the chosen panel is switched on here; the other is left as it was, so it relies
			// on ClosePayoutHolder having hidden it.
			if(type == 0){
				payoutAmmTxt.transform.parent.gameObject.SetActive (true);
			}else{
				wildScatTxt.transform.parent.gameObject.SetActive (true);
			}
		}
			
		}

	public void ClosePayoutHolder(){
		payoutAmmTxt.transform.parent.gameObject.SetActive (false);
		wildScatTxt.transform.parent.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}
}
