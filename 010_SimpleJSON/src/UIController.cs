/*
 * Keeps a single UIController instance and lays out the UI for the current orientation, both at
 * Start and on every DeviceChange resolution change. It passes Common.IsLandscape to each screen
 * controller and shows only the matching scenery container. The resolution handler is subscribed
 * in Start and removed in OnDestroy, so a destroyed instance is not called.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public static UIController instance;
    public Animator CameraAnimator;

    [Header("Scenery")]
    public GameObject GameSceneryHorizontalContainer;
    public GameObject GameSceneryVerticalContainer;

    #region Monobehaviour Methods
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        DeviceChange.OnResolutionChange += MyResolutionChangeCode;

        ConfigureScreens();
    }

    private void OnDestroy()
    {
        DeviceChange.OnResolutionChange -= MyResolutionChangeCode;
    }
    #endregion

    #region Functional Methods
    private void MyResolutionChangeCode(Vector2 resolution)
    {
        AdController.ScreenChange();
        ConfigureScreens();
    }

    public void ConfigureScreens()
    {
        bool IsLandscape = Common.IsLandscape;

        // Each controller's instance must already be set; running from Start lets their Awake
        // calls finish first.
        HudController.instance.ConfigureScreens(IsLandscape);
        TutorialController.instance.ConfigureScreen(IsLandscape);
        SettingsController.instance.ConfigureScreens(IsLandscape);
        WinController.instance.ConfigureScreens(IsLandscape);
        BonusGameController.instance.ConfigureScreens(IsLandscape);
        SplashController.instance.ConfigureScreen(IsLandscape);

        // Exactly one scenery container is left active at a time.
        if (IsLandscape)
        {
            GameSceneryHorizontalContainer.SetActive(true);
            GameSceneryVerticalContainer.SetActive(false);
        }
        else
        {
            GameSceneryHorizontalContainer.SetActive(false);
            GameSceneryVerticalContainer.SetActive(true);
        }
    }

    public void ShakeCamera()
    {
        CameraAnimator.SetTrigger("Shake");
    }
    #endregion
}
