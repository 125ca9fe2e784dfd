/*
 * Shows and hides the settings, payouts and awards panels, using the shared black FadingSprite to
 * cover each switch. For payouts and awards, OpenMenu hides every panel and sets up the fade. At
 * full cover the fade calls SetMenuActive, which shows the panel and raises the camera.
 * SetMenuFadeClose starts a second fade, whose peak calls CloseMenu to move the camera, menu, rain
 * and mist back. Settings skips this handshake: it dims to 0.7 and moves the menu into place at
 * once. LoopThroughPayOuts turns between four payout pages with an animation.
 */
using UnityEngine;
using System.Collections;

using Slot_Type_SetUp_Control;

public class Full_Menu : MonoBehaviour {
	
	Slot_Type_SetUp slotSetUp;
	
	GameObject sett_Menu;
	GameObject pays_Menu;
	GameObject awards_Menu;
	GameObject nodes;
	GameObject backdrop;
	
	GameObject back_Btn;
	
	GameObject cam;
	
	GameObject newMissionIndi;
	
	TextMesh wildDesc_Txt;
	TextMesh payoutsDesc_Txt;
	TextMesh soundCredits_Txt;
	
	public Texture paysPG_1;
	public Texture paysPG_2;
	public Texture paysPG_3;
	public Texture paysPG_4;
	
	GameObject payOutPages;
	
	public Sprite activeNode;
	public Sprite inactiveNode;
	
	FadingSprite blackFade;
	
	/// <summary>
	/// Set true in OpenMenu and false in SetMenuFadeClose, before the close fade has finished.
	/// </summary>
	public bool menuIsOpen;
	/// <summary>
	/// Current payout page index, from 0 to 3, wrapping in both directions. OpenMenu does not reset
	/// it.
	/// </summary>
	int paysPGInt;
	
	SpriteRenderer winUpTo_ImgTxt;
	SpriteRenderer triggers_ImgTxt;
	SpriteRenderer bonusGame_ImgTxt;
	SpriteRenderer wayToWin_ImgTxt;
	
	TextFile textFile;
	
	/// <summary>
	/// Type last passed to OpenMenu. SetMenuFadeClose uses it to choose between the Settings close
	/// and the fade-handshake close.
	/// </summary>
	string menuTypeString;
	/// <summary>
	/// True while a page turn animates, from the start of LoopThroughPayOuts until its wait ends.
	/// </summary>
	public bool menuIsMoving;
	
	/// <summary>
	/// Every object is found by name or child path, so a name missing from the scene throws on the
	/// next member access. Labels and sprites are fetched from TextFile by key once, here.
	/// </summary>
	void Start () {
		slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
		
		textFile = GameObject.Find("Text").GetComponent<TextFile>();
		
		blackFade = GameObject.Find("BlackFade_Hold").transform.Find("BlackFade").GetComponent<FadingSprite>();
		
		sett_Menu = transform.Find("Settings_Menu").gameObject;
		pays_Menu = transform.Find("PayOuts_Menu").gameObject;
		awards_Menu = transform.Find("Awards_Menu").gameObject;
		
		payoutsDesc_Txt = pays_Menu.transform.Find("PayOut_Desc").GetComponent<TextMesh>();
		wildDesc_Txt = pays_Menu.transform.Find("Wild_Desc").GetComponent<TextMesh>();
		
		soundCredits_Txt = sett_Menu.transform.Find("SoundCreditsTxt").GetComponent<TextMesh>();
		
		nodes = pays_Menu.transform.Find("Nodes").gameObject;
		payOutPages = pays_Menu.transform.Find("Pages").gameObject;
		
		backdrop = transform.Find("Backdrop").gameObject;
		
		back_Btn = transform.Find("Back_Btn").gameObject;
		cam = GameObject.Find("CamHolder").gameObject;
		newMissionIndi = GameObject.Find("NewMissionIndi");
		
		//Get Sprite Texts
		winUpTo_ImgTxt = pays_Menu.transform.Find("Pages").transform.Find("WinUpTo_ImgTxt").GetComponent<SpriteRenderer>();
		triggers_ImgTxt = pays_Menu.transform.Find("Pages").transform.Find("Triggers_ImgTxt").GetComponent<SpriteRenderer>();
		bonusGame_ImgTxt = pays_Menu.transform.Find("Pages").transform.Find("BonusGame_ImgTxt").GetComponent<SpriteRenderer>();
		wayToWin_ImgTxt = pays_Menu.transform.Find("Pages").transform.Find("WayToWin_ImgTxt").GetComponent<SpriteRenderer>();
		
		winUpTo_ImgTxt.sprite = textFile.GetSprite("Win up to");
		triggers_ImgTxt.sprite = textFile.GetSprite("Scatter");
		bonusGame_ImgTxt.sprite = textFile.GetSprite("Bonus game");
		wayToWin_ImgTxt.sprite = textFile.GetSprite("Way to win");
		
		payoutsDesc_Txt.text = textFile.GetText("Payouts desc");
		wildDesc_Txt.text = textFile.GetText("Wild Desc");
		
		soundCredits_Txt.text = textFile.GetText("Sounds credit");
	}
	
