using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The error dialog: a header and a message, and an OK button whose outcome (Common.ErrorAction) the caller
/// chose: leave the game, or close the dialog and play on.
/// </summary>
public class ErrorController : MonoBehaviour
{
    public static ErrorController instance;

    public GameObject ErrorPanel;
    public Text Header;
    public Text Content;

    public Common.ErrorAction Action;

    void Awake()
    {
        instance = this;
    }

    void Show(Common.ErrorAction Action, string HeaderText, string ContentText)
    {
        this.Action = Action;
        Header.text = HeaderText;
        Content.text = ContentText;

        ErrorPanel.SetActive(true);
    }

    /// <summary>
    /// The server's message reads "Header|Message|Number"; a message without the separators is shown whole.
    /// </summary>
    public void ShowError(Common.ErrorAction Action, string ErrorMessage)
    {
        string[] sections = (ErrorMessage ?? "").Split('|');
        if (sections.Length < 3)
        {
            Show(Action, "Error", ErrorMessage);
        }
        else
        {
            Show(Action, sections[0], sections[1] + " " + sections[2]);
        }
    }

    public void LocalInsufficientBalanceError(Common.ErrorAction Action)
    {
        Show(Action, "Not Enough Credits", "You do not have enough credits to initiate the transaction. Error #3");
    }

    public void LocalNetworkError(Common.ErrorAction Action)
    {
        NetSignalIndi.instance.OverrideBadSignal();
        Show(Action, "Connection Error", "Please ensure that you are connected to the internet. Error #4");
    }

    /// <summary>
    /// Quit leaves the game for the lobby; any other action closes the dialog.
    /// </summary>
    public void Okay()
    {
        ErrorPanel.SetActive(false);

        if (Action == Common.ErrorAction.Quit)
        {
            ParameterScript.Quit();
        }
    }
}
