using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum GameErrorState
{
	InGame = 1,
	InSplash = 2
}

public enum ButtonAction
{
	Exit = 1,
	Reload = 2,
	ReturnToGame = 3
}

public class ErrorObject : MonoBehaviour {

	public static ErrorObject Instance;

	public Text ErrorHeader;
	public Text ErrorDescription;
	public Text ErrorCode;
	public GameObject ErrorBase;

	ButtonAction CurrentAction;

	GameErrorState ErrorState;

	string ECode;

	/// <summary>
	/// Sets the error.
	/// </summary>
	/// <param name="pipedError">Contains a piped error string with the order: Header, Description, Code</param>
	/// <param name="state">The state the game is currently in thus which error buttons to display</param>
	public void SetError(string pipedError, int state)
	{
		// The int is cast without checking, so a state other than 1 or 2 leaves CurrentAction
		// unchanged from the previous error.
		ErrorState = (GameErrorState)state;
		// Expects three pipe-separated parts (Header|Description|Code); missing parts show empty.
		string[] errorParams = (pipedError + "||").Split('|');
		ECode = errorParams[2];

		ErrorHeader.text = errorParams[0];
		ErrorDescription.text = errorParams[1];
		ErrorCode.text = errorParams[2];

		SetAction();

		ErrorBase.SetActive(true);
	}

	void SetAction()
	{
		switch (ErrorState)
		{
			case GameErrorState.InGame:
				CurrentAction = ButtonAction.Reload;
				break;
			case GameErrorState.InSplash:
				CurrentAction = ButtonAction.Exit;
				break;
		}
	}

	public void ButtonMethod()
	{
		switch (CurrentAction)
		{
			// Exit is used for splash errors, where there is no game scene to reload into.
			case ButtonAction.Exit:
				ParameterScript.Quit();
				break;
			case ButtonAction.Reload:
				ErrorBase.SetActive(false);
				// Reloads the game's own scene, restarting the game; the lobby that loaded it stays.
				SceneManager.UnloadSceneAsync(gameObject.scene);
				SceneManager.LoadScene(gameObject.scene.name, LoadSceneMode.Additive);
				break;
			case ButtonAction.ReturnToGame:
				ErrorBase.SetActive(false);
				break;
		}
	}

	// Use this for initialization
	void Start () {
		// Instance is only set in Start, so calls to SetError before this object starts will find
		// it null.
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
