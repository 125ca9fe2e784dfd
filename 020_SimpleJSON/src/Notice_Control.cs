/*
 * Shows an error notice: Start looks up the shared controllers and the notice's buttons, character
 * image and header by scene object name, and SetNoticeType later fills the notice from a
 * pipe-separated message. Start must have run before SetNoticeType, because every reference
 * SetNoticeType uses is assigned there.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Notice_Control : MonoBehaviour {
     
	private TextFile textFile;
    private Game_Control GC;
    private SpriteHolder SH;
    private SoundManager SM;
    
    /// <summary>
    /// Notice kind chosen by SetNoticeType: 1 when the exit button is shown, 2 or 3 when the reset
    /// button is shown.
    /// </summary>
    public int noticeType_Int;

    public Text info_Txt;
    private int noticeErrorCount;

    private GameObject exitBtn;
    private GameObject resetBtn;
    private GameObject speechBubble;
    private Image charImg;
	private Image noticeHeaderImg;

    private int charInt;

    void Start() {
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        GC = GameObject.Find("Game_Control").GetComponent<Game_Control>();
        SH = GameObject.Find("SpriteHolder").GetComponent<SpriteHolder>();
        SM = GameObject.Find("SoundAndMusic").GetComponent<SoundManager>();

        exitBtn = GameObject.Find("Canvas").transform.Find("Notice").transform.Find("NoticeBtns").transform.Find("ExitBtn").gameObject;
        resetBtn = GameObject.Find("Canvas").transform.Find("Notice").transform.Find("NoticeBtns").transform.Find("NoticeOK_Btn").gameObject;
        speechBubble = GameObject.Find("Canvas").transform.Find("Notice").transform.Find("CharAnim").transform.Find("SpeechBubble").gameObject;
        charImg = GameObject.Find("Canvas").transform.Find("Notice").transform.Find("CharAnim").transform.Find("KingImg").GetComponent<Image>();
		noticeHeaderImg = GameObject.Find("Canvas").transform.Find("Notice").transform.Find("TopHolder").transform.Find("NoticeHeaderImgTxt").GetComponent<Image>();

        noticeHeaderImg.sprite = textFile.GetSprite("Notice");
    }

    /// <summary>
    /// Every call plays a sound and adds 1 to the "&lt;gameName&gt;_InError" stat before choosing
    /// which button to show.
    /// </summary>
    public void SetNoticeType(string errorNoticeType) {
        SM.PlaySound("Incorrect");
		StatTracker.instance.AddIntStat(GC.gameName + "_InError", 1);
        
		resetBtn.SetActive(false);
        exitBtn.SetActive(false);

        // The message needs at least three '|' fields; parse[2] holds the error code and is read
        // on every path.
        string[] parse = errorNoticeType.Split('|');

        // Outside of play, every error shows the exit button, whatever the error code.
        if (!GC.isInPlay) {
            noticeType_Int = 1;
            exitBtn.SetActive(true);

        } else {

            // During play, "Error #1000" gets the exit button (type 1), "Error #1001" or "Error
            // #0004" gets reset (type 3), and any other code gets reset (type 2).
            if (parse[2] == "Error #1000") {
                noticeType_Int = 1;
                exitBtn.SetActive(true);
            } else if ( parse[2] == "Error #1001" || parse[2] == "Error #0004" ) {
                noticeType_Int = 3;
                resetBtn.SetActive(true);
            } else {
                noticeType_Int = 2;
                resetBtn.SetActive(true);
            }
        }

        // For example, "A|B|Error #1001" is shown as "A:", then "B", then "Error #1001" on three
        // lines.
        info_Txt.text = parse[0] + ":\n" + parse[1] + "\n" + parse[2];

        // Cycles charInt through 0, 1, 2, then back to 0.
        if (charInt < 2) {
            charInt++;
        } else { charInt = 0; }

    }

}
