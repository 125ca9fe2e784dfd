/*
 * Drives the spinning loading indicator and switches the options and tutorial screens, setting
 * GameState.InMenu to match what is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	private bool loading = false;
	public Image loadingImage;

	public GameObject OptionsScreen;
	public GameObject OptionsButton;
	public GameObject TutorialScreen;

	public static UIController Instance;

	/// <summary>
	/// Instance is set in Start rather than Awake, so it stays null until this object's Start has
	/// run.
	/// </summary>
	void Start () {
		Instance = this;
	}

	void Update () {
		if(loading) {
			// Turns the image half a revolution per second, at 180 degrees times the frame time,
			// for as long as loading stays true.
			loadingImage.rectTransform.Rotate(Vector3.back, Time.deltaTime * 180f);
		}
	}

	public void ShowLoading() {
		loading = true;
		loadingImage.enabled = true;
	}

	public void HideLoading() {
		loading = false;
		loadingImage.enabled = false;
	}

	public void ShowOptions() {
		StatTracker.instance.AddIntStat("lcvp_ClickOptions", 1);

		GameState.InMenu = true;
		OptionsScreen.SetActive(true);
		OptionsButton.SetActive(false);
	}

	public void HideOptions() {
		StatTracker.instance.AddIntStat("lcvp_ClickOptionsBack", 1);

		GameState.InMenu = false;
		OptionsScreen.SetActive(false);
		OptionsButton.SetActive(true);
	}

	public void ShowTutorial() {
		GameState.InMenu = true;
		OptionsScreen.SetActive(false);
		OptionsButton.SetActive(false);
		TutorialScreen.SetActive(true);
		TutorialScreen.GetComponent<TutorialSequence>().StartSequence();
	}

	public void HideTutorial() {
		GameState.InMenu = false;
		OptionsScreen.SetActive(false);
		// Closing the tutorial shows the options button again, but not the options screen.
		OptionsButton.SetActive(true);
		TutorialScreen.SetActive(false);
	}
}