	/// <summary>
	/// Performs one page turn: the yield break at the end leaves the while loop after its first
	/// pass. direction true moves forward, false moves back.
	/// </summary>
	public IEnumerator LoopThroughPayOuts (bool direction){
		while(true)
		{
			// Clears every node and hides all page labels. The switch below re-enables only the
			// labels that belong on the two textures now in place.
			nodes.transform.Find("Node_1").GetComponent<SpriteRenderer>().sprite = inactiveNode;
			nodes.transform.Find("Node_2").GetComponent<SpriteRenderer>().sprite = inactiveNode;
			nodes.transform.Find("Node_3").GetComponent<SpriteRenderer>().sprite = inactiveNode;
			nodes.transform.Find("Node_4").GetComponent<SpriteRenderer>().sprite = inactiveNode;
			
			wildDesc_Txt.gameObject.SetActive(false);
			
			menuIsMoving = true;
			winUpTo_ImgTxt.gameObject.SetActive(false);
			triggers_ImgTxt.gameObject.SetActive(false);
			bonusGame_ImgTxt.gameObject.SetActive(false);
			wayToWin_ImgTxt.gameObject.SetActive(false);
			
			if(direction)
			{
				// Forward wraps 3 to 0 and backward wraps 0 to 3. For example, going back from
				// index 0 lands on 3, which puts paysPG_4 beside paysPG_1.
				if(paysPGInt < 3)
					paysPGInt++;
				else
					paysPGInt = 0;
					
				payOutPages.GetComponent<Animation>().Play("PayoutsPage_R");
			}
			else
			{
				payOutPages.GetComponent<Animation>().Play("PayoutsPage_L");
				if(paysPGInt > 0)
					paysPGInt--;
				else
					paysPGInt = 3;
			}
				
			// Page_1 and Page_2 are two texture slots. Going forward, Page_1 holds the page being
			// left and Page_2 the new one; going back, the roles swap. For example, forward to
			// index 1 puts paysPG_1 in Page_1 and paysPG_2 in Page_2. Each label follows the
			// texture it belongs to: x 0 when that texture is in Page_1, about 15.3 when it is in
			// Page_2.
			switch(paysPGInt)
			{
				// Index n shows paysPG_(n+1). The three upper labels belong to paysPG_1 and
				// wayToWin to paysPG_2.
				case 0:
					if(direction)
					{
						payoutsDesc_Txt.gameObject.SetActive(false);
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_4;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_1;
						winUpTo_ImgTxt.gameObject.SetActive(true);
						triggers_ImgTxt.gameObject.SetActive(true);
						bonusGame_ImgTxt.gameObject.SetActive(true);
						
						winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, 2.99f, -0.11f);
						triggers_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, 0.07f, -0.11f);
						bonusGame_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, -1.47f, -0.11f);
					}
					else
					{
						payoutsDesc_Txt.gameObject.SetActive(false);
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_1;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_2;
						winUpTo_ImgTxt.gameObject.SetActive(true);
						triggers_ImgTxt.gameObject.SetActive(true);
						bonusGame_ImgTxt.gameObject.SetActive(true);
						wayToWin_ImgTxt.gameObject.SetActive(true);
						
						winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3(0, 2.99f, -0.11f);
						triggers_ImgTxt.gameObject.transform.localPosition = new Vector3(0, 0.07f, -0.11f);
						bonusGame_ImgTxt.gameObject.transform.localPosition = new Vector3(0, -1.47f, -0.11f);
						wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3(15.31f, -0.86f, -0.11f);
					}
					
