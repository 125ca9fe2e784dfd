/*
 * Holds the game's shared status in static fields that other scripts read and set, and turns a
 * raised error into the error screen. Each frame Update checks HasError: when it is set, Update
 * forces the game controller idle, passes LastErrorMessage to the error object, swaps the visible
 * canvases and clears the flag. Update also shows the loading indicator while a server call is
 * running. RestartGame can renew the session, then returns the game to its start state behind the
 * splash screen and resets the hand flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentState : MonoBehaviour
{
    public Canvas MainCanvas;

    public Canvas ErrorCanvas;
    public Text ErrorButton;
    /// <summary>
    /// One sprite per card slot; when HasChanged is set, HandManager copies index 0 into Card1
    /// through index 4 into Card5.
    /// </summary>
    public static Sprite[] CardSprites = new Sprite[5];
    public static int[] WinningCards;
    public static int[] NonWinningCards;
    public static bool HasWin = false;
    public static bool CanCollect = false;
    public static bool CanDouble = false;
    public static bool CanDraw = false;
    public static bool CanDeal = true;
    /// <summary>
    /// HandManager copies CardSprites into the cards on the first frame it sees this set, then
    /// clears it.
    /// </summary>
    public static bool HasChanged = false;
    public static bool HasError = false;
    public static string LastErrorMessage = "";
    public static bool IsUpdateSessionError = false;
    public static double WinAmount = 0.00;
    public static double CurrentBalance = 0.00;
    public static bool isDoubling = false;
    public static int doubleSelectIndex = -1;

    public Canvas SplashCanvas;
    public Text ErrorText;
    public GameObject ProgressPanel;
    public GameObject StartButton;
    public GameController Controller;

    public static int PaytableIndex = 0;

    public ServerInteraction serverInteraction;

    public GameObject loading;

    void Start()
    {
        // The flags are static: a table loaded again (after leaving mid-hand) starts with no hand, as
        // RestartGame leaves it.
        CanCollect = false;
        CanDouble = false;
        CanDraw = false;
        isDoubling = false;
    }

    void Update()
    {
        if (HasError)
        {
            //this closes the active outcome or bet to ensure no double money calls  
            GameController.GoIdle = true;
            GameController.CurrentGameState = State.Idle;

            // The error kind passed to SetError is 2 while the splash screen is still showing, and
            // 1 otherwise.
            int knownError = 0;
            if( SplashCanvas.isActiveAndEnabled)
            {
                knownError = 2;
            } else
            {
                knownError = 1;
            }
            ErrorObject.Instance.SetError(LastErrorMessage, knownError);

            SplashCanvas.gameObject.SetActive(false);

            if (IsUpdateSessionError)
            {
                ErrorButton.text = "Update";
            }
            else
            {
                ErrorButton.text = "Restart";
            }

            MainCanvas.enabled = false;
            // RestartGame hides the error canvas; the next error shows it again.
            ErrorCanvas.enabled = true;
            // HasError is true here, so this clears it and the block runs once for each raised
            // error.
            HasError = !HasError;

        }

        if (ServerInteraction.IsCalling)
        {
            loading.SetActive(true);
        }
        else
        {
            loading.SetActive(false);
        }
    }

    public void RestartGame()
    {
        if (IsUpdateSessionError)
        {
            serverInteraction.UpdateplayerSession();
        }

        GameController.CurrentGameState = State.Init;
        SplashCanvas.gameObject.SetActive(true);
        ErrorCanvas.enabled = false;
        MainCanvas.enabled = false;
        ProgressPanel.SetActive(true);
        StartButton.SetActive(false);
        Controller.ResetCards();
        CanCollect = false;
        CanDeal = true;
        CanDouble = false;
        CanDraw = false;
        SoundController.ButtonClickSound.Play();
    }
}
