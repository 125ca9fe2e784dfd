using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bonus wheel a scatter wins: the pyramid hands it the slice the server chose and its payout,
/// the camera moves to the wheel, the player spins it, and once it stops on that slice the payout is
/// added to the win and the camera goes back to the pyramid. Also sizes the camera for the orientation.
/// </summary>
public class BonusGameController : MonoBehaviour {
	public static BonusGameController instance;

	public GameObject WheelScreen;
	public GameObject BonusCanvas;
	public RotateWheel Wheel;
	public GameObject SpinButton;
	public Text PayoutText;

	[Header("Camera")]
	public float LandscapeCameraSize = 5f;
	public float PortraitCameraSize = 8f;

	[Header("Timing")]
	public float ShowPayoutTime = 2f;

	private int stopPosition;
	private int payout;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// The slice the wheel is to stop on and what it pays, in coins.
	/// </summary>
	public void SetResult (int stopPosition, int payout) {
		this.stopPosition = stopPosition;
		this.payout = payout;
	}

	public void ConfigureScreens (bool IsLandscape) {
		Camera.main.orthographicSize = IsLandscape ? LandscapeCameraSize : PortraitCameraSize;
	}

	public void Show () {
		WheelScreen.SetActive (true);
		BonusCanvas.SetActive (true);
		SpinButton.SetActive (true);
		PayoutText.text = "";
	}

	public void Hide () {
		WheelScreen.SetActive (false);
		BonusCanvas.SetActive (false);
	}

	/// <summary>
	/// The spin button: the wheel speeds up and stops on the slice once it is at full speed.
	/// </summary>
	public void Spin () {
		SpinButton.SetActive (false);
		SoundController.instance.Click (0, 0.5f);
		Wheel.StartSpin ();
		Wheel.StopSpin (stopPosition);
	}

	public void StoppingSpin () {
		SoundController.instance.Click (1, 0.5f);
	}

	public void StopSpinDone () {
		Common.Win += payout;
		HudController.instance.UpdateWin ();
		SoundController.instance.Coin (1f);
		PayoutText.text = "+" + payout;
		EnumeratorManager.instance.AddDelayCallback (gameObject, ShowPayoutTime, BonusDone);
	}

	void BonusDone (object obj) {
		GameController.instance.SetPosition (Common.CameraPosition.Game);
	}
}
