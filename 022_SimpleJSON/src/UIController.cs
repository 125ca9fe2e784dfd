/*
 * Toggles the options, tutorial and loading overlays, and keeps GameState.InMenu in step with the
 * first two. Opening options turns off the main canvas's GraphicRaycaster so buttons behind the
 * overlay cannot be clicked, and closing options turns it back on. The tutorial only flips InMenu.
 * Instance is assigned in Start, so it is set only after this object's Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public Image[] LoadingImages;
    public GameObject OptionsCanvas;
    public GameObject TutorialCanvas;
    public GraphicRaycaster MainCanvas;

    public void ShowOptions()
    {
        StatTracker.instance.AddIntStat("options_open", 1);
        SoundController.Instance.PlayClick();
        OptionsCanvas.SetActive(true);
        MainCanvas.enabled = false;
        GameState.InMenu = true;
    }

    public void HideOptions()
    {
        StatTracker.instance.AddIntStat("options_back", 1);
        SoundController.Instance.PlayClick();
        OptionsCanvas.SetActive(false);
        MainCanvas.enabled = true;
        GameState.InMenu = false;
    }

    public void ShowTutorial()
    {
        StatTracker.instance.AddIntStat("tutorial", 1);
        GameState.InMenu = true;
        TutorialCanvas.SetActive(true);
    }

    public void HideTutorial()
    {
        TutorialCanvas.SetActive(false);
        GameState.InMenu = false;
    }

    /// <summary>
    /// Only the Image components are switched, and their GameObjects stay active.
    /// </summary>
    public void ShowLoading()
    {
        for (int i = 0; i < LoadingImages.Length; i++)
            LoadingImages[i].enabled = true;
    }

    public void HideLoading()
    {
        for (int i = 0; i < LoadingImages.Length; i++)
            LoadingImages[i].enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
