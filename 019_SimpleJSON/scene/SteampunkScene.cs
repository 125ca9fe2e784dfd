/*
 * Builds the Steampunk slot scene object by object when Build is called. First come a camera, an
 * event system and a parameter object, then the game's logic objects under SteampunkGame, then the
 * main canvas holding the machine: reels, payline lights, line markers, selectors, lever, options
 * button and win effects. The machine is handed to the splash's ActivateObjects. Build then calls
 * Sounds, Options, Tutorial, Bonus, Error and Advert, which add their own nodes or canvases and
 * link to the objects passed in. The small helpers wrap SceneKit's node creation so each object
 * gets its name, parent and components in one call. Lines and WheelAmounts are the game data held
 * here; the lights' configuration strings and the wheel's angles are derived from them.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Steampunk's scene, built in code in place of the editor's scene: the objects its code reaches, their inspector
/// fields filled, its buttons wired. It plays as a scene added to the lobby, whose Server and EnumeratorManager it
/// uses. Placeholder art: symbols are named by index ("symbol11" is the scatter), the number tubes by what they
/// show ("tube 7", "tube 7 off" unlit), and the symbol on reel r, row w is Reels/Reel{r}/Row{w}.
/// </summary>
public static class SteampunkScene
{
    public const string SceneName = "SteampunkScene";
    /// <summary>
    /// Kept as a string because GameSettings takes it as one; StatTracker gets the same id through
    /// int.Parse, so it must stay all digits (here 119).
    /// </summary>
    public const string GameId = "119";

    /// <summary>
    /// Five reels of three rows give 15 symbol slots. The mapper's images, the symbol lights and
    /// the win pulses each get ReelCount * Rows entries, indexed reel * Rows + row.
    /// </summary>
    const int ReelCount = 5, Rows = 3, Symbols = 13;

    /// <summary>The paylines, the row on each reel (the server stand-in pays the same lines).</summary>
    static readonly int[][] Lines =
    {
        new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
        new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
        new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
        new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
        new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
    };

    /// <summary>The wheel's slots, coins per coin bet (the server stand-in pays the same).</summary>
    static readonly int[] WheelAmounts = { 10, 20, 50, 15, 100, 25, 40, 200 };

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        return SceneKit.Node(name, parent, components);
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return SceneKit.UiNode(name, parent, components);
    }

    static Text Label(string name, Transform parent, string text)
    {
        // Only the string is set here; every other property of the Text is left as the component
        // comes.
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // A null art name gives an Image with no sprite. Selector's two digits, the big-win
        // overlay and banner, and the transition fade are made this way.
        image.sprite = art != null ? SceneKit.Art(art) : null;
        return image;
    }

    static GameObject Button(string name, Transform parent, string label, UnityAction click)
    {
        GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
        // The label and the click are both optional. Options passes a null click and wires the
        // switch's own method afterwards, because the ToggleSound or ToggleMusic component is only
        // added to the returned object after this returns.
        if (label != null) Label("Label", go.transform, label);
        if (click != null) SceneKit.Wire(go.GetComponent<Button>().onClick, click);
        return go;
    }

    static GameObject Canvas(string name)
    {
        // Each canvas is a root object. Its GraphicRaycaster lets its UI take pointer events from
        // the EventSystem made in Build; the main canvas's raycaster is also stored as the
        // UIController's MainCanvas.
        return Node(name, null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        // playOnAwake is off, so no source starts by itself when its object awakes; across the
        // sources only loop and the clip length differ.
        source.playOnAwake = false;
        source.loop = loop;
        // The clip is requested by the object's own name and a length in seconds, e.g. "Music" at
        // 60 seconds or "Click" at 0.1.
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        return Node(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }

    /// <summary>A row of number tubes, unlit until the display refreshes.</summary>
    static TubeDisplay Tubes(string name, Transform parent, int count)
    {
        TubeDisplay display = Ui(name, parent, typeof(TubeDisplay)).GetComponent<TubeDisplay>();
        // count sets the number of digits: 7 for the balance, 6 for the machine's win tubes and 5
        // inside each win effect.
        display.Tubes = new Image[count];
        for (int i = 0; i < count; i++) display.Tubes[i] = Picture("Tube" + i, display.transform, "tube 0 off");
        return display;
    }

    /// <summary>A "+N" win display (GameWinEffects), hidden until it plays.</summary>
    static GameWinEffects WinEffect(string name, Transform parent, string plate, bool mainInstance)
    {
        GameWinEffects effect = Ui(name, parent, typeof(GameWinEffects)).GetComponent<GameWinEffects>();
        // Only the machine's WinEffect passes true; the big-win and wheel copies pass false, so
        // just one of the three sets OverrideSingleTon.
        effect.OverrideSingleTon = mainInstance;
        // WinObj points back at the effect's own transform, which is the parent of the plate,
        // dollar and amount made below.
        effect.WinObj = effect.transform;
        effect.Background = Picture("Plate", effect.transform, plate);
        effect.Dollar = Picture("Dollar", effect.transform, "dollar");
        effect.NumberDisp = Tubes("Amount", effect.transform, 5);
        effect.Speed = 2f;
        // Disabling every Graphic underneath, the five tube images included, hides the effect
        // while its objects stay active, so the GameWinEffects component itself stays enabled.
        foreach (Graphic g in effect.GetComponentsInChildren<Graphic>()) g.enabled = false;
        return effect;
    }

    static NumberSelector Selector(string name, Transform parent, int number, int min, int max)
    {
        // NumberSelector and NumberDisplay share one object. The display's two digit images start
        // with no sprite, and Power_On is set true.
        NumberSelector selector = Ui(name, parent, typeof(NumberSelector), typeof(NumberDisplay)).GetComponent<NumberSelector>();
        NumberDisplay display = selector.GetComponent<NumberDisplay>();
        display.N1 = Picture("Digit1", selector.transform, null);
        display.N2 = Picture("Digit2", selector.transform, null);
        display.Power_On = true;
        selector.DisplayObj = display;
        selector.CurrentNumber = number;
        selector.NumMin = min;
        selector.NumMax = max;
        // The + and - buttons call the selector's Inc and Dec directly and are named after it,
        // e.g. LinesUp and CoinsDown.
        Button(name + "Up", selector.transform, "+", selector.Inc);
        Button(name + "Down", selector.transform, "-", selector.Dec);
        return selector;
    }

    public static void Build()
    {
        GameObject camera = Node("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        // At z -10 the camera is behind the scene's objects. Bonus stores this position as the
        // transition's NormalPos beside BonusPos (40, 0, -10), so the two positions differ only in
        // x.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // The StandaloneInputModule turns mouse and touch input into the pointer events that every
        // Button and GraphicRaycaster below depends on.
        Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        Node("ParameterObject", null, typeof(ParameterScript));

        // The game's logic; each sets its static Instance in Awake or Start, so these stay active
        Transform game = Node("SteampunkGame", null).transform;
        Node("ServerInteraction", game, typeof(ServerInteraction));
        GameState state = Node("GameState", game, typeof(GameState)).GetComponent<GameState>();
        // GameSettings gets the id as text and StatTracker as a number parsed from the same
        // constant, so the two cannot drift apart.
        Node("GameSettings", game, typeof(GameSettings)).GetComponent<GameSettings>().GameId = GameId;
        Node("StatTracker", game, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);
        UIController ui = Node("UI", game, typeof(UIController)).GetComponent<UIController>();
        NumberMap numbers = Node("NumberMap", game, typeof(NumberMap)).GetComponent<NumberMap>();
        // Keys pair index for index with OnImages and OffImages. Key "7" at index 7 takes "tube 7"
        // and "tube 7 off", and "+" at index 10 takes "tube +" and "tube + off".
        numbers.Keys = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "+", "-" };
        numbers.OnImages = new Sprite[numbers.Keys.Length];
        numbers.OffImages = new Sprite[numbers.Keys.Length];
        for (int i = 0; i < numbers.Keys.Length; i++)
        {
            numbers.OnImages[i] = SceneKit.Art("tube " + numbers.Keys[i]);
            numbers.OffImages[i] = SceneKit.Art("tube " + numbers.Keys[i] + " off");
        }
        SymbolTrack track = Node("SymbolTrack", game, typeof(SymbolTrack)).GetComponent<SymbolTrack>();
        // The art name and the count go to SceneKit.Art together, giving SymbolTrack one sprite
        // per symbol, 13 in all.
        track.GameSymbols = SceneKit.Art("symbol", Symbols);
        Sounds(game);

        GameObject main = Canvas("Steampunk");
        ui.MainCanvas = main.GetComponent<GraphicRaycaster>();

        // The machine shows once the splash is done
        GameObject machine = Ui("Machine", main.transform);
        ReOrientation turn = machine.AddComponent<ReOrientation>();
        turn.TrackRotationStats = true;
        turn.RotationSpeed = 2f;
        // There are seven orientations. Entries 0, 1, 5 and 6 are zero, 2 turns 180°, 3 turns 270°
        // and 4 turns 90°, all about z. The options button's OrientationIndexes also has seven
        // entries.
        turn.Orientations = new[] { Vector3.zero, Vector3.zero, new Vector3(0f, 0f, 180f), new Vector3(0f, 0f, 270f), new Vector3(0f, 0f, 90f), Vector3.zero, Vector3.zero };

        // SpinControl and SymbolImageMapper share the Reels object. The loop fills spin.Reels by
        // reel, each DiscReel's Symbols by row, and the mapper's flat ImageObjs.
        SpinControl spin = Ui("Reels", machine.transform, typeof(SpinControl), typeof(SymbolImageMapper)).GetComponent<SpinControl>();
        SymbolImageMapper mapper = spin.GetComponent<SymbolImageMapper>();
        spin.Reels = new DiscReel[ReelCount];
        mapper.ImageObjs = new Image[ReelCount * Rows];
        for (int reel = 0; reel < ReelCount; reel++)
        {
            DiscReel disc = Ui("Reel" + reel, spin.transform, typeof(DiscReel)).GetComponent<DiscReel>();
            disc.Symbols = new SymbolSpin[Rows];
            for (int row = 0; row < Rows; row++)
            {
                // The starting art steps by 4 per row, modulo 13. Reel 0 shows symbol0, symbol4
                // and symbol8; reel 4 shows symbol4, symbol8 and symbol12. The scatter, symbol11,
                // appears only at reel 3, row 2 (3 + 8).
                Image image = Picture("Row" + row, disc.transform, "symbol" + ((reel + row * 4) % Symbols));
                SymbolSpin symbol = image.gameObject.AddComponent<SymbolSpin>();
                symbol.SymbolCol = reel;
                symbol.SymbolRow = row;
                // Only the top row's symbol on each reel gets TriggerClick, so 5 of the 15 symbols
                // have it set.
                symbol.TriggerClick = row == 0;
                disc.Symbols[row] = symbol;
                // The flat index is reel * Rows + row; for example, reel 2, row 1 lands at 7.
                mapper.ImageObjs[reel * Rows + row] = image;
            }
            spin.Reels[reel] = disc;
        }
        spin.Particles = new[] { Particles("Steam", spin.transform) };
        // The scatter systems number one per row (Rows, 3), not one per reel; there is a single
        // steam system for the whole spin.
        spin.ScatterParticles = new ParticleSystem[Rows];
        for (int i = 0; i < Rows; i++) spin.ScatterParticles[i] = Particles("ScatterSteam" + i, spin.transform);

        // The payline lights (one per symbol, index reel * 3 + row) and the win pulses
        PaylineMap lights = Ui("Lights", machine.transform, typeof(PaylineMap)).GetComponent<PaylineMap>();
        lights.SymbolIndicators = new ParticleSystem[ReelCount * Rows];
        lights.WinIndicators = new ParticleSystem[ReelCount * Rows];
        for (int i = 0; i < ReelCount * Rows; i++)
        {
            // Each symbol light is an Image with a ParticleSystem added to the same object. Its
            // pulse is a separate node, and both arrays use the same slot index i.
            lights.SymbolIndicators[i] = Picture("Light" + i, lights.transform, "payline light").gameObject.AddComponent<ParticleSystem>();
            lights.WinIndicators[i] = Particles("Pulse" + i, lights.transform);
        }
        lights.PaylineConfigs = new string[Lines.Length];
        for (int i = 0; i < Lines.Length; i++)
        {
            string[] stops = new string[ReelCount];
            // Each config lists the flat slot of the line's row on every reel. Lines[3], {0, 1, 2,
            // 1, 0}, becomes "0,4,8,10,12": reel * 3 + row for reels 0 to 4.
            for (int reel = 0; reel < ReelCount; reel++) stops[reel] = (reel * Rows + Lines[i][reel]).ToString();
            lights.PaylineConfigs[i] = string.Join(",", stops);
        }
        // One TubeDisplay serves both roles: it is PaylineMap's BalanceIndicator and GameState's
        // BalanceDisplay.
        lights.BalanceIndicator = state.BalanceDisplay = Tubes("Balance", machine.transform, 7);
        // These win tubes are shared further. They are the main win effect's ToTargetObj and the
        // big-win sequence's WinDisplay.
        lights.WinIndicator = Tubes("Win", machine.transform, 6);

        // Touching a line's marker at the side lights that line
        ActivateClickImage touched = Ui("LineMarkers", machine.transform, typeof(ActivateClickImage)).GetComponent<ActivateClickImage>();
        touched.ImageToActivate = Picture("Touched", touched.transform, "marker glow");
        // One glow image serves all markers and starts disabled; every marker below points at the
        // same ActivateClickImage.
        touched.ImageToActivate.enabled = false;
        for (int i = 0; i < Lines.Length; i++)
        {
            TouchDrag marker = Picture("Line" + (i + 1), touched.transform, "marker " + (i + 1)).gameObject.AddComponent<TouchDrag>();
            // Markers are named and drawn from 1 ("Line1", "marker 1") but carry the 0-based index
            // used with Lines and PaylineConfigs.
            marker.PaylineIndex = i;
            marker.ClickImage = touched;
        }

        // The line selector starts at its maximum, 20 (Lines.Length), within 1 to 20; coins per
        // line start at 1 within 1 to 10.
        spin.PaylineNumber = Selector("Lines", machine.transform, Lines.Length, 1, Lines.Length);
        spin.CoinNumber = Selector("Coins", machine.transform, 1, 1, 10);

        // The spin lever: a tap spins once, a hold past TriggerThreshold seconds starts auto spin
        SpinHold lever = Picture("SpinLever", machine.transform, "spin lever").gameObject.AddComponent<SpinHold>();
        lever.ButtonSpinner = lever.gameObject.AddComponent<JaggedSpin>();
        lever.ButtonSpinner.RotateObject = Picture("Handle", lever.transform, "lever handle").transform;
        // The handle dips to -20°, -40° and -60°, then comes back to -20° and 0°, with 0.05 s
        // between the six angles.
        lever.ButtonSpinner.Angles = new[] { -20f, -40f, -60f, -40f, -20f, 0f };
        lever.ButtonSpinner.WaitBetweenSwitch = 0.05f;
        lever.ClickShow = Picture("Pressed", lever.transform, "lever pressed");
        lever.ClickShow.enabled = false;
        lever.AutoSpinPanel = Ui("AutoSpin", lever.transform);
        Label("Hint", lever.AutoSpinPanel.transform, "Hold for auto spin");
        lever.AutoSpinProgress = Ui("Progress", lever.AutoSpinPanel.transform, typeof(Slider)).GetComponent<Slider>();
        // The slider's range is in milliseconds: TriggerThreshold seconds times 1000, read from
        // the SpinHold now. A later change to TriggerThreshold does not rescale the slider.
        lever.AutoSpinProgress.maxValue = lever.TriggerThreshold * 1000f;
        // The panel is built with its hint and slider first, then deactivated as a whole.
        lever.AutoSpinPanel.SetActive(false);

        GameObject options = Button("OptionsButton", machine.transform, "Options", ui.ShowOptions);
        OrientationTrack corner = options.AddComponent<OrientationTrack>();
        corner.Positions = new[] { new Vector3(-300f, 500f, 0f), new Vector3(300f, 500f, 0f), new Vector3(300f, -500f, 0f), new Vector3(-300f, -500f, 0f) };
        // The four corner positions are in canvas units. Orientations 0, 1, 5 and 6 use corner 0
        // (-300, 500); 3 uses corner 1; 4 uses corner 3. Orientation 2, the 180° turn, takes
        // corner 2 (300, -500), the point opposite corner 0.
        corner.OrientationIndexes = new[] { 0, 0, 2, 1, 3, 0, 0 };
        corner.Speed = 2f;

        // The signal shows from the start: an error on the splash reports a bad signal
        NetSignalIndi signal = Picture("Signal", main.transform, "signal good").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        // The good-signal sprite is whatever the Signal image was created with; the medium and bad
        // sprites are loaded by name.
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("signal medium");
        signal.badSig = SceneKit.Art("signal bad");

        ui.LoadingImages = new[] { Picture("Loading", machine.transform, "loading gears") };
        // The single loading image starts disabled.
        ui.LoadingImages[0].enabled = false;

        // The "+N" that flies from the reels to the win tubes
        GameWinEffects win = WinEffect("WinEffect", machine.transform, "win plate", true);
        // WinFrom is an empty UI node with no graphic; only its transform is used.
        win.FromTargetObj = Ui("WinFrom", machine.transform).transform;
        win.ToTargetObj = lights.WinIndicator.transform;

        BigWinSequence bigWin = Ui("BigWin", machine.transform, typeof(BigWinSequence)).GetComponent<BigWinSequence>();
        bigWin.BigWinParticles = Particles("Sparks", bigWin.transform);
        bigWin.OverlayImage = Picture("Overlay", bigWin.transform, null);
        bigWin.BigWinImage = Picture("Banner", bigWin.transform, null);
        // In this chained assignment, the overlay and the banner both start as transparent white.
        // The overlay heads to 60% black and the banner to opaque white, both at speed 2.
        bigWin.OverlayFromColor = bigWin.FromColor = new Color(1f, 1f, 1f, 0f);
        bigWin.OverlayToColor = new Color(0f, 0f, 0f, 0.6f);
        bigWin.ToColor = Color.white;
        bigWin.OverlaySpeed = 2f;
        bigWin.Speed = 2f;
        // The big win has its own amount effect, not the main instance.
        bigWin.BigWinAmount = WinEffect("BigWinAmount", bigWin.transform, "big win plate", false);
        bigWin.WinDisplay = lights.WinIndicator;
        // The machine is deactivated last, after every field under it is set; the splash's
        // ActivateObjects below holds it.
        machine.SetActive(false);

        SplashScript splash = Ui("Splash", main.transform, typeof(SplashScript)).GetComponent<SplashScript>();
        Label("Title", splash.transform, "Steampunk");
        splash.SplashButton = Label("SplashButton", main.transform, "Stoking the boiler...").gameObject;
        // The machine is the only entry in ActivateObjects.
        splash.ActivateObjects = new[] { machine };

        // These run after the machine exists because they take objects made above: the
        // UIController, the camera, GameState and the lever.
        Options(ui);
        Tutorial(ui);
        Bonus(camera.GetComponent<Camera>());
        Error(state);
        Advert(lever);
    }

    static void Sounds(Transform game)
    {
        // Eleven sources sit on one SoundController node, and only ScreechSound and MusicSource
        // loop. The field name and the clip name can differ: ReelStop1 gets "ReelStop" and Clicky
        // gets "Click".
        SoundController sound = Node("Sound", game, typeof(SoundController)).GetComponent<SoundController>();
        Transform t = sound.transform;
        sound.SteamSource = Audio("Steam", t, 1f);
        sound.WooshSource = Audio("Woosh", t, 0.5f);
        sound.ReelStop1 = Audio("ReelStop", t, 0.3f);
        sound.PoofSound = Audio("Poof", t, 0.5f);
        sound.ScreechSound = Audio("Screech", t, 2f, true);
        sound.MusicSource = Audio("Music", t, 60f, true);
        sound.Sparks = Audio("Sparks", t, 2f);
        sound.Bells = Audio("Bells", t, 2f);
        sound.ScatterStop = Audio("ScatterStop", t, 0.5f);
        sound.Clicky = Audio("Click", t, 0.1f);
        sound.ScatterWin = Audio("ScatterWin", t, 2f);
    }

    /// <summary>The options: pages (buttons or a swipe), the sound and music switches and the tutorial.</summary>
    static void Options(UIController ui)
    {
        GameObject canvas = Canvas("SteampunkOptions");
        ui.OptionsCanvas = canvas;
        // The pages panel is an Image with PanelSlide added, and the header label starts on the
        // first title, "Sound".
        PanelSlide pages = Picture("Pages", canvas.transform, "options plate").gameObject.AddComponent<PanelSlide>();
        pages.HeaderText = new[] { "Sound", "Paytable", "Help" };
        pages.Header = Label("Header", canvas.transform, pages.HeaderText[0]);
        pages.Panels = new GameObject[pages.HeaderText.Length];
        // There is one panel per header title, Page1 to Page3, each a child of the pages image.
        for (int i = 0; i < pages.Panels.Length; i++) pages.Panels[i] = Ui("Page" + (i + 1), pages.transform);

        ToggleSound sound = Button("SoundSwitch", pages.Panels[0].transform, "Sound", null).AddComponent<ToggleSound>();
        sound.SwitchImage = sound.GetComponent<Image>();
        sound.OnSprite = SceneKit.Art("switch on");
        sound.OffSprite = SceneKit.Art("switch off");
        // The cast gives SceneKit.Wire a UnityAction from the method group.
        SceneKit.Wire(sound.GetComponent<Button>().onClick, (UnityAction)sound.ToggleSoundClick);
        ToggleMusic music = Button("MusicSwitch", pages.Panels[0].transform, "Music", null).AddComponent<ToggleMusic>();
        music.SwitchImage = music.GetComponent<Image>();
        // Music reuses the sound switch's on and off sprites rather than loading its own.
        music.OnSprite = sound.OnSprite;
        music.OffSprite = sound.OffSprite;
        SceneKit.Wire(music.GetComponent<Button>().onClick, (UnityAction)music.ToggleMusicClick);

        Label("Lines", pages.Panels[1].transform, "3, 4 or 5 alike from the left on a line pay (symbol + 1) x 1, 2 or 3 coins");
        Label("Scatter", pages.Panels[1].transform, "3 or more scatters pay the bet x (scatters - 2) and turn the wheel of fortune");
        Button("TutorialButton", pages.Panels[2].transform, "How to play", ui.ShowTutorial);
        // Only Page1 stays active, which matches the header's starting title.
        for (int i = 1; i < pages.Panels.Length; i++) pages.Panels[i].SetActive(false);

        // The page and back buttons are children of the canvas, not of a page, so hiding a page
        // never hides them.
        Button("PreviousPage", canvas.transform, "<", pages.PreviousPanel);
        Button("NextPage", canvas.transform, ">", pages.NextPanel);
        Button("OptionsBack", canvas.transform, "Back", ui.HideOptions);
        // The canvas starts inactive; the machine's Options button calls ShowOptions and Back
        // calls HideOptions.
        canvas.SetActive(false);
    }

    /// <summary>The tutorial: one step at a time, a tap anywhere moves on.</summary>
    static void Tutorial(UIController ui)
    {
        GameObject canvas = Canvas("SteampunkTutorial");
        ui.TutorialCanvas = canvas;
        TutorialSequence sequence = canvas.AddComponent<TutorialSequence>();
        string[] steps = { "Tap the lever to spin, hold it to spin automatically", "Change the lines and the coins per line with + and -", "Touch a line's marker to see the line" };
        sequence.SequenceObjects = new GameObject[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            sequence.SequenceObjects[i] = Label("Step" + (i + 1), canvas.transform, steps[i]).gameObject;
            // Only the first step starts active.
            sequence.SequenceObjects[i].SetActive(i == 0);
        }
        // The tap object is created after the steps, so it is the last child and its Image draws
        // above them.
        TutorialClick tap = Ui("TutorialTap", canvas.transform, typeof(Image), typeof(Button), typeof(TutorialClick)).GetComponent<TutorialClick>();
        tap.Sequence = sequence;
        SceneKit.Wire(tap.GetComponent<Button>().onClick, (UnityAction)tap.OnMouseDownClick);
        canvas.SetActive(false);
    }

    /// <summary>The wheel of fortune, on its own canvas the transition fades to.</summary>
    static void Bonus(Camera camera)
    {
        GameObject canvas = Canvas("SteampunkBonus");
        WheelOfFortune wheel = canvas.AddComponent<WheelOfFortune>();
        wheel.WheelTransform = Picture("Wheel", canvas.transform, "wheel").transform;
        // The wheel gets the WheelAmounts array itself, not a copy.
        wheel.WinAmounts = WheelAmounts;
        wheel.Angles = new float[WheelAmounts.Length];
        for (int i = 0; i < WheelAmounts.Length; i++)
        {
            // The slots are evenly spaced. Eight amounts give 45° steps, so slot 4 (100 coins)
            // sits at 180°.
            wheel.Angles[i] = i * 360f / WheelAmounts.Length;
            // The amount labels are children of the wheel's transform, so they follow it.
            Label("Slot" + i, wheel.WheelTransform, WheelAmounts[i].ToString());
        }
        // This is an empty array rather than null.
        wheel.InvertedObjects = new Transform[0];
        wheel.SpinSpeed = 720f;
        wheel.EffectsScript = WinEffect("WheelWin", canvas.transform, "wheel win plate", false);
        canvas.SetActive(false);

        GameObject fade = Canvas("SteampunkTransition");
        // The TransitionScript is a root node, not part of either canvas, so it stays active while
        // the bonus and fade canvases start inactive.
        TransitionScript transition = Node("Transition", null, typeof(TransitionScript)).GetComponent<TransitionScript>();
        transition.BonusCanvas = canvas;
        transition.TransitionCanvas = fade;
        transition.TransitionImage = Picture("Fade", fade.transform, null);
        // The fade starts as fully transparent black.
        transition.TransitionImage.color = new Color(0f, 0f, 0f, 0f);
        transition.MainCamera = camera;
        transition.NormalPos = camera.transform.position;
        transition.BonusPos = new Vector3(40f, 0f, -10f);
        fade.SetActive(false);
    }

    static void Error(GameState state)
    {
        ErrorObject error = Canvas("SteampunkError").AddComponent<ErrorObject>();
        error.ErrorBase = Picture("ErrorBase", error.transform, "error plate").gameObject;
        error.ErrorHeader = Label("ErrorHeader", error.ErrorBase.transform, "");
        error.ErrorDescription = Label("ErrorDescription", error.ErrorBase.transform, "");
        error.ErrorCode = Label("ErrorCode", error.ErrorBase.transform, "");
        Button("ErrorOk", error.ErrorBase.transform, "OK", error.ButtonMethod);
        // ErrorBase, not the canvas, is hidden and handed to GameState as ErrorCanvas. Of the
        // three texts, only the description goes to GameState; the header and code are reached
        // through ErrorObject.
        error.ErrorBase.SetActive(false);
        state.ErrorCanvas = error.ErrorBase;
        state.ErrorTextObj = error.ErrorDescription;
    }

    /// <summary>The advert, shown between spins when one is ready (SpinHold.AdReady).</summary>
    static void Advert(SpinHold lever)
    {
        GameObject canvas = Canvas("SteampunkAdvert");
        AdController ad = Ui("GameAd", canvas.transform, typeof(AdController)).GetComponent<AdController>();
        GameObject image = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(Button));
        // Tapping the advert image calls the AdController's Click; the X button calls Exit.
        SceneKit.Wire(image.GetComponent<Button>().onClick, (UnityAction)ad.Click);
        Button("GameAdClose", ad.transform, "X", ad.Exit);
        // Unlike the other extra canvases, this one stays active, and only its graphics are turned
        // off.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>()) g.enabled = false;
        // When the AdController raises AdReadyEvent, the lever's AdReady runs.
        SceneKit.Wire(ad.AdReadyEvent, (UnityAction)lever.AdReady);
    }
}
