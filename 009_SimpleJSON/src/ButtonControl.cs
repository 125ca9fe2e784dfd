/*
 * Copies the static GameState flags onto the UI. UpdateButtons turns each of the four FloatButtons
 * on or off from its matching flag, and enables or disables the BetSelector. It reads the flags
 * only when called, so callers must call it again after changing them.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour {
	public FloatButton DealButton;
	public FloatButton DrawButton;
	public FloatButton DoubleButton;
	public FloatButton CollectButton;
	public BetSelector BetSelector;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateButtons(){
		if(GameState.CanCollect){
			CollectButton.TurnOn();
		}else{
			CollectButton.TurnOff();
		}

		if(GameState.CanDeal){
			DealButton.TurnOn();
		}else{
			DealButton.TurnOff();
		}

		if(GameState.CanDraw){
			DrawButton.TurnOn();
		}else{
			DrawButton.TurnOff();
		}

		if(GameState.CanDouble){
			DoubleButton.TurnOn();
		}else{
			DoubleButton.TurnOff();
		}

		if(GameState.CanChangeBet){
			BetSelector.Enable();
		}else{
			BetSelector.Disable();
		}
	}
}
