/*
 * Holds the slot machine's shared state in static fields: grid size, bet settings, balance, the
 * last spin's results, bonus indexes and menu and error flags. The scene instance converts coin
 * amounts into balance for the tube display. Each frame, Update quits on Escape and, while
 * HasError is set, calls ShowError, which hands LastErrorMessage to ErrorObject with state 2
 * during the splash or 1 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameState : MonoBehaviour
{
    public static GameState Instance;

    public TubeDisplay BalanceDisplay;
    public static int MachineReels = 5;
    public static int MachineRows = 3;
    public static int LastPaylineCount = 20;
    public static int LastCoinCount = 1;
    public static double CoinSize = 0.1;
    public static double Balance = 0.0;
    /// <summary>
    /// Sized for the default 5 reels by 3 rows and 20 paylines; changing MachineReels, MachineRows
    /// or LastPaylineCount does not resize these arrays.
    /// </summary>
    public static string[,] Display = new string[5,3];
    public static int[] PaylineWinnings = new int[20];
    public static int[] SymbolCounts = new int[20];
    public static bool ScatterWin = false;
    public static int ScatterWinAmount = 0;
    public static List<int> BonusIndexes = new List<int>();
    public static bool InMenu = true;
    public static bool HasChanged = false;
    public static bool WaitForLogin = true;

    public static int BonusWin = 0;

    public static bool HasError = false;

    public static string LastErrorMessage;

    public static int LastErrorAction;

    public GameObject ErrorCanvas;
    public Text ErrorTextObj;

    /// <summary>
    /// amount is added in whole coins, as the display shows them. Example: Balance 5.0 with
    /// CoinSize 0.1 shows 50, and an amount of -10 leaves 4.0, shown as 40.
    /// </summary>
    public void UpdateBalance(int amount)
    {
        Balance += amount * CoinSize;
        // The cast truncates toward zero instead of rounding.
        BalanceDisplay.DisplayNumber = (int)(Balance / CoinSize);
        BalanceDisplay.Refresh();
    }

    public void ShowError()
    {
        // These numbers become GameErrorState: 2 (InSplash) gives the panel an Exit button and 1
        // (InGame) gives it a Reload button.
        if (SplashScript.Instance.InSplash)
        {
            LastErrorAction = 2;
        }
        else
        {
            LastErrorAction = 1;
        }

        NetSignalIndi.instance.DisplaySignal(100000);
        ErrorObject.Instance.SetError(LastErrorMessage, LastErrorAction);
    }

    private void Start()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            ParameterScript.Quit();
        }

        // This runs every frame while the flag stays set, so the panel is filled and shown again
        // each frame.
        if (HasError)
        {
            ShowError();
        }
    }

    public void RestartGame()
    {
        ErrorCanvas.SetActive(false);
        HasError = false;
    }

    private void OnApplicationQuit()
    {
        StatTracker.instance.AddIntStat("game_quit", 1);
        StatTracker.instance.OverrideUpload();
    }

}
