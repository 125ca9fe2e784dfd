/*
 * Start publishes the instance and sets the game state to Init. StartGame counts a play stat,
 * swaps the splash canvas for the main one and plays the click sound.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    public static SplashScreen Instance;

    public Canvas MainCanvas;
    public Canvas SplashCanvas;

    void Start()
    {
        Instance = this;
        GameController.CurrentGameState = State.Init;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
		StatTracker.instance.AddIntStat("jobvp_play", 1);
        SplashCanvas.gameObject.SetActive(false);
        MainCanvas.enabled = true;
        SoundController.ButtonClickSound.Play();
    }
}
