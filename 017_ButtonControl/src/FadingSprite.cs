/*
 * Fades a full-screen black sprite by changing only its alpha a small step each frame, driven by
 * the string in fadeType. "FadeIn" rises to fadeMax, and "FadeOut" falls to zero and then
 * deactivates the object. "FadeInAndOut" rises to fadeMax, runs one action chosen by fadeInOutType
 * while the screen is covered, then falls back to zero. That action opens or closes the full menu,
 * closes the enter screen and sets the tutorial, or starts or ends the bonus game. Two private
 * flags remember whether the menu and the bonus are open, so successive cycles alternate between
 * opening and closing.
 */
using UnityEngine;

public class FadingSprite : MonoBehaviour
{
    
    SlotEngineControl.SlotGameEngine slotGameEngine = null;

    Full_Menu fullMenu = null;
    EnterScreen enterScreen = null;
   
    /// <summary>
    /// The renderer's colour is always written as pure black, so the alpha alone decides how much
    /// of the scene is hidden.
    /// </summary>
    SpriteRenderer rend = null;
   
    /// <summary>
    /// The fades step this field and write it into the renderer, but their end checks read the
    /// renderer's alpha back. Starting at 1 makes the sprite fully opaque at Start.
    /// </summary>
    private float alpha = 1f;
    /// <summary>
    /// Each branch resets this to "" when it finishes, which leaves Update idle until a caller sets
    /// a new fade.
    /// </summary>
    public string fadeType = "";
    public float fadeSpd = 0;
    public float fadeMax = 0;

    GameObject[] textDisapearArr = new GameObject[3];

   
    public string fadeInOutType = ""; 
    public string openMenuType = ""; 
    
    /// <summary>
    /// Flips on every completed FullMenu peak, so the first cycle opens the menu and the next one
    /// closes it.
    /// </summary>
    private bool menuOpenInOrOut = false;
    private bool bonusOpenInOrOut = false;
    public bool fadeInOrOut = false;
   
    [HideInInspector]
    public int bonusPick_1 = 0;

    [HideInInspector]
    public int bonusPick_2 = 0;

    [HideInInspector]
    public int bonusPick_3 = 0;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();

        rend.color = new Color(0f, 0f, 0f, alpha);

        // The objects are found by name, so these three must exist and be active in the scene when
        // Start runs.
        slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
        fullMenu = GameObject.Find("Full_Menu").GetComponent<Full_Menu>();
        enterScreen = GameObject.Find("EnterScreen_Hold").GetComponent<EnterScreen>();
    }

    void Update()
    {
        // Steps are per frame and not scaled by time. For example, fadeSpd 0.05 from 0 to fadeMax
        // 1 takes 20 frames.
        if (fadeType == "FadeIn")
        {

            if (rend.color.a < fadeMax)
            {

                alpha += fadeSpd;
                rend.color = new Color(0f, 0f, 0f, alpha);

            }
            else
            {
                alpha = fadeMax;
                fadeType = "";
            }
        }
        else if (fadeType == "FadeOut")
        {
            if (rend.color.a > 0)
            {

                alpha -= fadeSpd;
                rend.color = new Color(0f, 0f, 0f, alpha);

            }
            else
            {
                alpha = 0f;
                fadeType = "";

                // Deactivating the object stops Update, so the sprite stays hidden until a caller
                // reactivates it.
                gameObject.SetActive(false);

            }
        }
        //**HOLD blk Screen
        else if (fadeType == "FadeInAndOut")
        {
            // FadeIn black screen
            if (!fadeInOrOut)
            {
                if (rend.color.a < fadeMax)
                {
                    // EnterScreen and BonusGame use a fixed 0.02 step, which takes 50 frames from
                    // 0 to 1. Other types add 0.1 to fadeSpd, so 0.05 becomes 0.15 and takes about
                    // 7 frames.
                    if(fadeInOutType == "EnterScreen" || fadeInOutType == "BonusGame")
                    {
                        alpha += 0.02f;
                    }
                    else
                    {
                        alpha += fadeSpd + 0.1f;
                    }
                    rend.color = new Color(0f, 0f, 0f, alpha);
                }
                else
                {
                    // This runs on the single frame when the peak is reached. Setting fadeInOrOut
                    // afterwards sends every later frame to the fade-down branch, so the action
                    // runs only once per cycle.
                    switch (fadeInOutType)
                    {
                        case "FullMenu":
                            if (!menuOpenInOrOut)
                            {
                                fullMenu.SetMenuActive(openMenuType);
                                menuOpenInOrOut = true;
                            }
                            else
                            {
                                fullMenu.CloseMenu();
                                menuOpenInOrOut = false;
                            }
                            break;

                        case "EnterScreen":
                            enterScreen.CloseSplashScreen();
                            slotGameEngine.SetTut();
                            break;


                        case "BonusGame":

                            // The same toggle as the menu: odd cycles set up the bonus game and
                            // even cycles tear it down.
                            if(bonusOpenInOrOut)
                            {
                                bonusOpenInOrOut = false;
                                slotGameEngine.SetUpBonusGame(false);
                            }
                            else
                            {
                                slotGameEngine.SetUpBonusGame(true);
                                bonusOpenInOrOut = true;
                            }
                            
                            break;
                    }

                    fadeInOrOut = true;
                }

            }
            // FadeOut Black screen
            else
            {
                if (rend.color.a > 0)
                {
                    if (fadeInOutType == "EnterScreen" || fadeInOutType == "BonusGame")
                    {
                        alpha -= 0.02f;
                    }
                    else
                    {
                        alpha -= fadeSpd + 0.1f;
                    }
                    rend.color = new Color(0f, 0f, 0f, alpha);
                   
                }
                else
                {
                    // The win and balance are updated only at the end of a cycle that closed the
                    // bonus, and only after the screen is clear again.
                    if(fadeInOutType == "BonusGame" && !bonusOpenInOrOut)
                    {
                        slotGameEngine.SetWinAndBalance();
                    }
                    

                    // This clears the whole cycle state, so the next FadeInAndOut starts from zero
                    // alpha on the fade-up branch.
                    alpha = 0f;
                    fadeType = "";
                    fadeInOrOut = false;
                    gameObject.SetActive(false);
                    fadeInOutType = "";
                    
                    
                }
            }



        }

       
    }



}
