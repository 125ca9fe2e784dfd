/*
 * Waits for openGame to be set, then opens the FirstTutorial menu through Menu_Control and hides
 * this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {
    public float fadeSpd;
    SpriteRenderer backdropImg;
    float alpha;
    Menu_Control menuCont;
    public bool openGame;
    void Start()
    {
        menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
        backdropImg = transform.Find("SplashImg").GetComponent<SpriteRenderer>();
        alpha = 1;
    }

    void Update()
    {
        if(openGame == true)
        {
            menuCont.OpenCloseMenu("FirstTutorial", true);
            gameObject.SetActive(false);
            // The flag is cleared so that reactivating the object does not reopen the tutorial.
            openGame = false;
        }
    }
}
