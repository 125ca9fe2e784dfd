/*
 * Shows the splash screen and starts login on its first frame. It hides the splash once login no
 * longer blocks and MinimumDisplayTime has passed. Hiding reveals the game objects and shows the
 * tutorial on first run.
 */
using UnityEngine;

/// <summary>
/// The negative order runs this script's Start and Update before scripts at the default order.
/// </summary>
[DefaultExecutionOrder(-2)]
public class SplashScript : MonoBehaviour
{
	public static SplashScript Instance;
	public GameObject SplashButton;
	public GameObject[] ActivateObjects;
    private bool TriggeredRegister = false, TriggeredLogin = false;
	private float CurrentTiming = 0f;
    public float MinimumDisplayTime = 3f;
    private bool StartedTiming;
    public bool InSplash;

	void Start()
	{
        InSplash = true;
		Instance = this;
        StartedTiming = false;
        CurrentTiming = 0f;
	}
	// Update is called once per frame
	void Update ()
	{
        if (StartedTiming)
        {
            CurrentTiming += Time.deltaTime;
        }
        // On the first frame the clock is set to zero, so time counts from the next frame.
        if(!StartedTiming){
            StartedTiming = true;
            CurrentTiming = 0f;
        }
        if (!TriggeredRegister)
        {
            TriggeredRegister = true;
            Register();
        }
        if (!GameState.WaitForLogin && CurrentTiming >= MinimumDisplayTime)
        {
            GameState.Instance.UpdateBalance(0);
            StartedTiming = false;
            HideSplash();
        }
	}
	public void HideSplash()
	{
        SoundController.Instance.PlayClick();
		// Deactivating this object stops Update, so the hide runs only once.
		gameObject.SetActive(false);
		SplashButton.SetActive(false);
        GameState.InMenu = false;
        InSplash = false;
		for (int i=0;i < ActivateObjects.Length;i++)
		{
			ActivateObjects[i].SetActive(true);
		}
        // The PlayerPrefs key records that the tutorial was shown, so later hides skip it.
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
