/*
 * Central store of static game data that scripts share: grid size, last bet, balance, per-payline
 * winnings and symbol counts, scatter and bonus results, and error state. Its MonoBehaviour part
 * watches input and state every frame. Escape quits through ParameterScript. While HasError stays
 * set, the error panel is refreshed every frame, until RestartGame clears the flag and reloads
 * scene 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Utility.SimpleJSON;

public class GameState : MonoBehaviour
{
    public static GameState Instance;

    public GameObject ErrorCanvas;
    public Text ErrorTextObj;

    public static int MachineReels = 5;
    public static int MachineRows = 5;
    public static int LastPaylineCount = 57;
    public static int LastCoinCount = 1;
    public static double LastBet = 0;
    public static double BonusWin = 0;
    public static double Balance = 0;

    public static string[,] Display = new string[5, 5];
    /// <summary>
    /// Sized to the 57 paylines in LastPaylineCount. WinSequence reads this array and SymbolCounts
    /// together by the same index.
    /// </summary>
    public static double[] PaylineWinnings = new double[57];
    public static int[] SymbolCounts = new int[57];
    public static bool ScatterWin = false;
    public static double ScatterWinAmount = 0;
    public static List<double> BonusValues = new List<double>();

    public static bool HasError = false;
    public static string LastErrorMessage;
    public static int LastErrorAction;

    public static bool InMenu = true;

    public static bool HasChanged = false;

    public static bool WaitForLogin = true;

    public void UpdateBalance(int amount) {
        Balance += amount;
    }	

	void Start () {
        Instance = this;
        // Stops the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            ParameterScript.Quit();
        }
        if (HasError) {
            ShowError();
        }
    }

    public void ShowError() {
        
        if (SplashScript.Instance.InSplash) {
            // The action code depends on where the player is: 2 while the splash screen is up,
            // otherwise 1. It goes to the error object along with the message.
            LastErrorAction = 2;
        } else {
            LastErrorAction = 1;
        }
        NetSignalIndi.instance.DisplaySignal(100000f);
        ErrorObject.Instance.SetError(LastErrorMessage, LastErrorAction);
    }

    public void RestartGame() {
        ErrorCanvas.SetActive(false);
        HasError = false;

        SceneManager.LoadScene(0);
    }

    private void OnApplicationQuit() {
        StatTracker.instance.AddIntStat("wsm_game_quit", 1);
        StatTracker.instance.OverrideUpload();
    }
}