					nodes.transform.Find("Node_1").GetComponent<SpriteRenderer>().sprite = activeNode;
					break;
				case 1:
					if(direction)
					{
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_1;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_2;
						winUpTo_ImgTxt.gameObject.SetActive(true);
						triggers_ImgTxt.gameObject.SetActive(true);
						bonusGame_ImgTxt.gameObject.SetActive(true);
						wayToWin_ImgTxt.gameObject.SetActive(true);
						
						winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3(0, 2.99f, -0.11f);
						triggers_ImgTxt.gameObject.transform.localPosition = new Vector3(0, 0.07f, -0.11f);
						bonusGame_ImgTxt.gameObject.transform.localPosition = new Vector3(0, -1.47f, -0.11f);
						wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3(15.31f, -0.86f, -0.11f);
					}
					else
					{
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_2;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_3;
						wayToWin_ImgTxt.gameObject.SetActive(true);
						
						wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3(0, -0.86f, -0.11f);
					}
					
					nodes.transform.Find("Node_2").GetComponent<SpriteRenderer>().sprite = activeNode;
					break;
				case 2:
					if(direction)
					{
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_2;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_3;
						wayToWin_ImgTxt.gameObject.SetActive(true);
						
						wayToWin_ImgTxt.gameObject.transform.localPosition = new Vector3(0, -0.86f, -0.11f);
					}
					else
					{
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_3;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_4;
					}
					
