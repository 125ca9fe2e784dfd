/*
 * Holds the game's shared state in static fields that other code writes and then marks with
 * HasChanged. Update checks that flag each frame. When it is set, Update refreshes the cards, the
 * balance, the win text and the paytable highlight, plays the win sounds, may start the big-win
 * sequence, and then clears the flag. Escape records play time, forces a stat upload and quits.
 * ShowError passes LastErrorMessage to ErrorObject with a state chosen from InMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameState : MonoBehaviour {
	public static bool HasChanged;
	public static bool CanDeal;
	public static bool CanDraw;
	public static bool CanDouble;
	public static bool CanCollect;
	public static bool CanChangeBet;
	public static bool WaitForLogin = true;
	public static bool HasError;
	public static string LastErrorMessage;
	public static bool IsDoubling;
	public static bool InMenu = true;
	public static int CurrentBalance;
	public static bool HasWin;
	public static double WinAmount;
	public static int PaytableIndex;
	public static int[] CardSuits;
	public static int[] CardRanks;
	public static int[] WinningCards;
	public static int[] NonWinningCards;
	public static bool LastActionCollect = false;
	public static GameState Instance;
	public ButtonControl Buttons;
	public CardManager CardManager;
	public Text WinDisplayText;
	public Text BalanceDisplayText;
	public RotateToIndex Paytable;
	public BigWinSequence BigWinScript;

	public Image ErrorOverlay;
	public Text ErrorText;

	public void AdReady(){
		if (!GameState.InMenu && AdController.AdReady) {
			AdController.ShowAd ();
		}
	}

	// Use this for initialization
	void Start () {
		SetDefaultState ();
		HasChanged = true;
		// Each array has five entries, one per card slot.
		CardSuits = new int[5];
		CardRanks = new int[5];
		Buttons.UpdateButtons ();
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			StatTracker.instance.AddIntStat("lcvp_playtime",(int)Time.realtimeSinceStartup);
			StatTracker.instance.OverrideUpload();
			ParameterScript.Quit();
		}
		if(HasChanged){
			
			UpdateState ();
			UpdateCards ();
			BalanceDisplayText.text = CurrentBalance.ToString();

			WinDisplayText.text = WinAmount.ToString();
			// -1 means no paytable row; any other row is shifted by one, so index 0 selects
			// position 1.
			if (PaytableIndex != -1) {
				Paytable.CurrentIndex = PaytableIndex + 1;
				Paytable.HasChanged = true;
			}
			if (HasWin) {
				if (PaytableIndex != -1) {
					SoundController.Instance.PlayWin ();
				}
				// A big win needs at least ten times the current bet value after a collect. For
				// example, a bet value of 5 needs a WinAmount of 50 or more.
				if (WinAmount >= BetSelector.Instance.BetValues [BetSelector.CurrentBet] * 10 && LastActionCollect) {
					SoundController.Instance.PlayBigWin ();
					TriggerBigWin ();
				} 
				// The collect flag is cleared only when a win is handled, so a collect without a
				// win leaves it set.
				if (LastActionCollect) {
					LastActionCollect = false;
				}
			}
			

			HasChanged = false;
		}
	}

	void SetDefaultState(){
		CanDeal = true;
		CanDraw = false;
		CanDouble = false;
		CanCollect = false;
		CanChangeBet = true;
	}

	void UpdateState(){
		
	}
		
	void UpdateCards(){
		CardManager.UpdateCards ();
	}
	public void RestartGame(){
		SceneManager.LoadScene (0);
	}
	public void ShowError(){
		int state = 0;
		if (GameState.InMenu) {
			state = (int)GameErrorState.InSplash;
		} else {
			state = (int)GameErrorState.InGame;
		}
		// InMenu is read before it is forced to true, so the error state shows where the player
		// was.
		GameState.InMenu = true;
		ErrorObject.Instance.SetError (LastErrorMessage, state);
	}
	public void TriggerBigWin(){
		BigWinScript.RunBigWin ();
	}

}	
