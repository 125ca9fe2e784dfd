using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The error shown over the table. Its button does what the last SetErrorAction asked: back to picking
/// a seat (MainScreen), back to the casino (Exit) or nothing more (Ignore).
/// </summary>
public class ErrorScreen : MonoBehaviour
{
    public static ErrorScreen instance;

    public GameObject Panel;
    public Text Header;
    public Text Content;
    public Text ErrorCode;

    private Common.ErrorAction errorAction;

    void Awake()
    {
        instance = this;
        // The game opened again starts with this panel closed, though a static keeps the flag
        Common.PlayerInError = false;
    }

    public void SetErrorAction(Common.ErrorAction errorAction)
    {
        this.errorAction = errorAction;
    }

    public void ShowError(string header, string content, string errorCode)
    {
        Header.text = header;
        Content.text = content;
        ErrorCode.text = errorCode;
        Panel.SetActive(true);
        Common.PlayerInError = true;
    }

    /// <summary>
    /// The error's button.
    /// </summary>
    public void Close()
    {
        Panel.SetActive(false);
        Common.PlayerInError = false;
        switch (errorAction)
        {
            case Common.ErrorAction.MainScreen:
                UIController.instance.ClearTable();
                ChipSliderController.instance.PlayerBetAmount = 0;
                UIController.instance.SetBet(0);
                ChipSliderController.instance.Hide();
                GameController.instance.State = Common.State.PickASeat;
                UIController.instance.RegisterPlayerDone();
                break;
            case Common.ErrorAction.Exit:
                ParameterScript.Quit();
                break;
        }
    }
}
