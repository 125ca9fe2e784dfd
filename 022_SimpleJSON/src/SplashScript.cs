/*
 * Keeps the splash screen up until login finishes and a minimum time has passed, then switches to
 * the game. Start sets GameState.WaitForLogin, and the first Update starts the login through
 * ServerInteraction. Once that flag is cleared elsewhere and MinimumDisplayTime has elapsed, the
 * balance is refreshed, the splash is hidden, the listed objects are activated, and the spin, bet
 * displays and multipliers are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScript : MonoBehaviour
{
    public static SplashScript Instance;

    public GameObject SplashButton;
    public GameObject[] ActivateObjects;

    private AndroidJavaObject _hwExtension;

    public static int AppId = 0;
    public static string AppKey = "YOUR_APP_KEY";
    public static string GamePackage = "hwgame.HWExtensionClass";

    public bool InSplash = true;

    private bool StartedTiming;

    public SpinCollection SpinIn;
    public BetCalc MainBetDisp;
    public BetCalc OptionsBetDisp;

    void Start()
    {
        Instance = this;
        InSplash = true;
        GameState.WaitForLogin = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The first frame only starts the clock at zero, so time counts from the second frame.
        // With the 3 second default, the switch happens on the first frame past 3 seconds, or
        // later if login is still pending.
        if (StartedTiming)
            CurrentTiming += Time.deltaTime;

        if (!StartedTiming)
        {
            StartedTiming = true;
            CurrentTiming = 0;
        }

        if (!TriggeredRegister)
        {
            TriggeredRegister = true;
            Register();
        }

        // HideSplash deactivates this object, so Update stops and the switch runs once.
        if (!GameState.WaitForLogin && CurrentTiming >= MinimumDisplayTime)
        {
            GameState.Instance.UpdateBalance(0);
            StartedTiming = false;

            DoButtonClickStuff();
        }
    }

    bool TriggeredRegister = false;
    bool TriggeredLogin = false;

    float CurrentTiming = 0;
    public float MinimumDisplayTime = 3f;

    public void HideSplash()
    {
        InSplash = false;
        SoundController.Instance.PlayClick();
        gameObject.SetActive(false);
        SplashButton.SetActive(false);
        GameState.InMenu = false;

        for (int i = 0; i < ActivateObjects.Length; i++)
            ActivateObjects[i].SetActive(true);

        // The tutorial opens only on the first splash exit on this device, because the PlayerPrefs
        // key then persists.
        if (!PlayerPrefs.HasKey("TutorialDisplayed"))
        {
            PlayerPrefs.SetString("TutorialDisplayed", "true");
            UIController.Instance.ShowTutorial();
        }
    }

    public void Register()
    {
        ServerInteraction.Instance.StartLogin();
    }

    void DoButtonClickStuff()
    {
        HideSplash();
        SpinIn.PlayRandom();
        MainBetDisp.ReCalc();
        OptionsBetDisp.ReCalc();

        Multipliers.Instance.Refresh();
    }
}
