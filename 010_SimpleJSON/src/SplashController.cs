using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The splash: the title and the login status while the game registers the player; registering takes
/// the player to the pyramid.
/// </summary>
public class SplashController : MonoBehaviour {
	public static SplashController instance;

	public GameObject Splash;
	public GameObject SplashLandscape;
	public GameObject SplashPortrait;
	public Text Status;
	public bool SplashShowing = false;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void ConfigureScreen (bool IsLandscape) {
		SplashLandscape.SetActive (IsLandscape);
		SplashPortrait.SetActive (!IsLandscape);
	}

	public void SetStatus (string status) {
		Status.text = status;
	}

	public void Show () {
		SplashShowing = true;
		Splash.SetActive (true);
	}

	/// <summary>
	/// The player is registered: the splash goes and the camera moves to the pyramid.
	/// </summary>
	public void RegisterPlayerDone (object obj) {
		SplashShowing = false;
		SetStatus ("");
		Splash.SetActive (false);
		GameController.instance.SetPosition (Common.CameraPosition.Game);
	}
}
