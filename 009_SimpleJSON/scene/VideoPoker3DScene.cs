/*
 * Builds the video poker game's scene in one Build call, starting with the camera, the event
 * system and the logic objects, whose references are then set to one another before any visible
 * part exists. The table, with its cards, floating buttons, bet controls and paytable drum, and
 * the hud panel are built and then hidden, and the splash is handed both to activate. The options,
 * tutorial, error and advert canvases come last and start hidden or with their graphics off.
 * Helpers stack from Node and Ui up to Floating, which assembles a whole 3-D button, and Trigger,
 * which routes pointer events to handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// VideoPoker3D's scene, built in code in place of the editor's scene: the objects its code reaches, their inspector
/// fields filled, its buttons wired. It plays as a scene added to the lobby, whose Server it uses. The table is 3-D:
/// the cards turn (a card's face and back are one-sided, so 'show' lists the side that faces the camera), the
/// buttons float up when they can be pressed (their glow shows), and the paytable is a drum of ten faces turned
/// about its axis, row 0 the title and rows 1 to 9 the hands (Jacks or Better .. Royal Flush). The pointer reaches
/// the 3-D objects through EventTriggers (pointer down and drag) wired to their OnMouseDownClick/OnMouseDragClick.
/// Placeholder art: ranks are named as the card shows them ("2" .. "10", "J", "Q", "K", "A", "Joker"), suits by name.
/// </summary>
public static class VideoPoker3DScene
{
    public const string SceneName = "VideoPoker3DScene";
    /// <summary>
    /// The id is kept as a string for GameSettings and parsed to an int for StatTracker.
    /// </summary>
    public const string GameId = "109";

    /// <summary>The paytable: hand and pay per coin of PaytableIndex 0..8 (the server stand-in pays the same).</summary>
    static readonly string[] Hands = { "Jacks or Better", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush", "Royal Flush" };
    /// <summary>
    /// Pays runs parallel to Hands: Pays[i] is the pay per coin of Hands[i], e.g. index 5, Full
    /// House, pays 9.
    /// </summary>
    static readonly int[] Pays = { 1, 2, 3, 4, 6, 9, 25, 50, 250 };

    /// <summary>The bet sizes the scene starts with (the register reply's configuration replaces them).</summary>
    static readonly double[] Bets = { 1, 2, 3, 4, 5 };

    /// <summary>
    /// Degrees between neighbouring drum faces; ten faces of 36 make a full turn.
    /// </summary>
    const float DrumStep = 36f;

    static GameObject Node(string name, Transform parent, Vector3 position, params Type[] components)
    {
        // The position is local, so each part sits relative to its parent, e.g. a card at x -4
        // within the Cards row.
        GameObject go = SceneKit.Node(name, parent, components);
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return SceneKit.UiNode(name, parent, components);
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = art != null ? SceneKit.Art(art) : null;
        return image;
    }

    /// <summary>
    /// A null label makes a bare button and a null click leaves onClick unwired, for buttons whose
    /// listener is added afterwards, such as the sound and music switches.
    /// </summary>
    static GameObject Button(string name, Transform parent, string label, UnityAction click)
    {
        GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
        if (label != null) Label("Label", go.transform, label);
        if (click != null) SceneKit.Wire(go.GetComponent<Button>().onClick, click);
        return go;
    }

    static GameObject Canvas(string name)
    {
        // The GraphicRaycaster lets the canvas's buttons receive the pointer through the
        // EventSystem that Build makes.
        return Node(name, null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
    }

    static SpriteRenderer Sprite(string name, Transform parent, Vector3 position, string art)
    {
        SpriteRenderer s = Node(name, parent, position, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        s.sprite = art != null ? SceneKit.Art(art) : null;
        return s;
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = loop;
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        return Node(name, parent, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }

    /// <summary>A material that draws only the front of a face (its back is hidden by the body it sits on).</summary>
    static Material OneSided()
    {
        Material material = new Material((Shader)null);
        // Back-face culling makes a sprite invisible from behind; the cards and the drum rely on
        // it so the side turned away disappears as they rotate.
        material.SetInt("_Cull", (int)CullMode.Back);
        return material;
    }

    /// <summary>Pointer events on a 3-D object, wired as in the inspector.</summary>
    static void Trigger(GameObject go, EventTriggerType type, UnityAction handler)
    {
        // All entries gather on one EventTrigger per object, so a card can carry both a hold entry
        // and a double-pick entry for PointerDown, and both run on a tap.
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        SceneKit.Wire(entry.callback, handler);
        trigger.triggers.Add(entry);
    }

    /// <summary>A 3-D button on its base: it floats up and glows while it can be pressed.</summary>
    static FloatButton Floating(string name, Transform parent, Vector3 position, string label, Transform rest)
    {
        // The button is built under a holder named NAMEBase at the given position, so the button
        // itself starts at the holder's origin.
        Transform holder = Node(name + "Base", parent, position).transform;
        GameObject go = Node(name, holder, Vector3.zero, typeof(BoxCollider), typeof(FloatButton), typeof(RandomFloat));
        // Art names come from the lower-cased name, e.g. Deal uses "deal button" and "deal glow".
        Sprite("Face", go.transform, Vector3.zero, name.ToLowerInvariant() + " button");
        if (label != null)
        {
            // The camera sits at the origin looking along +z, so -0.05 puts the label just in
            // front of the face and it draws over it.
            TextMesh text = Node("Label", go.transform, new Vector3(0f, 0f, -0.05f), typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
            text.text = label;
        }
        FloatButton button = go.GetComponent<FloatButton>();
        button.GlowObject = Sprite("Glow", go.transform, Vector3.zero, name.ToLowerInvariant() + " glow").gameObject;
        // Both look-at targets are the same Rest object at the table's centre.
        button.DisabledLookAt = rest;
        button.EnabledLookAt = rest;
        button.FloatHeight = 0.3f;
        button.Speed = 6f;
        button.Angle = -20f;
        button.DisableMoveLimit = 0.01f;
        button.DisableRotateLimit = 0.9999f;
        RandomFloat wobble = go.GetComponent<RandomFloat>();
        wobble.UpperAngle = 3f;
        wobble.LowerAngle = -3f;
        wobble.Speed = 2f;
        // The wobble is symmetric about zero: angles within plus or minus 3, axis offsets within
        // plus or minus 0.1 on each axis.
        wobble.AxisUpperRange = new Vector3(0.1f, 0.1f, 0.1f);
        wobble.AxisLowerRange = new Vector3(-0.1f, -0.1f, -0.1f);
        return button;
    }

    public static void Build()
    {
        // The PhysicsRaycaster lets the EventSystem hit 3-D colliders, which is how the cards, the
        // drum and the floating buttons get their EventTrigger calls.
        GameObject camera = Node("Main Camera", null, Vector3.zero, typeof(Camera), typeof(PhysicsRaycaster));
        camera.tag = "MainCamera";
        Node("EventSystem", null, Vector3.zero, typeof(EventSystem), typeof(StandaloneInputModule));
        Node("ParameterObject", null, Vector3.zero, typeof(ParameterScript));

        // The game's logic; each sets its static Instance in Awake or Start, so these stay active
        Transform game = Node("VideoPoker3D", null, Vector3.zero).transform;
        Node("EnumeratorManager", game, Vector3.zero, typeof(EnumeratorManager));
        ServerInteraction server = Node("ServerInteraction", game, Vector3.zero, typeof(ServerInteraction)).GetComponent<ServerInteraction>();
        Node("GameSettings", game, Vector3.zero, typeof(GameSettings)).GetComponent<GameSettings>().GameId = GameId;
        Node("StatTracker", game, Vector3.zero, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);
        GameState state = Node("GameState", game, Vector3.zero, typeof(GameState)).GetComponent<GameState>();
        Orchestration orchestration = Node("Orchestration", game, Vector3.zero, typeof(Orchestration)).GetComponent<Orchestration>();
        ButtonControl buttons = Node("ButtonControl", game, Vector3.zero, typeof(ButtonControl)).GetComponent<ButtonControl>();
        UIController ui = Node("UI", game, Vector3.zero, typeof(UIController)).GetComponent<UIController>();
        CardManager cards = Node("CardManager", game, Vector3.zero, typeof(CardManager)).GetComponent<CardManager>();
        ParticleControl particles = Node("CardParticles", game, Vector3.zero, typeof(ParticleControl)).GetComponent<ParticleControl>();
        BetSelector bet = Node("BetSelector", game, Vector3.zero, typeof(BetSelector)).GetComponent<BetSelector>();
        PaytableValueSwitcher paytable = Node("PaytableValues", game, Vector3.zero, typeof(PaytableValueSwitcher)).GetComponent<PaytableValueSwitcher>();
        Sounds(game);

        // These references are set by hand, so each component holds the others it uses from the
        // start.
        orchestration.Server = server;
        orchestration.Buttons = buttons;
        orchestration.Cards = cards;
        orchestration.Particles = particles;
        state.Buttons = buttons;
        state.CardManager = cards;
        buttons.BetSelector = bet;
        particles.Cards = cards;
        particles.BoomCount = 20;

        // The table, shown once the splash is done: the cards, the buttons, the bet and the paytable drum
        GameObject table = Node("Table", null, new Vector3(0f, 0f, 10f));
        // Rest is an empty object at the table's origin that every floating button is given as
        // both look-at targets.
        Transform rest = Node("Rest", table.transform, Vector3.zero).transform;
        Cards(table.transform, cards, particles, orchestration);

        // The four play buttons stand in a row at y -2.5, 2 apart (x -3, -1, 1, 3), and each gets
        // its own button script on the object Floating returned.
        DealButton deal = Floating("Deal", table.transform, new Vector3(-3f, -2.5f, 0f), "DEAL", rest).gameObject.AddComponent<DealButton>();
        DrawButton draw = Floating("Draw", table.transform, new Vector3(-1f, -2.5f, 0f), "DRAW", rest).gameObject.AddComponent<DrawButton>();
        ButtonDouble twice = Floating("Double", table.transform, new Vector3(1f, -2.5f, 0f), "DOUBLE", rest).gameObject.AddComponent<ButtonDouble>();
        ButtonCollect collect = Floating("Collect", table.transform, new Vector3(3f, -2.5f, 0f), "COLLECT", rest).gameObject.AddComponent<ButtonCollect>();
        // The chained assignment gives all four buttons the same Orchestration.
        deal.GameControl = draw.GameControl = twice.GameControl = collect.GameControl = orchestration;
        // Each FloatButton goes both to its own script's ButtonRef and to the matching
        // ButtonControl field.
        deal.ButtonRef = buttons.DealButton = deal.GetComponent<FloatButton>();
        draw.ButtonRef = buttons.DrawButton = draw.GetComponent<FloatButton>();
        twice.ButtonRef = buttons.DoubleButton = twice.GetComponent<FloatButton>();
        collect.ButtonRef = buttons.CollectButton = collect.GetComponent<FloatButton>();
        deal.Ps = Particles("Poof", deal.transform);
        draw.Ps = Particles("Poof", draw.transform);
        twice.Ps = Particles("Poof", twice.transform);
        collect.Ps = Particles("Poof", collect.transform);
        deal.EmitCount = draw.EmitCount = twice.EmitCount = collect.EmitCount = 20;
        // A pointer down on each 3-D button calls its OnMouseDownClick through the
        // PhysicsRaycaster.
        Trigger(deal.gameObject, EventTriggerType.PointerDown, deal.OnMouseDownClick);
        Trigger(draw.gameObject, EventTriggerType.PointerDown, draw.OnMouseDownClick);
        Trigger(twice.gameObject, EventTriggerType.PointerDown, twice.OnMouseDownClick);
        Trigger(collect.gameObject, EventTriggerType.PointerDown, collect.OnMouseDownClick);

        // The bet: + and - beside the slab that shows it
        Transform betArea = Node("Bet", table.transform, new Vector3(5.5f, -2.5f, 0f)).transform;
        bet.BetDisplaySlab = Floating("BetSlab", betArea, Vector3.zero, null, rest);
        bet.TargetSprite = Sprite("Number", bet.BetDisplaySlab.transform, new Vector3(0f, 0f, -0.05f), "bet0");
        // The number sprites are asked of SceneKit.Art with the count of bet sizes; the slab's
        // Number starts on bet0.
        bet.NumberSprites = SceneKit.Art("bet", Bets.Length);
        BetIncButton plus = Floating("BetPlus", betArea, new Vector3(0f, 1f, 0f), "+", rest).gameObject.AddComponent<BetIncButton>();
        BetDecButton minus = Floating("BetMinus", betArea, new Vector3(0f, -1f, 0f), "-", rest).gameObject.AddComponent<BetDecButton>();
        bet.BetPlus = plus.GetComponent<FloatButton>();
        bet.BetMinus = minus.GetComponent<FloatButton>();
        plus.selector = minus.selector = bet;
        plus.Ps = Particles("Poof", plus.transform);
        minus.Ps = Particles("Poof", minus.transform);
        plus.EmitCount = minus.EmitCount = 10;
        Trigger(plus.gameObject, EventTriggerType.PointerDown, plus.OnMouseDownClick);
        Trigger(minus.gameObject, EventTriggerType.PointerDown, minus.OnMouseDownClick);
        // Values holds the sizes as text, "1" to "5", and BetValues a clone of the numbers, so
        // changes to the selector's array leave Bets alone.
        bet.Values = new string[Bets.Length];
        for (int i = 0; i < Bets.Length; i++) bet.Values[i] = Bets[i].ToString();
        bet.BetValues = (double[])Bets.Clone();
        bet.MinBet = 0;
        // Bet indices run from 0 to 4 and the bet starts at index 0, a bet of 1.
        bet.MaxBet = Bets.Length - 1;
        bet.StartBet = 0;
        bet.IsActive = true;
        // The selector is handed the paytable switcher, whose base pays and texts Drum fills.
        bet.ValueSwitcher = paytable;

        // Drum returns the drum's RotateToIndex for GameState, and it is built before the table
        // goes inactive.
        state.Paytable = Drum(table.transform, paytable);
        table.SetActive(false);

        // The screen over the table
        GameObject hud = Canvas("VideoPoker3DHud");
        GameObject panel = Ui("Panel", hud.transform);
        Label("BalanceTitle", panel.transform, "BALANCE");
        state.BalanceDisplayText = Label("Balance", panel.transform, "");
        Label("WinTitle", panel.transform, "WIN");
        state.WinDisplayText = Label("Win", panel.transform, "");
        Label("BetTitle", panel.transform, "BET");
        // BetText starts on Values[0], "1", which matches StartBet 0.
        bet.DisplayText = Label("BetText", panel.transform, bet.Values[0]);
        ui.OptionsButton = Button("OptionsButton", panel.transform, "Options", ui.ShowOptions);
        // The How to play button starts hidden and is passed to the splash as its TutorialButton.
        GameObject help = Button("HowToPlay", panel.transform, "How to play", ui.ShowTutorial);
        help.SetActive(false);
        ui.loadingImage = Picture("Loading", panel.transform, "loading");
        // Only the loading picture's graphic is switched off; its object stays active.
        ui.loadingImage.enabled = false;

        BigWinSequence bigWin = Node("BigWin", game, Vector3.zero, typeof(BigWinSequence)).GetComponent<BigWinSequence>();
        bigWin.BigWinParticles = Particles("Sparks", bigWin.transform);
        bigWin.BigWinImage = Picture("BigWin", panel.transform, "big win");
        // The big win image starts transparent white (FromColor, alpha 0), the colour it moves
        // from toward opaque white.
        bigWin.FromColor = new Color(1f, 1f, 1f, 0f);
        bigWin.ToColor = Color.white;
        bigWin.BigWinImage.color = bigWin.FromColor;
        bigWin.Speed = 1f;
        state.BigWinScript = bigWin;
        // The panel is hidden along with the table, and both are listed in the splash's
        // ActivateObjects.
        panel.SetActive(false);

        // The indicator keeps the Image it was made with, and that image's starting sprite,
        // "signal good", serves as the good state.
        NetSignalIndi signal = Picture("Signal", hud.transform, "signal good").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("signal medium");
        signal.badSig = SceneKit.Art("signal bad");

        SplashScript splash = Canvas("VideoPoker3DSplash").AddComponent<SplashScript>();
        Label("Title", splash.transform, "Video Poker 3D");
        // The splash's loading label is the object passed as its SplashButton.
        splash.SplashButton = Label("Loading", splash.transform, "Shuffling the deck...").gameObject;
        splash.TutorialButton = help;
        splash.ActivateObjects = new[] { table, panel };

        // The overlay canvases come last, and each starts hidden or with its graphics off.
        Options(ui);
        Tutorial(ui);
        Error(state);
        Advert(state);
    }

    static void Sounds(Transform game)
    {
        SoundController sound = Node("Sound", game, Vector3.zero, typeof(SoundController)).GetComponent<SoundController>();
        Transform t = sound.transform;
        // Music is the only looping source and is given 60; every source has playOnAwake off, so
        // none sounds until it is played.
        sound.MusicSource = Audio("Music", t, 60f, true);
        sound.Poof = Audio("Poof", t, 0.5f);
        sound.Ping = Audio("Ping", t, 0.2f);
        sound.Win = Audio("Win", t, 1f);
        sound.WinUp = Audio("WinUp", t, 1f);
        sound.Lose = Audio("Lose", t, 1f);
        sound.BigWin = Audio("BigWinSound", t, 3f);
        sound.CardSounds = new AudioSource[5];
        // Five card sounds, CardSound0 to CardSound4.
        for (int i = 0; i < 5; i++) sound.CardSounds[i] = Audio("CardSound" + i, t, 0.3f);
    }

    /// <summary>
    /// Five cards, face down: the face (rank and suit) and the back are one-sided, so only the side turned to the
    /// camera shows. A tap holds a dealt card; while doubling it picks one of cards 1 to 4.
    /// </summary>
    static void Cards(Transform table, CardManager cards, ParticleControl particles, Orchestration orchestration)
    {
        Material oneSided = OneSided();
        // Cards are 2 apart and centred: card i sits at x (i - 2) * 2, giving -4, -2, 0, 2, 4.
        Transform row = Node("Cards", table, new Vector3(0f, 0.5f, 0f)).transform;
        cards.Flips = new FlipScript[5];
        cards.CardRanks = new SpriteRenderer[5];
        cards.CardSuits = new SpriteRenderer[5];
        particles.Particles = new ParticleSystem[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject card = Node("Card" + i, row, new Vector3((i - 2) * 2f, 0f, 0f), typeof(BoxCollider), typeof(FlipScript), typeof(HoldButton));
            // Each card starts turned 180 degrees about y, which matches NonFlippedAngle 180, so
            // its back faces the camera and its face is culled.
            card.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
            // Rank and suit sit 0.01 in front of the card's centre, and the back 0.01 behind it,
            // turned round, so each side's front points away from the other.
            cards.CardRanks[i] = Sprite("Rank", card.transform, new Vector3(0f, 0.4f, -0.01f), "2");
            cards.CardSuits[i] = Sprite("Suit", card.transform, new Vector3(0f, -0.3f, -0.01f), "hearts");
            SpriteRenderer back = Sprite("Back", card.transform, new Vector3(0f, 0f, 0.01f), "card back");
            back.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
            // The shared one-sided material is what hides whichever side faces away.
            cards.CardRanks[i].sharedMaterial = cards.CardSuits[i].sharedMaterial = back.sharedMaterial = oneSided;

            FlipScript flip = card.GetComponent<FlipScript>();
            flip.FlipSpeed = 8f;
            flip.FlippedAngle = 0f;
            flip.NonFlippedAngle = 180f;
            flip.FlipAxis = Vector3.up;
            flip.RotateDisableLimit = 0.9999f;
            flip.Index = i;
            // The Held marker sits below the card, slightly in front of it, and starts disabled.
            flip.sRender = Sprite("Held", card.transform, new Vector3(0f, -1.2f, -0.02f), "held");
            flip.sRender.enabled = false;
            cards.Flips[i] = flip;

            HoldButton hold = card.GetComponent<HoldButton>();
            hold.CardFlip = flip;
            // The hold entry is added first, so on cards 1 to 4 a tap reaches the hold handler and
            // then the double pick.
            Trigger(card, EventTriggerType.PointerDown, hold.OnMouseDownClick);
            particles.Particles[i] = Particles("Sparkle", card.transform);
            // Card 0 is the dealer's in a double; the player picks one of the others
            if (i > 0)
            {
                DoubleSelectButton pick = card.AddComponent<DoubleSelectButton>();
                pick.GameControl = orchestration;
                pick.Index = i;
                pick.Ps = particles.Particles[i];
                pick.EmitCount = 20;
                Trigger(card, EventTriggerType.PointerDown, pick.OnMouseDownClick);
            }
        }
        // Ranks has 14 entries, from index 0 for the 2 up to 12 for the ace and 13 for the joker;
        // Suits has five, with the wild one last.
        cards.Ranks = new Sprite[14];
        string[] ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "Joker" };
        for (int i = 0; i < ranks.Length; i++) cards.Ranks[i] = SceneKit.Art(ranks[i]);
        cards.Suits = new[] { SceneKit.Art("hearts"), SceneKit.Art("diamonds"), SceneKit.Art("clubs"), SceneKit.Art("spades"), SceneKit.Art("wild") };
        cards.CascadeWait = 0.1f;
    }

    /// <summary>
    /// The paytable drum: ten one-sided faces around its x axis, face k turned to the camera when the drum stands
    /// at k x 36 degrees. Dragging it up or down turns it; a win turns it to the won row (PaytableIndex + 1).
    /// </summary>
    static RotateToIndex Drum(Transform table, PaytableValueSwitcher paytable)
    {
        Material oneSided = OneSided();
        // The drum sits 3 above the table's centre, above the cards.
        GameObject drum = Node("Paytable", table, new Vector3(0f, 3f, 0f), typeof(BoxCollider), typeof(RotateToIndex), typeof(DragRotate));
        RotateToIndex turn = drum.GetComponent<RotateToIndex>();
        turn.IndexRotateAmount = DrumStep;
        turn.StartRotation = -DrumStep;
        turn.RotateDisableLimit = 0.99999f;
        turn.Speed = 4f;
        turn.RotationAxis = Vector3.right;
        DragRotate drag = drum.GetComponent<DragRotate>();
        drag.ScaleRotate = 0.36f;
        drag.RotationAxis = Vector3.right;
        Trigger(drum, EventTriggerType.PointerDown, drag.OnMouseDownClick);
        Trigger(drum, EventTriggerType.Drag, drag.OnMouseDragClick);

        paytable.intBaseValues = (int[])Pays.Clone();
        paytable.TextDisplays = new Text[Hands.Length];
        // The paytable gets no sprite number displays and shows its values through TextDisplays
        // alone.
        paytable.Displays = new SpriteNumDisplay[0];
        // The loop runs to Hands.Length inclusive, giving ten faces: face 0 the title and faces 1
        // to 9 the hands.
        for (int face = 0; face <= Hands.Length; face++)
        {
            // Face k is tilted by -k x 36 degrees about x and placed 1.2 out along its tilted
            // normal, e.g. face 0 points straight at the camera at z -1.2 and face 5 lies on the
            // far side at z 1.2.
            Quaternion tilt = Quaternion.AngleAxis(-face * DrumStep, Vector3.right);
            Transform row = Node("Row" + face, drum.transform, tilt * new Vector3(0f, 0f, -1.2f)).transform;
            row.localRotation = tilt;
            Text hand = Label("Hand", row, face == 0 ? "PAYTABLE" : Hands[face - 1]);
            hand.material = oneSided;
            if (face == 0) continue;
            // A face's pay text is its pay times the first bet size, so Full House starts at 9,
            // and TextDisplays[face - 1] lines each text up with its pay index.
            Text pays = Label("Pays", row, (Pays[face - 1] * Bets[0]).ToString());
            pays.material = oneSided;
            paytable.TextDisplays[face - 1] = pays;
        }
        return turn;
    }

    /// <summary>The options: sound and music switches, three help pages and the way back.</summary>
    static void Options(UIController ui)
    {
        GameObject canvas = Canvas("VideoPoker3DOptions");
        ui.OptionsScreen = canvas;
        // The switches are made without a click, and their listener is wired after ToggleSound and
        // ToggleMusic are added, because the handler belongs to that script.
        ToggleSound sound = Button("SoundSwitch", canvas.transform, "Sound", null).AddComponent<ToggleSound>();
        sound.SwitchImage = sound.GetComponent<Image>();
        sound.OnSprite = SceneKit.Art("sound on");
        sound.OffSprite = SceneKit.Art("sound off");
        SceneKit.Wire(sound.GetComponent<Button>().onClick, (UnityAction)sound.ToggleSoundClick);
        ToggleMusic music = Button("MusicSwitch", canvas.transform, "Music", null).AddComponent<ToggleMusic>();
        music.SwitchImage = music.GetComponent<Image>();
        music.OnSprite = SceneKit.Art("music on");
        music.OffSprite = SceneKit.Art("music off");
        SceneKit.Wire(music.GetComponent<Button>().onClick, (UnityAction)music.ToggleMusicClick);

        PageSlider pages = Ui("Help", canvas.transform, typeof(PageSlider)).GetComponent<PageSlider>();
        string[] help =
        {
            "Choose your bet with + and -, then press DEAL for five cards",
            "Tap the cards to hold, then DRAW: the others are replaced and the hand is paid by the paytable",
            "After a win, COLLECT it or DOUBLE: pick a card higher than the dealer's to double the win"
        };
        pages.PageContents = new GameObject[help.Length];
        pages.Indicators = new Image[help.Length];
        pages.CurrentPageSprite = SceneKit.Art("page current");
        pages.HiddenPageSprite = SceneKit.Art("page");
        for (int i = 0; i < help.Length; i++)
        {
            pages.PageContents[i] = Label("Page" + (i + 1), pages.transform, help[i]).gameObject;
            // Only page 1 starts shown with the current dot; the other pages are hidden and show
            // the plain dot.
            pages.PageContents[i].SetActive(i == 0);
            pages.Indicators[i] = Picture("Dot" + (i + 1), pages.transform, i == 0 ? "page current" : "page");
        }
        pages.MinPage = 0;
        // The page range is 0 to 2, one page per help string.
        pages.MaxPage = help.Length - 1;
        Button("PreviousPage", canvas.transform, "<", pages.PrevPage);
        Button("NextPage", canvas.transform, ">", pages.NextPage);
        Button("OptionsBack", canvas.transform, "Back", ui.HideOptions);
        canvas.SetActive(false);
    }

    /// <summary>The tutorial: one step at a time; a tap on it moves on.</summary>
    static void Tutorial(UIController ui)
    {
        GameObject canvas = Canvas("VideoPoker3DTutorial");
        ui.TutorialScreen = canvas;
        TutorialSequence sequence = canvas.AddComponent<TutorialSequence>();
        sequence.Uicontroller = ui;
        string[] steps = { "Press DEAL to deal five cards", "Tap the cards you want to keep, then press DRAW", "Drag the paytable drum to see every hand" };
        sequence.SequenceObjects = new GameObject[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            sequence.SequenceObjects[i] = Label("Step" + (i + 1), canvas.transform, steps[i]).gameObject;
            // Only the first of the three steps starts shown.
            sequence.SequenceObjects[i].SetActive(i == 0);
        }
        // The tutorial tap object carries an Image and a BoxCollider and is handed the sequence it
        // moves on.
        TutorialClick tap = Ui("TutorialTap", canvas.transform, typeof(Image), typeof(BoxCollider), typeof(TutorialClick)).GetComponent<TutorialClick>();
        tap.Tutorial = sequence;
        canvas.SetActive(false);
    }

    static void Error(GameState state)
    {
        ErrorObject error = Canvas("VideoPoker3DError").AddComponent<ErrorObject>();
        error.ErrorBase = Picture("ErrorBase", error.transform, "error plate").gameObject;
        error.ErrorHeader = Label("ErrorHeader", error.ErrorBase.transform, "");
        error.ErrorDescription = Label("ErrorDescription", error.ErrorBase.transform, "");
        error.ErrorCode = Label("ErrorCode", error.ErrorBase.transform, "");
        Button("ErrorButton", error.ErrorBase.transform, "OK", error.ButtonMethod);
        // Only the plate is hidden while the error canvas stays active, and GameState gets the
        // plate's Image and the description text.
        error.ErrorBase.SetActive(false);
        state.ErrorOverlay = error.ErrorBase.GetComponent<Image>();
        state.ErrorText = error.ErrorDescription;
    }

    /// <summary>The advert, shown when one is ready and no menu is open (GameState.AdReady).</summary>
    static void Advert(GameState state)
    {
        GameObject canvas = Canvas("VideoPoker3DAdvert");
        AdController ad = Ui("GameAd", canvas.transform, typeof(AdController)).GetComponent<AdController>();
        GameObject image = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(Button));
        SceneKit.Wire(image.GetComponent<Button>().onClick, (UnityAction)ad.Click);
        Button("GameAdClose", ad.transform, "X", ad.Exit);
        // Every graphic under the ad (the image, the close button and its X label) is disabled, so
        // the advert is invisible until it is shown.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>()) g.enabled = false;
        // The ad's ready event goes to GameState.AdReady.
        SceneKit.Wire(ad.AdReadyEvent, (UnityAction)state.AdReady);
    }
}
