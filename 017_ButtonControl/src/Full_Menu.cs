/*
 * Drives the full-screen menus of the slot game: settings, payouts and awards. Start looks up
 * scene objects by name, fills localized texts and loads a fixed payout table. UpdatePayoutDisplay
 * scales that table by the player's current bet and writes it into the payout text meshes.
 * OpenMenu and SetMenuFadeClose configure the shared FadingSprite and remember the open menu in
 * menuTypeString, while SetMenuActive and CloseMenu move the submenus and the camera.
 * LoopThroughPayOuts is a coroutine that cycles the four payout pages and sets menuIsMoving while
 * a slide animation runs.
 */
using UnityEngine;
using System.Collections;
public class Full_Menu : MonoBehaviour {
private Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
private SlotEngineControl.SlotGameEngine slotEngine;
private PlayerControl.Player player;
 
public GameObject textPayDis_1;
public GameObject textPayDis_2;
 
public Texture paysPG_1;
public Texture paysPG_2;
public Texture paysPG_3;
public Texture paysPG_4;
 
public Sprite activeNode;
public Sprite inactiveNode;
 
public bool menuIsOpen;
 
/// <summary>
/// Shared FadingSprite; OpenMenu, CloseBonusGame and SetMenuFadeClose each set its fadeType,
/// fadeMax and related string fields to choose how it fades.
/// </summary>
private FadingSprite blackFade;
private TextFile textFile;
 
private GameObject cam;

private GameObject bonusSymBtn;
private GameObject bonusSymbols;

//Sprites, images and files//
private SpriteRenderer winUpTo_ImgTxt;
private SpriteRenderer triggers_ImgTxt;
private SpriteRenderer bonusGame_ImgTxt;
private SpriteRenderer wayToWin_ImgTxt;
private SpriteRenderer tutBtnImg;
private SpriteRenderer tutBtnIcon;

private GameObject sett_Menu;
private GameObject pays_Menu;
private GameObject awards_Menu;
private GameObject nodes;
private GameObject backdrop;
private GameObject back_Btn;
private GameObject newMissionIndi;
private GameObject payOutScatterSym;

private TextMesh wildDesc_Txt;
private TextMesh payoutsDesc_Txt;
private TextMesh soundCredits_Txt;

/// <summary>
/// One text per payout row: UpdatePayoutDisplay writes table row i into element i, so its length
/// must not exceed the table's 10 rows.
/// </summary>
public TextMesh[] payoutsDisplayText = new TextMesh[10];
/// <summary>
/// Base payout table, 10 rows by 4 columns, filled in Start and multiplied by the bet when
/// displayed.
/// </summary>
private int[,] payoutsArrUpdate = new int[10,4];

private GameObject payOutPages;

/// <summary>
/// Index of the payout page on screen. LoopThroughPayOuts keeps it in the range 0 to 3 and wraps it
/// at both ends.
/// </summary>
private int paysPGInt  = 0;

/// <summary>
/// Last menu passed to OpenMenu; SetMenuFadeClose uses it to choose between the settings close and
/// the fade close.
/// </summary>
private string menuTypeString;

/// <summary>
/// True while a payout page slide is playing. It is set at the start of LoopThroughPayOuts and
/// cleared once the clip's length has passed.
/// </summary>
public bool menuIsMoving;
private bool bonusIsOnOff;

// Use this for initialization
void Start () {
	// Each lookup depends on an exact scene object name or child path, so renaming one in the
	// scene breaks Start with a null reference.
	slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
	slotEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
	player = GameObject.Find("Player").GetComponent<PlayerControl.Player>();
textFile = GameObject.Find("Text").GetComponent<TextFile> ();
blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite> ();

sett_Menu = this.transform.Find("Settings_Menu").gameObject;
pays_Menu = this.transform.Find("PayOuts_Menu").gameObject;
awards_Menu = this.transform.Find("Awards_Menu").gameObject;

payoutsDesc_Txt = pays_Menu.transform.Find ("PayOut_Desc").GetComponent<TextMesh> ();
wildDesc_Txt = pays_Menu.transform.Find ("Wild_Desc").GetComponent<TextMesh> ();
soundCredits_Txt = sett_Menu.transform.Find ("SoundCreditsTxt").GetComponent<TextMesh> ();
nodes = pays_Menu.transform.Find ("Nodes").gameObject;
payOutPages = pays_Menu.transform.Find ("Pages").gameObject;
backdrop = this.transform.Find ("Backdrop").gameObject;
back_Btn  = this.transform.Find ("Back_Btn").gameObject;
payOutScatterSym = pays_Menu.transform.Find ("PayOutsScatterSym").gameObject;
cam = GameObject.Find ("CamHolder").gameObject;
newMissionIndi = GameObject.Find ("NewMissionIndi");
tutBtnImg = sett_Menu.transform.Find ("Tutorial_Btn").transform.Find ("Btn_Img").GetComponent<SpriteRenderer>();
tutBtnIcon = sett_Menu.transform.Find ("Tutorial_Btn").transform.Find ("Btn_Icon").GetComponent<SpriteRenderer> ();

//get all the images
winUpTo_ImgTxt = pays_Menu.transform.Find ("Pages").transform.Find ("WinUpTo_ImgTxt").GetComponent<SpriteRenderer> ();
triggers_ImgTxt = pays_Menu.transform.Find ("Pages").transform.Find ("Triggers_ImgTxt").GetComponent<SpriteRenderer> ();
wayToWin_ImgTxt = pays_Menu.transform.Find ("Pages").transform.Find ("WayToWin_ImgTxt").GetComponent<SpriteRenderer> ();

// Overlay images and description texts are fetched from TextFile by key, so the wording shown
// follows what TextFile returns for these keys.
winUpTo_ImgTxt.sprite = textFile.GetSprite ("Win up to");
triggers_ImgTxt.sprite = textFile.GetSprite ("Scatter");
wayToWin_ImgTxt.sprite = textFile.GetSprite ("Way to win");
payoutsDesc_Txt.text = textFile.GetText ("Payouts desc");

wildDesc_Txt.text = textFile.GetText ("Wild Desc");
soundCredits_Txt.text = textFile.GetText ("Sounds credit");

//set up the payout values.//
payoutsArrUpdate [0, 0] = 50; 
payoutsArrUpdate [0, 1] = 25;
payoutsArrUpdate [0, 2] = 10;

payoutsArrUpdate [1, 0] = 50; 
payoutsArrUpdate [1, 1] = 25;
payoutsArrUpdate [1, 2] = 10;

payoutsArrUpdate [2, 0] = 100; 
payoutsArrUpdate [2, 1] = 50;
payoutsArrUpdate [2, 2] = 15;

payoutsArrUpdate [3, 0] = 100; 
payoutsArrUpdate [3, 1] = 50;
payoutsArrUpdate [3, 2] = 15;

payoutsArrUpdate [4, 0] = 200; 
payoutsArrUpdate [4, 1] = 75;
payoutsArrUpdate [4, 2] = 20;

payoutsArrUpdate [5, 0] = 200; 
payoutsArrUpdate [5, 1] = 75;
payoutsArrUpdate [5, 2] = 20;
payoutsArrUpdate [5, 3] = 4;

payoutsArrUpdate [6, 0] = 300; 
payoutsArrUpdate [6, 1] = 100;
payoutsArrUpdate [6, 2] = 25;
payoutsArrUpdate [6, 3] = 6;

payoutsArrUpdate [7, 0] = 500; 
payoutsArrUpdate [7, 1] = 150;
payoutsArrUpdate [7, 2] = 30;
payoutsArrUpdate [7, 3] = 8;

payoutsArrUpdate [8 , 0] = 750; 
payoutsArrUpdate [8, 1] = 250;
payoutsArrUpdate [8, 2] = 100;
payoutsArrUpdate [8 , 3] = 10;

payoutsArrUpdate [9, 0] = 150; 
payoutsArrUpdate [9, 1] = 30;
payoutsArrUpdate [9, 2] = 5;


// Run once so the texts hold values before any menu opens; OpenMenu("PayOuts") refreshes them in
// case coinsPerLine has changed.
UpdatePayoutDisplay ();
}

/// <summary>
/// Writes each row's values, multiplied by the bet, as newline-separated lines. Rows 0 to 4 show
/// three values times coinsPerLine, row 9 shows three values times coinsPerLine times payLinesTot,
/// and rows 5 to 8 show four values. With coinsPerLine 2 and payLinesTot 20, row 0 gives
/// "100\n50\n20", row 5 gives "400\n150\n40\n8" and row 9 gives "6000\n1200\n200".
/// </summary>
private void UpdatePayoutDisplay ()
{
	for(int txtInt = 0; txtInt < payoutsDisplayText.Length; txtInt ++)
	{
		if (txtInt < 5 || txtInt == 9) {
			
			if(txtInt!=9)
			{
				payoutsDisplayText [txtInt].text = ((payoutsArrUpdate [txtInt, 0] * player.coinsPerLine) + "\n" + ((payoutsArrUpdate [txtInt, 1] * player.coinsPerLine) + "\n" + ((payoutsArrUpdate [txtInt, 2] * player.coinsPerLine))));
			}
			else
			{
					payoutsDisplayText [txtInt].text = ((payoutsArrUpdate [txtInt, 0] * (player.coinsPerLine*slotSetUp.payLinesTot)) + "\n" + ((payoutsArrUpdate [txtInt, 1] * (player.coinsPerLine*slotSetUp.payLinesTot)) + "\n" + ((payoutsArrUpdate [txtInt, 2] * (player.coinsPerLine*slotSetUp.payLinesTot)))));
			}
			
		} else {

				payoutsDisplayText [txtInt].text = ((payoutsArrUpdate [txtInt, 0] * player.coinsPerLine) + "\n" + ((payoutsArrUpdate [txtInt, 1] * player.coinsPerLine) + "\n" + ((payoutsArrUpdate [txtInt, 2] * player.coinsPerLine) + "\n" + ((payoutsArrUpdate [txtInt, 3] * player.coinsPerLine)))));
		}
	}
}

/// <summary>
/// Only records the flag in bonusIsOnOff; nothing else in this class changes.
/// </summary>
public void SetBonusSymbols (bool onOff) {
    if (onOff) {
        bonusIsOnOff = true;
    } else {
        bonusIsOnOff = false;
    }
}

/// <summary>
/// Coroutine that slides to the next page (direction true) or the previous one. It hides every node
/// highlight and per-page overlay, updates paysPGInt and starts the slide clip. It then loads the
/// two sliding quads. Going right, Page_1 gets the page being left and Page_2 the new one; going
/// left the roles swap. The pair is therefore always in page order, with page index 3 placed before
/// index 0 at the wrap.
/// </summary>
public IEnumerator LoopThroughPayOuts (bool direction) {
    /* these are the specific nodes that we are going to change colour on the pay outs.
    * the text which surrounds the pay outs so we can hide them etc */
    nodes.transform.Find ("Node_1").GetComponent<SpriteRenderer> ().sprite = inactiveNode;
    nodes.transform.Find ("Node_2").GetComponent<SpriteRenderer> ().sprite = inactiveNode;
    nodes.transform.Find ("Node_3").GetComponent<SpriteRenderer> ().sprite = inactiveNode;
    nodes.transform.Find ("Node_4").GetComponent<SpriteRenderer> ().sprite = inactiveNode;
    wildDesc_Txt.gameObject.SetActive (false);
    menuIsMoving = true;
    winUpTo_ImgTxt.gameObject.SetActive (false);
    triggers_ImgTxt.gameObject.SetActive (false);
    wayToWin_ImgTxt.gameObject.SetActive (false);
    payOutScatterSym.SetActive (false);
    textPayDis_1.SetActive(false);
    textPayDis_2.SetActive(false);
    //this is determining whether we should scroll left or right through the pay outs.
    if (direction) {
        if (paysPGInt < 3) {
            paysPGInt++;
        } else {
            paysPGInt = 0;
        }
        payOutPages.GetComponent<Animation> ().Play ("PayoutsPage_R");
    } else {
        payOutPages.GetComponent<Animation> ().Play ("PayoutsPage_L");
        if (paysPGInt > 0) {
            paysPGInt--;
        } else {
            paysPGInt = 3;
        }
    }
    // 4 different stages of pay outs, will replace the current pages with the next relevant pages
    switch (paysPGInt) {
        case 0:
            if (direction) {
                // payoutsDesc is hidden in each branch whose pair includes page index 0.
                payoutsDesc_Txt.gameObject.SetActive (false);
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_4;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_1;
                winUpTo_ImgTxt.gameObject.SetActive (true); triggers_ImgTxt.gameObject.SetActive (true);
                winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3 (15.32f, 3.19f, - 0.11f);
                triggers_ImgTxt.gameObject.transform.localPosition = new Vector3 (16.05f, 0.36f, -0.11f);
            } else {
                payoutsDesc_Txt.gameObject.SetActive (false);
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_1;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_2;
                winUpTo_ImgTxt.gameObject.SetActive (true);
                triggers_ImgTxt.gameObject.SetActive (true);
                wayToWin_ImgTxt.gameObject.SetActive (true);
                winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3 (0f, 3.19f, - 0.11f);
                triggers_ImgTxt.gameObject.transform.localPosition = new Vector3 (0.62f, 0.36f, -0.11f);
                wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3 (15.31f, -0.86f, -0.11f);
            }

            // Highlight the new page's node; all four nodes were reset to inactive at the top.
            nodes.transform.Find ("Node_1").GetComponent<SpriteRenderer> ().sprite = activeNode;
            break;
        case 1:
            if (direction) {
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_1;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_2;
                winUpTo_ImgTxt.gameObject.SetActive (true); triggers_ImgTxt.gameObject.SetActive (true); wayToWin_ImgTxt.gameObject.SetActive (true);
                winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3 (0f, 3.19f, - 0.11f);
                triggers_ImgTxt.gameObject.transform.localPosition = new Vector3 (0.62f, 0.36f, -0.11f);
                wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3 (15.31f, -0.86f, -0.11f);
            } else {
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_2;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_3;
                wayToWin_ImgTxt.gameObject.SetActive (true);
                wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3 (0f, -0.86f, -0.11f);
            }
            nodes.transform.Find ("Node_2").GetComponent<SpriteRenderer> ().sprite = activeNode;
            break;
        case 2:
            if (direction) {
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_2;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_3;
                wayToWin_ImgTxt.gameObject.SetActive (true);
                wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3 (0f, -0.86f, -0.11f);
            } else {
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_3;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_4;
            }
            nodes.transform.Find ("Node_3").GetComponent<SpriteRenderer> ().sprite = activeNode;
            break;
        case 3:
            if (direction) {
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_3;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_4;
            } else {
                payoutsDesc_Txt.gameObject.SetActive (false);
                payOutPages.transform.Find ("Page_1").GetComponent<Renderer> ().material.mainTexture = paysPG_4;
                payOutPages.transform.Find ("Page_2").GetComponent<Renderer> ().material.mainTexture = paysPG_1;
                winUpTo_ImgTxt.gameObject.SetActive (true); winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3 (15.32f, 3.19f, -0.11f); triggers_ImgTxt.gameObject.SetActive (true); triggers_ImgTxt.gameObject.transform.localPosition = new Vector3 (16.05f, 0.36f, -0.11f);
            }
            nodes.transform.Find ("Node_4").GetComponent<SpriteRenderer> ().sprite = activeNode;
            break;
    }
    // Waits the full length of the clip that was played, so menuIsMoving stays true until the
    // slide ends.
    if (direction) {
        yield return new WaitForSeconds (payOutPages.GetComponent<Animation> () ["PayoutsPage_R"].length);
    } else {
        yield return new WaitForSeconds (payOutPages.GetComponent<Animation> () ["PayoutsPage_L"].length);
    }
    //these are the descriptions that appear with the pay out text.
    if (paysPGInt != 0) {
        if (paysPGInt == 2) {
            wildDesc_Txt.gameObject.SetActive (true); textPayDis_1.SetActive(true);
        }
        if (paysPGInt == 3) {
            payOutScatterSym.SetActive (true); textPayDis_2.SetActive(true);
        }
        payoutsDesc_Txt.gameObject.SetActive (true);
    }
    menuIsMoving = false;
}

/// <summary>
/// Hides all three submenus and resets the backdrop, back button and fade depth to their
/// non-settings layout before the switch applies the requested menu. An unrecognized menuType gets
/// only this reset, with menuIsOpen set to true.
/// </summary>
public void OpenMenu (string menuType) {
    menuIsOpen = true;
    sett_Menu.gameObject.SetActive (false);
    pays_Menu.gameObject.SetActive (false);
    awards_Menu.gameObject.SetActive (false);
    //Need to revert back to this for settings menu//
    backdrop.gameObject.SetActive (true);
    back_Btn.transform.localPosition = new Vector3 (0, - 4.53f, -0.79f);
    blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, - 15f);
    switch (menuType) {
    // Settings is shown at once over a partial fade (fadeMax 0.7) rather than a fade in and out,
    // with no backdrop and the back button moved forward.
    case "Settings":
        sett_Menu.gameObject.SetActive (true);  
        backdrop.gameObject.SetActive (false);
        back_Btn.transform.localPosition = new Vector3 (0, - 2.23f, -1.9f);
        blackFade.gameObject.SetActive (true);
        blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, - 3.04f);
        blackFade.fadeMax = 0.7f;
        blackFade.fadeType = "FadeIn";
        // During a bonus the tutorial button is drawn at 40% alpha and the menu sits at x 20
        // instead of x 0.
        if (!slotEngine.isAtBonus) {
            tutBtnImg.color = new Color (1f, 1f, 1f, 1f);
            tutBtnIcon.color = new Color (1f, 1f, 1f, 1f);
            transform.position = new Vector3 (0, 0, - 10);
            blackFade.transform.parent.transform.localPosition = new Vector3 (0f, 0f, 45f);
        } else {
            tutBtnImg.color = new Color (1f, 1f, 1f, .4f);
            tutBtnIcon.color = new Color (1f, 1f, 1f, .4f);
            transform.position = new Vector3 (20f, 0f, -10f);
            blackFade.transform.parent.transform.localPosition = new Vector3 (0f, 0f, 45f);
        }
        menuTypeString = "Settings";
        break;
    // PayOuts and Awards do not activate their submenu here. They set the fade to FadeInAndOut
    // with openMenuType naming the menu, and SetMenuActive performs the activation and the camera
    // move.
    case "PayOuts":
        // Refresh the payout values so they match the current coinsPerLine and payLinesTot.
        UpdatePayoutDisplay();
        blackFade.gameObject.SetActive (true);
        blackFade.fadeMax = 1f;
        blackFade.fadeType = "FadeInAndOut";
        blackFade.fadeInOutType = "FullMenu";
        blackFade.openMenuType = "PayOuts";
        menuTypeString = "PayOuts";
        break;
    case "Awards":
        blackFade.gameObject.SetActive (true);
        blackFade.fadeMax = 1f;
        blackFade.fadeType = "FadeInAndOut";
        blackFade.fadeInOutType = "FullMenu";
        blackFade.openMenuType = "Awards";
        menuTypeString = "Awards";
        // Opening Awards also hides the new-mission indicator.
        newMissionIndi.SetActive (false);
        break;
    }
}

