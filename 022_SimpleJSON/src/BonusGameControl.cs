/*
 * Starts the bonus round. It copies GameState.BonusValues into the bonus manager's Amounts array,
 * starts the camera path, and arms the weapons with a zeroed score and display. It then hands
 * control to the bonus manager, which spawns targets from that array.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusGameControl : MonoBehaviour {

    public static BonusGameControl Instance;

    public Weapons WeaponSystems;
    public BonusGameManager BonusManager;
    public MoveThroughPoints CamMove;

    public void TriggerBonusGame() {
        BonusManager.Amounts = new double[GameState.BonusValues.Count];
        for (int i = 0; i < GameState.BonusValues.Count; i++) {
            BonusManager.Amounts[i] = GameState.BonusValues[i];
        }
        CamMove.StartMove();
        WeaponSystems.ActivateWeapons();
        WeaponSystems.DisplayObject.text = "0.00";
        WeaponSystems.totalScore = 0;
        BonusManager.StartBonusGame();
    }

	// Use this for initialization
	void Start () {
        Instance = this;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
