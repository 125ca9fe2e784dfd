/*
 * Steps the player's coins-per-line bet between one and three times
 * PlayerControl.Player.holdCoinSize and shows the total bet across all paylines in a child
 * TextMesh.
 */
using UnityEngine;

public class Bet_Obj : MonoBehaviour {

	PlayerControl.Player player;
	Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
	TextMesh betNum_txt;

	public bool addIsFull;
	public bool minusIsFull;
	public TextMesh betTxt_1;
	public TextMesh betTxt_2;
	public TextMesh betTxt_3;

	void Start () {

		player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
		slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
		betNum_txt = this.transform.Find("Bet_Num_Txt").GetComponent<TextMesh>();
		DisplayBet();
	}

	/// <summary>
	/// true adds one step and false removes one. With holdCoinSize 5 the value moves through 5, 10
	/// and 15; reaching an end sets addIsFull or minusIsFull, and a move the other way clears the
	/// opposite flag.
	/// </summary>
	public void AddOrMinusBet(bool addOrMinus) {

		if (addOrMinus) {

			minusIsFull = false;

			//Add to player
			if (player.coinsPerLine < PlayerControl.Player.holdCoinSize * 3) {
				player.coinsPerLine += PlayerControl.Player.holdCoinSize;
			}

			//Check if Full
			if (player.coinsPerLine == PlayerControl.Player.holdCoinSize * 3) {
				addIsFull = true;
			}

		} else {

			addIsFull = false;

			//Remove from player
			if (player.coinsPerLine > PlayerControl.Player.holdCoinSize) {
				player.coinsPerLine -= PlayerControl.Player.holdCoinSize;
			}

			//Check if Full
			if (player.coinsPerLine == PlayerControl.Player.holdCoinSize) {
				minusIsFull = true;
			}

		}
		//Display Num
		DisplayBet();
	}

	/// <summary>
	/// Sets the value directly, with no range check and no change to the full flags.
	/// </summary>
	public void SetBet(int amm) {
		player.coinsPerLine = amm;
		DisplayBet();
	}

	public void DisplayBet () {

		// Coins per line times payLinesTot; for example, 10 coins on 20 lines shows 200.
		betNum_txt.text = (player.coinsPerLine * slotSetUp.payLinesTot).ToString();
	}
}
