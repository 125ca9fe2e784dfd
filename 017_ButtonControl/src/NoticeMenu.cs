/*
 * Shows a notice panel for error messages passed in as a '|'-separated string and opens or closes
 * it with animations and a dimmed backdrop. Start looks up the scene objects and the panel's
 * children, so it must run before either public method is called. SetNoticeType parses the
 * message, sets the shared static noticeType_Int and then calls NoticeMenuOpenAndClose, which
 * toggles the panel between shown and hidden on each call.
 */
using UnityEngine;
using System;

public class NoticeMenu : MonoBehaviour
{

	private SlotOnlineControl.SlotOnlineCalls slotOnlineCalls;
	private FadingSprite blackFade;
	private TextFile textFile;
	private TextMesh heading_Txt;
	private TextMesh info_Txt;
	private Animation anim;
	/// <summary>
	/// True while the panel is shown; each call to NoticeMenuOpenAndClose flips it.
	/// </summary>
	bool openOrClose;
	/// <summary>
	/// Static, so other classes can read which category the last notice was: 1, 2 or 3.
	/// </summary>
	public static int noticeType_Int;

	private GameObject ok_Btn;

	void Start ()
	{
		slotOnlineCalls = GameObject.Find ("SlotOnlineCalls").GetComponent<SlotOnlineControl.SlotOnlineCalls> ();
		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();
		blackFade = GameObject.Find ("BlackFade_Hold").transform.Find ("BlackFade").GetComponent<FadingSprite> ();
		ok_Btn = transform.Find ("Notice_Btn").gameObject;
		heading_Txt = transform.Find ("Heading_Txt").GetComponent<TextMesh> ();
		info_Txt = transform.Find ("Info_Txt").GetComponent<TextMesh> ();
		anim = GetComponent<Animation> ();
		heading_Txt.text = textFile.GetText ("Casino Information");
	}
		
	public void NoticeMenuOpenAndClose (string noticeOpenType)
	{
		// Calling this while the panel is already open closes it instead, whatever noticeOpenType
		// is passed.
		if (!openOrClose) {
			anim.Play ("NoticeMenuShow");
			blackFade.gameObject.SetActive (true);
			blackFade.fadeMax = 0.6f;
			blackFade.gameObject.transform.localPosition = new Vector3 (0, 0, -3.71f);
			blackFade.fadeType = "FadeIn";
			openOrClose = true;
			// This one string selects a different panel and backdrop position; any other value
			// uses the default depth of -13.
			if (noticeOpenType == "Huawei")
			{
				transform.localPosition = new Vector3 (0, -20, -25);
				blackFade.gameObject.transform.localPosition = new Vector3 (0, 0, -19f);
			}
			else
				transform.localPosition = new Vector3 (0, 0, -13);
		} else {
			anim.Play ("NoticeMenuHide");
			blackFade.fadeType = "FadeOut";
			openOrClose = false;
		}
	}

	public void SetNoticeType (string errorNoticeType)
	{
		// The string needs at least three fields, because index 2 is read below.
		string[] errorNoticeArr = errorNoticeType.Split ('|');
		ok_Btn.SetActive (true);
		Debug.Log (errorNoticeArr [2]);
		if (SlotOnlineControl.SlotOnlineCalls.isInSplashScreen) {
			noticeType_Int = 1;
			NoticeMenuOpenAndClose ("Huawei");
		} else {
			// Category rules: a splash-screen notice or "Error #1000" gives 1, "Error #1001" or
			// "Error #0004" gives 3, and any other code gives 2.
			if (errorNoticeArr [2] == "Error #1000")
				noticeType_Int = 1;

			else if (errorNoticeArr [2] == "Error #1001" || errorNoticeArr [2] == "Error #0004")
				noticeType_Int = 3;
			
			else
				noticeType_Int = 2;

			NoticeMenuOpenAndClose ("SlotCall");
		}
			// For "A|B|C" the text becomes "A:", then "B", then "C" on separate lines.
			info_Txt.text = errorNoticeArr [0] + ":" + "\n" + errorNoticeArr [1] + "\n" + errorNoticeArr [2];
	}
}