/// <summary>
/// Turns on the named submenu (other names change no submenu) and moves the camera to x 0, y 20.
/// That is the same x and y at which CloseMenu and SetMenuFadeClose park this menu.
/// </summary>
public void SetMenuActive (string menuType) {
    switch (menuType) {
    case "PayOuts":
        pays_Menu.gameObject.SetActive (true);
        break;
    case "Awards":
        awards_Menu.gameObject.SetActive (true);
        break;
    }
    cam.transform.position = new Vector3 (0, 20, -50f);
}

/// <summary>
/// Starts a full fade in and out tagged BonusGame, at the same depth OpenMenu sets by default.
/// </summary>
public void CloseBonusGame () {
		blackFade.gameObject.SetActive (true); 
		blackFade.fadeMax = 1f;
		blackFade.fadeInOutType = "BonusGame";
		blackFade.fadeType = "FadeInAndOut";
		blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, -15f);
	}

/// <summary>
/// Non-settings menus only start a FullMenu fade in and out here; this branch changes neither the
/// camera nor the menu position. Settings instead closes at once: it fades out its partial fade and
/// parks the menu at y 20.
/// </summary>
public void SetMenuFadeClose () {
    if (menuTypeString != "Settings") {
        blackFade.gameObject.SetActive (true);
        blackFade.fadeMax = 1f;
        blackFade.fadeInOutType = "FullMenu";
        blackFade.fadeType = "FadeInAndOut";
        menuIsOpen = false;
    } else {
        /* if the menu is settings we don't need to close this menu.
        * So we can set boolean to false here. */
        menuIsOpen = false;
        // During a bonus the camera is left where it is.
        if (!slotEngine.isAtBonus) {
            cam.transform.position = new Vector3 (0, 0, -50f);
        }
        transform.position = new Vector3 (0, 20f, -10f);
        blackFade.fadeType = "FadeOut";
        blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, -15f);
    }
}

/// <summary>
/// Returns the camera to y 0 and parks the menu at y 20, the same position used when Settings
/// closes.
/// </summary>
public void CloseMenu () {
    cam.transform.position = new Vector3 (0, 0, -50f);
    transform.position = new Vector3 (0, 20f, -10f);
}
}
