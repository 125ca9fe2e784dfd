/*
 * Shows an error panel built from a pipe-separated message and decides what its one button does.
 * SetError splits the text into header, description and code, turns the state number into
 * GameErrorState, picks a button action from that state and reveals ErrorBase. ButtonMethod then
 * quits, reloads this object's scene or just hides the panel. Start publishes the instance so
 * GameState.ShowError can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class ErrorObject : MonoBehaviour
{
    public static ErrorObject Instance;
    public Text ErrorHeader;
    public Text ErrorDescription;
    public Text ErrorCode;
    public GameObject ErrorBase;

    private ButtonAction CurrentAction;

    private GameErrorState ErrorState;

    private string ECode;

    /// <summary>
    /// pipedError needs at least three '|' parts, header|description|code: "Oops|Lost link|E7"
    /// fills the three texts, while fewer parts throw before the panel opens. state 1 maps to
    /// InGame and 2 to InSplash.
    /// </summary>
    public void SetError(string pipedError, int state)
    {
        ErrorState = (GameErrorState)state;

        string[] split = pipedError.Split('|');
        ECode = split[2];
        ErrorHeader.text = split[0];
        ErrorDescription.text = split[1];
        ErrorCode.text = split[2];
        SetAction();

        ErrorBase.SetActive(true);
    }

    void SetAction()
    {
        // Any other state keeps the previous action.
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
            case ButtonAction.Exit:
                ParameterScript.Quit();
                break;

            // HasError is cleared before the game's own scene is reloaded (the lobby that loaded it
            // stays), so GameState.Update does not show the error again straight away.
            case ButtonAction.Reload:
                ErrorBase.SetActive(false);
                GameState.HasError = false;
                SceneManager.UnloadSceneAsync(gameObject.scene);
                SceneManager.LoadScene(gameObject.scene.name, LoadSceneMode.Additive);
                break;

            case ButtonAction.ReturnToGame:
                ErrorBase.SetActive(false);
                break;
        }
    }


    void Start()
    {
        Instance = this;
    }
    
    void Update()
    {

    }
}

public enum GameErrorState
{
    InGame = 1,
    InSplash,
}
