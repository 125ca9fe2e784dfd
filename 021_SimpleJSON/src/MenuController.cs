/*
 * Shows one menu at a time (settings, error, tutorial or payouts) over a dimmed backdrop, with a
 * banner that animates in and out. Show and Hide share two flags: Showing covers the whole time a
 * menu is up, and Transitioning covers a running pop-in or pop-out. The banner animation callbacks
 * ShowDone and HideDone clear these flags. A call that arrives mid-transition is retried by a
 * coroutine that polls each fixed update, so switching menus runs Hide, waits for HideDone, then
 * shows the new menu. Error menus carry an ErrorAction that HideDone carries out once the banner
 * is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

public enum MenuType
{
    None,
    Settings,
    Error,
    Tutorial,
    Payouts,
}

public class MenuController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
    /// <summary>
    /// Set in Awake; the settings, tutorial and paytable code reach the menu through this field.
    /// </summary>
    public static MenuController instance;
    public float FadeSpeed = 3.0f;
    public bool Showing = false;
    public bool Transitioning = false;

    public GameObject BannerObj;
    public Animator Banner;

    public Image Black;
    public Image BannerBg;

    public Color BackColor;

    /// <summary>
    /// The menu currently shown or last shown. HideDone does not reset it, so later swipes and
    /// error handling still read the last type.
    /// </summary>
    public MenuType MenuTypeE = MenuType.None;

    [Header("Screens")]
    public GameObject Settings;
    public GameObject Error;
    public GameObject Tutorial;
    public GameObject Payouts;

    [Header("Exit Buttons")]
    public Image ExitButtonPortrait;
    public Image ExitButtonLandscape;

    /// <summary>
    /// ErrorActionE is read by Hide to keep the HUD hidden and by HideDone to go to the splash
    /// screen or quit; Header and Content hold the displayed message.
    /// </summary>
    [Header("Error")]
    public ErrorAction ErrorActionE;
    public Text Header;
    public Text Content;

    [Header("Paytable")]
    public GameObject LeftLandscape;
    public GameObject LeftPortrait;
    public GameObject RightLandscape;
    public GameObject RightPortrait;

    private void Awake()
    {
        instance = this;
        // Does nothing here unless Showing starts true, because ConfigureScreen only acts while a
        // menu is showing.
        ConfigureScreen();
    }

    public void LocalInsufficientBalanceError(ErrorAction Action)
    {
        ShowError(Action, "Not Enough Credits", "You do not have enough credits to initiate the transaction. Error #3");
    }

    public void LocalNetworkError(ErrorAction Action)
    {
        ShowError(Action, "Connection Error", "Please ensure that you are connected to the internet. Error #4");
    }

    public void ShowError(ErrorAction errorAction, string header, string content)
    {
        ErrorActionE = errorAction;
        Header.text = header;
        Content.text = content;
        Show(MenuType.Error);
    }

    //api error
    public void ShowError(ErrorAction errorAction, string errorMesssage)
    {
        // Expects at least two '|' separators: "Title|Body|Detail" gives the header "Title" and
        // the content "Body Detail", and any further '|' stays in the detail. With fewer
        // separators, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
        string Header = errorMesssage.Substring(0, errorMesssage.IndexOf("|"));
        errorMesssage = errorMesssage.Substring(errorMesssage.IndexOf("|") + 1);
        string Content = errorMesssage.Substring(0, errorMesssage.IndexOf("|"));
        errorMesssage = errorMesssage.Substring(errorMesssage.IndexOf("|") + 1);
        Content = Content + " " + errorMesssage;

        ShowError(errorAction, Header, Content);
    }

    public void Show(MenuType menuType)
    {
        // Switching between two different menus hides the current one and lets the coroutine show
        // the new one once HideDone clears Showing. Asking for the menu already showing falls
        // through to the else branch.
        if (Showing && menuType != MenuTypeE)
        {
            StartCoroutine(TransitionToOtherMenu(menuType));
            Hide();
            return;
        }
        else
        {
            // The type is stored before the Transitioning check, so a call made during a pop-in
            // changes MenuTypeE without activating that screen.
            this.MenuTypeE = menuType;
            if (Transitioning)
            {
                return;
            }

            Transitioning = true;
            Showing = true;

            // The backdrop starts fully transparent in BackColor and is faded up to BackColor by
            // the call at the end of this branch.
            Black.color = Common.CustomVisibility(this.BackColor, 0);
            Black.enabled = true;
            BannerObj.SetActive(true);
            switch (MenuTypeE)
            {
                case MenuType.Settings:
                    {
                        StatTracker.instance.AddIntStat(Common.Stats.tt_settings.ToString(), 1);
                        Settings.SetActive(true);
                        break;
                    }
                case MenuType.Error:
                    {
                        SoundController.instance.Vibrate();
                        Error.SetActive(true);
                        break;
                    }
                case MenuType.Tutorial:
                    {
                        Tutorial.SetActive(true);
                        TutorialController.instance.Show();
                        break;
                    }
                case MenuType.Payouts:
                    {
                        Payouts.SetActive(true);
                        break;
                    }
            }

            // Runs after Showing is set, so the orientation-specific exit button and paytable
            // halves are applied.
            ConfigureScreen();

            // The tutorial draws without the banner background and leaves the HUD visible; every
            // other menu hides the HUD.
            if (MenuTypeE == MenuType.Tutorial)
                BannerBg.enabled = false;
            else
            {
                BannerBg.enabled = true;
                HudController.instance.Hide(false, false);
            }


            Banner.SetTrigger("BannerPopIn");
            // ShowDone clears Transitioning when the pop-in finishes; until then any Hide call is
            // deferred.
            EnumeratorManager.instance.AddAnimationDoneCallback(Banner, "BannerPopIn", ShowDone, 0);

            EnumeratorManager.instance.AddColorImage(Black, null, this.BackColor, FadeSpeed, false, false, true, null);
        }
    }

    IEnumerator TransitionToOtherMenu(MenuType menuType)
    {
        // Showing turns false only in HideDone, after the pop-out animation has finished.
        while (Showing)
            yield return new WaitForFixedUpdate();
        Show(menuType);
    }

    public void ConfigureScreen()
    {
        // Both branches set the exit button and activate one pair of paytable halves for the
        // current orientation.
        if (Showing)
        {
            if (Common.IsLandscape)
            {
                ExitButton();
                LeftLandscape.SetActive(true);
                RightLandscape.SetActive(true);
                LeftPortrait.SetActive(false);
                RightPortrait.SetActive(false);
            }
            else
            {
                ExitButton();
                LeftLandscape.SetActive(false);
                RightLandscape.SetActive(false);
                LeftPortrait.SetActive(true);
                RightPortrait.SetActive(true);
            }
        }
    }

    void ExitButton()
    {
        // In the tutorial the else branch runs even in landscape, so the portrait exit button is
        // the one faded in.
        if (Common.IsLandscape && MenuTypeE != MenuType.Tutorial)
        {
            ExitButtonLandscape.color = Common.Visible;
            ExitButtonLandscape.gameObject.SetActive(true);

            ExitButtonPortrait.color = Common.Invisible;
            ExitButtonPortrait.gameObject.SetActive(false);
        }
        else
        {
            ExitButtonLandscape.color = Common.Invisible;
            ExitButtonLandscape.gameObject.SetActive(false);

            ExitButtonPortrait.color = Common.Invisible;
            EnumeratorManager.instance.AddColorImage(ExitButtonPortrait, null, Common.Visible, FadeSpeed, false, false, false, null);
            ExitButtonPortrait.gameObject.SetActive(true);
        }
    }

    void ShowDone(object obj)
    {
        Transitioning = false;
    }

    public void Hide()
    {
        if (!Showing)
        {
            return;
        }

        // A hide requested during the pop-in is retried through WaitToHide once ShowDone has run.
        if (Transitioning)
        {
            StartCoroutine(WaitToHide());
            return;
        }

        Transitioning = true;

        Banner.SetTrigger("BannerPopOut");
        EnumeratorManager.instance.AddColorImage(ExitButtonLandscape, null, Common.Invisible, FadeSpeed, true, false, false, null);
        EnumeratorManager.instance.AddColorImage(ExitButtonPortrait, null, Common.Invisible, FadeSpeed, true, false, false, null);
        EnumeratorManager.instance.AddAnimationDoneCallback(Banner, "BannerPopOut", HideDone, 0);

        EnumeratorManager.instance.AddColorImage(Black, null, Common.CustomVisibility(this.BackColor, 0), FadeSpeed, false, false, true, null);

        // The HUD returns unless the tutorial was showing, or an error is about to quit or go to
        // the splash screen.
        if (MenuTypeE != MenuType.Tutorial && !(MenuTypeE == MenuType.Error && (ErrorActionE == ErrorAction.Quit || ErrorActionE == ErrorAction.Splash)))
        {
            HudController.instance.Show();
        }
    }

    IEnumerator WaitToHide()
    {
        while (Transitioning)
            yield return new WaitForFixedUpdate();
        Hide();
    }

    void HideDone(object obj)
    {
        Transitioning = false;
        Showing = false;
        BannerObj.SetActive(false);

        Black.enabled = false;
        // Error actions run only after the banner has fully popped out; other ErrorAction values
        // do nothing here.
        if (MenuTypeE == MenuType.Error)
        {
            switch (ErrorActionE)
            {
                case ErrorAction.Splash: { GameController.instance.MoveToSplash(false); break; }
                case ErrorAction.Quit: { Application.Quit(); break; }
            }
        }
        Settings.SetActive(false);
        Error.SetActive(false);
        // TutorialController.Done returns early when the tutorial is not showing, so for other
        // menus this call changes nothing.
        if (TutorialController.instance != null)
        {
            TutorialController.instance.Done();
        }
        Tutorial.SetActive(false);
        Payouts.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        switch (MenuTypeE)
        {
            case MenuType.Payouts:
                {
                    // A left swipe (release x smaller than press x) advances the paytable; a right
                    // swipe, or a tap with no horizontal movement, goes back.
                    if (eventData.pressPosition.x > eventData.position.x)
                    {
                        PaytableController.instance.NextSlide();
                    }
                    else
                    {
                        PaytableController.instance.PreviousSlide();
                    }

                    break;
                }
        }
    }
}
