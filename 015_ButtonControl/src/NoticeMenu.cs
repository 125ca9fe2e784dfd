/*
 * Shows and hides a notice panel with an animation and a dimming overlay, and fills it from a
 * pipe-separated error string. SetNoticeType splits that string, sets the shared static
 * noticeType_Int code, opens the panel through NoticeMenuOpenAndClose and writes the text. Start
 * must run first because it looks up the overlay, text meshes and button by name.
 */
using UnityEngine;
using SlotOnlineControl;

public class NoticeMenu : MonoBehaviour{

	SlotOnlineCalls slotOnlineCalls;

	FadingSprite blackFade;
	TextFile textFile;

	TextMesh heading_Txt;
	TextMesh info_Txt;

	Animation anim;

	/// <summary>
	/// True while the panel is shown, and flipped by every call to NoticeMenuOpenAndClose.
	/// </summary>
	bool openOrClose;

	public static int noticeType_Int;

	GameObject ok_Btn;

	void Start (){
		slotOnlineCalls = GameObject.Find ("SlotOnlineCalls").GetComponent<SlotOnlineCalls> ();
		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();
		blackFade = GameObject.Find ("BlackFade_Hold").transform.Find ("BlackFade").GetComponent<FadingSprite> ();

		ok_Btn = transform.Find ("Notice_Btn").gameObject;

		heading_Txt = transform.Find ("Heading_Txt").GetComponent<TextMesh> ();
		info_Txt = transform.Find ("Info_Txt").GetComponent<TextMesh> ();

		anim = GetComponent<Animation> ();

		heading_Txt.text = textFile.GetText ("Casino Information");
	}

	/// <summary>
	/// The argument is read only when opening: the splash-screen value moves the panel and the
	/// overlay further forward than the default layout.
	/// </summary>
	public void NoticeMenuOpenAndClose(string noticeOpenType){
		if (!openOrClose) {
			anim.Play ("NoticeMenuShow");
			blackFade.gameObject.SetActive (true);
			blackFade.fadeMax = 0.6f;
			blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, -3.71f);
			blackFade.fadeType = "FadeIn";
			openOrClose = true;

			if (noticeOpenType == "Huawei") {
				transform.localPosition = new Vector3 (0f, -20f, -25f);
				blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, -19f);
			} else {
				transform.localPosition = new Vector3 (0f, 0f, -13f);
			}
		} else {
			anim.Play ("NoticeMenuHide");
			blackFade.fadeType = "FadeOut";
			openOrClose = false;
		}
	}

	public void SetNoticeType(string errorNoticeType){
		// Needs at least three parts (title, message and error code), as in "Title|Message|Error
		// #1000", or reading index 2 throws.
		string[] errorInfoHold = errorNoticeType.Split ('|');
		ok_Btn.SetActive (true);
		Debug.Log (errorInfoHold [2]);

		if (SlotOnlineCalls.isInSplashScreen) {
			noticeType_Int = 1;
			NoticeMenuOpenAndClose ("Huawei");
		} else {
			if (errorInfoHold [2] == "Error #1000") {
				noticeType_Int = 1;
			} else if (errorInfoHold [2] == "Error #1001" || errorInfoHold [2] == "Error #0004") {
				noticeType_Int = 3;
			} else {
				noticeType_Int = 2;
			}
			// The call toggles, so a notice that arrives while the panel is shown plays the hide
			// animation instead.
			NoticeMenuOpenAndClose ("SlotCall");
		}

		info_Txt.text = errorInfoHold [0]+":\n"+errorInfoHold [1]+"\n"+errorInfoHold [2];
	}
}
