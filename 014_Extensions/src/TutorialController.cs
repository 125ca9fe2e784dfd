/*
 * Runs a five-step tutorial that moves an animated pointer to the spin button, the settings
 * button, the bet bar and the balance bar, with instruction text for each step. Show resets to
 * step 0 and fades the panel in. NextSlide moves one step forward and calls Hide after the last
 * step. Hide's Panel fade ends in HideDone, which reports to UIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;

    public Animator PointerAnimator;

    [Header("Content")]
    public Image Panel;
    public Image ExitBtn;
    public Image TutorialOverlay;
    public Image Pointer;
    public Text Instructions;
    public Text TapToContinue;

    [Header("Positions")]
    public RectTransform TutorialScreen;
    public RectTransform PointerContainer;
    public RectTransform SpinButton;
    public RectTransform SettingsButton;
    public RectTransform Bet;
    public RectTransform Balance;

    public bool Showing = false;
    public float ShowSpeed = 3.0f;

    /// <summary>
    /// Step index from 0 to 4; the switch in SetSlide handles exactly these five values.
    /// </summary>
    public int Position = 0;

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        SoundController.instance.Click();

        // The tutorial always restarts at the first step.
        Position = 0;
        SetSlide();

        Showing = true;
        // The overlay is enabled without a fade here; HideDone disables it once the panel fade-out
        // finishes.
        TutorialOverlay.enabled = true;

        EnumeratorManager.instance.AddColorImage(Panel, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Color.white, ShowSpeed);
        EnumeratorManager.instance.AddColorText(Instructions, null, Common.CustomVisibility(Instructions.color, 1.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorText(TapToContinue, null, Common.CustomVisibility(TapToContinue.color, 1.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(Pointer, null, Color.white, ShowSpeed);
    }

    public void Hide()
    {
        SoundController.instance.Click();

        // Only the Panel fade carries the HideDone callback.
        EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed, false, false, false,HideDone);
        EnumeratorManager.instance.AddColorImage(ExitBtn, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorText(Instructions, null, Common.CustomVisibility(Instructions.color, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorText(TapToContinue, null, Common.CustomVisibility(TapToContinue.color, 0.0f), ShowSpeed);
        EnumeratorManager.instance.AddColorImage(Pointer, null, Common.CustomVisibility(Color.white, 0.0f), ShowSpeed);
    }

    private void HideDone(object obj)
    {
        Showing = false;
        TutorialOverlay.enabled = false;
        UIController.instance.TutorialHideDone();
    }

    public void NextSlide()
    {
        SoundController.instance.Click();
        Position++;
        // Going past step 4 closes the tutorial. Position stays at 5 until the next Show resets
        // it.
        if (Position > 4)
        {
            Hide();
        }
        else
        {
            SetSlide();
        }
    }

    public void SetSlide()
    {
        // If the tutorial screen is inactive, the step is not applied at all, so the pointer and
        // text keep their previous state.
        if (!TutorialScreen.gameObject.activeSelf)
        {
            return;
        }

        // All pointer flags are cleared first so that only the one set below drives the Animator.
        StopAnimations();

        switch (Position)
        {
            case 0:
                // A pivot of (1, 0) puts the container's bottom-right corner on the target, which
                // matches the bottom-right pointer animations.
                PointerContainer.pivot = new Vector2(1.0f, 0.0f);
                PointerContainer.position = SpinButton.position;
                PointerAnimator.SetBool("PointerBottomRight", true);
                Instructions.text = "Tap the spin button to spin";
                break;
            case 1:
                PointerContainer.pivot = new Vector2(1.0f, 0.0f);
                PointerContainer.position = SpinButton.position;
                PointerAnimator.SetBool("PointerBottomRightHold", true);
                Instructions.text = "Hold the spin button to auto spin";
                break;
            case 2:
                // A pivot of (0, 0) puts the bottom-left corner on the target, which matches the
                // bottom-left animation used for the remaining steps.
                PointerContainer.pivot = new Vector2(0.0f, 0.0f);
                PointerContainer.position = SettingsButton.position;
                PointerAnimator.SetBool("PointerBottomLeft", true);
                Instructions.text = "Tap the settings button to change the coin size or the amount of paylines played. You can also toggle sound, view payouts and view the tutorial in the settings menu.";
                break;
            case 3:
                PointerContainer.pivot = new Vector2(0.0f, 0.0f);
                PointerContainer.position = Bet.position;
                PointerAnimator.SetBool("PointerBottomLeft", true);
                Instructions.text = "Here you can see your current balance, the amount you are betting and the amount you've won. Tap the bet bar to change the coins per line.";
                break;
            case 4:
                PointerContainer.pivot = new Vector2(0.0f, 0.0f);
                PointerContainer.position = Balance.position;
                PointerAnimator.SetBool("PointerBottomLeft", true);
                Instructions.text = "You can toggle between displaying currency balance and coin values by clicking on the balance bar.";
                break;
        }
    }

    /// <summary>
    /// Clears all three Animator flags that SetSlide can set.
    /// </summary>
    private void StopAnimations()
    {
        PointerAnimator.SetBool("PointerBottomLeft", false);
        PointerAnimator.SetBool("PointerBottomRight", false);
        PointerAnimator.SetBool("PointerBottomRightHold", false);
    }
}
