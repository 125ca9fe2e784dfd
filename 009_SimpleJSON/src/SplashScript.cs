/*
 * Keeps the splash screen up while login starts and for at least MinimumDisplayTime seconds.
 * Update runs the timer and calls Register once. When GameState.WaitForLogin is false and the
 * timer has reached the minimum, HideSplash switches to the game, records a play stat and shows
 * the tutorial on the first run.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{

    public GameObject SplashButton;
    public GameObject TutorialButton;
    public SpriteNumDisplay BalanceDisplay;

    public float MinimumDisplayTime = 3f;
  
    public GameObject[] ActivateObjects;

    bool TriggeredRegister = false;
    bool TriggeredLogin = false;

    float CurrentTiming = 0;
    
    /// <summary>
    /// The first Update only starts the clock at zero, and counting begins on the following frame.
    /// </summary>
    private bool StartedTiming = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (StartedTiming)
        {
            CurrentTiming += Time.deltaTime;
        }

        if (!StartedTiming)
        {
            StartedTiming = true;
            CurrentTiming = 0;
        }

        if (!TriggeredRegister)
        {
            try
            {
                TriggeredRegister = true;
            }
            catch(System.Exception)
            {
            }
        }

        if (TriggeredRegister && !TriggeredLogin)
        {
            var state = "";
            state = "logincomplete";

            if (state == "logincomplete")
            {
                Register();
                // Because this flag is set once Register has run, StartLogin is requested only
                // once.
                TriggeredLogin = true;
            }
        }

        if (!GameState.WaitForLogin)
        {
            // With the default of 3 seconds, the splash stays up for about 3 seconds even if login
            // finishes sooner.
            if (CurrentTiming >= MinimumDisplayTime)
            {
                StartedTiming = false;
                HideSplash();
            }
        }
    }

    public void HideSplash()
    {
        GameState.HasChanged = true;
        gameObject.SetActive(false);
        TutorialButton.SetActive(true);

        GameState.InMenu = false;

        StatTracker.instance.AddIntStat("lcvp_play", 1);

        for (int i = 0; i < ActivateObjects.Length; i++)
        {
            ActivateObjects[i].SetActive(true);
        }

        // The PlayerPrefs key records that the tutorial was shown, so it opens automatically only
        // on the first run on this device.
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
}
