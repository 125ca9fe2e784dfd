/*
 * Runs a fixed sequence of tutorial slides inside the tutorial menu. Each slide has an instruction
 * line, a highlighted copy of a HUD element and an animated pointer aimed at it.
 * MenuController.Show activates the screen and calls Show, which starts at slide 0. NextSlide
 * advances, and after the last slide it calls Done and asks MenuController to hide. SetSlide
 * clears every item and enables the element for the current slide, then calls SetPointer, which
 * picks the landscape or portrait pointer and target. ConfigureScreen re-aims the pointer when the
 * orientation changes while showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour 
{

    public static TutorialController instance;

    /// <summary>
    /// Guards Done and ConfigureScreen; Show sets it and Done clears it.
    /// </summary>
    public bool Showing = false;

    public Text Instructions;

    [Header("Containers")]
    public GameObject LandscapeContainer;
    public GameObject PortraitContainer;


    [Header("Items")]
    public Animator PointerLandscape;
    public Animator PointerPortrait;

    public RectTransform PointerContainterLandscape;
    public RectTransform PointerContainterPortrait;

    public GameObject SpinButtonLandscape;
    public GameObject SpinButtonPortrait;

    public GameObject SettingsButtonLandscape;
    public GameObject SettingsButtonPortrait;

    public GameObject PaylineViewerLandscape;
    public GameObject PaylineViewerPortrait;

    public GameObject TextLandscape;
    public GameObject TextPortrait;

    [Header("Text - Balance")]
    public Text BalanceLandscape;
    public Text BalancePortrait;

    [Header("Text - Bet")]
    public Text BetLandscape;
    public Text BetPortrait;

    [Header("Text - Win")]
    public Text WinLandscape;
    public Text WinPortrait;

    [Header("PaylineViewerLandscape")]
    public RectTransform RealValueHolderLandscape;
    public RectTransform TutorialValueHolderLandscape;

    [Header("PaylineViewerPortrait")]
    public RectTransform RealValueHolderPortrait;
    public RectTransform TutorialValueHolderPortrait;

    [Header("Positions")]
    public RectTransform SpinButtonPositionLandscape;
    public RectTransform SpinButtonPositionPortrait;
    public RectTransform SettingsButtonPositionLandscape;
    public RectTransform SettingsButtonPositionPortrait;
    public RectTransform TextPositionLandscape;
    public RectTransform TextPositionPortrait;
    public RectTransform PaylinePositionLandscape;
    public RectTransform PaylinePositionPortrait;

    public int Slide = 0;

    /// <summary>
    /// The number of slides NextSlide steps through; SetSlide and SetPointer handle cases 0 to 4.
    /// </summary>
    public int Slides = 5;

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        Showing = true;
        Slide = 0;
        ConfigureScreen();
        SetSlide();
    }

    public void NextSlide()
    {
        Slide += 1;
        // With Slides = 5, the fifth NextSlide makes Slide 5 and ends the tutorial. Done runs
        // before Hide, so the later call from MenuController.HideDone returns early.
        if (Slide >= Slides)
        {
            Done();
            MenuController.instance.Hide();
        }
        else
        {
            SetSlide();
            SoundController.instance.Click();
        }
    }


    public void DisableAll()
    {
        SpinButtonLandscape.SetActive(false);
        SpinButtonPortrait.SetActive(false);

        SettingsButtonLandscape.SetActive(false);
        SettingsButtonPortrait.SetActive(false);

        PaylineViewerLandscape.SetActive(false);
        PaylineViewerPortrait.SetActive(false);

        TextLandscape.SetActive(false);
        TextPortrait.SetActive(false);

        // The pointers are part of DisableAll, so the first step of SetSlide hides them and
        // SetPointer turns them back on.
        PointerContainterLandscape.gameObject.SetActive(false);
        PointerContainterPortrait.gameObject.SetActive(false);
    }

    public void Done()
    {
        // Returns early when not showing, so repeated calls disable the items only once.
        if (!Showing)
            return;
        Showing = false;
        DisableAll();
    }

    void SetPointer()
    {
        // Both orientation pointers are activated, but only the one for the current orientation is
        // moved and animated below.
        PointerContainterLandscape.gameObject.SetActive(true);
        PointerContainterPortrait.gameObject.SetActive(true);

        Vector3 position = Vector3.zero;
        // For slide numbers outside 0 to 4, the pointer stays at PointerBL at the zero position.
        string direction = "PointerBL";
        RectTransform rt = Common.IsLandscape ? PointerContainterLandscape : PointerContainterPortrait;
        Animator a = Common.IsLandscape ? PointerLandscape : PointerPortrait;

        switch (Slide)
        {
            case 0:
                {
                    position = Common.IsLandscape ? SpinButtonPositionLandscape.position : SpinButtonPositionPortrait.position;
                    direction = "PointerBR";
                    break;
                }
            case 1:
                {
                    position = Common.IsLandscape ? SpinButtonPositionLandscape.position : SpinButtonPositionPortrait.position;
                    direction = "PointerBRHold";
                    break;
                }
            case 2:
                {
                    position = Common.IsLandscape ? SettingsButtonPositionLandscape.position : SettingsButtonPositionPortrait.position;
                    direction = "PointerBL";
                    break;
                }
            case 3:
                {
                    position = Common.IsLandscape ? TextPositionLandscape.position : TextPositionPortrait.position;
                    // For example, slide 3 in portrait aims PointerTL at TextPositionPortrait,
                    // while in landscape it uses PointerBL.
                    direction = Common.IsLandscape ? "PointerBL" : "PointerTL";
                    break;
                }
            case 4:
                {
                    position = Common.IsLandscape ? PaylinePositionLandscape.position : PaylinePositionPortrait.position;
                    direction = "PointerBL";
                    break;
                }
        }


        // Clears every other direction bool before setting the chosen one, so exactly one of the
        // four is true on the Animator.
        if (direction != "PointerBL")
            a.SetBool("PointerBL", false);
        if (direction != "PointerBR")
            a.SetBool("PointerBR", false);
        if (direction != "PointerBRHold")
            a.SetBool("PointerBRHold", false);
        if (direction != "PointerTL")
            a.SetBool("PointerTL", false);

        a.SetBool(direction, true);
        // RectTransform.position is in world space, matching the world positions read from the
        // target RectTransforms.
        rt.position = position;
    }

    void SetSlide()
    {
        // Each slide starts from a blank state, so only this slide's element is left active.
        DisableAll();

        switch (Slide)
        {
            case 0:
                {
                    Instructions.text = "Tap the spin button to spin";
                    SpinButtonLandscape.SetActive(true);
                    SpinButtonPortrait.SetActive(true);
                    break;
                }
            case 1:
                {
                    Instructions.text = "Hold the spin button to auto spin";
                    SpinButtonLandscape.SetActive(true);
                    SpinButtonPortrait.SetActive(true);
                    break;
                }
            case 2:
                {
                    Instructions.text = "Tap the settings button to change the bet and the amount of paylines played. You can also toggle music, sound and vibration on the settings menu.";
                    SettingsButtonLandscape.SetActive(true);
                    SettingsButtonPortrait.SetActive(true);
                    break;
                }
            case 3:
                {
                    Instructions.text = "Here you can see your current balance, the amount you are betting and the amount you've won";
                    BalanceLandscape.text = Common.Balance.ToString();
                    BalancePortrait.text = Common.Balance.ToString();

                    // Shows the total stake, bet per line times paylines, which is the same
                    // product SettingsController.UpdateBet sends to the HUD.
                    double bet = Common.Bet * Common.Paylines;
                    BetLandscape.text = bet.ToString();
                    BetPortrait.text = bet.ToString();

                    WinLandscape.text = Common.Win.ToString();
                    WinPortrait.text = Common.Win.ToString();

                    TextLandscape.SetActive(true);
                    TextPortrait.SetActive(true);
                    break;
                }
            case 4:
                {
                    Instructions.text = "This bar will reveal your winning paylines";
                    // Copies the real payline bar's current offset onto the tutorial copy, so the
                    // highlighted bar sits where the real one is.
                    TutorialValueHolderLandscape.anchoredPosition3D = RealValueHolderLandscape.anchoredPosition3D;
                    TutorialValueHolderPortrait.anchoredPosition3D = RealValueHolderPortrait.anchoredPosition3D;

                    PaylineViewerLandscape.SetActive(true);
                    PaylineViewerPortrait.SetActive(true);
                    break;
                }
        }

        SetPointer();
    }

    public void ConfigureScreen()
    {
        // Both containers stay as they are while the tutorial is hidden. When it is showing, only
        // the current orientation's container is active and the pointer is re-aimed.
        if (Showing)
        {
            if (Common.IsLandscape)
            {
                LandscapeContainer.SetActive(true);
                PortraitContainer.SetActive(false);
            }
            else
            {
                LandscapeContainer.SetActive(false);
                PortraitContainer.SetActive(true);
            }

            SetPointer();
        }
    }
}
