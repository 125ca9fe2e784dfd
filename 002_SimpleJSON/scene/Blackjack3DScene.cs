/*
 * Builds the 3-D blackjack table for either game type: Blackjack3DScene.Build and
 * Blackjack3DMultiplayerScene.Build both call BuildTable, differing only in GameType and the game
 * id. BuildTable makes the services and a camera looking straight down, the controllers under
 * GameLogic, three seats with colliders on the layers the TouchController's masks select, a prefab
 * for every card plus the back, the chip prefab and slider, and the canvas panels, most of them
 * hidden. Buttons and toggles are wired straight to controller methods, and word labels are handed
 * to Globalization with an English word set.
 */
using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The 3-D blackjack's scene (single player: the two other seats are played by the server), built in code
/// in place of the editor's scene. The table is seen from above by the main camera (world x to the right,
/// z away from the player): seat 0 on the right, seat 1 in the middle, seat 2 on the left, the dealer and
/// the shoe at the far side. Each seat has its glow, turn timer, bet circle, card place and chip slider
/// place; seats, bet circles and the slider chip are on their own layers for the touch rays. The canvas
/// lies over the table: the top bar above it and the buttons below it, clear of everything a ray may hit.
/// </summary>
public static class Blackjack3DScene
{
    public const string SceneName = "Blackjack3DScene";

    /// <summary>
    /// These layers feed the touch masks by shift: SeatLayer 8 becomes mask 1 &lt;&lt; 8 = 256,
    /// BetPointLayer 512, ChipLayer 1024; Box sets an object onto one of them, which is how a ray
    /// with that mask finds it.
    /// </summary>
    const int SeatLayer = 8;
    const int BetPointLayer = 9;
    const int ChipLayer = 10;

    /// <summary>
    /// Index order matters: BuildTable casts the index to Common.Suit, so "Clubs" goes with suit 0,
    /// and the card names built from these must match the art names.
    /// </summary>
    static readonly string[] SuitNames = { "Clubs", "Diamonds", "Hearts", "Spades" };

    public static void Build()
    {
        // The single-player table uses game id 102.
        BuildTable(Common.GameType.SinglePlayer, "102");
    }

    static GameObject Node(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = SceneKit.Node(name, parent, components);
        go.transform.localPosition = position;
        return go;
    }

