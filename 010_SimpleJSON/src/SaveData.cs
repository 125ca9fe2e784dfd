using UnityEngine;

/// <summary>
/// What the game keeps between runs, in PlayerPrefs.
/// </summary>
public class SaveData : MonoBehaviour {
	public static SaveData instance;

	private const string FirstRunKey = "PyramidFirstRun";

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// True until SetIsFirstRun(false) is saved.
	/// </summary>
	public bool IsFirstRun () {
		return PlayerPrefs.GetInt (FirstRunKey, 1) == 1;
	}

	public void SetIsFirstRun (bool isFirstRun) {
		PlayerPrefs.SetInt (FirstRunKey, isFirstRun ? 1 : 0);
		PlayerPrefs.Save ();
	}
}
