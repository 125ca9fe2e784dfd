/*
 * Shows a single modal error panel with a header and body text, then acts on the player's
 * confirmation. Depending on the stored action, it quits the application, returns to the splash
 * screen and starts login again, or just closes the panel. Other scripts reach it through the
 * static instance set in Awake. Each show call stores the follow-up action, and Okay reads it
 * later. Server errors arrive as pipe-separated text and are split into header and content before
 * display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorController : MonoBehaviour {
    //Singleton
    public static ErrorController instance;

    public GameObject ErrorPanel;
    public GameObject SplashPanel;
    public GameObject SplashBGPanel;

    public Common.ErrorAction Action;

    public Text Header;
    public Text Content;

    public bool ErrorShowing = false;

    void Awake()
    {
        // Last Awake wins; other scripts call ErrorController.instance, so exactly one of these
        // should exist in the scene.
        instance = this;
    }

    /// <summary>
    /// Overwrites the stored action, so if a second error is shown before Okay, only the second
    /// error's action runs.
    /// </summary>
    void Show(Common.ErrorAction Action, string HeaderText, string ContentText)
    {
        this.Action = Action;
        this.Header.text = HeaderText;
        this.Content.text = ContentText;

        ErrorPanel.SetActive(true);    
    }

    /// <summary>
    /// Expects "code|message|number"; a message with fewer than two '|' separators is shown whole.
    /// Text after the second '|' stays whole, so "E1|Bad token|7" shows header "E1" and content
    /// "Bad token 7".
    /// </summary>
    public void ShowError(Common.ErrorAction Action, string ErrorMessage)
    {
        if (ErrorMessage == null || ErrorMessage.Split('|').Length < 3)
        {
            Show(Action, "Error", ErrorMessage);
            return;
        }

        // Header is the text before the first '|'.
        string CodeSection = ErrorMessage.Substring(0, ErrorMessage.IndexOf("|"));
        ErrorMessage = ErrorMessage.Substring(ErrorMessage.IndexOf("|") + 1);

        string MessageSection = ErrorMessage.Substring(0, ErrorMessage.IndexOf("|"));
        ErrorMessage = ErrorMessage.Substring(ErrorMessage.IndexOf("|") + 1);

        string ErrorNumberSection = ErrorMessage;

        Show(Action, CodeSection, MessageSection + " " + ErrorNumberSection);
    }

    public void LocalInsufficientBalanceError(Common.ErrorAction Action)
    {
        Show(Action, "Not Enough Credits", "You do not have enough credits to initiate the transaction. Error #3");
    }

    public void LocalNetworkError(Common.ErrorAction Action)
    {
        // Marks the signal indicator as bad before the panel appears, so both reflect the lost
        // connection.
        NetSignalIndi.instance.OverrideBadSignal();
        Show(Action, "Connection Error", "Please ensure that you are connected to the internet. Error #4");
    }
    

    /// <summary>
    /// Wired to the panel's confirm button; it reads the action stored by the most recent Show.
    /// </summary>
    public void Okay()
    {
        switch(Action)
        {
            case Common.ErrorAction.Quit:
                Application.Quit();
                break;
            case Common.ErrorAction.Splash:
                // Brings the splash panels back and hides the error, then restarts the login
                // sequence, which registers the player again once parameters are ready.
                SplashBGPanel.SetActive(true);
                SplashPanel.SetActive(true);
                ErrorPanel.SetActive(false);
                ServerInteractionAsync.instance.StartLogin();
                break;
            case Common.ErrorAction.Ignore:
                ErrorPanel.SetActive(false);
                break;
        }
    }
}
