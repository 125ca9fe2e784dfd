/*
 * One component class serves every clickable sprite in the scene, with button_Type choosing its
 * role. Start looks up only the scene objects that role needs and starts Spin, Undo, Clear, Rebet
 * and Tut_Left hidden. Mouse press, release and drag are ignored while AdController.Showing is
 * true. Otherwise a press swaps in the down sprite, records a stat, acts on Roulette_Control,
 * Bet_Obj, BetHistory_Control, Menu_Control or SplashScreen, and plays a sound unless the Sound
 * preference is nonzero. The Sound, Music and Vibrate toggles store 1 in PlayerPrefs for off and 0
 * for on.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    /// <summary>
    /// Set in Start only for the AddBet and MinusBet types; on other buttons it stays null.
    /// </summary>
    private Bet_Obj betObj;
    private BetHistory_Control betHistory;
    private Roulette_Control rouletteControl;
    private Roulette_OnlineCalls rouletteOnlineCall;
    private Menu_Control menuCont;
    /// <summary>
    /// Set only on the Tut button: the MiniMenu's Back_Btn, whose inSideSettings flag a Tut press
    /// raises so that Back closes the tutorial instead of the settings.
    /// </summary>
    private Buttons backBtn;
    private SplashScreen splashScreen;

    public enum ButtonType { Spin, Clear, AddBet, MinusBet, Undo, Rebet, Tut, Awards, Settings, Back, Sound, Music, Vibrate, Tut_Right, Tut_Left, Play, StartGame, TutDrag, }
    /// <summary>
    /// Set in the Inspector; it selects the branch taken in Start, OnTapDown and OnMouseDrag.
    /// </summary>
    public ButtonType button_Type;
    public Sprite btn_Up;
    public Sprite btn_Down;
    /// <summary>
    /// inactiveIcon is shown while a toggle is off (preference 1), and activeIcon while it is on.
    /// </summary>
    public Sprite inactiveIcon;
    public Sprite activeIcon;
    /// <summary>
    /// For Sound, Music and Vibrate, true means the setting is off; it starts false and Start
    /// raises it from the saved preference.
    /// </summary>
    bool active = false;
    [HideInInspector]
    public bool inNotice;
    [HideInInspector]
    public bool inSideSettings;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public SpriteRenderer icon;
    /// <summary>
    /// Press position and current pointer position for the TutDrag swipe; isDragged limits each
    /// press to one page change.
    /// </summary>
    Vector3 mouseDragPos_1;
    Vector3 mouseDragPos_2;
    bool isDragged;

    // Use this for initialization
    void Start() 
    {
        // Every button caches its sprite renderer and Roulette_Control; the switch then adds the
        // references its own type needs.
        spriteRend = GetComponent<SpriteRenderer>();
        rouletteControl = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();

        switch (button_Type)
        {
            case ButtonType.Spin:
                // Starts inactive, so it takes no clicks until it is activated again.
                gameObject.SetActive(false);
                break;
            case ButtonType.AddBet:
                betObj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                break;
            case ButtonType.MinusBet:
                betObj = GameObject.Find("Bet_Obj").GetComponent<Bet_Obj>();
                break;
            case ButtonType.Undo:
                betHistory = GameObject.Find("BetHistory_Control").GetComponent<BetHistory_Control>();
                gameObject.SetActive(false);
                break;
            case ButtonType.Clear:
                betHistory = GameObject.Find("BetHistory_Control").GetComponent<BetHistory_Control>();
                gameObject.SetActive(false);
                break;
            case ButtonType.Rebet:
                gameObject.SetActive(false);
                break;
            case ButtonType.Settings:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                break;
            case ButtonType.Back:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                rouletteOnlineCall = GameObject.Find("Roulette_OnlineCalls").GetComponent<Roulette_OnlineCalls>();
                break;
            case ButtonType.StartGame:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                rouletteOnlineCall = GameObject.Find("Roulette_OnlineCalls").GetComponent<Roulette_OnlineCalls>();
                break;
            case ButtonType.Sound:
                icon = transform.Find("Icon").GetComponent<SpriteRenderer>();
                // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the icon and
                // active keep the on state.
                if(PlayerPrefs.GetInt("Sound") == 1)
                {
                    icon.sprite = inactiveIcon;
                    active = true;
                }
                break;
            case ButtonType.Music:
                icon = transform.Find("Icon").GetComponent<SpriteRenderer>();
                if (PlayerPrefs.GetInt("Music") == 1)
                {
                    icon.sprite = inactiveIcon;
                    active = true;
                }
                break;
            case ButtonType.Vibrate:
                icon = transform.Find("Icon").GetComponent<SpriteRenderer>();
                if (PlayerPrefs.GetInt("Vibrate") == 1)
                {
                    icon.sprite = inactiveIcon;
                    active = true;
                }
                break;
            case ButtonType.Tut_Right:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                break;
            case ButtonType.Tut_Left:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                gameObject.SetActive(false);
                break;
            case ButtonType.TutDrag:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                break;
            case ButtonType.Tut:
                menuCont = GameObject.Find("Menu").GetComponent<Menu_Control>();
                // GameObject.Find only sees active objects, so MiniMenu must be active when this
                // Start runs.
                backBtn = GameObject.Find("MiniMenu").transform.Find("Back_Btn").GetComponent<Buttons>();
                break;
            case ButtonType.Play:
                splashScreen = GameObject.Find("SplashScreen").GetComponent<SplashScreen>();
                break;
        }
    }

    void OnMouseDown()
    {
        // While an ad is showing, the press is dropped entirely: no sprite change and no action.
        if (!AdController.Showing)
        {
            OnTapDown(GetComponent<Buttons>().button_Type);
        }
    }

    void OnMouseUp()
    {
        if (!AdController.Showing)
        {
            OnTapUp();
        }
    }

    /// <summary>
    /// Public so it can be called without a mouse event; every action runs on press, and OnTapUp
    /// only restores the sprite.
    /// </summary>
    public void OnTapDown(ButtonType type)
    {
        // spriteRend is null when the object has no SpriteRenderer; then only the action runs.
        if (spriteRend != null)
        {
            spriteRend.sprite = btn_Down;
        }

        switch (button_Type)
        {
            case ButtonType.Spin:
                StatTracker.instance.AddIntStat("cr_spin", 1);
                // Spin only sets the game state to SpinWheel and plays a click.
                rouletteControl.GameState.State = Model.State.SpinWheel;
				PlaySound("Click");
                break;
            case ButtonType.AddBet:
                // Skips the press while a previous AddOrMinusBet is still marked as running.
                if(!betObj.waitForAddOrMinusToEnd)
                {
                    betObj.AddOrMinusBet("Add");
                    PlaySound("Click");
                }
                break;
            case ButtonType.MinusBet:
                if (!betObj.waitForAddOrMinusToEnd)
                {
                    betObj.AddOrMinusBet("Minus");
                    PlaySound("Click");
                }
                break;
            case ButtonType.Undo:
                StatTracker.instance.AddIntStat("cr_undo", 1);
                betHistory.UndoDecision();
                PlaySound("Click");
                break;
            case ButtonType.Clear:
                StatTracker.instance.AddIntStat("cr_clear", 1);
                betHistory.ClearHistory();
                PlaySound("Click");
                break;
            case ButtonType.Rebet:
                StatTracker.instance.AddIntStat("cr_rebet", 1);
                // Rebet hides itself after use.
                rouletteControl.SetRebet();
                PlaySound("Click");
                gameObject.SetActive(false);
                break;
            case ButtonType.Settings:
                // Settings opens only when no menu is open, and sets inMenu so repeated presses do
                // nothing until Back or StartGame clears it.
                if (!rouletteControl.inMenu)
                {
                    StatTracker.instance.AddIntStat("cr_sett", 1);
                    menuCont.OpenCloseMenu("Settings", true);
                    rouletteControl.inMenu = true;

                    PlaySound("MenuUp");
                }
                break;
            case ButtonType.Back:
                // With no notice open, Back closes either the settings or, if Tut raised
                // inSideSettings, the tutorial; closing the tutorial also stores FirstTUT as 1.
                // With a notice open, noticeType_Int picks the action: 1 logs play time and quits,
                // 2 reloads the game scene, and any other value does nothing.
                if (!menuCont.inNotice)
                {
                    if(!inSideSettings)
                    {
                        menuCont.OpenCloseMenu("Settings", false);
                        rouletteControl.inMenu = false;
                    }
                    else
                    {
                        menuCont.OpenCloseMenu("Tutorial", false);
                        inSideSettings = false;
                        PlayerPrefs.SetInt("FirstTUT", 1);
                    }

                    PlaySound("MenuClose");
                }
                else
                {
                    if (menuCont.noticeType_Int == 1)
                    {
                        // Time.time is seconds since startup as a float; Convert.ToInt32 rounds it
                        // to the nearest integer, so 90.6 is logged as 91.
                        StatTracker.instance.AddIntStat("cr_playtime", Convert.ToInt32(Time.time));
                        StatTracker.instance.OverrideUpload();
                        ParameterScript.Quit();
                    }
                    else if (menuCont.noticeType_Int == 2)
                    {
                        // Only the game's own scene is reloaded; the lobby that loaded it stays.
                        SceneManager.UnloadSceneAsync(gameObject.scene);
                        SceneManager.LoadScene("Roulette_Game", LoadSceneMode.Additive);
                    }
                }
                break;
            case ButtonType.StartGame:
                // StartGame mirrors Back, but it always stores FirstTUT, keeps inMenu true after
                // closing the tutorial, and hides itself whichever branch ran.
                if (!menuCont.inNotice)
                {
                    if (!inSideSettings)
                    {
                        menuCont.OpenCloseMenu("Settings", false);
                        rouletteControl.inMenu = false;
                    }
                    else
                    {
                        menuCont.OpenCloseMenu("Tutorial", false);
                        inSideSettings = false;
                        rouletteControl.inMenu = true;
                    }

                    PlayerPrefs.SetInt("FirstTUT", 1);
                    PlaySound("MenuClose");
                }
                else
                {
                    if(menuCont.noticeType_Int == 1)
                    {
                        StatTracker.instance.AddIntStat("cr_playtime", Convert.ToInt32(Time.time));
                        StatTracker.instance.OverrideUpload();
                        ParameterScript.Quit();
                    }
                    else if(menuCont.noticeType_Int == 2)
                    {
                        // Only the game's own scene is reloaded; the lobby that loaded it stays.
                        SceneManager.UnloadSceneAsync(gameObject.scene);
                        SceneManager.LoadScene("Roulette_Game", LoadSceneMode.Additive);
                    }
                }

                gameObject.SetActive(false);
                break;
            case ButtonType.Tut_Right:

                // Tut_Right passes false and Tut_Left passes true to ChangeTut; the swipe in
                // OnMouseDrag uses the same mapping, with a rightward drag giving true.
                menuCont.ChangeTut(false);
                PlaySound("MenuSwipe");
                break;
            case ButtonType.Tut_Left:

                menuCont.ChangeTut(true);
                PlaySound("MenuSwipe");
                break;
            case ButtonType.TutDrag:

                // Clearing isDragged arms one page change for this press. The start position comes
                // from the first touch on Android and from the mouse in the Windows editor; on any
                // other platform it keeps its previous value.
                isDragged = false;
                if(rouletteControl.platform == RuntimePlatform.Android)
                {
                    mouseDragPos_1 = Input.GetTouch(0).position;
                }
                else if(rouletteControl.platform == RuntimePlatform.WindowsEditor)
                {
                    mouseDragPos_1 = Input.mousePosition;
                }
                break;
            case ButtonType.Sound:
                // Each toggle flips active, the icon and the saved preference together; the stat
                // name records the new state, so the first press on Sound logs cr_soundOff and
                // stores 1.
                if(!active)
                {
                    StatTracker.instance.AddIntStat("cr_soundOff", 1);
                    icon.sprite = inactiveIcon;
                    active = true;
                    PlayerPrefs.SetInt("Sound", 1);
                }
                else
                {
                    StatTracker.instance.AddIntStat("cr_soundOn", 1);
                    icon.sprite = activeIcon;
                    active = false;
                    PlayerPrefs.SetInt("Sound", 0);
                }
                PlaySound("Click");
                break;
            case ButtonType.Music:
                if (!active)
                {
                    StatTracker.instance.AddIntStat("cr_musicOff", 1);
                    icon.sprite = inactiveIcon;
                    active = true;
                    PlayerPrefs.SetInt("Music", 1);
                    // The Music toggle also stops or restarts musicSource1 at once, not just the
                    // saved preference.
                    rouletteControl.musicSource1.Stop();
                }
                else
                {
                    StatTracker.instance.AddIntStat("cr_musicOn", 1);
                    icon.sprite = activeIcon;
                    active = false;
                    PlayerPrefs.SetInt("Music", 0);
                    rouletteControl.musicSource1.Play();
                }
                PlaySound("Click");
                break;
            case ButtonType.Vibrate:
                if (!active)
                {
                    StatTracker.instance.AddIntStat("cr_vibOff", 1);
                    icon.sprite = inactiveIcon;
                    active = true;
                    PlayerPrefs.SetInt("Vibrate", 1);
                }
                else
                {
                    StatTracker.instance.AddIntStat("cr_vibOn", 1);
                    icon.sprite = activeIcon;
                    active = false;
                    PlayerPrefs.SetInt("Vibrate", 0);
                    // Vibrates once when vibration is switched back on, and never when it is
                    // switched off.
                    Handheld.Vibrate();
                }
                PlaySound("Click");
                break;
            case ButtonType.Tut:
                StatTracker.instance.AddIntStat("cr_tut", 1);
                menuCont.OpenCloseMenu("Tutorial", true);
                // Lets the Back button know that it is now closing the tutorial rather than the
                // settings.
                backBtn.inSideSettings = true;
                PlaySound("Click");
                break;
            case ButtonType.Play:
                StatTracker.instance.AddIntStat("cr_play", 1);
                // Play hands off to the splash screen through openGame, starts the music switch,
                // clears inMenu and then hides itself.
                splashScreen.openGame = true;
                PlaySound("Click");
                rouletteControl.StartSwitchMusic();
                rouletteControl.inMenu = false;
                gameObject.SetActive(false);
                break;
            case ButtonType.Awards:
                // Awards only plays the click.
                PlaySound("Click");
                break;
        }
    }

    /// <summary>
    /// Unity calls this every frame while the pointer is held after a press on this collider; only
    /// TutDrag reacts.
    /// </summary>
    void OnMouseDrag()
    {
        if (!AdController.Showing)
        {
            switch (button_Type)
            {
                case ButtonType.TutDrag:
                    if (!isDragged)
                    {
                        if (rouletteControl.platform == RuntimePlatform.Android)
                        {
                            mouseDragPos_2 = Input.GetTouch(0).position;
                        }
                        else if (rouletteControl.platform == RuntimePlatform.WindowsEditor)
                        {
                            mouseDragPos_2 = Input.mousePosition;
                        }

                        // The page changes once the pointer is more than 50 pixels right or left
                        // of the press point. For a press at x = 300, 351 calls ChangeTut(true)
                        // and 249 calls ChangeTut(false), while anything in between does nothing;
                        // isDragged then blocks further changes until the next press.
                        if (mouseDragPos_2.x > mouseDragPos_1.x + 50f)
                        {
                            menuCont.ChangeTut(true);
                            PlaySound("MenuSwipe");
                            isDragged = true;
                        }
                        else if (mouseDragPos_2.x < mouseDragPos_1.x - 50f)
                        {
                            menuCont.ChangeTut(false);
                            PlaySound("MenuSwipe");
                            isDragged = true;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Public counterpart of OnTapDown; it only restores the up sprite.
    /// </summary>
    public void OnTapUp()
    {
        if (spriteRend != null)
        {
            spriteRend.sprite = btn_Up;
        }
    }

    void PlaySound(string type)
    {
        // A Sound preference of 0, or no saved value, means sound is on; an unknown type keeps the
        // previous clip and replays it.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            switch (type)
            {
                case "Click":
                    // All button sounds share audioSource1, and Play restarts it, so a new click
                    // cuts off a sound that is still playing.
                    rouletteControl.audioSource1.clip = rouletteControl.btnClick;
                    break;
                case "MenuUp":
                    rouletteControl.audioSource1.clip = rouletteControl.menuUp;
                    break;
                case "MenuClose":
                    rouletteControl.audioSource1.clip = rouletteControl.menuClose;
                    break;
                case "MenuSwipe":
                    rouletteControl.audioSource1.clip = rouletteControl.menuSwipe;
                    break;
            }

            rouletteControl.audioSource1.Play();
        }
    }
}