    static SpriteRenderer Sprite(string name, Transform parent, Vector3 position, string art)
    {
        SpriteRenderer sprite = Node(name, parent, position, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sprite.sprite = SceneKit.Art(art);
        return sprite;
    }

    static TextMesh Mesh(string name, Transform parent, Vector3 position, string text)
    {
        // The MeshRenderer goes with the TextMesh because the engine draws a TextMesh through it.
        TextMesh mesh = Node(name, parent, position, typeof(TextMesh), typeof(MeshRenderer)).GetComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>
    /// A 3-D BoxCollider, as the touch rays are 3-D; the layer set here decides which mask finds
    /// it.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, int layer)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        go.layer = layer;
        return box;
    }

    /// <summary>A UI object at (x, y) pixels from its parent's centre.</summary>
    static GameObject Ui(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
    {
        GameObject go = SceneKit.UiNode(name, parent, components);
        SceneKit.Place(go, new Vector2(x, y), new Vector2(w, h));
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, float w, string text)
    {
        Text label = Ui(name, parent, x, y, w, 50f, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, float x, float y, string label, UnityAction onClick)
    {
        // Every button is 200 by 80 pixels with its art looked up by its own name. A non-null
        // label makes a child named "Label" that callers find with transform.Find, which is why
        // buttons whose text Globalization fills pass "" rather than null.
        GameObject go = Ui(name, parent, x, y, 200f, 80f, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = SceneKit.Art(name);
        if (label != null)
        {
            Label("Label", go.transform, 0f, 0f, 200f, label);
        }
        SceneKit.Wire(go.GetComponent<Button>().onClick, onClick);
        return go.GetComponent<Button>();
    }

    static Toggle Switch(string name, Transform parent, float y, string label, UnityAction<bool> onChange)
    {
        // Every switch starts on: SetIsOnWithoutNotify sets the state without raising
        // onValueChanged, and the handler is wired only afterwards.
        GameObject go = Ui(name, parent, 0f, y, 360f, 70f, typeof(Image), typeof(Toggle));
        go.GetComponent<Image>().sprite = SceneKit.Art("Switch");
        Label("Label", go.transform, 0f, 0f, 300f, label);
        Toggle toggle = go.GetComponent<Toggle>();
        toggle.SetIsOnWithoutNotify(true);
        SceneKit.Wire(toggle.onValueChanged, onChange);
        return toggle;
    }

    static GameObject Panel(string name, Transform parent, float x, float y, float w, float h, string art)
    {
        GameObject go = Ui(name, parent, x, y, w, h, typeof(Image));
        go.GetComponent<Image>().sprite = SceneKit.Art(art);
        return go;
    }

    /// <summary>
    /// Returns its argument, so an object can be made, hidden and stored in one expression.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    internal static void BuildTable(Common.GameType gameType, string gameId)
    {
        // Services the shared code finds: the host's parameters, stats and the input events
        SceneKit.Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
        SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(gameId);

        // At y = 10 and turned 90 degrees about x, the camera looks straight down at the table
        // plane with world x to the right and z up the screen; orthographicSize 3 shows 6 units
        // from near to far.
        GameObject camera = Node("Main Camera", null, new Vector3(0f, 10f, 0f), typeof(Camera), typeof(AudioListener));
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        Camera cam = camera.GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 3f;

        GameObject logic = SceneKit.Node("GameLogic", null);
        GameController game = SceneKit.Node("GameController", logic.transform, typeof(GameController)).GetComponent<GameController>();
        game.GameType = gameType;
        // The game starts in the Splash state.
        game.State = Common.State.Splash;
        ServerInteractionAsync server = SceneKit.Node("ServerInteractionAsync", logic.transform, typeof(ServerInteractionAsync)).GetComponent<ServerInteractionAsync>();
        // The server gets the same id the stat tracker parsed.
        server.GameId = gameId;
        CardController cards = SceneKit.Node("CardController", logic.transform, typeof(CardController)).GetComponent<CardController>();
        ChipSliderController slider = SceneKit.Node("ChipSliderController", logic.transform, typeof(ChipSliderController)).GetComponent<ChipSliderController>();
        GlowController glow = SceneKit.Node("GlowController", logic.transform, typeof(GlowController)).GetComponent<GlowController>();
        WaitController wait = SceneKit.Node("WaitController", logic.transform, typeof(WaitController)).GetComponent<WaitController>();
        TouchController touch = SceneKit.Node("TouchController", logic.transform, typeof(LeanTouch), typeof(TouchController)).GetComponent<TouchController>();
        touch.GlowLayerMask = 1 << SeatLayer;
        touch.BetPointLayerMask = 1 << BetPointLayer;
        touch.ChipDragLayerMask = 1 << ChipLayer;
        // UI hits are told apart by the UI layer from Common.Layers.
        touch.UILayerMask = 1 << (int)Common.Layers.UI;

        SoundManager sound = SceneKit.Node("SoundManager", logic.transform, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.Sounds = SceneKit.Node("Sounds", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.Music = SceneKit.Node("Music", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.Music.clip = SceneKit.Sound("TableMusic", 90f);
        // Only the music loops; shuffle, deal and button are single clips for SoundManager.
        sound.Music.loop = true;
        sound.Shuffle = SceneKit.Sound("Shuffle", 1f);
        sound.Deal = SceneKit.Sound("Deal", 0.3f);
        sound.Button = SceneKit.Sound("Button", 0.2f);

        // Camera places: one over each seat, and the views to the right and left of the table
        GameObject cameraTarget = Node("CameraTarget", null, new Vector3(0f, 10f, 0f));
        cameraTarget.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        game.ZoomInBoardPlayerPosition = cameraTarget;
        GameObject[] seatViews = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            seatViews[i] = Node("SeatView" + i, null, new Vector3(1f - i, 10f, 0f));
            seatViews[i].transform.eulerAngles = new Vector3(90f, 0f, 0f);
        }
        game.ZoomInBoardPlayer0 = seatViews[0];
        game.ZoomInBoardPlayer1 = seatViews[1];
        game.ZoomInBoardPlayer2 = seatViews[2];

        // The table
        Transform table = SceneKit.Node("Table", null).transform;
        GameObject[] cardPlaces = new GameObject[3];
        slider.BetPoints = new GameObject[3];
        slider.SliderPoints = new GameObject[3];
        glow.SeatGlows = new GameObject[3];
        wait.Timers = new TimerController[3];
        SpritePulse[] betCircles = new SpritePulse[3];
        for (int i = 0; i < 3; i++)
        {
            // Seat i sits at x = 2.5 * (1 - i): seat 0 at 2.5, seat 1 at 0, seat 2 at -2.5; the
            // middle seat is nearer the player at z = -2, the side seats at -1.6.
            Vector3 at = new Vector3(2.5f * (1 - i), 0f, i == 1 ? -2f : -1.6f);
            GameObject seat = Node("Seat" + i, table, at, typeof(PlayerSeat));
            seat.GetComponent<PlayerSeat>().Position = i;
            // The seat collider is on the seat layer and PlayerSeat.Position tells which seat was
            // hit.
            Box(seat, new Vector3(1.2f, 0.1f, 0.5f), SeatLayer);
            glow.SeatGlows[i] = Hidden(Sprite("Glow", seat.transform, Vector3.zero, "SeatGlow").gameObject);

            // The timer lies just above the seat, 0.8 right and 0.2 back, invisible at first;
            // TimerController gets its eleven frames Timer0 to Timer10 and its seat through Pos.
            SpriteRenderer timerSprite = Sprite("Timer", seat.transform, new Vector3(0.8f, 0.02f, 0.2f), "Timer0");
            timerSprite.color = Common.Invisible;
            TimerController timer = timerSprite.gameObject.AddComponent<TimerController>();
            timer.Pos = i;
            timer.Timer0 = SceneKit.Art("Timer0");
            timer.Timer1 = SceneKit.Art("Timer1");
            timer.Timer2 = SceneKit.Art("Timer2");
            timer.Timer3 = SceneKit.Art("Timer3");
            timer.Timer4 = SceneKit.Art("Timer4");
            timer.Timer5 = SceneKit.Art("Timer5");
            timer.Timer6 = SceneKit.Art("Timer6");
            timer.Timer7 = SceneKit.Art("Timer7");
            timer.Timer8 = SceneKit.Art("Timer8");
            timer.Timer9 = SceneKit.Art("Timer9");
            timer.Timer10 = SceneKit.Art("Timer10");
            wait.Timers[i] = timer;

            // The bet circle is a child of the table, not the seat, 0.6 forward of the seat and
            // 0.01 above the cloth; its collider is on the bet layer and its pulse runs toward a
            // pale yellow.
            SpriteRenderer circle = Sprite("BetPoint" + i, table, at + new Vector3(0f, 0.01f, 0.6f), "BetCircle");
            Box(circle.gameObject, new Vector3(0.5f, 0.1f, 0.5f), BetPointLayer);
            SpritePulse pulse = circle.gameObject.AddComponent<SpritePulse>();
            pulse.pulseColor = true;
            pulse.toColor = new Color(1f, 1f, 0.4f, 1f);
            betCircles[i] = pulse;
            slider.BetPoints[i] = circle.gameObject;

            // Each seat's cards go 1.1 forward, 0.2 left and 0.02 up from the seat.
            cardPlaces[i] = Node("Player" + i + "CardPos", table, at + new Vector3(-0.2f, 0.02f, 1.1f));
            // Turned round, so the slider chip slides away to the right of the seat (out of the seat's way)
            slider.SliderPoints[i] = Node("SliderPoint" + i, table, at + new Vector3(0.9f, 0.05f, 0f));
            slider.SliderPoints[i].transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }

        // Cards: the shoe, the dealt cards' tray and a prefab of each card
        cards.Player0CardPos = cardPlaces[0];
        cards.Player1CardPos = cardPlaces[1];
        cards.Player2CardPos = cardPlaces[2];
        // The dealer's cards sit at the far side near the middle; the shoe tray is on the right at
        // x = 3.6 with its spawn point 0.1 above it, and the dealt tray on the left at -3.6, its
        // card sprite invisible at first.
        cards.DealerCardPos = Node("DealerCardPos", table, new Vector3(-0.3f, 0.02f, 1.6f));
        cards.CardTray = Node("CardTray", table, new Vector3(3.6f, 0.01f, 1.8f));
        cards.CardTrayCard = Node("CardTrayCard", cards.CardTray.transform, Vector3.zero);
        cards.CardTrayCard.transform.localScale = new Vector3(0.5f, 0.3f, 1f);
        cards.CardSpawnPoint = Node("CardSpawnPoint", cards.CardTray.transform, new Vector3(0f, 0.1f, 0f));
        cards.DealtTray = Node("DealtTray", table, new Vector3(-3.6f, 0.01f, 1.8f));
        cards.DealtTrayRenderer = Sprite("DealtTrayCard", cards.DealtTray.transform, Vector3.zero, "DealtCards");
        cards.DealtTrayRenderer.color = Common.Invisible;
        cards.DealtTrayCard = cards.DealtTrayRenderer.gameObject;
        cards.CardOffset = new Vector3(0.15f, 0.001f, -0.05f);
        cards.Cards = new List<CardObject>();
        // 52 prefabs in suit-major order, Clubs1 to Clubs13, then Diamonds, Hearts and Spades,
        // each rank 1 to 13; the card back comes last at index 52 with the Placeholder suit and
        // rank 0.
        for (int suit = 0; suit < 4; suit++)
        {
            for (int rank = 1; rank <= 13; rank++)
            {
                cards.Cards.Add(Card(SuitNames[suit] + rank, (Common.Suit)suit, rank));
            }
        }
        cards.Cards.Add(Card("CardBack", Common.Suit.Placeholder, 0));

        GameObject numberDisplay = SceneKit.Node("NumberDisplay", null, typeof(NumberDisplay));
        NumberDisplay display = numberDisplay.GetComponent<NumberDisplay>();
        // The NumberDisplay prefab holds the total text and an INSURED text 0.15 beyond it, hidden
        // at first.
        display.Number = Mesh("Total", numberDisplay.transform, Vector3.zero, "");
        display.Insurance = Hidden(Mesh("Insurance", numberDisplay.transform, new Vector3(0f, 0f, 0.15f), "INSURED").gameObject);
        cards.NumberDisplay = SceneKit.Prefab(numberDisplay);
        GameObject actionText = SceneKit.Node("ActionText", null, typeof(TextMesh), typeof(MeshRenderer), typeof(ActionText));
        actionText.GetComponent<ActionText>().Text = actionText.GetComponent<TextMesh>();
        cards.ActionText = SceneKit.Prefab(actionText);

        // Chips: the slider at the player's seat and the chip prefab the bets are made of
        Sprite[] chipArt = SceneKit.Art("Chip", 6);
        Sprite[] chipSprites = { chipArt[1], chipArt[2], chipArt[3], chipArt[4], chipArt[5] };
        GameObject chipPrefab = SceneKit.Node("Chip", null, typeof(SpriteRenderer), typeof(Rigidbody), typeof(ChipObject));
        // Kinematic with no gravity, so physics never moves a placed chip.
        chipPrefab.GetComponent<Rigidbody>().isKinematic = true;
        chipPrefab.GetComponent<Rigidbody>().useGravity = false;
        ChipObject prefabChip = ChipArt(chipPrefab, chipSprites);
        SceneKit.Prefab(chipPrefab);

        // The slider starts at seat 1's slider point, copying its position and rotation.
        GameObject sliderGo = Node("ChipSlider", table, slider.SliderPoints[1].transform.localPosition);
        sliderGo.transform.rotation = slider.SliderPoints[1].transform.rotation;
        slider.Slider = sliderGo;
        slider.SpawnPoint = Node("SpawnPoint", sliderGo.transform, Vector3.zero);
        // Because the slider is turned 180 degrees about y, the chip's local x = -1 puts it one
        // unit toward world +x of the slider point; its collider is on the chip layer.
        GameObject sliderChip = Node("SliderChip", sliderGo.transform, new Vector3(-1f, 0f, 0f), typeof(SpriteRenderer), typeof(Animator), typeof(ChipObject), typeof(ChipController));
        Box(sliderChip, new Vector3(0.4f, 0.1f, 0.4f), ChipLayer);
        ChipController chip = sliderChip.GetComponent<ChipController>();
        // The slider chip gets its own ChipObject art, and also the prefab object and the prefab's
        // ChipObject.
        chip.spawnChipLocal = ChipArt(sliderChip, chipSprites);
        chip.spawnChipPrefab = prefabChip;
        chip.spawnChip = chipPrefab;
        slider.Chip = chip;
        // Placed bets gather under this root object.
        slider.Bets = SceneKit.Node("Bets", null);

        // The canvas: top bar, screens and buttons
        Transform ui = SceneKit.Node("GameCanvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        UIController view = ui.gameObject.AddComponent<UIController>();
        view.Camera = camera.transform;
        // Two more camera poses for UIController, 1.5 to the right and left of the table's centre
        // at the same height.
        view.RightView = Node("RightView", null, new Vector3(1.5f, 10f, 0f)).transform;
        view.RightView.eulerAngles = new Vector3(90f, 0f, 0f);
        view.LeftView = Node("LeftView", null, new Vector3(-1.5f, 10f, 0f)).transform;
        view.LeftView.eulerAngles = new Vector3(90f, 0f, 0f);
        view.BetCircles = betCircles;
        Globalization words = ui.gameObject.AddComponent<Globalization>();

        // The top bar is 80 pixels high at y = 500, covering 460 to 540 above centre, the top
        // strip of a 1080-pixel screen; its labels run left to right from x = -800.
        Transform top = Panel("TopBar", ui, 0f, 500f, 1920f, 80f, "TopBar").transform;
        view.TopBar = (RectTransform)top;
        // Each Lbl text starts blank and is handed to Globalization for its word; the Txt value
        // labels beside them start at "0.00".
        words.Balance = Label("BalanceLbl", top, -800f, 0f, 150f, "");
        view.BalanceText = Label("BalanceTxt", top, -620f, 0f, 200f, "0.00");
        words.Bet = Label("BetLbl", top, -400f, 0f, 150f, "");
        view.BetText = Label("BetTxt", top, -240f, 0f, 200f, "0.00");
        words.Win = Label("WinLbl", top, -20f, 0f, 150f, "");
        view.WinText = Label("WinTxt", top, 140f, 0f, 200f, "0.00");
        // The balance and bet texts pulse from their own colour to red.
        game.BalanceTextPulse = TextPulse(view.BalanceText);
        game.BetTextPulse = TextPulse(view.BetText);
        NetSignalIndi signal = Ui("NetSignal", top, 560f, 0f, 60f, 60f, typeof(Image), typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        signal.goodSig = SceneKit.Art("SignalGood");
        signal.medSig = SceneKit.Art("SignalMedium");
        signal.badSig = SceneKit.Art("SignalBad");
        signal.netSigIndi_Img.sprite = signal.goodSig;
        TutorialScreen tutorial = ui.gameObject.AddComponent<TutorialScreen>();
        Btn("TutorialBtn", top, 680f, 0f, "?", tutorial.Show);
        view.SettingsButton = (RectTransform)Btn("SettingsBtn", top, 860f, 0f, null, view.ToggleSettings).transform;

        // Picking a seat
        view.SeatPickPanel = Hidden(SceneKit.UiNode("SeatPick", ui));
        words.ChooseASeat = Label("ChooseASeatTxt", view.SeatPickPanel.transform, 0f, 380f, 600f, "");
        view.ViewLobbiesButton = Btn("ViewLobbiesBtn", view.SeatPickPanel.transform, 0f, -480f, "", view.ViewLobbies).gameObject;
        words.ViewLobbies = view.ViewLobbiesButton.transform.Find("Label").GetComponent<Text>();

        // Betting
        view.BetPanel = Hidden(SceneKit.UiNode("Betting", ui));
        // The bottom row of buttons sits at y = -480, 80 high, so from -520 to -440.
        Btn("DealBtn", view.BetPanel.transform, 300f, -480f, "DEAL", view.Deal);
        words.ClearBet = Btn("ClearBetBtn", view.BetPanel.transform, -300f, -480f, "", view.ClearBet).transform.Find("Label").GetComponent<Text>();
        view.LimitsText = Label("LimitsTxt", view.BetPanel.transform, 0f, -480f, 300f, "");

        // The player's turn
        view.ActionPanel = Hidden(SceneKit.UiNode("Actions", ui));
        Transform actions = view.ActionPanel.transform;
        // Five action buttons 320 pixels apart from x = -640 to 640, wired straight to
        // GameController's Hit, Stand, Double, Split and Insure; the last three are also handed to
        // the view as objects.
        words.Hit = Btn("HitBtn", actions, -640f, -480f, "", game.Hit).transform.Find("Label").GetComponent<Text>();
        words.Stand = Btn("StandBtn", actions, -320f, -480f, "", game.Stand).transform.Find("Label").GetComponent<Text>();
        view.DoubleButton = Btn("DoubleBtn", actions, 0f, -480f, "", game.Double).gameObject;
        words.Double = view.DoubleButton.transform.Find("Label").GetComponent<Text>();
        view.SplitButton = Btn("SplitBtn", actions, 320f, -480f, "", game.Split).gameObject;
        words.Split = view.SplitButton.transform.Find("Label").GetComponent<Text>();
        view.InsureButton = Btn("InsureBtn", actions, 640f, -480f, "", game.Insure).gameObject;
        words.Insure = view.InsureButton.transform.Find("Label").GetComponent<Text>();
        view.HandText = Label("HandTxt", actions, 0f, -400f, 300f, "");

        // The round's result
        view.ResultPanel = Hidden(SceneKit.UiNode("Result", ui));
        view.ResultText = Label("ResultTxt", view.ResultPanel.transform, 0f, 380f, 600f, "");
        words.Rebet = Btn("RebetBtn", view.ResultPanel.transform, 300f, -480f, "", view.Rebet).transform.Find("Label").GetComponent<Text>();
        words.Reset = Btn("ResetBtn", view.ResultPanel.transform, -300f, -480f, "", view.NewBet).transform.Find("Label").GetComponent<Text>();

        // Settings, under the settings button
        GameObject settings = Hidden(Panel("Settings", ui, 760f, 250f, 400f, 340f, "SettingsPanel"));
        view.SettingsPanel = (RectTransform)settings.transform;
        view.SoundToggle = Switch("SoundSwitch", settings.transform, 100f, "SOUND", view.SetSound);
        view.MusicToggle = Switch("MusicSwitch", settings.transform, 0f, "MUSIC", view.SetMusic);
        view.VibrateToggle = Switch("VibrateSwitch", settings.transform, -100f, "VIBRATE", view.SetVibrate);

        // The multiplayer lobbies
        LobbyScreen lobby = ui.gameObject.AddComponent<LobbyScreen>();
        // The lobby panel spans 1000 pixels from y = -540 to 460, meeting the top bar's lower
        // edge.
        lobby.Panel = Hidden(Panel("Lobbies", ui, 0f, -40f, 1920f, 1000f, "LobbyBackground"));
        Transform lobbies = lobby.Panel.transform;
        words.ChooseALobby = Label("ChooseALobbyTxt", lobbies, 0f, 400f, 600f, "");
        words.ChooseASeatLobby = Label("ChooseASeatTxt", lobbies, 0f, 330f, 600f, "");
        words.SeatOpen = Label("SeatOpenTxt", Panel("SeatOpenKey", lobbies, -700f, 260f, 50f, 50f, "SeatOpen").transform, 150f, 0f, 250f, "");
        words.SeatTaken = Label("SeatTakenTxt", Panel("SeatTakenKey", lobbies, -300f, 260f, 50f, 50f, "SeatTaken").transform, 150f, 0f, 250f, "");
        lobby.Rows = Ui("Rows", lobbies, 0f, 0f, 1600f, 400f).transform;
        // The row template is hidden and holds a name label and three seat buttons at x = 100 +
        // 250 * (2 - i): seat 0 at 600, seat 1 at 350, seat 2 at 100, so the seats read right to
        // left as on the table.
        lobby.RowTemplate = Hidden(Ui("Row", lobbies, 0f, 0f, 1600f, 90f));
        Label("Name", lobby.RowTemplate.transform, -500f, 0f, 400f, "");
        for (int i = 0; i < 3; i++)
        {
            Ui("Seat" + i, lobby.RowTemplate.transform, 100f + 250f * (2 - i), 0f, 200f, 80f, typeof(Image), typeof(Button));
        }
        lobby.SeatOpen = SceneKit.Art("SeatOpen");
        lobby.SeatTaken = SceneKit.Art("SeatTaken");
        Btn("RefreshBtn", lobbies, -300f, -440f, "REFRESH", lobby.Refresh);
        words.PlayNow = Btn("PlayNowBtn", lobbies, 300f, -440f, "", lobby.PlayNow).transform.Find("Label").GetComponent<Text>();

        // How to play
        tutorial.Panel = Hidden(Panel("Tutorial", ui, 0f, -40f, 1920f, 1000f, "TutorialBackground"));
        string[] pages =
        {
            "Tap a seat to sit at the table.",
            "Swipe the chip left or right to change its value. Tap the bet circle, or flick the chip forward, to bet it.",
            "Tap DEAL. The dealer deals two cards to each seat and one to itself.",
            "HIT takes a card, STAND keeps the hand, DOUBLE doubles the bet for one more card, SPLIT makes two hands of a pair, INSURE covers a dealer's ace.",
            "Beat the dealer's total without going over 21. Blackjack pays 3 to 2."
        };
        tutorial.Pages = new GameObject[pages.Length];
        for (int i = 0; i < pages.Length; i++)
        {
            tutorial.Pages[i] = Hidden(Label("TutPage" + (i + 1), tutorial.Panel.transform, 0f, 100f, 1400f, pages[i]).gameObject);
        }
        Btn("TutExitBtn", tutorial.Panel.transform, 0f, -400f, "CLOSE", tutorial.Hide);

        // The splash, then errors over everything
        SplashScreen splash = ui.gameObject.AddComponent<SplashScreen>();
        splash.Panel = Hidden(Panel("Splash", ui, 0f, 0f, 1920f, 1080f, "Splash"));
        Label("Title", splash.Panel.transform, 0f, 100f, 800f, "BLACKJACK 3D");
        ErrorScreen error = ui.gameObject.AddComponent<ErrorScreen>();
        error.Panel = Hidden(Panel("Error", ui, 0f, 0f, 1000f, 500f, "ErrorPanel"));
        error.Header = Label("ErrorHeader", error.Panel.transform, 0f, 180f, 900f, "");
        error.Content = Label("ErrorContent", error.Panel.transform, 0f, 60f, 900f, "");
        error.ErrorCode = Label("ErrorCode", error.Panel.transform, 0f, -40f, 900f, "");
        Btn("ErrorOkBtn", error.Panel.transform, 0f, -150f, "OK", error.Close);

        // Adverts: shown at the round's result when one is ready
        GameObject advert = Ui("Advert", ui, 0f, 0f, 1600f, 900f, typeof(AdController));
        AdController adController = advert.GetComponent<AdController>();
        Ui("AdImage", advert.transform, 0f, 0f, 1600f, 900f, typeof(RawImage)).GetComponent<RawImage>().enabled = false;
        GameObject adClose = Ui("AdClose", advert.transform, 760f, 400f, 80f, 80f, typeof(Image), typeof(Button));
        GameObject adClick = Ui("AdClick", advert.transform, 0f, 0f, 1400f, 700f, typeof(Image), typeof(Button));
        adClose.GetComponent<Image>().enabled = false;
        adClick.GetComponent<Image>().enabled = false;
        SceneKit.Wire(adClose.GetComponent<Button>().onClick, (UnityAction)adController.Exit);
        SceneKit.Wire(adClick.GetComponent<Button>().onClick, (UnityAction)adController.Click);
        // The advert's ready event calls GameController.AdReady, and its buttons call Exit and
        // Click.
        SceneKit.Wire(adController.AdReadyEvent, (UnityAction)game.AdReady);

        // Only an English word set exists, and the chosen language matches it.
        words.Language = Common.Languages.English;
        words.WordSets = new List<WordSet>
        {
            new WordSet
            {
                Language = Common.Languages.English,
                Hit = "HIT", Stand = "STAND", Double = "DOUBLE", Split = "SPLIT", Insure = "INSURE",
                Reset = "NEW BET", Rebet = "REBET", ClearBet = "CLEAR", Win = "WIN", Bet = "BET", Balance = "BALANCE",
                ChooseASeat = "CHOOSE A SEAT", ChooseALobby = "CHOOSE A TABLE", PlayNow = "PLAY NOW", ViewLobbies = "VIEW TABLES",
                SeatOpen = "SEAT OPEN", SeatTaken = "SEAT TAKEN"
            }
        };
    }

    /// <summary>A card prefab: its face (or back) and the animator its flips are set on.</summary>
    static CardObject Card(string name, Common.Suit suit, int rank)
    {
        // Turned 90 degrees about x, the card's sprite lies flat and faces the camera above; its
        // art is found by its name, and it becomes a prefab only after its suit and rank are set.
        GameObject go = SceneKit.Node(name, null, typeof(SpriteRenderer), typeof(Animator), typeof(CardObject));
        go.GetComponent<SpriteRenderer>().sprite = SceneKit.Art(name);
        go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        CardObject card = go.GetComponent<CardObject>();
        card.suit = suit;
        card.rank = rank;
        SceneKit.Prefab(go);
        return card;
    }

    static ChipObject ChipArt(GameObject go, Sprite[] sprites)
    {
        ChipObject chip = go.GetComponent<ChipObject>();
        chip.Sprites = sprites;
        chip.Renderer = go.GetComponent<SpriteRenderer>();
        // The value text lies 0.01 above the chip so it draws over the chip's sprite.
        chip.Label = Mesh("Value", go.transform, new Vector3(0f, 0.01f, 0f), "");
        return chip;
    }

    static TextPulse TextPulse(Text text)
    {
        TextPulse pulse = text.gameObject.AddComponent<TextPulse>();
        pulse.pulseColor = true;
        pulse.fromColor = text.color;
        pulse.toColor = Color.red;
        return pulse;
    }
}

/// <summary>
/// The multiplayer table: the same scene with the lobbies; seats taken at a table are played by the server.
/// </summary>
public static class Blackjack3DMultiplayerScene
{
    /// <summary>
    /// The multiplayer table uses game id 202 and the Multiplayer type; everything else is built
    /// the same.
    /// </summary>
    public const string SceneName = "Blackjack3DMultiplayerScene";

    public static void Build()
    {
        Blackjack3DScene.BuildTable(Common.GameType.Multiplayer, "202");
    }
}
