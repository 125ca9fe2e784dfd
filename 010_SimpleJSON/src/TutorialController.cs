using UnityEngine;

/// <summary>
/// Opens the first-run tutorial, the overlay that points out the controls one tap at a time
/// (ButtonTutDisplay), and fits its cover to the screen.
/// </summary>
public class TutorialController : MonoBehaviour {
	public static TutorialController instance;

	public ButtonTutDisplay Tutorial;
	public SpriteRenderer Cover;

	/// <summary>
	/// The overlay switches itself off when its last step fades.
	/// </summary>
	public bool TutorialShowing {
		get { return Tutorial.gameObject.activeSelf; }
	}

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void ShowTutorial () {
		Tutorial.gameObject.SetActive (true);
	}

	/// <summary>
	/// The cover spans the camera's view in either orientation.
	/// </summary>
	public void ConfigureScreen (bool IsLandscape) {
		float height = Camera.main.orthographicSize * 2f;
		Cover.transform.localScale = new Vector3 (height * Screen.width / Screen.height, height, 1f);
	}
}
