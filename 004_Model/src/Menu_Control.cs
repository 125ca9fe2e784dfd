/*
 * Drives the roulette screen's menus. Start caches scene objects by name and fills button and
 * label text from TextFile keys, and later calls toggle buttons, the settings, tutorial and notice
 * panels, and the dimming overlay. OpenCloseMenu, ChangeTut and SetNoticeTxt share the MiniMenu
 * object and the BlackOver fade, so the lookups in Start must have run first. A PlayerPrefs value
 * of 0 for FirstTUT, Vibrate or Sound turns the matching behaviour on, and GetInt also returns 0
 * when a key is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Control : MonoBehaviour
{
    private GameObject miniMenu;
    /// <summary>
    /// These are public, yet Start overwrites each one with the Buttons found under a fixed child
    /// name.
    /// </summary>
    public Buttons spinBtn;
    public Buttons rebetBtn;
    public Buttons undoBtn;
    public Buttons clearBtn;
    public Buttons tutBtn;
    public Buttons backBtn;
    public Buttons settBtn;
    private Fade blackOver;
    private TextFile textFile;
    private Roulette_Control rouletteControl;
    private Roulette_OnlineCalls rouletteOnlineCalls;
    private SpriteRenderer tutImg;

    /// <summary>
    /// SetNoticeTxt sets this to 1 or 2 to classify the current notice.
    /// </summary>
    [HideInInspector]
    public int noticeType_Int;
    /// <summary>
    /// True while a notice is shown; SetNoticeTxt and the Notice case of OpenCloseMenu set it, and
    /// closing that notice clears it.
    /// </summary>
    [HideInInspector]
    public bool inNotice;

    private TextMesh oddTxt;
    private TextMesh evenTxt;
    private TextMesh historyTxt;
    private TextMesh creditsTxt;
    private TextMesh winTxt;
    private TextMesh betTxt;
    private GameObject startGameBtn;
    private GameObject exitBtn;
    private GameObject tutBtn_Right;
    private GameObject tutBtn_Left;
    private GameObject tut4Txt;
    /// <summary>
    /// Current tutorial page, kept between 0 and 3 by ChangeTut.
    /// </summary>
    private int tutInt;
    private TextMesh tutTxt;
    private TextMesh soundCreditsTxt;

    private GameObject noticeMenu;
    private TextMesh noticeHeading;
    private TextMesh noticeTxt;


    /// <summary>
    /// Latches once the start button has been revealed on the last tutorial page, so that happens
    /// only once per component.
    /// </summary>
    private bool firstTut;

    // Start is called before the first frame update
    void Start()
    {
        // Every lookup depends on fixed scene names and paths, so renaming an object in the scene
        // breaks it.
        blackOver = GameObject.Find("Main Camera").transform.Find("BlackOver").GetComponent<Fade>();
        rouletteControl = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
        rouletteOnlineCalls = GameObject.Find("Roulette_OnlineCalls").GetComponent<Roulette_OnlineCalls>();
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        miniMenu = GameObject.Find("Main Camera").transform.Find("MiniMenu").gameObject;
        tut4Txt = miniMenu.transform.Find("TutorialMenu").transform.Find("Tut_4Txt").gameObject;
        tutBtn_Right = miniMenu.transform.Find("TutorialMenu").transform.Find("RightArr").gameObject;
        tutBtn_Left = miniMenu.transform.Find("TutorialMenu").transform.Find("LeftArr").gameObject;
        startGameBtn = miniMenu.transform.Find("Continue_Btn").gameObject;
        exitBtn = miniMenu.transform.Find("Back_Btn").gameObject;
        tutTxt = miniMenu.transform.Find("TutorialMenu").transform.Find("Tut_Txt").GetComponent<TextMesh>();
        tutImg = miniMenu.transform.Find("TutorialMenu").transform.Find("Tut_Img").GetComponent<SpriteRenderer>();

        // The notice panel hangs under Camera, not under Main Camera like MiniMenu.
        noticeMenu = GameObject.Find("Camera").transform.Find("NoticeMenu").gameObject;
        noticeHeading = noticeMenu.transform.Find("NoticeHeading").GetComponent<TextMesh>();
        noticeTxt = noticeMenu.transform.Find("Notice_Info").GetComponent<TextMesh>();

        spinBtn = transform.Find("Spin_Btn").GetComponent<Buttons>();
        rebetBtn = transform.Find("Rebet_Btn").GetComponent<Buttons>();
        undoBtn = transform.Find("Undo_Btn").GetComponent<Buttons>();
        clearBtn = transform.Find("Clear_Btn").GetComponent<Buttons>();
        tutBtn = miniMenu.transform.Find("SettingsMenu").transform.Find("Tut_Btn").GetComponent<Buttons>();
        backBtn = miniMenu.transform.Find("Back_Btn").GetComponent<Buttons>();
        settBtn = GameObject.Find("Camera").transform.Find("TopBar").transform.Find("Settings_Btn").GetComponent<Buttons>();

        // Labels come from TextFile keys, so text changes belong in that data, not here.
        spinBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("Spin");
        rebetBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("Rebet");
        undoBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("Undo");
        clearBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("Clear");

        oddTxt = GameObject.Find("Odd_Txt").GetComponent<TextMesh>();
        evenTxt = GameObject.Find("Even_Txt").GetComponent<TextMesh>();
        historyTxt = GameObject.Find("History_Txt").GetComponent<TextMesh>();
        creditsTxt = GameObject.Find("Camera").transform.Find("TopBar").transform.Find("Credits_Txt").GetComponent<TextMesh>();
        soundCreditsTxt = miniMenu.transform.Find("SettingsMenu").transform.Find("SoundCredits_Txt").GetComponent<TextMesh>();
        winTxt = GameObject.Find("Camera").transform.Find("TopBar").transform.Find("Win_Txt").GetComponent<TextMesh>();
        betTxt = GameObject.Find("Camera").transform.Find("TopBar").transform.Find("Bet_Txt").GetComponent<TextMesh>();

        oddTxt.text = textFile.GetText("Odd");
        evenTxt.text = textFile.GetText("Even");
        historyTxt.text = textFile.GetText("History");
        creditsTxt.text = textFile.GetText("Credits");
        winTxt.text = textFile.GetText("Win");
        betTxt.text = textFile.GetText("Bet");
        noticeHeading.text = textFile.GetText("CasinoInfo");
        soundCreditsTxt.text = textFile.GetText("SoundCredits");

        startGameBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("StartGame");
        tut4Txt.transform.Find("TutRebet_Txt").GetComponent<TextMesh>().text = textFile.GetText("Rebet");
        tut4Txt.transform.Find("TutUndo_Txt").GetComponent<TextMesh>().text = textFile.GetText("Undo");
        tut4Txt.transform.Find("TutClear_Txt").GetComponent<TextMesh>().text = textFile.GetText("Clear");
    }
    
    public void SetButtonActiveInactive(Buttons btn, bool active)
    {
        // Reactivating resets the sprite to btn_Up so that a pressed look left from before hiding
        // is not shown; a null spriteRend skips that step.
        if (active)
        {
            btn.gameObject.SetActive(true);
            if (btn.spriteRend != null)
            {
                btn.spriteRend.sprite = btn.btn_Up;
            }
        }
        else
        {
            btn.gameObject.SetActive(false);
        }
    }

    public void SetSettingBtnActiveInactive(bool active)
    {
        settBtn.gameObject.SetActive(active);
    }

    public void OpenCloseMenu(string menuType, bool openClose)
    {
        // Both sub-panels are hidden first, so each case starts from a known state and an unknown
        // menuType only does this.
        miniMenu.transform.Find("SettingsMenu").gameObject.SetActive(false);
        miniMenu.transform.Find("TutorialMenu").gameObject.SetActive(false);

        switch (menuType)
        {
            case "Settings":
                if (openClose == true)
                {
                    exitBtn.SetActive(true);
                    blackOver.fadeTill = 0.6f;
                    blackOver.fadeState = "FadeIn";
                    blackOver.gameObject.SetActive(true);

                    miniMenu.SetActive(true);
                    miniMenu.transform.Find("SettingsMenu").gameObject.SetActive(true);
                    // spriteRend is fetched with GetComponent before it is written, so the reset
                    // works even if it was never assigned.
                    backBtn.spriteRend = backBtn.GetComponent<SpriteRenderer>();
                    backBtn.spriteRend.sprite = backBtn.btn_Up;
                }
                else
                {
                    // Closing hides MiniMenu at once but only starts the overlay's fade-out.
                    miniMenu.SetActive(false);
                    blackOver.fadeState = "FadeOut";
                }
                break;
            case "Tutorial":
                // Switches panels inside MiniMenu, which stays open; closing returns to the
                // settings panel and resets the tutorial button sprite.
                if(openClose == true)
                {
                    miniMenu.transform.Find("TutorialMenu").gameObject.SetActive(true);
                    miniMenu.transform.Find("SettingsMenu").gameObject.SetActive(false);
                }
                else
                {
                    miniMenu.transform.Find("TutorialMenu").gameObject.SetActive(false);
                    miniMenu.transform.Find("SettingsMenu").gameObject.SetActive(true);
                    tutBtn.spriteRend.sprite = tutBtn.btn_Up;
                }
                break;
            case "FirstTutorial":
                // Acts only while FirstTUT is 0; otherwise this case does nothing beyond hiding
                // both sub-panels above. Unlike Settings, it leaves exitBtn as it is.
                if (PlayerPrefs.GetInt("FirstTUT") == 0)
                {
                    if (openClose == true)
                    {
                        blackOver.fadeTill = 0.6f;
                        blackOver.fadeState = "FadeIn";
                        blackOver.gameObject.SetActive(true);

                        miniMenu.SetActive(true);

                        backBtn.spriteRend = backBtn.GetComponent<SpriteRenderer>();
                        backBtn.spriteRend.sprite = backBtn.btn_Up;
                        miniMenu.transform.Find("TutorialMenu").gameObject.SetActive(true);
                    }
                    else
                    {
                        miniMenu.transform.Find("TutorialMenu").gameObject.SetActive(false);
                        miniMenu.transform.Find("SettingsMenu").gameObject.SetActive(true);
                        tutBtn.spriteRend.sprite = tutBtn.btn_Up;
                    }
                }
                break;
            case "Notice":
                if (openClose == true)
                {
                    blackOver.fadeTill = 0.6f;
                    blackOver.fadeState = "FadeIn";
                    blackOver.gameObject.SetActive(true);

                    // Notice uses the separate noticeMenu and sets inNotice along with its
                    // visibility.
                    noticeMenu.SetActive(true);
                    inNotice = true;
                }
                else
                {
                    inNotice = false;
                    noticeMenu.SetActive(false);
                    blackOver.fadeState = "FadeOut";
                }
                break;
        }
    }

    public void ChangeTut(bool dir)
    {
        // dir false moves forward and true moves back, clamped to 0..3; at a limit the current
        // page is redrawn unchanged.
        if (dir == false)
        {
            if (tutInt < 3)
            {
                tutInt++;
            }
        }
        else
        {
            if (tutInt > 0)
            {
                tutInt--;
            }
        }

        switch (tutInt)
        {
            case 0:
                tutBtn_Left.SetActive(false);
                tutTxt.text = textFile.GetText("Tut_1");
                tutImg.sprite = rouletteControl.tut_1;
                break;
            case 1:
                // The left arrow is shown only when arriving at page 1 from page 0, the only page
                // that hides it.
                if (dir == false)
                {
                    tutBtn_Left.SetActive(true);
                    tutBtn_Left.GetComponent<Buttons>().spriteRend.sprite = tutBtn_Left.GetComponent<Buttons>().btn_Up;
                }
                tutTxt.text = textFile.GetText("Tut_2");
                tutImg.sprite = rouletteControl.tut_2;
                break;
            case 2:
                // Likewise, the right arrow comes back only when stepping back from page 3, which
                // hides it.
                if (dir == true)
                {
                    tutBtn_Right.SetActive(true);
                    tutBtn_Right.GetComponent<Buttons>().spriteRend.sprite = tutBtn_Right.GetComponent<Buttons>().btn_Up;
                }
                tutTxt.text = textFile.GetText("Tut_3");
                tutImg.sprite = rouletteControl.tut_3;
                // Example: from page 3, dir true gives tutInt 2, which restores the right arrow
                // and hides tut4Txt.
                tut4Txt.SetActive(false);
                break;
            case 3:
                // The start button appears only on the first visit to the last page while FirstTUT
                // is 0.
                if (firstTut == false)
                {
                    if (PlayerPrefs.GetInt("FirstTUT") == 0)
                    {
                        startGameBtn.SetActive(true);
                        firstTut = true;
                    }
                }

                tut4Txt.SetActive(true);
                tutBtn_Right.SetActive(false);
                tutTxt.text = textFile.GetText("Tut_4");
                tutImg.sprite = rouletteControl.tut_4;
                break;
        }
    }

    public void SetNoticeTxt(string noticeType)
    {
        inNotice = true;
        exitBtn.SetActive(false);

        // A stored 0 means enabled, which is also the result for an unset key.
        if (PlayerPrefs.GetInt("Vibrate") == 0)
        {
            Handheld.Vibrate();
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            rouletteControl.audioSource2.clip = rouletteControl.error;
            rouletteControl.audioSource2.Play();
        }

        // noticeType must hold at least three '|'-separated parts, or reading noticeInfo[2] throws
        // IndexOutOfRangeException.
        string[] noticeInfo = noticeType.Split('|');
        Debug.Log(noticeInfo[2]);

        // Type 1 is used during the splash or for the text Error #1000, and type 2 for everything
        // else.
        if (rouletteOnlineCalls.isInSplash == true)
        {
            noticeType_Int = 1;
        }
        else
        {
            if (noticeInfo[2] == "Error #1000")
            {
                noticeType_Int = 1;
            }
            else
            {
                noticeType_Int = 2;
            }
        }

        // Example: "Title|Info|Error #1000" shows "Title:", then "Info", then "Error #1000" on
        // separate lines, with type 1 even outside the splash.
        noticeTxt.text = noticeInfo[0] + ":\n" + noticeInfo[1] + "\n" + noticeInfo[2];

        // Reuses the start button as a Continue button; exitBtn was hidden above so the notice
        // must be dismissed through it. The button sits in MiniMenu, closed while playing.
        miniMenu.SetActive(true);
        startGameBtn.SetActive(true);
        startGameBtn.transform.Find("Txt").GetComponent<TextMesh>().text = textFile.GetText("Continue");
    }
}
