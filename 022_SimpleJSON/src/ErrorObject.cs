using UnityEngine;
using UnityEngine.UI;

public class ErrorObject : MonoBehaviour {

    public static ErrorObject Instance;

    public Text ErrorHeader;
    public Text ErrorDescription;
    public Text ErrorCode;
    public GameObject ErrorBase;

    private ButtonAction CurrentAction;
    private GameErrorState ErrorState;

    private string ECode;

    public void SetError(string pipedError, int state)
    {
        ErrorState = (GameErrorState)state;

        string[] tokens = pipedError.Split('|');

        // Expects at least three pipe-separated tokens: header, description, code.
        ECode = tokens[2];

        ErrorHeader.text = tokens[0];
        ErrorDescription.text = tokens[1];
        ErrorCode.text = tokens[2];

        SetAction();
        ErrorBase.SetActive(true);
    }

    void SetAction()
    {
        // Only InGame and InSplash set an action; any other state keeps the previous
        // CurrentAction.
        switch(ErrorState)
        {
            case GameErrorState.InGame: CurrentAction = ButtonAction.Reload; break;
            case GameErrorState.InSplash: CurrentAction = ButtonAction.Exit; break;
        }
    }

    public void ButtonMethod()
    {
        switch(CurrentAction)
        {
            case ButtonAction.Exit:
                {
                    GameState.HasError = false;
                    ParameterScript.Quit();
                } break;
            case ButtonAction.Reload:
                {
                    ErrorBase.SetActive(false);
                    // The flag is cleared before reloading so the fresh scene does not start in an
                    // error state. The game plays as a scene added to the lobby, so its own scene is
                    // reloaded beside the lobby.
                    GameState.HasError = false;
                    UnityEngine.SceneManagement.Scene scene = gameObject.scene;
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
                    UnityEngine.SceneManagement.SceneManager.LoadScene(scene.name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                } break;
            case ButtonAction.ReturnToGame:
                {
                    ErrorBase.SetActive(false);
                } break;
        }

     }

	// Use this for initialization
	void Start () {
        // Instance is assigned in Start, so it stays null until this object has started.
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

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