					nodes.transform.Find("Node_3").GetComponent<SpriteRenderer>().sprite = activeNode;
					break;
				case 3:
					if(direction)
					{
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_3;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_4;
					}
					else
					{
						payoutsDesc_Txt.gameObject.SetActive(false);
						payOutPages.transform.Find("Page_1").GetComponent<Renderer>().material.mainTexture = paysPG_4;
						payOutPages.transform.Find("Page_2").GetComponent<Renderer>().material.mainTexture = paysPG_1;
						winUpTo_ImgTxt.gameObject.SetActive(true);
						triggers_ImgTxt.gameObject.SetActive(true);
						bonusGame_ImgTxt.gameObject.SetActive(true);
						
						winUpTo_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, 2.99f, -0.11f);
						triggers_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, 0.07f, -0.11f);
						bonusGame_ImgTxt.gameObject.transform.localPosition = new Vector3(15.32f, -1.47f, -0.11f);
					}
					
					nodes.transform.Find("Node_4").GetComponent<SpriteRenderer>().sprite = activeNode;
					break;
			}
			
			// Waits for the length of the clip just started, so the description texts appear only
			// after the turn.
			if(direction)
				yield return new WaitForSeconds(payOutPages.GetComponent<Animation>()["PayoutsPage_R"].length);
			else
				yield return new WaitForSeconds(payOutPages.GetComponent<Animation>()["PayoutsPage_L"].length);
			
			// The payout description shows on every page except index 0. The wild description
			// shows only on index 2 (paysPG_3).
			if(paysPGInt != 0)
			{
				if(paysPGInt == 2)
				{
					wildDesc_Txt.gameObject.SetActive(true);
				}
				
				payoutsDesc_Txt.gameObject.SetActive(true);
			}
			
			menuIsMoving = false;
			yield break;
		}
	}
	
	/// <summary>
	/// Resets to a known state first: all panels hidden, backdrop on, back button and fade at their
	/// default positions. The Settings case then overrides some of these.
	/// </summary>
	public void OpenMenu(string menuType)
	{
		menuIsOpen = true;
		sett_Menu.gameObject.SetActive(false);
		pays_Menu.gameObject.SetActive(false);
		awards_Menu.gameObject.SetActive(false);
		backdrop.gameObject.SetActive(true);
		
		back_Btn.transform.localPosition = new Vector3(0, -4.53f, -0.79f);
		
		blackFade.gameObject.transform.localPosition = new Vector3(0, 0, -15);
		
		switch(menuType)
		{
			case "Settings":
				sett_Menu.gameObject.SetActive(true);
				backdrop.gameObject.SetActive(false);
				back_Btn.transform.localPosition = new Vector3(0, -2.23f, -1.9f);
				blackFade.gameObject.SetActive(true);
				// Settings moves the fade's parent and the fade itself to new depths and dims only
				// to 0.7. It also places the menu immediately rather than waiting for a fade peak.
				blackFade.transform.parent.transform.localPosition = new Vector3(0,0, 45);
				blackFade.gameObject.transform.localPosition = new Vector3(0, 0, -3.04f);
				blackFade.fadeMax = 0.7f;
				blackFade.fadeType = "FadeIn";
				transform.position = new Vector3(0, 0,-10);
				menuTypeString = "Settings";
				break;
			case "PayOuts":
				blackFade.gameObject.SetActive(true);
				blackFade.fadeMax = 1;
				// FadingSprite calls SetMenuActive(openMenuType) when this fade reaches full
				// black.
				blackFade.fadeType = "FadeInAndOut";
				blackFade.fadeInOutType = "FullMenu";
				blackFade.openMenuType = "PayOuts";
				menuTypeString = "PayOuts";
				break;
			case "Awards":
				blackFade.gameObject.SetActive(true);
				blackFade.fadeMax = 1;
				blackFade.fadeType = "FadeInAndOut";
				blackFade.fadeInOutType = "FullMenu";
				blackFade.openMenuType = "Awards";
				menuTypeString = "Awards";
				// Hides this indicator when awards open; nothing in this class shows it again.
				newMissionIndi.SetActive(false);
				break;
		}
	}
	
	/// <summary>
	/// Called by FadingSprite at full black. Pushes rain and mist back to z 20 and raises the
	/// camera to y 20, the height where CloseMenu parks the menu. It only activates one panel and
	/// relies on OpenMenu having hidden the others.
	/// </summary>
	public void SetMenuActive(string menuType)
	{
		slotSetUp.rain.transform.localPosition = new Vector3(0.06f, 0.31f, 20);
		slotSetUp.mist.transform.localPosition = new Vector3(6.3f, 0.71f, 20);
		switch(menuType)
		{
			case "PayOuts":
				pays_Menu.gameObject.SetActive(true);
				break;
			case "Awards":
				awards_Menu.gameObject.SetActive(true);
				break;
		}
		
		cam.transform.position = new Vector3(0, 20, -50);
	}
	
	/// <summary>
	/// For non-Settings menus this starts a second FadeInAndOut. FadingSprite's toggle is now true,
	/// so that fade's peak calls CloseMenu. Settings closes at once and only fades the dimming out.
	/// </summary>
	public void SetMenuFadeClose()
	{
		if(menuTypeString != "Settings")
		{
			blackFade.gameObject.SetActive(true);
			blackFade.fadeMax = 1;
			blackFade.fadeInOutType = "FullMenu";
			blackFade.fadeType = "FadeInAndOut";
			menuIsOpen = false;
		}
		else
		{
			menuIsOpen = false;
			cam.transform.position = new Vector3(0, 0, -50);
			transform.position = new Vector3(0, 20,-10);
			blackFade.fadeType = "FadeOut";
			blackFade.gameObject.transform.localPosition = new Vector3(0, 0, -15);
		}
	}
	
	/// <summary>
	/// Undoes SetMenuActive: rain and mist return to their in-game depths, the camera goes back to
	/// y 0 and the menu is parked at y 20. Panels stay active until the next OpenMenu hides them.
	/// </summary>
	public void CloseMenu()
	{
		slotSetUp.rain.transform.localPosition = new Vector3(0.06f, 0.31f, 0.33f);
		slotSetUp.mist.transform.localPosition = new Vector3(6.3f, 0.71f, -0.28f);
		cam.transform.position = new Vector3(0, 0, -50);
		transform.position = new Vector3(0, 20,-10);
	}
}
