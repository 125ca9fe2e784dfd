/*
 * Shows a modal error panel whose header, description and background fade in through the shared
 * EnumeratorManager. When the header fade ends, the HUD and settings are hidden. Callers store an
 * ErrorAction together with the text. Ok later reads that stored action and either fades the panel
 * out and moves the camera to the splash position, or records playtime, uploads stats and quits.
 * The first instance created is kept in a static field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ErrorController : MonoBehaviour
{
    public static ErrorController instance;
    public ErrorAction ErrorAction;

    [Header("Items")]
    public Text Header;
    public Text Description;
    public Image OkBtn;
    public Image Background;

    [Header("Colour")]
    public Color BgColor;
    private Color BgColorInvisible;

    [Header("Status")]
    public bool ErrorShowing = false;

    [Header("Speed")]
    public float FadeSpeed = 3;

    private void Awake()
    {
        // The first instance becomes the shared one, and any later copy destroys its own game
        // object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // The transparent background keeps BgColor's RGB with alpha 0, so the fades change only
        // opacity.
        BgColorInvisible = new Color(BgColor.r, BgColor.g, BgColor.b, 0);
    }

    public void SetErrorAction(ErrorAction ErrorAction)
    {
        this.ErrorAction = ErrorAction;
    }

    /// <summary>
    /// Reads "header|name|description"; name and description are joined with a space. A message
    /// with fewer than two pipes is shown whole.
    /// </summary>
    public void ShowError(ErrorAction Action, string ErrorMessage)
    {
        // A message without its two pipes shows whole, under a plain header.
        if ((ErrorMessage ?? "").Split('|').Length < 3)
        {
            SetErrorAction(Action);
            ShowError("Error", ErrorMessage ?? "");
            return;
        }
        // Example: "Oops|Timeout|Try later" gives header "Oops". The remainder "Timeout|Try later"
        // then yields body "Timeout" and description "Try later", shown as "Timeout Try later".
        // Any further pipes stay inside the description.
        string ErrNameHeader = ErrorMessage.Substring(0, (ErrorMessage.IndexOf("|")));
        ErrorMessage = ErrorMessage.Substring(ErrorMessage.IndexOf("|") + 1);
        string ErrNameBody = ErrorMessage.Substring(0, (ErrorMessage.IndexOf("|")));
        ErrorMessage = ErrorMessage.Substring(ErrorMessage.IndexOf("|") + 1);
        string ErrDesc = ErrorMessage;

        SetErrorAction(Action);

        ShowError(ErrNameHeader, (ErrNameBody + " " + ErrDesc));
    }

    public void ShowHWLoginError(ErrorAction Action)
    {
        SetErrorAction(Action);

        ShowError("Login Error", "Could not log in. Please ensure that you are connected to the internet. Error #1");
    }

    public void ShowHWLoginUnsuccessful(ErrorAction Action)
    {
        SetErrorAction(Action);

        ShowError("Login Error", "Could not log in. Please ensure that the current user is active. Error #2");
    }

    public void LocalInsufficientBalanceError(ErrorAction Action)
    {
        SetErrorAction(Action);

        ShowError("Not Enough Credits", "You do not have enough credits to initiate the transaction. Error #3");
    }

    public void LocalNetworkError(ErrorAction Action)
    {
        SetErrorAction(Action);

        ShowError("Connection Error", "Please ensure that you are connected to the internet. Error #4");
    }

    /// <summary>
    /// Texts and background are set fully transparent before they are enabled, so all three fades
    /// start from invisible. Only the header fade carries the completion callback, ShowErrorDone.
    /// </summary>
    public void ShowError(string Header, string Description)
    {
        ErrorShowing = true;
        gameObject.SetActive(true);
        this.Header.text = Header;
        this.Description.text = Description;
        //Colour
        this.Header.color = Common.Invisible;
        this.Description.color = Common.Invisible;
        Background.color = BgColorInvisible;
        //Enable
        Background.enabled = true;
        this.Header.gameObject.SetActive(true);
        this.Description.gameObject.SetActive(true);
        OkBtn.gameObject.SetActive(true);
        //Set Fade
        EnumeratorManager.instance.AddColorText(this.Header, null, Common.Visible, FadeSpeed, false, false, false, ShowErrorDone);
        EnumeratorManager.instance.AddColorText(this.Description, null, Common.Visible, FadeSpeed);
        EnumeratorManager.instance.AddColorImage(Background, null, BgColor, FadeSpeed);
    }

    /// <summary>
    /// The panel objects are disabled only in HideErrorDone, after the header fade ends, so the
    /// panel stays in place while it fades out.
    /// </summary>
    public void HideError()
    {
        //Set Fade
        EnumeratorManager.instance.AddColorText(Header, null, Common.Invisible, FadeSpeed, false, false, false, HideErrorDone);
        EnumeratorManager.instance.AddColorText(Description, null, Common.Invisible, FadeSpeed);
        EnumeratorManager.instance.AddColorImage(Background, null, BgColorInvisible, FadeSpeed);
    }

    private void HideErrorDone(object obj)
    {
        Background.enabled = false;
        Header.gameObject.SetActive(false);
        Description.gameObject.SetActive(false);
        OkBtn.gameObject.SetActive(false);
    }

    private void ShowErrorDone(object obj)
    {
        HudController.instance.Invisible();
        SettingsController.instance.HideAll();
    }

    /// <summary>
    /// Acts on the action stored by the latest SetErrorAction call. Any action other than Splash or
    /// Exit does nothing and leaves the panel showing.
    /// </summary>
    public void Ok()
    {
        switch (ErrorAction)
        {
            case ErrorAction.Splash:
                print("Going to splash");
                HideError();
                GameController.instance.SetPosition(Common.CameraPosition.Splash);
                break;

            case ErrorAction.Exit:
                print("Quit game");
                // Time.time is rounded to whole seconds, so 12.6 seconds of play is recorded as
                // 13. It is uploaded before the quit call.
                StatTracker.instance.AddIntStat(Common.Stats.mf_playtime.ToString(), Convert.ToInt32(Time.time));
                StatTracker.instance.OverrideUpload();
                ParameterScript.Quit();
                break;
        }
    }
}
