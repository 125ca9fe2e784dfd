/*
 * Creates the European roulette scene from code when Build is called. It makes the service and
 * controller objects with their sounds and textures, and prefabs for the placed chip, the win coin
 * and the history marker. It also builds a tilted orthographic camera with its menus, an overlay
 * bar, the buttons around the table, the touch marker, the bet spots (through BuildTable), the
 * wheel animations, the splash and the advert overlay. Local helpers wrap SceneKit: Node sets a
 * local position; Label, Picture, Button and Switch add TextMesh, sprite and Buttons parts; Spot,
 * Special and AddMultiple make the table's collider spots. ColumnX and RowZ turn a number 1..36
 * into its table position, and each number, split, corner and line is placed from them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.StandIn;

/// <summary>
/// The European roulette scene, built in code in place of the editor's scene: the objects named as the
/// game's code finds them, their inspector fields filled, the buttons wired and placeholder art named after
/// what it stands for.
/// The table lies flat (y 0.7) under a camera tilted down at it: numbers 1..36 in twelve columns (x -5.5 .. 5.5)
/// of three rows (z -4.5 bottom .. -2.5 top), zero on the left, the columns' 2 to 1 on the right, streets and
/// six-lines on the bottom edge (z -5), dozens and the even chances below. Each spot's collider is where the
/// touch marker (TouchBox) must rest to choose it; splits, trios and corners sit on the borders between numbers.
/// </summary>
public static class EuropeanRouletteScene
{
    /// <summary>The name the game's code reloads its scene by (Buttons: SceneManager.LoadScene("Roulette_Game")).</summary>
    public const string SceneName = "Roulette_Game";

    /// <summary>The game id of the server's catalogue entry (Roulette_Control._rouletteID, StatTracker.GameId).</summary>
    const int GameId = 104;

    /// <summary>
    /// The five chip sizes the bet chooser and the touch marker show, in the order their betChip_
    /// and touchBetChip_ fields are filled.
    /// </summary>
    static readonly string[] CoinArt = { "1", "2", "5", "10", "20" };

    /// <summary>
    /// Sets localPosition, so with a null parent the position is a world position, and a child's
    /// position is relative to its parent.
    /// </summary>
    static GameObject Node(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = SceneKit.Node(name, parent, components);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// A TextMesh needs the MeshRenderer added beside it to be drawn.
    /// </summary>
    static TextMesh Label(string name, Transform parent, Vector3 position, string text)
    {
        TextMesh t = Node(name, parent, position, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null art leaves the sprite empty, as for the Icon child, WinLooseTxt and Loading_Txt.
    /// </summary>
    static SpriteRenderer Picture(string name, Transform parent, Vector3 position, string art)
    {
        SpriteRenderer s = Node(name, parent, position, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        if (art != null) s.sprite = SceneKit.Art(art);
        return s;
    }

    /// <summary>A Buttons object: its sprite shows btn_Up (named "&lt;art&gt;_Up") until pressed.</summary>
    static Buttons Button(string name, Transform parent, Vector3 position, Buttons.ButtonType type, string art)
    {
        // Art "Sound" gives the sprites "Sound_Up" and "Sound_Down".
        GameObject go = Node(name, parent, position, typeof(SpriteRenderer), typeof(Buttons));
        Buttons b = go.GetComponent<Buttons>();
        b.button_Type = type;
        b.btn_Up = SceneKit.Art(art + "_Up");
        b.btn_Down = SceneKit.Art(art + "_Down");
        go.GetComponent<SpriteRenderer>().sprite = b.btn_Up;
        return b;
    }

    /// <summary>A settings switch with its "Icon" child; the icon shows activeIcon (on) until switched off.</summary>
    static Buttons Switch(string name, Transform parent, Vector3 position, Buttons.ButtonType type, string art)
    {
        // On top of the Button sprites, art "Sound" gives the icons "SoundOn" and "SoundOff".
        Buttons b = Button(name, parent, position, type, art);
        b.activeIcon = SceneKit.Art(art + "On");
        b.inactiveIcon = SceneKit.Art(art + "Off");
        Picture("Icon", b.transform, Vector3.zero, null).sprite = b.activeIcon;
        return b;
    }

    /// <summary>
    /// Each clip is added under its own name, so it can be played by that name.
    /// </summary>
    static Animation Clips(GameObject go, params AnimationClip[] clips)
    {
        Animation anim = go.AddComponent<Animation>();
        foreach (AnimationClip clip in clips)
            anim.AddClip(clip, clip.name);
        return anim;
    }

    /// <summary>
    /// A bet spot of the table at world (x, z) with a collider of size (sx, sz); Touch_Grid is turned so that its
    /// local x/y is the table (as TouchGrid.SetBetChipLocation expects) and its local z points up.
    /// </summary>
    static TouchGridObject Spot(string name, Transform parent, int id, float x, float z, float sx, float sz, bool printed)
    {
        // Local (x, -z, 0) under the grid's -90° x rotation lands at world (x, 0.7, z): Num_1, at
        // local (-5.5, 4.5, 0), sits at world (-5.5, 0.7, -4.5). The collider is 0.1 deep along
        // the local z that points up.
        GameObject go = Node(name, parent, new Vector3(x, -z, 0f), typeof(BoxCollider), typeof(TouchGridObject));
        go.GetComponent<BoxCollider>().size = new Vector3(sx, sz, 0.1f);
        // Only printed spots get a sprite, named after the spot; lines and multiples are bare
        // colliders.
        if (printed) go.AddComponent<SpriteRenderer>().sprite = SceneKit.Art(name);
        TouchGridObject spot = go.GetComponent<TouchGridObject>();
        spot.ID = id;
        return spot;
    }

    /// <summary>A spot TouchGridObject lights through its "Indi" child (outside bets and Line_1..Line_12).</summary>
    static TouchGridObject Special(string name, Transform parent, int id, float x, float z, float sx, float sz, bool printed)
    {
        TouchGridObject spot = Spot(name, parent, id, x, z, sx, sz, printed);
        // The Indi child carries the "Lit" sprite at the spot's centre.
        Picture("Indi", spot.transform, Vector3.zero, "Lit");
        return spot;
    }

    /// <summary>
    /// Integer division gives the column index: numbers 1..3 give -5.5, 4..6 give -4.5 and 34..36
    /// give 5.5; for 0, -1 / 3 truncates to 0, so ColumnX(0) is -5.5.
    /// </summary>
    static float ColumnX(int n) { return -5.5f + (n - 1) / 3; }

    /// <summary>
    /// Rows step by 1 from the bottom: 1 gives -4.5, 2 gives -3.5 and 3 gives -2.5; for 0 the
    /// remainder -1 % 3 is -1, so RowZ(0) is -5.5.
    /// </summary>
    static float RowZ(int n) { return -4.5f + (n - 1) % 3; }

    /// <summary>
    /// BuildTable runs after the touch marker is made and before the history and the wheel.
    /// </summary>
    public static void Build()
    {
        // Services
        SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
        StatTracker stats = SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>();
        // The stats get the same id that roulette._rouletteID receives below, 104.
        stats.GameId = GameId;

        // Sounds, texts and the round's controllers
        GameObject control = SceneKit.Node("Roulette_Control", null, typeof(Roulette_Control));
        // TextFile takes four text sprites; the three audio nodes, the music node and
        // BetChips_Home are created bare.
        Roulette_Control roulette = control.GetComponent<Roulette_Control>();
        Roulette_OnlineCalls online = SceneKit.Node("Roulette_OnlineCalls", null, typeof(Roulette_OnlineCalls)).GetComponent<Roulette_OnlineCalls>();
        TextFile textFile = SceneKit.Node("TextFile", null, typeof(TextFile)).GetComponent<TextFile>();
        textFile.winTxt_Eng = SceneKit.Art("WinTxt");
        textFile.bigWinTxt_Eng = SceneKit.Art("BigWinTxt");
        textFile.looseTxt_Eng = SceneKit.Art("LooseTxt");
        textFile.loadingTxt_Eng = SceneKit.Art("LoadingTxt");
        SceneKit.Node("BetHistory_Control", null, typeof(BetHistory_Control));
        SceneKit.Node("AudioSource1", null, typeof(AudioSource));
        SceneKit.Node("AudioSource2", null, typeof(AudioSource));
        SceneKit.Node("AudioSource3", null, typeof(AudioSource));
        SceneKit.Node("MusicSource1", null, typeof(AudioSource));
        SceneKit.Node("BetChips_Home", null);

        // The id is passed as its string, "104".
        roulette._rouletteID = GameId.ToString();
        roulette.coinDrop = SceneKit.Sound("CoinDrop", 0.5f);
        roulette.chipWhoosh = SceneKit.Sound("ChipWhoosh", 0.3f);
        roulette.ballHit1 = SceneKit.Sound("BallHit1", 0.2f);
        roulette.ballHit2 = SceneKit.Sound("BallHit2", 0.2f);
        roulette.ballRoll = SceneKit.Sound("BallRoll", 3f);
        roulette.btnClick = SceneKit.Sound("ButtonClick", 0.1f);
        roulette.trumpet = SceneKit.Sound("Trumpet", 1.5f);
        roulette.applause = SceneKit.Sound("Applause", 2f);
        roulette.menuSwipe = SceneKit.Sound("MenuSwipe", 0.2f);
        roulette.menuUp = SceneKit.Sound("MenuUp", 0.2f);
        roulette.menuClose = SceneKit.Sound("MenuClose", 0.2f);
        roulette.error = SceneKit.Sound("Error", 0.4f);
        roulette.sceneMusic = SceneKit.Sound("SceneMusic", 60f);
        roulette.menuMusic = SceneKit.Sound("MenuMusic", 60f);
        roulette.tut_1 = SceneKit.Art("Tut_1");
        roulette.tut_2 = SceneKit.Art("Tut_2");
        roulette.tut_3 = SceneKit.Art("Tut_3");
        roulette.tut_4 = SceneKit.Art("Tut_4");

        // One loading symbol, at x 200 away from the table, is shared by the control and online
        // objects; the status bar goes to one as a transform and to the other as a component.
        GameObject loading = Picture("LoadingSym", null, new Vector3(200f, -2f, 0f), "LoadingSym").gameObject;
        roulette.loadingSym = loading;
        online.loadingSym = loading;
        StatusBar statusBar = SceneKit.Node("StatusBar", null, typeof(StatusBar)).GetComponent<StatusBar>();
        roulette.statusBar = statusBar.transform;
        online.statusBar = statusBar;

        // Prefabs: the chip placed on the table, the coin of a win shower and a win history marker
        GameObject chip = SceneKit.Node("BetChip", null, typeof(BetChip));
        // The placed chip carries six size pictures (one more than CoinArt, "30") and the amount
        // text just in front of them at z -0.01, and it is scaled to 0.2 before SceneKit.Prefab is
        // called on it.
        chip.GetComponent<BetChip>().speed = 10f;
        foreach (string size in new[] { "1", "2", "5", "10", "20", "30" })
            Picture("BetChip_" + size, chip.transform, Vector3.zero, "Chip_" + size);
        Label("BetAmm", chip.transform, new Vector3(0f, 0f, -0.01f), "");
        chip.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        roulette.betChip = SceneKit.Prefab(chip);
        // The coin's sphere is a trigger of radius 0.1, so it reports overlaps instead of
        // colliding.
        GameObject coin = SceneKit.Node("Coin", null, typeof(Rigidbody), typeof(AudioSource), typeof(SphereCollider), typeof(Coin_Obj));
        coin.GetComponent<SphereCollider>().isTrigger = true;
        coin.GetComponent<SphereCollider>().radius = 0.1f;
        roulette.coin = SceneKit.Prefab(coin);
        // The history marker prefab is also handed to PreviousWinHistory below as prevWinObj.
        GameObject marker = Picture("PreviousWin", null, Vector3.zero, "WinMarker").gameObject;
        Label("Txt", marker.transform, Vector3.zero, "");
        SceneKit.Prefab(marker);

        // Camera rig: the camera looks down at the table and zooms while the marker is held (CamHolderControl)
        GameObject camHolder = Node("CamHolder", null, new Vector3(0f, 16.72f, -18.96f), typeof(CamHolderControl));
        // The camera is tilted 48° down, orthographic with size 4.18, inside a holder at (0,
        // 16.72, -18.96); two one-second clips move it between wheel and board.
        GameObject mainCamera = Node("Main Camera", camHolder.transform, Vector3.zero, typeof(Camera));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localRotation = Quaternion.Euler(48f, 0f, 0f);
        mainCamera.GetComponent<Camera>().orthographic = true;
        mainCamera.GetComponent<Camera>().orthographicSize = 4.18f;
        Clips(mainCamera, SceneKit.Clip("MoveCamToWheel", 1f), SceneKit.Clip("MoveCamToBoard", 1f));
        // BlackOver sits one unit in front of the camera with Fade's spd set to 0.05; WinLooseTxt
        // sits five units in front with its two-second in/out clip.
        GameObject blackOver = Picture("BlackOver", mainCamera.transform, new Vector3(0f, 0f, 1f), "Black").gameObject;
        blackOver.AddComponent<Fade>().spd = 0.05f;
        GameObject winLoose = Picture("WinLooseTxt", mainCamera.transform, new Vector3(0f, 1f, 5f), null).gameObject;
        Clips(winLoose, SceneKit.Clip("WinLooseInOut", 2f));

        // Settings and tutorial (MiniMenu), off to the side of the table so a tap on them misses the spots
        Transform miniMenu = Node("MiniMenu", mainCamera.transform, new Vector3(30f, 0f, 5f)).transform;
        Transform settings = SceneKit.Node("SettingsMenu", miniMenu).transform;
        // Tut_Btn sits above, the three switches in a row below it, and the credits text under
        // them.
        Button("Tut_Btn", settings, new Vector3(0f, 1f, 0f), Buttons.ButtonType.Tut, "Tutorial");
        Switch("Sound_Btn", settings, new Vector3(-1f, 0f, 0f), Buttons.ButtonType.Sound, "Sound");
        Switch("Music_Btn", settings, new Vector3(0f, 0f, 0f), Buttons.ButtonType.Music, "Music");
        Switch("Vibrate_Btn", settings, new Vector3(1f, 0f, 0f), Buttons.ButtonType.Vibrate, "Vibrate");
        Label("SoundCredits_Txt", settings, new Vector3(0f, -1f, 0f), "");
        Transform tutorial = SceneKit.Node("TutorialMenu", miniMenu).transform;
        // The fourth tutorial page's three labels start hidden with their parent; the tutorial
        // opens on "Tut_1" and its first text.
        Transform tut4 = SceneKit.Node("Tut_4Txt", tutorial).transform;
        Label("TutRebet_Txt", tut4, new Vector3(-1f, -1f, 0f), "");
        Label("TutUndo_Txt", tut4, new Vector3(0f, -1f, 0f), "");
        Label("TutClear_Txt", tut4, new Vector3(1f, -1f, 0f), "");
        tut4.gameObject.SetActive(false);
        Button("RightArr", tutorial, new Vector3(2f, 0f, 0f), Buttons.ButtonType.Tut_Right, "RightArrow");
        Button("LeftArr", tutorial, new Vector3(-2f, 0f, 0f), Buttons.ButtonType.Tut_Left, "LeftArrow");
        Label("Tut_Txt", tutorial, new Vector3(0f, 1f, 0f), "1. Select the bet amount.");
        Picture("Tut_Img", tutorial, Vector3.zero, "Tut_1");
        Button("TutSwipe", tutorial, new Vector3(0f, -0.5f, 0f), Buttons.ButtonType.TutDrag, "SwipeArea");
        // Continue starts hidden, and the whole mini menu is deactivated once built.
        Buttons continueBtn = Button("Continue_Btn", miniMenu, new Vector3(1f, -2f, 0f), Buttons.ButtonType.StartGame, "Continue");
        Label("Txt", continueBtn.transform, Vector3.zero, "");
        continueBtn.gameObject.SetActive(false);
        Button("Back_Btn", miniMenu, new Vector3(-1f, -2f, 0f), Buttons.ButtonType.Back, "Back");
        miniMenu.gameObject.SetActive(false);

        // The overlay camera's objects: top bar, notices
        Transform overlay = Node("Camera", null, new Vector3(100f, 0f, 0f)).transform;
        // A plain node named "Camera" at x 100 holds the notices, the top bar and the signal; it
        // has no Camera component here.
        GameObject slider = Node("NoticeSlider", overlay, new Vector3(0f, 4f, 0f), typeof(NoticeSlider));
        // The notice slider, the notice menu and the top bar all start inactive.
        Clips(slider, SceneKit.Clip("NoticeDown", 0.5f), SceneKit.Clip("NoticeUp", 0.5f));
        Label("Notice_Txt", slider.transform, Vector3.zero, "");
        slider.SetActive(false);
        GameObject noticeMenu = Node("NoticeMenu", overlay, Vector3.zero);
        Label("NoticeHeading", noticeMenu.transform, new Vector3(0f, 1f, 0f), "");
        Label("Notice_Info", noticeMenu.transform, Vector3.zero, "");
        noticeMenu.SetActive(false);
        GameObject topBar = Node("TopBar", overlay, new Vector3(0f, 5f, 0f), typeof(TopBar));
        Button("Settings_Btn", topBar.transform, new Vector3(-6f, 0f, 0f), Buttons.ButtonType.Settings, "Settings");
        Label("Credits_Txt", topBar.transform, new Vector3(-4f, 0.3f, 0f), "");
        Label("Credits_Num", topBar.transform, new Vector3(-4f, 0f, 0f), "");
        Label("Bet_Txt", topBar.transform, new Vector3(0f, 0.3f, 0f), "");
        Label("Bet_Num", topBar.transform, new Vector3(0f, 0f, 0f), "");
        Label("Win_Txt", topBar.transform, new Vector3(4f, 0.3f, 0f), "");
        Label("Win_Num", topBar.transform, new Vector3(4f, 0f, 0f), "");
        topBar.SetActive(false);
        // This indicator draws through a SpriteRenderer (imgOrSprite true) and starts on the
        // good-signal sprite.
        GameObject netSignal = Node("NetSignalIndi", overlay, new Vector3(6f, 5f, 0f), typeof(SpriteRenderer), typeof(NetSignalIndi));
        NetSignalIndi signal = netSignal.GetComponent<NetSignalIndi>();
        signal.imgOrSprite = true;
        signal.netSigIndi_Sprite = netSignal.GetComponent<SpriteRenderer>();
        signal.goodSig = SceneKit.Art("SignalGood");
        signal.medSig = SceneKit.Art("SignalMedium");
        signal.badSig = SceneKit.Art("SignalBad");
        signal.netSigIndi_Sprite.sprite = signal.goodSig;
        Node("CoinTarget", overlay, new Vector3(-4f, 5f, 0f), typeof(SphereCollider));

        // Round buttons beside the table
        Transform menu = Node("Menu", null, new Vector3(8.5f, 0.7f, -6f), typeof(Menu_Control)).transform;
        // The childCount before each button gives its z: Spin 0, Rebet 1, Undo 2, Clear 3. The Txt
        // labels are the buttons' children, so they do not change the count. Names and art come
        // from the type, e.g. "Spin_Btn" with "Spin_Up".
        foreach (Buttons.ButtonType type in new[] { Buttons.ButtonType.Spin, Buttons.ButtonType.Rebet, Buttons.ButtonType.Undo, Buttons.ButtonType.Clear })
        {
            Buttons b = Button(type + "_Btn", menu, new Vector3(0f, 0f, menu.childCount), type, type.ToString());
            Label("Txt", b.transform, Vector3.zero, "");
        }

        // Chip size: the chip beside the table (Bet_Obj) and its add/minus buttons
        Bet_Obj betObj = Node("Bet_Obj", null, new Vector3(-8.5f, 0.7f, -6f), typeof(Bet_Obj)).GetComponent<Bet_Obj>();
        GameObject betChipObj = SceneKit.Node("BetChip_Obj", betObj.transform, typeof(Animation));
        Label("BetAmm", betChipObj.transform, new Vector3(0f, 0f, -0.01f), "");
        GameObject[] tableChips = new GameObject[5];
        // Only chip 0 ("BetChip_1") starts active; the five go to betChip_1..betChip_20 in CoinArt
        // order.
        for (int i = 0; i < 5; i++)
        {
            tableChips[i] = Picture("BetChip_" + CoinArt[i], betChipObj.transform, Vector3.zero, "Chip_" + CoinArt[i]).gameObject;
            tableChips[i].SetActive(i == 0);
        }
        betObj.betChip_1 = tableChips[0];
        betObj.betChip_2 = tableChips[1];
        betObj.betChip_5 = tableChips[2];
        betObj.betChip_10 = tableChips[3];
        betObj.betChip_20 = tableChips[4];
        // Add sits one unit further along z than the chip, and Minus one unit back.
        Button("AddBet_Btn", betObj.transform, new Vector3(0f, 0f, 1f), Buttons.ButtonType.AddBet, "Add");
        Button("MinusBet_Btn", betObj.transform, new Vector3(0f, 0f, -1f), Buttons.ButtonType.MinusBet, "Minus");

        // The touch marker: follows the held pointer over the table; its model's collider picks the spot
        GameObject touchBox = Node("TouchBox", null, new Vector3(0f, 0.61f, 0f), typeof(TouchBoxBehaviour));
        // The marker rests at y 0.61, 0.09 below the table height of 0.7.
        GameObject touchChip = SceneKit.Node("TouchBetchip", touchBox.transform);
        GameObject[] touchChips = new GameObject[5];
        // Same pattern as the table chips: only the 1-chip starts active, and the whole touch chip
        // starts hidden.
        for (int i = 0; i < 5; i++)
        {
            touchChips[i] = Picture("TouchBetChip_" + CoinArt[i], touchChip.transform, Vector3.zero, "Chip_" + CoinArt[i]).gameObject;
            touchChips[i].SetActive(i == 0);
        }
        betObj.touchBetChip_1 = touchChips[0];
        betObj.touchBetChip_2 = touchChips[1];
        betObj.touchBetChip_5 = touchChips[2];
        betObj.touchBetChip_10 = touchChips[3];
        betObj.touchBetChip_20 = touchChips[4];
        betObj.touchBetChipAmm_Txt = Label("TouchBetChipAmm", touchChip.transform, new Vector3(0f, 0f, -0.01f), "");
        touchChip.SetActive(false);
        GameObject model = SceneKit.Node("TouchBox_Model", touchBox.transform, typeof(BoxCollider), typeof(Rigidbody));
        // Layer 2 is Unity's built-in Ignore Raycast layer; the rigidbody is kinematic and has no
        // gravity, so physics does not move the box and it only follows its parent.
        model.layer = 2;
        model.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.2f, 0.1f);
        model.GetComponent<Rigidbody>().isKinematic = true;
        model.GetComponent<Rigidbody>().useGravity = false;

        BuildTable();

        // Win history, the wheel, the splash
        PreviousWinHistory history = Node("PreviousWinHolder", null, new Vector3(0f, 0.7f, -1.2f), typeof(PreviousWinHistory)).GetComponent<PreviousWinHistory>();
        // Colours for black, red and green numbers; the indicator, end marker and history text are
        // its children.
        history.prevWinObj = marker;
        history.black = Color.black;
        history.red = Color.red;
        history.green = Color.green;
        Picture("PrevWinIndicator", history.transform, new Vector3(5.72f, 0.4f, -0.8f), "WinIndicator");
        SceneKit.Node("PrevWinEndMarker", history.transform);
        Label("History_Txt", history.transform, new Vector3(-4f, 0.1f, 0.2f), "");

        // Slot 0 is the spin clip and slot n + 1 lands on n, so Land_17 is wheelClips[18]; the 38
        // slots cover the spin and 0..36.
        AnimationClip[] wheelClips = new AnimationClip[38];
        wheelClips[0] = SceneKit.Clip("RotWheel", 1f);
        for (int n = 0; n <= 36; n++)
            wheelClips[n + 1] = SceneKit.Clip("Land_" + n, 2f);
        Clips(Node("InnerWheelAnimation", null, new Vector3(0f, 0.5f, 4f)), wheelClips);
        Transform scene = SceneKit.Node("Roulette_Scene", null).transform;
        // Loading_Txt starts hidden; WinAmmTxt, MaxBet_Txt and MinBet_Txt sit at world positions,
        // the bet limits beside Bet_Obj at x -8.5.
        Picture("Loading_Txt", scene, new Vector3(0f, 3f, -4f), null).gameObject.SetActive(false);
        Label("WinAmmTxt", null, new Vector3(0f, 3f, -4f), "");
        Label("MaxBet_Txt", null, new Vector3(-8.5f, 0.7f, -3f), "");
        Label("MinBet_Txt", null, new Vector3(-8.5f, 0.7f, -3.5f), "");

        // The splash sits at x 200, like the loading symbol.
        GameObject splash = Node("SplashScreen", null, new Vector3(200f, 0f, 0f), typeof(SplashScreen));
        Picture("SplashImg", splash.transform, Vector3.zero, "Splash");
        Label("LogIn_Txt", splash.transform, new Vector3(0f, -1f, 0f), "");
        Button("Play_Btn", splash.transform, new Vector3(0f, -2f, 0f), Buttons.ButtonType.Play, "Play");

        // The advert overlay (shared AdController): hidden until an advert is shown; Close hides it again
        GameObject adCanvas = SceneKit.Node("AdCanvas", null, typeof(RectTransform), typeof(Canvas));
        // The advert is built as UI nodes under its own Canvas, unlike the rest of this scene.
        GameObject adRoot = SceneKit.UiNode("AdController", adCanvas.transform, typeof(AdController));
        GameObject adImage = SceneKit.UiNode("AdImage", adRoot.transform, typeof(RawImage), typeof(Button));
        GameObject adClose = SceneKit.UiNode("AdClose", adRoot.transform, typeof(Image), typeof(Button));
        Text closeLabel = SceneKit.UiNode("Label", adClose.transform, typeof(Text)).GetComponent<Text>();
        closeLabel.text = "Close";
        AdController ads = adRoot.GetComponent<AdController>();
        // Clicking the image calls ads.Click, Close calls ads.Exit, and AdReadyEvent calls
        // roulette.ShowAd; the image, the close Image and its label all start disabled.
        SceneKit.Wire(adImage.GetComponent<Button>().onClick, (UnityAction)ads.Click);
        SceneKit.Wire(adClose.GetComponent<Button>().onClick, (UnityAction)ads.Exit);
        SceneKit.Wire(ads.AdReadyEvent, (UnityAction)roulette.ShowAd);
        adImage.GetComponent<RawImage>().enabled = false;
        adClose.GetComponent<Image>().enabled = false;
        closeLabel.enabled = false;
    }

    /// <summary>
    /// The bet spots and their IDs (TouchGridObject.ID, sent in the spin's bet string): 0..36 the numbers,
    /// 37..72 the other areas in TouchGrid.otherGridEle order, 73..156 the splits, trios and corners in
    /// TouchGrid.SetMultipleNumberBoard order (the server stand-in pays by the same IDs).
    /// </summary>
    static void BuildTable()
    {
        // The grid lies at table height 0.7; its -90° x turn makes Spot's local (x, -z) the world
        // (x, z).
        Transform grid = Node("Touch_Grid", null, new Vector3(0f, 0.7f, 0f), typeof(TouchGrid)).transform;
        grid.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        SceneKit.Node("ChipEndPoint", grid);

        Transform numbers = SceneKit.Node("NumberBoard", grid).transform;
        Transform indis = SceneKit.Node("Num_Indis", grid).transform;
        // Zero spans all three rows: centred on the middle row (z -3.5) at x -6.5, left of column
        // 1, 0.54 wide and 2.54 deep.
        Spot("Num_0", numbers, 0, -6.5f, -3.5f, 0.54f, 2.54f, true);
        Picture("Indi0", indis, new Vector3(-6.5f, 3.5f, 0f), "Lit");
        // Each number and its Indi land on the same table point: number 5 has column index 1 and
        // row index 1, so it sits at x -4.5, z -3.5.
        for (int n = 1; n <= 36; n++)
        {
            Spot("Num_" + n, numbers, n, ColumnX(n), RowZ(n), 0.54f, 0.54f, true);
            Picture("Indi" + n, indis, new Vector3(ColumnX(n), -RowZ(n), 0f), "Lit");
        }

        string[] dozens = { "1st12", "2nd12", "3rd12" };
        // The dozens are centred at x -4, 0 and 4, each 3.8 wide, so each covers four columns;
        // 1st12 spans the columns from -5.5 to -2.5.
        for (int i = 0; i < 3; i++)
            Special(dozens[i], grid, 37 + i, -4f + 4f * i, -5.75f, 3.8f, 0.4f, true);
        // The even chances share the row at z -6.5, placed left to right as 1To18, EVEN, Red,
        // Black, ODD, 19To36, while their IDs 40..45 run 1To18, 19To36, ODD, EVEN, Black, Red.
        Special("Num_1To18", grid, 40, -5f, -6.5f, 1.8f, 0.5f, true);
        Special("Num_19To36", grid, 41, 5f, -6.5f, 1.8f, 0.5f, true);
        Label("Odd_Txt", Special("ODD", grid, 42, 3f, -6.5f, 1.8f, 0.5f, true).transform, Vector3.zero, "");
        Label("Even_Txt", Special("EVEN", grid, 43, -3f, -6.5f, 1.8f, 0.5f, true).transform, Vector3.zero, "");
        Special("Black", grid, 44, 1f, -6.5f, 1.8f, 0.5f, true);
        Special("Red", grid, 45, -1f, -6.5f, 1.8f, 0.5f, true);
        // The 2 to 1 spots line up with the three rows right of the last column: top (where 3, 6
        // ... 36 lie) is 46, middle 47 and bottom 48.
        Special("2To1_Top", grid, 46, 6.5f, -2.5f, 0.54f, 0.54f, true);
        Special("2To1_Middle", grid, 47, 6.5f, -3.5f, 0.54f, 0.54f, true);
        Special("2To1_Bottom", grid, 48, 6.5f, -4.5f, 0.54f, 0.54f, true);

        Transform lines = SceneKit.Node("Lines", grid).transform;
        // Line_k sits below the column of 3k: Line_1 at x -5.5 and Line_12 at 5.5, with IDs
        // 49..60.
        for (int line = 1; line <= 12; line++)
            Special("Line_" + line, lines, 48 + line, ColumnX(3 * line), -5f, 0.54f, 0.44f, false);
        // Six-lines sit halfway between two columns, e.g. Line_1_2 at x -5 with ID 61;
        // Line_0_1_2_3 (ID 72) sits between zero and column 1 at x -6.
        for (int line = 1; line <= 11; line++)
            Spot("Line_" + line + "_" + (line + 1), lines, 60 + line, ColumnX(3 * line) + 0.5f, -5f, 0.44f, 0.44f, false);
        Spot("Line_0_1_2_3", lines, 72, -6f, -5f, 0.44f, 0.44f, false);

        // Multiples, named Num_a_b(_c_d) after the numbers they cover, in the order the IDs count them
        Transform multiples = SceneKit.Node("MultipleNumberBoard", grid).transform;
        // IDs run 73..77 for the spots touching zero, 78..110 for the 33 splits across columns,
        // 111..134 for the 24 splits across rows and 135..156 for the 22 corners.
        int id = 73;
        // Zero's splits with 1, 2 and 3 sit at x -6 on each row, followed by the trios 0-1-2 and
        // 0-2-3 on the borders between rows.
        AddMultiple(multiples, id++, -6f, -4.5f, 0, 1, -1, -1);
        AddMultiple(multiples, id++, -6f, -3.5f, 0, 2, -1, -1);
        AddMultiple(multiples, id++, -6f, -2.5f, 0, 3, -1, -1);
        AddMultiple(multiples, id++, -6f, -4f, 0, 1, 2, -1);
        AddMultiple(multiples, id++, -6f, -3f, 0, 2, 3, -1);
        for (int row = 1; row <= 3; row++)
            for (int col = 0; col < 11; col++)
            {
                // n + 3 is the number one column to the right; for row 1, column 0 the split 1_4
                // sits at (-5, -4.5) with ID 78.
                int n = row + 3 * col;
                AddMultiple(multiples, id++, ColumnX(n) + 0.5f, RowZ(n), n, n + 3, -1, -1);
            }
        for (int row = 1; row <= 2; row++)
            for (int col = 0; col < 12; col++)
            {
                // n + 1 is the number one row up; all 12 columns are included, giving 24 splits,
                // e.g. 1_2 at (-5.5, -4).
                int n = row + 3 * col;
                AddMultiple(multiples, id++, ColumnX(n), RowZ(n) + 0.5f, n, n + 1, -1, -1);
            }
        for (int row = 1; row <= 2; row++)
            for (int col = 0; col < 11; col++)
            {
                // A corner of n, n + 3, n + 1 and n + 4 sits where the borders cross: 1_4_2_5 at
                // (-5, -4) with ID 135.
                int n = row + 3 * col;
                AddMultiple(multiples, id++, ColumnX(n) + 0.5f, RowZ(n) + 0.5f, n, n + 3, n + 1, n + 4);
            }
    }

    static void AddMultiple(Transform parent, int id, float x, float z, int a, int b, int c, int d)
    {
        // A value of -1 marks an unused slot and leaves it out of the name: (0, 1, -1, -1) gives
        // "Num_0_1", and (1, 4, 2, 5) gives "Num_1_4_2_5".
        string name = "Num_" + a + "_" + b + (c >= 0 ? "_" + c : "") + (d >= 0 ? "_" + d : "");
        // A side is 0.54 where the spot is centred on a's column or row and 0.44 where it sits on
        // a border. For 1_4 at (-5, -4.5), x differs from ColumnX(1) = -5.5, giving 0.44, while z
        // equals RowZ(1), giving 0.54. ColumnX(0) is -5.5, so every zero spot at x -6 gets 0.44 in
        // x.
        float sx = x == ColumnX(a) ? 0.54f : 0.44f;
        // Because && binds tighter than ||, zero's splits (c < 0) get 0.54 in z, while the trios
        // 0_1_2 and 0_2_3 get 0.44, as RowZ(0) is -5.5 and matches none of them.
        float sz = z == RowZ(a) || a == 0 && c < 0 ? 0.54f : 0.44f;
        TouchGridObject spot = Spot(name, parent, id, x, z, sx, sz, false);
        // multipleBetNumberArr keeps all four slots, the -1 ones included.
        spot.multipleNumberBtn = true;
        spot.multipleBetNumberArr = new[] { a, b, c, d };
    }
}
