/*
 * Runs the splash screen. On start, a black fade overlay is told to fade out, and every frame the
 * alpha of a cover sprite moves through six rising and falling ramps to make it flicker.
 * OpenGameIncludes starts a fade in and out tagged "EnterScreen". CloseSplashScreen moves the
 * camera and destroys this object along with its flicker cover.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Slot_Type_SetUp_Control;
using PlayerControl;
using SlotEngineControl;

public class EnterScreen : MonoBehaviour {

    #region FIELDS

    FadingSprite blackFade;
    Renderer coverFlicker;

    GameObject cam;

    /// <summary>
    /// Index of the current ramp in the cycle that Update runs, from 0 to 5.
    /// </summary>
    int step = 0;
    /// <summary>
    /// Starting alpha of the flicker cover. Update changes it by a fixed amount each frame, so the
    /// flicker speed depends on the frame rate.
    /// </summary>
    float alpha = 0.3f;

    #endregion
    #region UNITY CALLBACKS

    void Start ()
    {
        blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();
        coverFlicker = transform.Find("SplashScreen").transform.Find("CoverFlicker").GetComponent<Renderer>();
        coverFlicker.material.color = new Color(255f, 255f, 255f, alpha);
        cam = GameObject.Find("CamHolder").gameObject;

        blackFade.gameObject.SetActive(true);
        blackFade.transform.localPosition = new Vector3(0f, 0f, -30f);
        blackFade.fadeType = "FadeOut";
    }
	
	void Update ()
    {
        // Each step nudges alpha until it crosses that step's bound, then moves on, and step 5
        // returns to 0. For example, step 0 starting at 0.3 adds 0.02 three times to about 0.36,
        // then step 1 lowers it by 0.01 per frame to about 0.1.
        switch (step)
        {
            case 0:
                if (alpha < 0.35f)
                { alpha += 0.02f; }
                else { step = 1; }
                break;
            case 1:
                if (alpha > 0.1f)
                { alpha -= 0.01f; }
                else { step = 2; }
                break;
            case 2:
                if (alpha < 0.3f)
                { alpha += 0.03f; }
                else { step = 3; }
                break;
            case 3:
                if (alpha > 0.02f)
                { alpha -= 0.01f; }
                else { step = 4; }
                break;
            case 4:
                if (alpha < 0.4f)
                { alpha += 0.02f; }
                else { step = 5; }
                break;
            case 5:
                if (alpha > 0.3f)
                { alpha -= 0.05f; }
                else { step = 0; }
                break;
        }

        coverFlicker.material.color = new Color(255f, 255f, 255f, alpha);
    }

    #endregion
    #region SHOW & CLOSE

    public void OpenGameIncludes()
    {
        blackFade.gameObject.SetActive(true);
        // Puts the overlay at z -25 instead of the -30 used in Start, and sets its maximum fade to
        // 1.
        blackFade.transform.localPosition = new Vector3(0f, 0f, -25f);
        blackFade.fadeMax = 1f;

        blackFade.fadeInOutType = "EnterScreen";
        blackFade.fadeType = "FadeInAndOut";
    }

    public void CloseSplashScreen()
    {
        // The camera is repositioned before this object is destroyed, because the object cannot
        // act once it is gone.
        cam.transform.position = new Vector3(0f, 0f, -50f);
        Destroy(gameObject);
    }

    #endregion
}
