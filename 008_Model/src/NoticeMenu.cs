/*
 * Shows the notice panel for an error message and classifies it. DisplayNotice fades in the menu
 * backdrop, plays an error sound if sound is on, switches the menu to its Notice child, and splits
 * the message into parts. It sets noticeType from the third part, or forces type 1 while the
 * splash screen is up. Start must run first because it fills every reference DisplayNotice uses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NoticeMenu : MonoBehaviour {

    private Slots_SetUp slotSetUp;
    private TextFile textfile;
    private SlotOnlineCalls sOC;

    private GameObject menu;

    private TextMesh heading;
    private TextMesh info;
    private Buttons noticeMenuBtn;

    public int noticeType;


    

    // Use this for initialization
    void Start () {

        slotSetUp = GameObject.Find("Slots_SetUp").GetComponent<Slots_SetUp>();
        textfile = GameObject.Find("TextFile").GetComponent<TextFile>();
        sOC = GameObject.Find("Slots_OnlineCalls").GetComponent<SlotOnlineCalls>();

        // The menu is found under Main Camera by name, so renaming any object in this path breaks
        // the lookup.
        menu = GameObject.Find("Main Camera").transform.Find("Menu").gameObject;
        heading = menu.transform.Find("Notice").transform.Find("Heading").GetComponent<TextMesh>();
        info = menu.transform.Find("Notice").transform.Find("InfoTxt").GetComponent<TextMesh>();
        noticeMenuBtn = GameObject.Find("Main Camera").transform.Find("Menu").transform.Find("Notice").transform.Find("NoticeBtn").GetComponent<Buttons>();
        heading.text = textfile.GetText("Casino Information");

    }

    #region Display Notice
    public void DisplayNotice(string errorNoticeType) {

        menu.GetComponent<FadeBackdrop>().SetFade(true, false);
        // Resets the OK button to its up sprite so a press left over from the last notice doesn't
        // show.
        noticeMenuBtn.GetComponent<SpriteRenderer>().sprite = noticeMenuBtn.btn_Up;

        // A stored Sound value of 0 means sound is on; a missing key also reads as 0.
        if (PlayerPrefs.GetInt("Sound") == 0) {
            slotSetUp.sound2.clip = slotSetUp.incorrect;
            slotSetUp.sound2.Play();
        }

        menu.SetActive(true);
        menu.transform.Find("Settings").gameObject.SetActive(false);
        menu.transform.Find("Splash").gameObject.SetActive(false);
        menu.transform.Find("Notice").gameObject.SetActive(true);

        // The message must hold at least three '|'-separated parts, or indexing errors[2] throws.
        string[] errors = errorNoticeType.Split('|');
        Debug.Log(errors[2]);

        // Type 1 for error 1000 or any error during splash, 3 for errors 1001 and 0004, and 2
        // otherwise.
        if (sOC.isInSplashScreen) {
            noticeType = 1;
        }
        else {

            if (errors[2] == "Error #1000") {
                noticeType = 1;
            }
            else if (errors[2] == "Error #1001" || errors[2] == "Error #0004") {
                noticeType = 3;
            }
            else {
                noticeType = 2;
            }
        }

        // For "Title|Detail|Error #1000" the text becomes "Title:\nDetail\nError #1000".
        info.text = errors[0] + ":\n" + errors[1] + "\n" +  errors[2] + "";
    }
    #endregion
}
