/*
 * Opens and closes the options, tutorial and loading overlays and keeps GameState.InMenu in step
 * with them. While options are open, the main canvas's GraphicRaycaster is disabled, so its UI
 * ignores clicks until HideOptions turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public GameObject OptionsCanvas;
    public GameObject TutorialCanvas;
    public GraphicRaycaster MainCanvas;
    public Image[] LoadingImages;

    public void ShowOptions()
    {
        StatTracker.instance.AddIntStat("options_open", 1);
        SoundController.Instance.PlayClick();
        OptionsCanvas.gameObject.SetActive(true);
        MainCanvas.enabled = false;
        GameState.InMenu = true;
    }

    public void HideOptions()
    {
        StatTracker.instance.AddIntStat("options_back", 1);
        SoundController.Instance.PlayClick();
        OptionsCanvas.gameObject.SetActive(false);
        MainCanvas.enabled = true;
        GameState.InMenu = false;
    }

    public void ShowTutorial()
    {
        StatTracker.instance.AddIntStat("tutorial", 1);
        SpinHold.Instance.AutoSpinActive = false;

        // HideOptions also logs options_back, plays a click, re-enables the main canvas and clears
        // InMenu, which is why InMenu is set true again right after.
        HideOptions();
        GameState.InMenu = true;
        TutorialCanvas.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        TutorialCanvas.gameObject.SetActive(false);
        GameState.InMenu = false;
    }

    /// <summary>
    /// Only the Image components are toggled; their GameObjects stay active.
    /// </summary>
    public void ShowLoading()
    {
        for (int i = 0; i < LoadingImages.Length; i++)
        {
            LoadingImages[i].enabled = true;
        }
    }

    public void HideLoading()
    {
        for (int i = 0; i < LoadingImages.Length; i++)
        {
            LoadingImages[i].enabled = false;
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
