/*
 * Moves the camera between the base game and a bonus game behind a black fade. Each switch fades
 * an overlay image to black, then moves the camera and toggles the bonus canvas in the fade's
 * completion callback. It then fades back and finishes in a second callback: entering ends by
 * spinning the wheel, and leaving ends by clearing IsInBonusGame. CanSwitch gates both entry
 * points.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionScript : MonoBehaviour
{
    public static TransitionScript LastInstance;

    public GameObject BonusCanvas;

    public Image TransitionImage;
    public GameObject TransitionCanvas;

    public Camera MainCamera;

    public Vector3 BonusPos;
    public Vector3 NormalPos;

    public bool CanSwitch = true;

    /// <summary>
    /// Set as soon as the bonus transition starts, but cleared only when the return fade completes,
    /// so BonusGameDone stays false through the whole return transition.
    /// </summary>
    public bool IsInBonusGame = false;
    public bool BonusGameDone()
    {
        return !IsInBonusGame;
    }

    public void SwitchToBonus()
    {
        if (!CanSwitch)
            return;

        IsInBonusGame = true;
        // Auto spin is turned off on entry, and the return path does not turn it back on.
        SpinHold.Instance.AutoSpinActive = false;
        BonusCanvas.SetActive(true);
        TransitionCanvas.SetActive(true);

        TargetedEvent te = new TargetedEvent();
        te.AddListener(FadeOutToBonus);

        // Alpha 0 to 1 fades the overlay to black, and te calls FadeOutToBonus when the fade
        // finishes.
        EnumeratorManager.instance.AddColorImage(TransitionImage, new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), 1, false, true, false, te);
    }

    public void FadeOutToBonus(object obj)
    {
        MainCamera.transform.position = BonusPos;

        TargetedEvent te = new TargetedEvent();
        te.AddListener(TransDoneB);

        EnumeratorManager.instance.AddColorImage(TransitionImage, new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), 1, false, true, false, te);
    }

    /// <summary>
    /// Called when the fade to black finishes; SwitchToGame checks CanSwitch before the fade starts,
    /// like SwitchToBonus.
    /// </summary>
    public void FadeOutToNormal(object obj)
    {
        MainCamera.transform.position = NormalPos;
        BonusCanvas.SetActive(false);

        TargetedEvent te = new TargetedEvent();
        te.AddListener(TransDoneN);

        EnumeratorManager.instance.AddColorImage(TransitionImage, new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), 1, false, true, false, te);
    }

    public void TransDoneB(object obj)
    {
        TransitionCanvas.SetActive(false);
        WheelOfFortune.Instance.SpinWheel();
    }

    public void TransDoneN(object obj)
    {
        TransitionCanvas.SetActive(false);
        IsInBonusGame = false;
    }

    public void SwitchToGame()
    {
        if (!CanSwitch)
            return;

        TransitionCanvas.SetActive(true);

        TargetedEvent te = new TargetedEvent();
        te.AddListener(FadeOutToNormal);

        EnumeratorManager.instance.AddColorImage(TransitionImage, new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), 1, false, true, false, te);
    }

    void Start()
    {
        // Set in Start, so it holds the most recently started instance, and scripts reading it
        // earlier do not see this one.
        LastInstance = this;
    }

    void Update()
    {
    }
}
