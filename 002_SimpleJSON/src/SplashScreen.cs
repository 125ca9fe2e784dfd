using System.Collections;
using UnityEngine;

/// <summary>
/// The title shown while the game starts; once it has been seen for ShowTime seconds the player is
/// logged in. It stays up until the login is done (UIController.RegisterPlayerDone).
/// </summary>
public class SplashScreen : MonoBehaviour
{
    public static SplashScreen instance;

    public GameObject Panel;
    public float ShowTime = 1f;

    void Awake()
    {
        instance = this;
    }

    public void ShowSplashScreen()
    {
        GameController.instance.State = Common.State.ShowingSplash;
        Panel.SetActive(true);
        StartCoroutine(LoginAfterShow());
    }

    IEnumerator LoginAfterShow()
    {
        yield return new WaitForSeconds(ShowTime);
        GameController.instance.Login();
    }

    public void Hide()
    {
        Panel.SetActive(false);
    }
}
