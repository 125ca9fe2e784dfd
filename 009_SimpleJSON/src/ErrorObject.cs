/*
 * Shows an error panel and decides what its button does. SetError takes a string of three
 * '|'-separated fields (header, description and code) and a GameErrorState value, fills the texts,
 * picks the button action from that state and shows ErrorBase. ButtonMethod then quits, reloads
 * the scene or only hides the panel. Instance is set in Start, so SetError is reachable only after
 * then.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ErrorObject : MonoBehaviour {
	public static ErrorObject Instance;
	public Text ErrorHeader;
	public Text ErrorDescription;
	public Text ErrorCode;
	public GameObject ErrorBase;
	

	ButtonAction CurrentAction;
	GameErrorState ErrorState;
	string ECode;


	public void SetError(string pipedError, int state){
		ErrorState = (GameErrorState)state;


		string[] splitString = pipedError.Split ('|');
		// With fewer than three fields this indexing throws before any text is set.
		ECode = splitString [2];
		ErrorHeader.text = splitString [0];
		ErrorDescription.text = splitString [1];
		ErrorCode.text = splitString [2];

		SetAction ();

		ErrorBase.SetActive (true);
	}

	void SetAction(){
		// States other than InGame and InSplash leave CurrentAction as it was.
		switch (ErrorState) {
			case GameErrorState.InGame:
				CurrentAction = ButtonAction.Reload;
				break;
			case GameErrorState.InSplash:
				CurrentAction = ButtonAction.Exit;
				break;
		}
	}

	public void ButtonMethod (){
		switch (CurrentAction) {
			case ButtonAction.Exit:
				ParameterScript.Quit ();
				break;
			case ButtonAction.Reload:
				ErrorBase.SetActive (false);
				// Reloading the game's own scene restarts it; the lobby that loaded it stays.
				SceneManager.UnloadSceneAsync (gameObject.scene);
				SceneManager.LoadScene (gameObject.scene.name, LoadSceneMode.Additive);
				break;
			case ButtonAction.ReturnToGame:
				ErrorBase.SetActive (false);
				break;
		}
	}

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
