/*
 * Runs the bonus round as a chain of targets. StartBonusGame spawns the first target from Amounts,
 * and each NextPirate call spawns the next until the spawner's count reaches the array length.
 * After that the weapons go cold and two timed callbacks follow: first the big-win display of
 * GameState.BonusWin, then the camera's move back.
 */
using UnityEngine;

public class BonusGameManager : MonoBehaviour {

    public static BonusGameManager Instance;
    public Weapons Guns;
    public PirateSpawner Spawner;

    public MoveThroughPoints CamMoveBack;

    public double[] Amounts;

	// Use this for initialization
	void Start () {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void StartBonusGame() {
        Spawner.SpawnCount = 0;
        // SpawnCount is reset to 0 first, so this reads Amounts[0]. Amounts therefore needs at
        // least one entry when the bonus starts.
        Guns.CurrentTarget = Spawner.SpawnPirate(Amounts[Spawner.SpawnCount]);
    }

    public void NextPirate() {
        if (Spawner.SpawnCount >= Amounts.Length) {
            Guns.WeaponsHot = false;
            // Bonus Game Over   
            EnumeratorManager.instance.AddDelayCallback(transform, BigWinScript.Instance.ShowLength, ShowWin);
            ScatterSequence.Instance.Unbind();
        } else {
            Guns.CurrentTarget = Spawner.SpawnPirate(Amounts[Spawner.SpawnCount]);
        }
    }

    public void ReturnToGame(object sender) {
        CamMoveBack.StartMove();
    }

    public void ShowWin(object sender) {
        BigWinScript.Instance.ShowBigWin(new Vector3(24.22f, 0, -0.5f), GameState.BonusWin, "Bonus Win!");
        EnumeratorManager.instance.AddDelayCallback(transform, BigWinScript.Instance.ShowLength, ReturnToGame);
    }
}
