/*
 * Builds the whole multi-wheel roulette scene in one call to Build: service objects, the main
 * camera, the canvas with its top bar, chips, play-field buttons and menus, the table's trigger
 * areas and highlights, three wheels with their camera rigs, adverts and sounds. It then hands the
 * game's components their references to each other. The helpers place UI at world-unit positions
 * scaled by Px, so the canvas lines up with the table the camera sees. Btn records every button it
 * makes in a shared list, which Build clears first and walks last, so each button gets the
 * start-up and menu objects once both exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The multi-wheel roulette's scene, built in code in place of the editor's scene: the objects named as the
/// game's code finds them, their inspector fields filled and the buttons a player presses. The table is seen
/// from the main camera (world units; the canvas lies over it): the bet areas are trigger boxes named as GameBoard knows them, the
/// numbers 1 to 36 in three rows of twelve with the splits, corners, streets and six-lines between and
/// below them, the zeros on the left, the columns on the right, the dozens and even-money bets below. The
/// wheels stand apart, above the table.
/// </summary>
public static class MultiWheelRouletteScene
{
	public const string SceneName = "MultiWheelRouletteScene";
	/// <summary>
	/// The same id goes to the StatTracker through int.Parse and to StartUp as text, so it must
	/// stay a string of digits or the parse throws.
	/// </summary>
	const string GameId = "101";

	/// <summary>
	/// Shared by Btn and Build: each button made is appended here, and Build's last loop sets the
	/// scene references on all of them. Build clears it first, so a second build does not keep the
	/// buttons of the first.
	/// </summary>
	static readonly List<Buttons> allButtons = new List<Buttons>();

	/// <summary>Screen pixels to a world unit: the main camera shows 10 units over the 1080 pixels of the screen's height.</summary>
	const float Px = 108f;

	/// <summary>A UI object placed at (x, y) world units from its parent's centre, so it lies over that spot of the table.</summary>
	static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
	{
		GameObject go = SceneKit.UiNode(name, parent, components);
		// Each UI node is Px wide and 0.4 Px high, 108 by 43.2 pixels; a call with x = -6 and y =
		// 4.5 lands at (-648, 486) pixels from the parent's centre, over world point (-6, 4.5)
		// when the parent is the canvas.
		SceneKit.Place(go, new Vector2(x * Px, y * Px), new Vector2(Px, 0.4f * Px));
		return go;
	}

	static Text Label(string name, Transform parent, float x, float y, string text)
	{
		Text t = Ui(name, parent, x, y, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, float x, float y, string art)
	{
		Image img = Ui(name, parent, x, y, typeof(Image)).GetComponent<Image>();
		img.sprite = SceneKit.Art(art);
		return img;
	}

	/// <summary>A button of the game's own kind: Buttons (pressed through OnMouseDown) on an image, with a label and an icon child if named.</summary>
	static Buttons Btn(string name, Transform parent, float x, float y, string label, string icon)
	{
		// The BoxCollider is there because Buttons is pressed through OnMouseDown, which the
		// engine raises only for objects with a collider. The button's art is looked up by the
		// button's own name, so each name needs a sprite of that name.
		GameObject go = Ui(name, parent, x, y, typeof(Image), typeof(BoxCollider), typeof(Buttons));
		Image img = go.GetComponent<Image>();
		img.sprite = SceneKit.Art(name);
		Buttons b = go.GetComponent<Buttons>();
		b.thisRend = new[] { img };
		// A null label leaves textEle empty and sets hasNoText; FadedBtn writes textEle[0], so
		// every call through FadedBtn passes a label.
		b.hasNoText = label == null;
		b.textEle = label == null ? new Text[0] : new[] { Label("Label", go.transform, 0f, 0f, label) };
		b.hasNoIcon = icon == null;
		// The icon child is named "Icon", the name the settings switches and the don't-show-again
		// button look it up by to flip its scale.
		if (icon != null)
			Picture("Icon", go.transform, 0f, 0f, icon);
		// Left empty here; the wheel and settings buttons set their own sprite lists after Btn
		// returns.
		b.spriteEle = new Sprite[0];
		b.fadeInOut = false;
		b.alpha = 1f;
		allButtons.Add(b);
		return b;
	}

	/// <summary>A play-field button, faded out until chips are on the table.</summary>
	static Buttons FadedBtn(string name, Transform parent, float x, float y, string label)
	{
		Buttons b = Btn(name, parent, x, y, label, null);
		// The image and the label start fully transparent, and alpha 0 agrees with them, with
		// fadeInOut switched on for Buttons.
		b.fadeInOut = true;
		b.alpha = 0f;
		b.thisRend[0].color = new Color(1f, 1f, 1f, 0f);
		b.textEle[0].color = new Color(0f, 0f, 0f, 0f);
		return b;
	}

	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		// With playAutomatically off, no clip runs on its own; each clip is added under its own
		// name, the key it is played by.
		anim.playAutomatically = false;
		foreach (string clip in clips)
			anim.AddClip(SceneKit.Clip(clip, 1f), clip);
		return anim;
	}

	static void Area(string name, Transform parent, float x, float y, float w, float h)
	{
		// The area's name is the bet it stands for: TouchHit passes each collider it meets to
		// GameBoard.DisplayBoardHighlights, so these names must match what GameBoard knows.
		// isTrigger lets the touch object pass over areas without being pushed.
		GameObject go = SceneKit.Node(name, parent, typeof(BoxCollider2D));
		go.transform.localPosition = new Vector3(x, y, 0f);
		BoxCollider2D box = go.GetComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
	}

	/// <summary>
	/// Joins count numbers from "from" upward with "+": Join(4, 3) gives "4+5+6" and Join(1, 6)
	/// gives "1+2+3+4+5+6"; a count of 1 or less gives only the first number.
	/// </summary>
	static string Join(int from, int count)
	{
		string s = from.ToString();
		for (int i = 1; i < count; i++)
			s += "+" + (from + i);
		return s;
	}

	public static void Build()
	{
		allButtons.Clear();

		// Services the shared code finds: the host's parameters, stats, the net signal and adverts
		SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
		// The StatTracker takes the numeric form of GameId.
		SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);

		GameObject camera = SceneKit.Node("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		// The camera stands back along z at -10, so the table at z 0 is in front of it; the
		// half-height of 5 gives the 10 visible units Px is based on.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Camera mainCam = camera.GetComponent<Camera>();
		mainCam.orthographic = true;
		mainCam.orthographicSize = 5f;
		// These two clips move the camera between the table and the wheels, which stand at y = 20;
		// the component goes to the wheels controller further down.
		Animation camAnim = Anim(camera, "GameToWheels", "WheelsToGame");

		Transform ui = SceneKit.Node("GameCanvas", null, typeof(RectTransform), typeof(Canvas)).transform;

		// These controllers are created bare here and wired together near the end, once every
		// object they point at exists.
		GameObject startUpGo = SceneKit.Node("StartUp", null, typeof(StartUp));
		StartUp startUp = startUpGo.GetComponent<StartUp>();
		ServerCalls serverCalls = SceneKit.Node("ServerCalls", null, typeof(ServerCalls)).GetComponent<ServerCalls>();
		GameControl gameControl = SceneKit.Node("GameControl", null, typeof(GameControl)).GetComponent<GameControl>();
		HistoryControl history = SceneKit.Node("HistoryControl", null, typeof(HistoryControl)).GetComponent<HistoryControl>();
		HotColdNumControl hotCold = SceneKit.Node("HotColdNumControl", null, typeof(HotColdNumControl)).GetComponent<HotColdNumControl>();

		// Top bar
		Text balanceTxt = Label("BalanceTxt", ui, -6f, 4.5f, "");
		Text betTxt = Label("BetTxt", ui, -3f, 4.5f, "0.00");
		Text totOnTableTxt = Label("TotOnTableTxt", ui, -0.5f, 4.5f, "On Table 0.00");
		Text winTxt = Label("WinTxt", ui, 2f, 4.5f, "0.00");
		Text minMaxTxt = Label("MinMaxTxt", ui, 4.5f, 4.5f, "");
		// The signal indicator draws with its own Image and starts on the good-signal sprite.
		NetSignalIndi signal = Ui("NetSignal", ui, -8.3f, 4.5f, typeof(Image), typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
		signal.netSigIndi_Img = signal.GetComponent<Image>();
		signal.goodSig = SceneKit.Art("SignalGood");
		signal.medSig = SceneKit.Art("SignalMedium");
		signal.badSig = SceneKit.Art("SignalBad");
		signal.netSigIndi_Img.sprite = signal.goodSig;

		// History and hot / cold numbers
		Image historyPanel = Picture("History", ui, -4f, 3.6f, "HistoryPanel");
		// Eight history labels one unit apart, x from -3.5 to 3.5 on the panel; HistoryControl
		// shifts their texts along from index 0.
		history.historyTxts = new Text[8];
		for (int i = 0; i < history.historyTxts.Length; i++)
			history.historyTxts[i] = Label("HistoryNum" + (i + 1), historyPanel.transform, -3.5f + i, 0f, "");
		Image hotColdPanel = Picture("HotCold", ui, 3f, 3.6f, "HotColdPanel");
		hotCold.hotTxts = new Text[4];
		hotCold.coldTxts = new Text[4];
		// Four hot labels at x -2, -1.5, -1 and -0.5 and four cold at 0.5, 1, 1.5 and 2 on the
		// panel; HotColdNumControl fills the hot ones from the most frequent pocket and the cold
		// ones from the least.
		for (int i = 0; i < 4; i++)
		{
			hotCold.hotTxts[i] = Label("Hot" + (i + 1), hotColdPanel.transform, -2f + i * 0.5f, 0f, "");
			hotCold.coldTxts[i] = Label("Cold" + (i + 1), hotColdPanel.transform, 0.5f + i * 0.5f, 0f, "");
		}

		// Chips to choose from, and the chip prefab placed on the table
		Transform chips = Ui("Chips", ui, 0f, 0f).transform;
		// Index i ties together the button Chip(i + 1), its hidden value label and chipSprites[i]:
		// index 2 is the button Chip3, the value 25 and the sprite ChipValue25, the sprite
		// MoveChip.SetUpChip picks by chipInt.
		int[] chipValues = { 1, 5, 25, 50, 100 };
		Transform[] chipSelectArr = new Transform[5];
		Sprite[] chipSprites = new Sprite[5];
		for (int i = 0; i < 5; i++)
		{
			// Chip buttons sit one unit apart from x = -7.5 to -3.5 along the bottom, with no
			// label or icon.
			Buttons chip = Btn("Chip" + (i + 1), chips, -7.5f + i, -4.2f, null, null);
			Label("ChipTxt", chip.transform, 0f, 0f, chipValues[i].ToString()).gameObject.SetActive(false);
			chipSelectArr[i] = chip.transform;
			chipSprites[i] = SceneKit.Art("ChipValue" + chipValues[i]);
		}
		// Parented to the first chip, so the highlight starts on the 1 chip.
		Image chipHighlight = Picture("ChipHighlight", chipSelectArr[0], 0f, 0.045f, "ChipHighlight");
		GameObject chipObj = SceneKit.Node("ChipObj", null, typeof(SpriteRenderer), typeof(MoveChip));
		chipObj.GetComponent<MoveChip>().chipSprites = chipSprites;
		// The chip object is made a prefab only after its five sprites are in place.
		SceneKit.Prefab(chipObj);

		// Play field buttons: [0] wheels, [1] rebet (faded out while chips are placed), then spin, clear, undo
		Buttons wheelsBtn = FadedBtn("WheelsBtn", ui, 0.5f, -4.2f, "WHEELS");
		// The wheel-count label starts at "1", matching Wheel1Btn being the only wheel button
		// drawn on.
		Label("WheelsNumTxt", Ui("CircleHolder", wheelsBtn.transform, 0.4f, 0.2f).transform, 0f, 0f, "1");
		Buttons rebetBtn = FadedBtn("RebetBtn", ui, 2.3f, -4.2f, "REBET");
		Buttons undoBtn = FadedBtn("UndoBtn", ui, 3.8f, -4.2f, "UNDO");
		Buttons clearBtn = FadedBtn("ClearBetBtn", ui, 5.3f, -4.2f, "CLEAR");
		Buttons spinBtn = FadedBtn("SpinBtn", ui, 7.5f, -4.2f, "SPIN");
		// The menu itself has no art; wheelsBtn drives its up and down clips through
		// connectedAnim.
		GameObject wheelsMenu = Ui("WheelsMenu", ui, 0.5f, -3.5f);
		wheelsBtn.connectedAnim = Anim(wheelsMenu, "WheelsMenuUp", "WheelsMenuDown");
		for (int i = 1; i <= 3; i++)
		{
			Buttons w = Btn("Wheel" + i + "Btn", wheelsMenu.transform, -0.8f + (i - 1) * 0.8f, 0f, i.ToString(), null);
			// spriteEle holds the on sprite at 0 and the off sprite at 1; wheel 1 starts on and
			// wheels 2 and 3 off, at x -0.8, 0 and 0.8.
			w.spriteEle = new[] { SceneKit.Art("Wheel" + i + "On"), SceneKit.Art("Wheel" + i + "Off") };
			w.thisRend[0].sprite = w.spriteEle[i == 1 ? 0 : 1];
		}

		// Settings
		Buttons settBtn = Btn("SettBtn", ui, 8.2f, 4.5f, null, "SettIcon");
		// Four sprites for the settings button: its normal and pressed art and the close and
		// settings icons.
		settBtn.spriteEle = new[] { SceneKit.Art("SettBtn"), SceneKit.Art("SettBtnPressed"), SceneKit.Art("SettCloseIcon"), SceneKit.Art("SettIcon") };
		GameObject settMenu = Ui("SettMenu", ui, 8.2f, 2.2f);
		settBtn.connectedAnim = Anim(settMenu, "SettShow", "SettHide");
		// switches and switchLabels match by index, e.g. SoundSwitchBtn is labelled Sound; they
		// stack at y 1.4, 0.7 and 0 in the menu.
		string[] switches = { "SoundSwitchBtn", "MusicSwitchBtn", "VibrateSwitchBtn" };
		string[] switchLabels = { "Sound", "Music", "Vibrate" };
		for (int i = 0; i < 3; i++)
		{
			Buttons s = Btn(switches[i], settMenu.transform, 0f, 1.4f - i * 0.7f, switchLabels[i], "SwitchIcon");
			// The icon's X scale is -1 while the setting is on
			s.transform.Find("Icon").localScale = new Vector3(-1f, 1f, 1f);
		}
		// Tutorial and credits sit below the switches at y -0.7 and -1.4.
		Btn("TutorialBtn", settMenu.transform, 0f, -0.7f, "Tutorial", null);
		Btn("MusicAndSoundCredBtn", settMenu.transform, 0f, -1.4f, "Credits", null);

		// Win display over the table
		GameObject winOnBoard = Ui("WinOnBoard", ui, 0f, 0f, typeof(Image));
		winOnBoard.GetComponent<Image>().sprite = SceneKit.Art("WinOnBoard");
		Text winOnBoardNum = Label("WinOnBoardNumTxt", winOnBoard.transform, 0f, 0f, "");
		// The number rises through the WinOnBoardRise clip; the WIN title is its child 0.5 above,
		// so it moves with it.
		Anim(winOnBoardNum.gameObject, "WinOnBoardRise");
		Text winTitle = Label("WinTitleTxt", winOnBoardNum.transform, 0f, 0.5f, "WIN");
		Text looseTxt = Label("LooseTxt", winOnBoard.transform, 0f, 0f, "NO WIN");
		// The three win texts start fully transparent as well as hidden with their parent.
		foreach (Text t in new[] { winOnBoardNum, winTitle, looseTxt })
			t.color = new Color(0f, 0f, 0f, 0f);
		GameObject bigWin = Ui("BigWinImg", winOnBoard.transform, 0f, -1f, typeof(Image), typeof(AnimateSymbol));
		// Four frames from BigWin for AnimateSymbol to step through; BigWin0 is shown until it
		// starts.
		bigWin.GetComponent<AnimateSymbol>().symbolImgs = SceneKit.Art("BigWin", 4);
		bigWin.GetComponent<Image>().sprite = SceneKit.Art("BigWin0");
		bigWin.SetActive(false);
		winOnBoard.SetActive(false);

		// Start-up screens
		GameObject splash = Ui("Splash", ui, 0f, 0f, typeof(Image));
		splash.GetComponent<Image>().sprite = SceneKit.Art("Splash");
		Text registerTxt = Label("RegisterTxt", splash.transform, 0f, -2f, "");
		GameObject loadingIndi = Picture("LoadingIndi", ui, 0f, -3f, "LoadingIndi").gameObject;
		loadingIndi.SetActive(false);
		GameObject features = Ui("Features", ui, 0f, 0f, typeof(Image));
		features.GetComponent<Image>().sprite = SceneKit.Art("Features");
		Label("FeaturesTxt", features.transform, 0f, 1f, "Play up to three wheels at once: your bet plays on every wheel");
		Btn("FeaturesContinueBtn", features.transform, 8.2f, -3.3f, "Continue", null);
		Buttons dontShow = Btn("DontShowAgainBtn", features.transform, 8.2f, -2.6f, "Don't show again", "Tick");
		// Flipped to X scale -1 like the settings switches, so this option also starts in its on
		// state.
		dontShow.transform.Find("Icon").localScale = new Vector3(-1f, 1f, 1f);
		features.SetActive(false);
		GameObject tutorial = Ui("Tutorial", ui, 0f, 0f, typeof(Image));
		tutorial.GetComponent<Image>().sprite = SceneKit.Art("TutorialPrompt");
		Label("TutorialTxt", tutorial.transform, 0f, 1f, "Would you like to see how to play?");
		Btn("TutYesBtn", tutorial.transform, 8.2f, -2.6f, "Yes", null);
		Btn("TutNoBtn", tutorial.transform, 8.2f, -3.3f, "No", null);
		tutorial.SetActive(false);

		// Menus over the table: credits, tutorial pages and the notice
		MenuNoticeCred menus = Ui("Menus", ui, 0f, 0f, typeof(MenuNoticeCred)).GetComponent<MenuNoticeCred>();
		// The menus component gets startUp so that a notice can play its sound.
		menus.startUp = startUp;
		GameObject credits = Ui("CreditsMenu", menus.transform, 0f, 0f, typeof(Image));
		credits.GetComponent<Image>().sprite = SceneKit.Art("CreditsMenu");
		Label("CreditsTitle", credits.transform, 0f, 2f, "Music and sound credits");
		string[] creditNames = { "Music", "Sounds" };
		for (int i = 0; i < creditNames.Length; i++)
		{
			// Two credit entries, each a text with a collider and a CreditLink holding its link.
			GameObject link = Ui(creditNames[i] + "CreditLink", credits.transform, 0f, 1f - i * 0.7f, typeof(Text), typeof(BoxCollider), typeof(CreditLink));
			link.GetComponent<Text>().text = creditNames[i] + ": " + creditNames[i].ToLowerInvariant() + ".example";
			link.GetComponent<CreditLink>().link = "https://" + creditNames[i].ToLowerInvariant() + ".example/";
		}
		Btn("ExitCredBtn", credits.transform, 8.2f, -0.5f, "Close", null);
		credits.SetActive(false);
		GameObject tutMenu = Ui("TutorialMenu", menus.transform, 0f, 0f, typeof(Image));
		tutMenu.GetComponent<Image>().sprite = SceneKit.Art("TutorialMenu");
		string[] pages =
		{
			"Choose a chip, then touch a bet area and lift your finger to place it",
			"Choose one, two or three wheels: your bet plays on every wheel",
			"Press spin; every wheel pays the bets covering its number",
			"Undo takes back the last chip, clear takes them all, rebet places the last bet again"
		};
		// One label per page, all under the tutorial menu; MenuNoticeCred shows only the current
		// one when the menu opens.
		menus.tutPages = new GameObject[pages.Length];
		for (int i = 0; i < pages.Length; i++)
			menus.tutPages[i] = Label("TutPage" + (i + 1), tutMenu.transform, 0f, 1f, pages[i]).gameObject;
		Btn("TutExitBtn", tutMenu.transform, 8.2f, -0.5f, "Close", null);
		Btn("ArrowRBtn", tutMenu.transform, 8.2f, -1.2f, ">", null);
		Btn("ArrowLBtn", tutMenu.transform, 8.2f, -1.9f, "<", null);
		tutMenu.SetActive(false);
		// Credits must be first and the tutorial second: OpenMenu takes menuNum 1 or 2 and shows
		// menus[menuNum - 1].
		menus.menus = new[] { credits, tutMenu };
		GameObject notice = Ui("Notice", menus.transform, 0f, 0f, typeof(Image));
		notice.GetComponent<Image>().sprite = SceneKit.Art("Notice");
		// Three texts for the header, content and code parts SetUpNotice splits a message into.
		menus.noticeTitleTxt = Label("NoticeTitleTxt", notice.transform, 0f, 1.5f, "");
		menus.noticeBodyTxt = Label("NoticeBodyTxt", notice.transform, 0f, 0.5f, "");
		menus.noticeCodeTxt = Label("NoticeCodeTxt", notice.transform, 0f, -0.5f, "");
		Btn("NoticeActionBtn", notice.transform, 8.2f, -2.6f, "OK", null);
		notice.SetActive(false);
		menus.notice = notice;

		// The table: bet areas, their highlights, the touch object with its close-up and the mini map
		GameBoard board = SceneKit.Node("GameBoard", null, typeof(GameBoard)).GetComponent<GameBoard>();
		Transform areas = SceneKit.Node("Areas", board.transform).transform;
		for (int n = 1; n <= 36; n++)
		{
			// Numbers run up the columns: (n - 1) / 3 is integer division giving the column and (n
			// - 1) % 3 the row, so n = 14 lands at x = -5.5 + 4 = -1.5, y = -1 + 1 = 0; columns
			// are one unit apart from -5.5 to 5.5, rows at -1, 0 and 1.
			float x = -5.5f + (n - 1) / 3, y = -1f + (n - 1) % 3;
			Area(n.ToString(), areas, x, y, 0.5f, 0.5f);
			// Split with the number to the right, on the border half a unit along; 34 to 36 are in
			// the last column and have none.
			if (n <= 33)
				Area(n + "+" + (n + 3), areas, x + 0.5f, y, 0.3f, 0.3f);
			// Split with the number above; 3, 6 and the rest of the top row have none.
			if (n % 3 != 0)
				Area(n + "+" + (n + 1), areas, x, y + 0.5f, 0.3f, 0.3f);
			// Corner of n, n + 1, n + 3 and n + 4 at the crossing up and to the right, e.g. n = 5
			// gives "5+6+8+9"; the top row and the last column's 34 and 35 are left out.
			if (n % 3 != 0 && n <= 32)
				Area(n + "+" + (n + 1) + "+" + (n + 3) + "+" + (n + 4), areas, x + 0.5f, y + 0.5f, 0.3f, 0.3f);
			// A street on the bottom edge below each column's lowest number: n = 4 gives
			// "Line4+5+6" at x = -4.5, y = -1.5.
			if (n % 3 == 1)
				Area("Line" + Join(n, 3), areas, x, -1.5f, 0.3f, 0.3f);
			// A six-line half a unit right of the street, between two columns: n = 4 gives
			// "Line4+5+6+7+8+9" at x = -4; the last column, from 34, has none.
			if (n % 3 == 1 && n <= 31)
				Area("Line" + Join(n, 6), areas, x + 0.5f, -1.5f, 0.3f, 0.3f);
		}
		// 0 below and 00 above on the left, with their split between them at y = 0.
		Area("0", areas, -7f, -0.5f, 0.5f, 0.5f);
		Area("0+00", areas, -7f, 0f, 0.3f, 0.3f);
		Area("00", areas, -7f, 0.5f, 0.5f, 0.5f);
		string[] zeroBets = { "0+1", "0+1+2", "0+2", "0+00+2", "00+2", "00+2+3", "00+3" };
		// Seven bets along the zeros' right edge at x = -6.25, i / 3f apart from y = -1 to 1:
		// "0+1" at -1 beside the row of 1, "0+00+2" at 0, "00+3" at 1 beside the row of 3.
		for (int i = 0; i < zeroBets.Length; i++)
			Area(zeroBets[i], areas, -6.25f, -1f + i / 3f, 0.25f, 0.25f);
		// The five-number line sits on the bottom edge like the streets.
		Area("Line0+00+1+2+3", areas, -6.25f, -1.5f, 0.3f, 0.3f);
		string[] columns = { "2to1Bot", "2to1Mid", "2to1Top" };
		// Column bets at x = 6.5: "2to1Bot" at y = -1 beside the row of 1, 4 and on to 34,
		// "2to1Top" at y = 1.
		for (int i = 0; i < 3; i++)
			Area(columns[i], areas, 6.5f, -1f + i, 0.8f, 0.5f);
		string[] dozens = { "1st12", "2nd12", "3rd12" };
		// Dozens centred at x -4, 0 and 4, each 3.5 wide, under the numbers.
		for (int i = 0; i < 3; i++)
			Area(dozens[i], areas, -4f + 4f * i, -2.2f, 3.5f, 0.4f);
		string[] evens = { "1to18", "Even", "Red", "Black", "Odd", "19to36" };
		// Even-money bets two units apart from x = -5 to 5, below the dozens.
		for (int i = 0; i < evens.Length; i++)
			Area(evens[i], areas, -5f + 2f * i, -2.9f, 1.5f, 0.4f);
		// Where the touch object rests between touches: letting go here places nothing
		Area("Release", board.transform, 0f, 6f, 1f, 1f);

		Transform lights = SceneKit.Node("Highlights", board.transform).transform;
		// Highlight index 0 is "0", 1 is "00", n + 1 is number n (2 to 37) and 38 to 49 are the
		// outside bets, the same pocket indexing HotColdNumControl counts by.
		string[] lightNames = new string[50];
		lightNames[0] = "0";
		lightNames[1] = "00";
		for (int n = 1; n <= 36; n++)
			lightNames[n + 1] = n.ToString();
		string[] outside = { "2to1Top", "2to1Mid", "2to1Bot", "1st12", "2nd12", "3rd12", "1to18", "Even", "Red", "Black", "Odd", "19to36" };
		// Outside bets fill slots 38 to 49; the columns run top to bottom here, the reverse of
		// their areas' order.
		Array.Copy(outside, 0, lightNames, 38, outside.Length);
		board.highlights = new GameObject[50];
		for (int i = 0; i < 50; i++)
		{
			GameObject light = SceneKit.Node("Lit" + lightNames[i], lights, typeof(SpriteRenderer));
			light.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("Highlight");
			light.SetActive(false);
			board.highlights[i] = light;
		}
		board.highlightCol = new Color(1f, 1f, 1f, 0.5f);
		board.winCol = new Color(1f, 0.85f, 0f, 0.8f);

		// The Rigidbody2D lets this trigger get OnTriggerEnter2D and OnTriggerStay2D from the
		// areas, since 2D trigger events need a body on one of the two colliders; the box is a
		// near-point 0.05 units wide.
		GameObject touch = SceneKit.Node("TouchHitObj", board.transform, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(TouchHit));
		// It starts on the Release area at (0, 6), so its first contact places nothing.
		touch.transform.localPosition = new Vector3(0f, 6f, 0f);
		touch.GetComponent<BoxCollider2D>().size = new Vector2(0.05f, 0.05f);
		touch.GetComponent<BoxCollider2D>().isTrigger = true;
		touch.GetComponent<TouchHit>().gameBoard = board;
		// The close-up camera is a child of the touch object, so it follows it; it starts switched
		// off.
		SceneKit.Node("CloseUpCam", touch.transform, typeof(Camera)).SetActive(false);
		GameObject miniMap = SceneKit.Node("MiniMap", board.transform, typeof(SpriteRenderer));
		miniMap.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("MiniMap");
		// The bet-area name and odds texts hang under this holder on the mini map, which starts
		// hidden.
		GameObject betAreaAmmHold = SceneKit.Node("BetAreaAmmHold", miniMap.transform);
		Label("BetAreaTxt", betAreaAmmHold.transform, 0f, 0.3f, "");
		Label("OddsTxt", betAreaAmmHold.transform, 0f, -0.3f, "");
		miniMap.SetActive(false);
		board.mainCam = mainCam;
		board.startUp = startUp;
		board.gameControl = gameControl;
		board.touchHitObj = touch.transform;
		board.betAreaAmmHold = betAreaAmmHold.transform;
		board.miniMapHolder = miniMap.transform;

		ColourLerp tableLight = SceneKit.Node("ShadowTableCover", null, typeof(SpriteRenderer), typeof(ColourLerp)).GetComponent<ColourLerp>();
		tableLight.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("ShadowTableCover");
		// Three shades for ColourLerp, black at alpha 0.3, 0.15 and 0.05, moved through at speed
		// 0.1.
		tableLight.colArr = new[] { new Color(0f, 0f, 0f, 0.3f), new Color(0f, 0f, 0f, 0.15f), new Color(0f, 0f, 0f, 0.05f) };
		tableLight.speed = 0.1f;

		// The wheels, above the table, each with its camera rig and view
		RouletteWheelsController wheelsController = SceneKit.Node("RouletteWheelsController", null, typeof(RouletteWheelsController)).GetComponent<RouletteWheelsController>();
		// At y = 20 the wheels are outside the main camera's view of y -5 to 5 around the table.
		wheelsController.transform.position = new Vector3(0f, 20f, 0f);
		wheelsController.cam = camAnim;
		// Each pass builds wheel i + 1 and puts it, its view and its camera at index i of the
		// controller's wheels, camViews and cams arrays, which must already hold at least three
		// slots.
		for (int i = 0; i < 3; i++)
		{
			string n = (i + 1).ToString();
			RouletteWheel wheel = SceneKit.Node("Wheel" + n, wheelsController.transform, typeof(RouletteWheel), typeof(AudioSource)).GetComponent<RouletteWheel>();
			GameObject spin = SceneKit.Node("WheelSpin", wheel.transform, typeof(SpriteRenderer));
			spin.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("RouletteWheel");
			// BallAnim carries the ball's rotation and fall-in clips and three hit sounds;
			// BallCentre under it goes to the wheel, and the Ball sprite hangs under BallCentre.
			GameObject ball = SceneKit.Node("BallAnim", wheel.transform, typeof(AudioSource), typeof(PlayRouletteWheelSounds));
			PlayRouletteWheelSounds ballSounds = ball.GetComponent<PlayRouletteWheelSounds>();
			ballSounds.rouletteWheel = wheel;
			ballSounds.clip1 = new[] { SceneKit.Sound("BallHit1", 0.2f), SceneKit.Sound("BallHit2", 0.2f), SceneKit.Sound("BallHit3", 0.2f) };
			GameObject ballCentre = SceneKit.Node("BallCentre", ball.transform);
			SceneKit.Node("Ball", ballCentre.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = SceneKit.Art("Ball");
			GameObject landNumColor = SceneKit.Node("LandNumColor", wheel.transform, typeof(SpriteRenderer));
			// Each wheel camera sits under a pivot under a rig: the rig plays CamRot and the pivot
			// goes to the wheel as camPivot.
			GameObject rig = SceneKit.Node("CamRig" + n, wheelsController.transform);
			GameObject pivot = SceneKit.Node("CamPivot" + n, rig.transform);
			Camera wheelCam = SceneKit.Node("WheelCam" + n, pivot.transform, typeof(Camera)).GetComponent<Camera>();
			wheelCam.orthographic = true;
			GameObject view = SceneKit.Node("CamView" + n, wheelsController.transform, typeof(SpriteRenderer));
			view.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("CamView");
			view.SetActive(false);

			wheel.GetComponent<AudioSource>().clip = SceneKit.Sound("BallRolling", 3f);
			wheel.wheelsController = wheelsController;
			wheel.ballCentre = ballCentre.transform;
			wheel.wheelSpin = spin.transform;
			// Anim puts the clips on the spin, ball and rig objects; the wheel holds those
			// Animation components.
			wheel.rouletteWheel = Anim(spin, "RouletteWheelRot");
			wheel.ball = Anim(ball, "BallRot", "BallFallIn1", "BallFallIn2", "BallFallIn3", "BallFallIn4", "BallRotBackwards");
			wheel.camRot = Anim(rig, "CamRot");
			wheel.camPivot = pivot.transform;
			wheel.landNumColor = landNumColor.GetComponent<SpriteRenderer>();
			wheel.camViews = view;
			wheelsController.wheels[i] = wheel;
			wheelsController.camViews[i] = view;
			wheelsController.cams[i] = wheelCam;
		}

		// Adverts: shown by GameControl.ShowAd when one is ready and the table is idle
		GameObject advert = Ui("Advert", ui, 0f, 0f, typeof(AdController));
		AdController adController = advert.GetComponent<AdController>();
		// The advert's image, close and click graphics start disabled; its buttons call Exit and
		// Click, and AdReadyEvent calls GameControl.ShowAd.
		Ui("AdImage", advert.transform, 0f, 0f, typeof(RawImage)).GetComponent<RawImage>().enabled = false;
		GameObject adClose = Ui("AdClose", advert.transform, 8.2f, 4.5f, typeof(Image), typeof(Button));
		GameObject adClick = Ui("AdClick", advert.transform, 0f, 0f, typeof(Image), typeof(Button));
		adClose.GetComponent<Image>().enabled = false;
		adClick.GetComponent<Image>().enabled = false;
		SceneKit.Wire(adClose.GetComponent<Button>().onClick, (UnityAction)adController.Exit);
		SceneKit.Wire(adClick.GetComponent<Button>().onClick, (UnityAction)adController.Click);
		SceneKit.Wire(adController.AdReadyEvent, (UnityAction)gameControl.ShowAd);

		// The fade over everything
		GameObject fade = Ui("Fade", ui, 0f, 0f, typeof(Image), typeof(Fade));
		fade.GetComponent<Image>().color = Color.black;

		// Sounds
		string[] clipNames = { "Chip", "Click", "Switch", "MenuInOut", "Coins", "Notice", "WinUp", "AmericanRoulette" };
		// StartUp holds these eight clips in this order.
		startUp.audioClips = new AudioClip[clipNames.Length];
		for (int i = 0; i < clipNames.Length; i++)
			startUp.audioClips[i] = SceneKit.Sound(clipNames[i], 1f);
		// Seven sources under StartUp: index 0 plays the table ambience, 1 the music, 2 to 6 are
		// sound channels; they are handed to music1 through sound5 by index below.
		AudioSource[] sources = new AudioSource[7];
		string[] sourceNames = { "Music1", "Music2", "Sound1", "Sound2", "Sound3", "Sound4", "Sound5" };
		for (int i = 0; i < sources.Length; i++)
			sources[i] = SceneKit.Node(sourceNames[i], startUpGo.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		sources[0].clip = SceneKit.Sound("TableAmbience", 30f);
		sources[1].clip = SceneKit.Sound("Music", 60f);

		// Inspector fields
		startUp.splash = splash;
		startUp.features = features;
		startUp.tutorial = tutorial;
		startUp.gameID = GameId;
		startUp.statsID = "MultiWheelRoulette";
		startUp.fadeObj = fade.GetComponent<Fade>();
		startUp.serverCalls = serverCalls;
		startUp.gameControl = gameControl;
		startUp.registerTxt = registerTxt;
		startUp.loadingIndi = loadingIndi;
		startUp.music1 = sources[0];
		startUp.music2 = sources[1];
		startUp.sound1 = sources[2];
		startUp.sound2 = sources[3];
		startUp.sound3 = sources[4];
		startUp.sound4 = sources[5];
		startUp.sound5 = sources[6];

		serverCalls.gameControl = gameControl;
		serverCalls.startUp = startUp;
		serverCalls.noticeMenu = menus;
		serverCalls.loadingIndi = loadingIndi;
		serverCalls.registerTxt = registerTxt;

		// Eight images: 0 to 4 the chip buttons, 5 the settings button, 6 the history panel, 7 the
		// hot and cold panel.
		gameControl.uiEleImg = new Image[8];
		for (int i = 0; i < 5; i++)
			gameControl.uiEleImg[i] = chipSelectArr[i].GetComponent<Image>();
		gameControl.uiEleImg[5] = settBtn.GetComponent<Image>();
		gameControl.uiEleImg[6] = historyPanel;
		gameControl.uiEleImg[7] = hotColdPanel;
		// Text order is balance, bet, win, on-table total, then limits.
		gameControl.uiEleTxt = new[] { balanceTxt, betTxt, winTxt, totOnTableTxt, minMaxTxt };
		// This order differs from creation order: wheels, rebet, spin, clear, undo.
		gameControl.playFieldBtns = new[] { wheelsBtn, rebetBtn, spinBtn, clearBtn, undoBtn };
		gameControl.chipSelectArr = chipSelectArr;
		gameControl.settBtn = settBtn;
		gameControl.chipHighlight = chipHighlight.transform;
		gameControl.wheelsMiniMenu = wheelsMenu.transform;
		gameControl.winOnBoardEle = winOnBoard;
		gameControl.chipObj = chipObj;

		// Buttons' scene references (hidden in the inspector, but kept in the scene)
		foreach (Buttons b in allButtons)
		{
			b.startUp = startUp;
			b.menuNoticeCred = menus;
		}
	}
}
