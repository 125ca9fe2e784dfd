/*
 * Builds the whole game scene in code. Build makes every object, sets its fields and wires its
 * buttons and pointer triggers, in this order: camera and input, the logic objects under "Game",
 * the reels, the character, the screen canvas, then the tutorial, error and bonus canvases.
 * Objects are made before anything that hands out their methods as handlers, because each handler
 * is bound to a component that must already exist. The player's counts (paylines, coins, coin
 * size) feed two BetCalc objects that every step button recalculates. The pirate bonus sits off to
 * the side on the x axis, and the camera flies there and back along two paths.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.StandIn;

/// <summary>
/// Warp Speed Millions' scene, built in code in place of the editor's scene: the objects its code reaches, their
/// inspector fields filled, its buttons wired. The game plays as a scene added to the lobby, whose Server and
/// EnumeratorManager it uses (a Server of its own would take Server.instance from the lobby and go with the
/// scene). The symbols' placeholder sprites are named by symbol index ("Symbol3"); the reels show the top three
/// rows of the server's 5×5 display, slot = row × 5 + reel.
/// </summary>
public static class WarpSpeedMillionsScene
{
    public const string SceneName = "WarpSpeedMillions";
    /// <summary>
    /// Passed to GameSettings.GameId as a string in Build.
    /// </summary>
    public const string GameId = "122";

    /// <summary>
    /// Symbol indexes run 0 to 10, with the scatter as the last. Three rows of five reels give the
    /// 15 slots that the sprite, indicator and frame-updater arrays are sized by.
    /// </summary>
    const int Symbols = 11, Scatter = 10, Rows = 3, Reels = 5;

    /// <summary>The paylines, the row on each reel (the server stand-in pays the same lines).</summary>
    static readonly int[][] Lines =
    {
        new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
        new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
        new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
        new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 0, 0, 0, 1, 2 },
        new[] { 2, 2, 2, 1, 0 }, new[] { 1, 1, 1, 2, 1 }, new[] { 0, 1, 2, 2, 2 }, new[] { 2, 1, 0, 0, 0 }
    };

    /// <summary>The paytable's value of each symbol (3, 4 and 5 in a row pay 1, 2 and 3 times it per coin).</summary>
    static readonly int[] BaseValues = { 5, 5, 10, 10, 15, 20, 25, 40, 50, 100 };

    /// <summary>
    /// The camera's two stops: z = -10 keeps it in front of the sprites at z = 0. The bonus area is
    /// placed at BonusView.x, so flying there centres the view on it.
    /// </summary>
    static readonly Vector3 MainView = new Vector3(0f, 0f, -10f), BonusView = new Vector3(24.22f, 0f, -10f);

    /// <summary>
    /// World objects go through SceneKit.Node and UI objects through SceneKit.UiNode; the helpers
    /// below only add components and set a field or two.
    /// </summary>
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
        // Adds a Text to a new UI node and sets its string.
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        // Adds an Image to a new UI node and gives it the named art's sprite.
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = SceneKit.Art(art);
        return image;
    }

    /// <summary>A button whose click runs the handlers in order (as several listeners wired in the inspector).</summary>
    static GameObject Button(string name, Transform parent, string label, params UnityAction[] clicks)
    {
        // The Image gives the button a graphic for the canvas's GraphicRaycaster to hit.
        GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
        // A null label makes no Text child, as for the advert's click area.
        if (label != null) Label("Label", go.transform, label);
        // Handlers run in the order they are passed, so a size step always comes before the ReCalc
        // calls listed after it.
        foreach (UnityAction click in clicks) SceneKit.Wire(go.GetComponent<Button>().onClick, click);
        return go;
    }

    /// <summary>An EventTrigger entry: the handler runs when the pointer event reaches the object.</summary>
    static void Trigger(GameObject go, EventTriggerType type, UnityAction handler)
    {
        // An existing EventTrigger is reused, so the PointerDown and PointerUp entries of one
        // object share one component.
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        // Each call adds a new entry; wiring the same event type twice would run both handlers.
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        SceneKit.Wire(entry.callback, handler);
        trigger.triggers.Add(entry);
    }

    static Canvas WorldCanvas(string name, Transform parent, Vector3 position)
    {
        Canvas canvas = Node(name, parent, typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        // World space puts the canvas among the sprites at a scene position rather than over the
        // screen.
        canvas.renderMode = RenderMode.WorldSpace;
        canvas.transform.position = position;
        return canvas;
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        // With playOnAwake off, a source sounds only when code plays it. The clip comes from
        // SceneKit.Sound under the source's name, sized by seconds.
        source.playOnAwake = false;
        source.loop = loop;
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    static SpriteRenderer WorldSprite(string name, Transform parent, string art, Vector3 position)
    {
        SpriteRenderer sr = Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sr.sprite = SceneKit.Art(art);
        sr.transform.position = position;
        return sr;
    }

    public static void Build()
    {
        GameObject camera = Node("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = MainView;
        Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        // The camera is tagged MainCamera and starts at MainView.
        Node("ParameterObject", null, typeof(ParameterScript));

        // The game's logic; each sets its static Instance in Awake or Start, so these stay active
        Transform game = Node("Game", null).transform;
        ServerInteraction interaction = Node("ServerInteraction", game, typeof(ServerInteraction)).GetComponent<ServerInteraction>();
        GameState state = Node("GameState", game, typeof(GameState)).GetComponent<GameState>();
        Node("GameSettings", game, typeof(GameSettings)).GetComponent<GameSettings>().GameId = GameId;
        Node("StatTracker", game, typeof(StatTracker));
        UIController ui = Node("UI", game, typeof(UIController)).GetComponent<UIController>();
        SpinController spin = Node("SpinController", game, typeof(SpinController)).GetComponent<SpinController>();
        BalanceText balance = Node("Balance", game, typeof(BalanceText)).GetComponent<BalanceText>();
        Multipliers multipliers = Node("Multipliers", game, typeof(Multipliers)).GetComponent<Multipliers>();
        // The coin sizes that PrevSize and NextSize step through.
        multipliers.Multiplier = new double[] { 0.1, 0.5, 1, 2, 5 };
        ItemCountScript paylineCount = Node("Paylines", game, typeof(ItemCountScript)).GetComponent<ItemCountScript>();
        // The payline counts; index 4 starts the game on all 20 lines. The pref strings are the
        // keys each count is given.
        paylineCount.Counts = new[] { 1, 5, 10, 15, 20 };
        paylineCount.CurrentIndex = 4;
        paylineCount.pref = "paylines";
        ItemCountScript coinCount = Node("Coins", game, typeof(ItemCountScript)).GetComponent<ItemCountScript>();
        // CurrentIndex is left at its default 0, so the coin count starts at 1.
        coinCount.Counts = new[] { 1, 2, 3, 4, 5 };
        coinCount.pref = "coins";
        MenuSwitch menus = Node("MenuSwitch", game, typeof(MenuSwitch)).GetComponent<MenuSwitch>();
        // Sounds makes the SoundController and one AudioSource per effect.
        SoundController sound = Sounds(game);

        // The reels: the visible symbols, their payline indicators and win animations
        GameObject reels = Node("Reels", null, typeof(SymbolControl), typeof(PaylineSwitch), typeof(Animator));
        SymbolControl symbols = reels.GetComponent<SymbolControl>();
        PaylineSwitch paylines = reels.GetComponent<PaylineSwitch>();
        // Every row has start index 0 and stop index 4, the first and last reel.
        symbols.StartIndexes = new int[Rows];
        symbols.StopIndexes = new[] { Reels - 1, Reels - 1, Reels - 1 };
        // The 11 symbol sprites, Symbol0 to Symbol10, indexed by symbol number.
        symbols.SymbolLib = SceneKit.Art("Symbol", Symbols);
        symbols.ScatterID = Scatter;
        // Two materials: 0 is the plain sprite shader and 1 the glow shader.
        symbols.SymbolMaterials = new[] { new Material(Shader.Find("Sprites/Default")) { name = "Symbol" }, new Material(Shader.Find("Sprites/Glow")) { name = "Glow" } };
        // One material index per symbol. Symbols 7 to 10 glow; those are the three highest
        // paytable values (40, 50, 100) and the scatter.
        symbols.MaterialIndexes = new[] { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1 };
        symbols.SymbolSprites = new SpriteRenderer[Rows * Reels];
        paylines.SymbolIndicators = new GameObject[Rows * Reels];
        for (int slot = 0; slot < Rows * Reels; slot++)
        {
            // Slot = row × 5 + reel, so slot 7 is row 1, reel 2. x = reel × 2 − 4 gives −4 to 4
            // and y = 2 − row × 2 gives 2 to −2, putting slot 7 at (0, 0) and row 0 at the top.
            int row = slot / Reels, reel = slot % Reels;
            // The starting art cycles through symbols 0 to 9 and never the scatter: slot 12 gets
            // Symbol2.
            SpriteRenderer symbol = WorldSprite("R" + row + "C" + reel, reels.transform, "Symbol" + (slot % (Symbols - 1)), new Vector3(reel * 2f - 4f, 2f - row * 2f, 0f));
            symbols.SymbolSprites[slot] = symbol;
            // Each indicator is a child at its symbol's position and stays inactive until a
            // payline switches it on.
            paylines.SymbolIndicators[slot] = WorldSprite("Indicator", symbol.transform, "Indicator", symbol.transform.position).gameObject;
            paylines.SymbolIndicators[slot].SetActive(false);
        }
        paylines.Paylines = new string[Lines.Length];
        for (int i = 0; i < Lines.Length; i++)
        {
            string[] stops = new string[Reels];
            for (int reel = 0; reel < Reels; reel++) stops[reel] = (Lines[i][reel] * Reels + reel).ToString();
            paylines.Paylines[i] = string.Join(",", stops);
        }
        paylines.WinObj = WorldSprite("WinFrame", reels.transform, "WinFrame", Vector3.zero).gameObject;
        // The win frame starts hidden; PaylineSwitch receives it with its shift and the two tints.
        paylines.WinObj.SetActive(false);
        paylines.WinObjShift = new Vector3(0f, 1f, -1f);
        paylines.DimColor = new Color(0.4f, 0.4f, 0.4f, 1f);
        paylines.NotDimColor = Color.white;
        Animator reelAnimator = reels.GetComponent<Animator>();
        // The reels' controller starts in the looping one-second Idle; SpinOut and SpinIn last 0.5
        // s each.
        reelAnimator.runtimeAnimatorController = SceneKit.Controller("Reels", "Idle",
            SceneKit.Clip("Idle", 1f, WrapMode.Loop), SceneKit.Clip("SpinOut", 0.5f), SceneKit.Clip("SpinIn", 0.5f));
        // Each SpinCollection plays its single state on the reels' one Animator.
        spin.SpinOuts = Collection(game, "SpinOuts", reelAnimator, "SpinOut");
        spin.SpinIns = Collection(game, "SpinIns", reelAnimator, "SpinIn");

        // One sequence per symbol, scatter included: the still sprite, then its "Win" art, over
        // one second.
        SymbolAnimSequence[] animations = new SymbolAnimSequence[Symbols];
        Transform animationRoot = Node("SymbolAnimations", reels.transform).transform;
        for (int i = 0; i < Symbols; i++)
        {
            animations[i] = Node("Symbol" + i, animationRoot, typeof(SymbolAnimSequence)).GetComponent<SymbolAnimSequence>();
            animations[i].Frames = new[] { symbols.SymbolLib[i], SceneKit.Art("Symbol" + i + "Win") };
            animations[i].AnimLength = 1f;
        }
        GameObject frames = Node("FrameUpdaters", reels.transform);
        // One updater per slot (15), all as components on the same object.
        UpdateSpriteFrame[] updaters = new UpdateSpriteFrame[Rows * Reels];
        for (int i = 0; i < updaters.Length; i++) updaters[i] = frames.AddComponent<UpdateSpriteFrame>();

        SteveScript steve = Node("Steve", null, typeof(SteveScript), typeof(Animator)).GetComponent<SteveScript>();
        steve.SteveAnim = steve.GetComponent<Animator>();
        RuntimeAnimatorController steveStates = SceneKit.Controller("Steve", "Idle",
            SceneKit.Clip("Idle", 2f, WrapMode.Loop), SceneKit.Clip("Wave", 1.5f), SceneKit.Clip("Cheer", 1.5f));
        // Wave and Cheer both leave for Idle on their exit, so each plays once and the character
        // settles back.
        SceneKit.ExitTransition(steveStates, "Wave", "Idle");
        SceneKit.ExitTransition(steveStates, "Cheer", "Idle");
        steve.SteveAnim.runtimeAnimatorController = steveStates;
        steve.IdleState = "Idle";
        // Wave is the idle-time action and Cheer the win action. The idle gap is drawn between 10
        // and 20 seconds.
        steve.InactiveStates = new[] { "Wave" };
        steve.WinStates = new[] { "Cheer" };
        steve.IdleTimeFrom = 10f;
        steve.IdleTimeTo = 20f;

        // The screen: splash, the game's controls, the win panel, the advert and the network signal
        GameObject canvasObject = Node("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        Transform canvas = canvasObject.transform;
        // The UIController gets the main canvas's raycaster.
        ui.MainCanvas = canvasObject.GetComponent<GraphicRaycaster>();

        GameObject hud = Ui("Hud", canvas);
        // The balance shows "0.00" until it is first set.
        balance.BalanceDisplayText = Label("Balance", hud.transform, "0.00");
        GameObject betMenu = Ui("BetMenu", hud.transform);
        GameObject paylineMenu = Ui("PaylineMenu", hud.transform);
        BetCalc mainBet = Ui("Bet", betMenu.transform, typeof(Text), typeof(BetCalc)).GetComponent<BetCalc>();
        // A second BetCalc under Game shows the bet on the options screen; its text is assigned in
        // Options. Both calculators read the same two count objects, so one ReCalc each keeps them
        // in step.
        BetCalc optionsBet = Node("OptionsBet", game, typeof(BetCalc)).GetComponent<BetCalc>();
        mainBet.BetText = mainBet.GetComponent<Text>();
        mainBet.Coins = optionsBet.Coins = coinCount;
        mainBet.Paylines = optionsBet.Paylines = paylineCount;

        SpriteSwap linesShown = Counter(betMenu.transform, "Lines", "Lines", paylineCount, mainBet, optionsBet);
        SpriteSwap coinsShown = Counter(betMenu.transform, "Coins", "Coins", coinCount, mainBet, optionsBet);
        multipliers.Display = Label("CoinSize", betMenu.transform, "");
        // The coin size changes first, then both bets are recalculated from the new size.
        Button("CoinSizeDown", betMenu.transform, "-", multipliers.PrevSize, mainBet.ReCalc, optionsBet.ReCalc);
        Button("CoinSizeUp", betMenu.transform, "+", multipliers.NextSize, mainBet.ReCalc, optionsBet.ReCalc);
        // TriggerMenu2 slides the payline viewer in; BackButton's TriggerMenu1 brings the bet menu
        // back.
        Button("PaylinesButton", betMenu.transform, "Paylines", menus.TriggerMenu2);

        PaylineView view = paylineMenu.AddComponent<PaylineView>();
        view.paylineControl = paylines;
        view.DragSwitchDist = 100f;
        SpriteSwap lineNumber = Picture("LineNumber", paylineMenu.transform, "Number1").gameObject.AddComponent<SpriteSwap>();
        lineNumber.TargetImage = lineNumber.GetComponent<Image>();
        // Number1 to Number20, one picture per payline, shown as the viewer steps.
        lineNumber.Sprites = Numbered("Number", 1, Lines.Length);
        view.Sprites = new[] { lineNumber };
        Button("PrevLine", paylineMenu.transform, "<", view.PrevPayline);
        Button("NextLine", paylineMenu.transform, ">", view.NextPayline);
        Button("BackButton", paylineMenu.transform, "Back", menus.TriggerMenu1);
        GameObject dragArea = Ui("DragArea", paylineMenu.transform, typeof(Image));
        // Pressing the drag area starts a drag and releasing it ends one. PaylineView is given
        // DragSwitchDist = 100 as its distance.
        Trigger(dragArea, EventTriggerType.PointerDown, view.StartDrag);
        Trigger(dragArea, EventTriggerType.PointerUp, view.StopDrag);
        menus.Menu1 = betMenu;
        menus.Menu2 = paylineMenu;
        menus.PView = view;
        // The menus slide between these two spots. The bet menu starts inside and the payline menu
        // 600 units lower, outside.
        menus.InsidePos = new Vector3(540f, 200f, 0f);
        menus.OutsidePos = new Vector3(540f, -400f, 0f);
        menus.Speed = 4f;
        betMenu.transform.position = menus.InsidePos;
        paylineMenu.transform.position = menus.OutsidePos;

        // Holding a line's marker shows that line alone
        Transform markers = Ui("LineMarkers", hud.transform).transform;
        for (int i = 0; i < Lines.Length; i++)
        {
            // Markers are named and drawn from 1 (Line1 to Line20), but PaylineIndex is the
            // 0-based index into Lines.
            GameObject marker = Picture("Line" + (i + 1), markers, "Marker" + (i + 1)).gameObject;
            PaylineButton line = marker.AddComponent<PaylineButton>();
            line.PaylineIndex = i;
            Trigger(marker, EventTriggerType.PointerDown, line.SwitchOn);
            Trigger(marker, EventTriggerType.PointerUp, line.SwitchOff);
        }

        // Spin: a tap spins once, a hold past AutoSpinHoldTime turns auto-spin on
        GameObject spinButton = Picture("SpinButton", hud.transform, "Spin").gameObject;
        Trigger(spinButton, EventTriggerType.PointerDown, spin.SpinHoldDown);
        Trigger(spinButton, EventTriggerType.PointerUp, spin.SpinHoldUp);
        // The slider's maximum equals the hold time, so it fills over the one-second hold that
        // turns auto-spin on.
        spin.AutoSpinHoldTime = 1f;
        spin.AutoSpinHolder = Ui("AutoSpin", hud.transform);
        spin.AutoSpinSlider = Ui("Hold", spin.AutoSpinHolder.transform, typeof(Slider)).GetComponent<Slider>();
        spin.AutoSpinSlider.maxValue = spin.AutoSpinHoldTime;
        spin.AutoSpinHolder.SetActive(false);
        spin.PaylineCount = paylineCount;
        spin.CoinCount = coinCount;
        // Options must be built first: the OptionsButton's second handler is its
        // PanelSlide.ResetPanel. The true argument finds the slide even though Options leaves the
        // canvas inactive.
        GameObject optionsCanvas = Options(ui, multipliers, optionsBet);
        Button("OptionsButton", hud.transform, "Options", ui.ShowOptions, optionsCanvas.GetComponentInChildren<PanelSlide>(true).ResetPanel);
        // The HUD starts hidden; the splash lists it in ActivateObjects.
        hud.SetActive(false);

        WinSequence win = Ui("WinPanel", canvas, typeof(WinSequence)).GetComponent<WinSequence>();
        // The win panel starts at y = 1400 and moves to 1100 to show a win.
        win.DefaultPosition = new Vector3(540f, 1400f, 0f);
        win.WinPosition = new Vector3(540f, 1100f, 0f);
        win.transform.position = win.DefaultPosition;
        win.MoveSpeed = 4f;
        win.ActionDelay = 1.5f;
        win.EndSequenceDelay = 1f;
        win.WinText = Label("WinText", win.transform, "");
        win.AnimatedLib = animations;
        win.FrameUpdaters = updaters;
        // The popup prefab made here is also handed to the bonus's pirate ships.
        win.WinObj = Popup("WinPopup");

        AdController ad = Ui("Advert", canvas, typeof(AdController)).GetComponent<AdController>();
        Ui("AdImage", ad.transform, typeof(RawImage));
        Button("AdClick", ad.transform, null, ad.Click);
        Button("AdClose", ad.transform, "X", ad.Exit);
        // The advert starts with every graphic switched off, inactive children included.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>(true)) g.enabled = false;
        // AdController's AdReadyEvent calls SpinController.AdReady.
        SceneKit.Wire(ad.AdReadyEvent, (UnityAction)spin.AdReady);

        NetSignalIndi signal = Picture("Signal", canvas, "SignalGood").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        // The sprite already set from "SignalGood" serves as the good-signal picture.
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("SignalMedium");
        signal.badSig = SceneKit.Art("SignalBad");

        SplashScript splash = Ui("Splash", canvas, typeof(SplashScript)).GetComponent<SplashScript>();
        Label("Title", splash.transform, "Warp Speed Millions");
        // The splash button sits on the canvas, not under the splash object.
        splash.SplashButton = Picture("SplashButton", canvas, "Loading").gameObject;
        splash.ActivateObjects = new[] { hud };
        splash.SpinIn = spin.SpinIns;
        splash.MainBetDisp = mainBet;
        splash.OptionsBetDisp = optionsBet;
        // The lines picture is set to the payline count's index 4 (Lines20); the coins picture
        // keeps index 0 to match the count's. UpdateIndex then shows both.
        linesShown.CurrentIndex = paylineCount.CurrentIndex;
        linesShown.UpdateIndex();
        coinsShown.UpdateIndex();

        BigWinScript bigWin = Node("BigWin", null, typeof(BigWinScript)).GetComponent<BigWinScript>();
        // BigWinScript is given a threshold of 10 and a four-second display; its banner is a
        // world-space canvas at the origin that starts hidden.
        bigWin.BigWinThreshold = 10;
        bigWin.ShowLength = 4f;
        bigWin.TargetObj = WorldCanvas("BigWinBanner", bigWin.transform, Vector3.zero).gameObject;
        bigWin.BigWinHeader = Label("Header", bigWin.TargetObj.transform, "");
        bigWin.BigWinTextObj = Label("Amount", bigWin.TargetObj.transform, "");
        bigWin.TargetObj.SetActive(false);

        Tutorial(ui);
        Error(state);

        // The pirate bonus, off to the side: the camera flies there, the ships fly about and are shot down
        ScatterSequence scatter = Node("Scatter", null, typeof(ScatterSequence)).GetComponent<ScatterSequence>();
        // Linking the scatter sequence to the win sequence is what connects a scatter win to the
        // bonus built below.
        win.ScatterWinSequence = scatter;
        Bonus(camera, scatter, win.WinObj, sound);
    }

    static SoundController Sounds(Transform game)
    {
        SoundController sound = Node("Sound", game, typeof(SoundController)).GetComponent<SoundController>();
        Transform t = sound.transform;
        sound.DragFlip = Audio("DragFlip", t, 0.2f);
        sound.SpinStart = Audio("SpinStart", t, 0.5f);
        sound.ReelStop1 = Audio("ReelStop", t, 0.3f);
        sound.NormalWinSound = Audio("NormalWin", t, 1f);
        sound.LaserShot = Audio("LaserShot", t, 0.3f);
        // Only the music loops; its clip is 60 seconds long.
        sound.MusicSource = Audio("Music", t, 60f, true);
        sound.Explode = Audio("Explode", t, 1f);
        sound.Flyby = Audio("Flyby", t, 1f);
        sound.BigWin = Audio("BigWin", t, 2f);
        sound.Clicky = Audio("Click", t, 0.1f);
        sound.ScatterWin = Audio("ScatterWin", t, 2f);
        return sound;
    }

    static SpinCollection Collection(Transform parent, string name, Animator animator, string state)
    {
        SpinCollection collection = Node(name, parent, typeof(SpinCollection)).GetComponent<SpinCollection>();
        collection.Anim = animator;
        // One state name per collection, played on the given animator.
        collection.StateNames = new[] { state };
        return collection;
    }

    static Sprite[] Numbered(string prefix, int from, int count)
    {
        Sprite[] sprites = new Sprite[count];
        // Sprites prefix+from through prefix+(from+count−1).
        for (int i = 0; i < count; i++) sprites[i] = SceneKit.Art(prefix + (from + i));
        return sprites;
    }

    /// <summary>A count the player steps through (paylines, coins per line): its picture follows, so does the bet.</summary>
    static SpriteSwap Counter(Transform parent, string name, string art, ItemCountScript count, BetCalc mainBet, BetCalc optionsBet)
    {
        // The picture starts with no art; the sprites come next.
        SpriteSwap shown = Picture(name, parent, "").gameObject.AddComponent<SpriteSwap>();
        shown.TargetImage = shown.GetComponent<Image>();
        shown.Sprites = new Sprite[count.Counts.Length];
        // One sprite per count, named art + count: "Lines" with {1,5,10,15,20} gives Lines1,
        // Lines5 and so on.
        for (int i = 0; i < count.Counts.Length; i++) shown.Sprites[i] = SceneKit.Art(art + count.Counts[i]);
        shown.WrapAround = true;
        // Each step button moves the count and its picture together, then recalculates both bets
        // in that order.
        Button(name + "Down", parent, "-", count.PreviousSize, shown.PreviousSprite, mainBet.ReCalc, optionsBet.ReCalc);
        Button(name + "Up", parent, "+", count.NextSize, shown.NextSprite, mainBet.ReCalc, optionsBet.ReCalc);
        return shown;
    }

    /// <summary>A "+amount" label that flies off and goes (win lines, the scatter, each ship shot down).</summary>
    static GameObject Popup(string name)
    {
        // Built in the scene as a world canvas, then made into a prefab by SceneKit.Prefab. Its
        // label shows the amount and its life is 1.2 s.
        Canvas popup = WorldCanvas(name, null, Vector3.zero);
        PopupDisplay display = popup.gameObject.AddComponent<PopupDisplay>();
        display.TargetForNum = Label("Amount", popup.transform, "");
        display.TargetGameObject = popup.gameObject;
        display.LifeTime = 1.2f;
        return SceneKit.Prefab(popup.gameObject);
    }

    /// <summary>The options: paytable, rules and settings pages (swipe or Next/Previous), music and sound.</summary>
    static GameObject Options(UIController ui, Multipliers multipliers, BetCalc optionsBet)
    {
        GameObject options = Node("OptionsCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
        // The UIController gets the options canvas to show and hide.
        ui.OptionsCanvas = options;
        PanelSlide slide = Ui("Pages", options.transform, typeof(Image), typeof(PanelSlide)).GetComponent<PanelSlide>();
        string[] pages = { "Paytable", "Rules", "Settings" };
        slide.Panels = new GameObject[pages.Length];
        slide.HeaderText = new GameObject[pages.Length];
        // One title and one panel per page; only the first page (Paytable) and its title start
        // active.
        for (int i = 0; i < pages.Length; i++)
        {
            slide.HeaderText[i] = Label(pages[i] + "Title", options.transform, pages[i]).gameObject;
            slide.Panels[i] = Ui(pages[i], slide.transform);
            slide.HeaderText[i].SetActive(i == 0);
            slide.Panels[i].SetActive(i == 0);
        }

        // One paytable row per BaseValues entry, symbols 0 to 9; the scatter has none. Symbol 9
        // (value 100) lists 100, 200 and 300 per coin.
        for (int i = 0; i < BaseValues.Length; i++)
        {
            PaytableItem item = Picture("Pay" + i, slide.Panels[0].transform, "Symbol" + i).gameObject.AddComponent<PaytableItem>();
            item.BaseValue = BaseValues[i];
            item.activeObject = slide.Panels[0];
            item.Items = new[] { Label("Three", item.transform, ""), Label("Four", item.transform, ""), Label("Five", item.transform, "") };
        }
        // The rules text as shown: four scatters pay the bet × (4 − 2) = twice the bet.
        Label("Text", slide.Panels[1].transform, "Lines pay from the left reel. 3 or more scatters pay the bet times their count less 2 and call the pirate fleet: shoot every ship for its prize.");

        // Button runs with no handlers here because ToggleMusic does not exist yet; its click is
        // wired once it is added. The sound toggle follows the same pattern.
        ToggleMusic music = Button("MusicToggle", slide.Panels[2].transform, "Music").AddComponent<ToggleMusic>();
        music.SwitchImage = music.GetComponent<Image>();
        music.OnSprite = SceneKit.Art("MusicOn");
        music.OffSprite = SceneKit.Art("MusicOff");
        SceneKit.Wire(music.GetComponent<Button>().onClick, (UnityAction)music.ToggleMusicClick);
        ToggleSound sound = Button("SoundToggle", slide.Panels[2].transform, "Sound").AddComponent<ToggleSound>();
        sound.SwitchImage = sound.GetComponent<Image>();
        sound.OnSprite = SceneKit.Art("SoundOn");
        sound.OffSprite = SceneKit.Art("SoundOff");
        SceneKit.Wire(sound.GetComponent<Button>().onClick, (UnityAction)sound.ToggleSoundClick);

        // This is the label the options BetCalc writes to.
        optionsBet.BetText = Label("Bet", options.transform, "");
        Button("PrevPanel", options.transform, "<", slide.PreviousPanel);
        Button("NextPanel", options.transform, ">", slide.NextPanel);
        Button("OptionsBack", options.transform, "Back", ui.HideOptions);
        // Options starts hidden and is shown through UIController.ShowOptions.
        options.SetActive(false);
        return options;
    }

    /// <summary>The tutorial shown on the first run: a tap anywhere steps on.</summary>
    static void Tutorial(UIController ui)
    {
        GameObject tutorial = Node("TutorialCanvas", null, typeof(RectTransform), typeof(Canvas));
        ui.TutorialCanvas = tutorial;
        // TutorialSequence is given the three step labels; only the first starts active.
        TutorialSequence sequence = Ui("Tutorial", tutorial.transform, typeof(TutorialSequence)).GetComponent<TutorialSequence>();
        string[] steps =
        {
            "Tap Spin to spin once; hold it to spin on its own.",
            "Set the paylines, the coins per line and the coin size; the bet follows.",
            "Three scatters call the pirate fleet: tap the ships to shoot them down."
        };
        sequence.SequenceObjects = new GameObject[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            sequence.SequenceObjects[i] = Label("Step" + (i + 1), sequence.transform, steps[i]).gameObject;
            sequence.SequenceObjects[i].SetActive(i == 0);
        }
        // A full image on the tutorial canvas catches a tap anywhere and passes it to the
        // sequence.
        Ui("TutorialClick", tutorial.transform, typeof(Image), typeof(TutorialClick)).GetComponent<TutorialClick>().Sequence = sequence;
        // The tutorial canvas starts hidden; UIController holds it as TutorialCanvas.
        tutorial.SetActive(false);
    }

    static void Error(GameState state)
    {
        GameObject canvas = Node("ErrorCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(ErrorObject));
        ErrorObject error = canvas.GetComponent<ErrorObject>();
        // GameState holds the error canvas and its description label; the OK button calls
        // ErrorObject.ButtonMethod.
        state.ErrorCanvas = canvas;
        error.ErrorBase = Ui("ErrorPanel", canvas.transform, typeof(Image));
        error.ErrorHeader = Label("Header", error.ErrorBase.transform, "");
        error.ErrorDescription = Label("Description", error.ErrorBase.transform, "");
        error.ErrorCode = Label("Code", error.ErrorBase.transform, "");
        state.ErrorTextObj = error.ErrorDescription;
        Button("ErrorButton", error.ErrorBase.transform, "OK", error.ButtonMethod);
        // The error panel starts hidden.
        error.ErrorBase.SetActive(false);
    }

    static void Bonus(GameObject camera, ScatterSequence scatter, GameObject popup, SoundController sound)
    {
        Transform area = Node("BonusArea", null).transform;
        // The bonus area is centred on the bonus camera stop's x.
        area.position = new Vector3(BonusView.x, 0f, 0f);
        BonusGameControl control = Node("BonusGame", area, typeof(BonusGameControl), typeof(BonusGameManager)).GetComponent<BonusGameControl>();
        BonusGameManager manager = control.GetComponent<BonusGameManager>();
        scatter.BonusControl = control;
        control.BonusManager = manager;
        // Both camera paths pass through (12, 0, −10) at speed 2. One ends at BonusView and is run
        // by the control; the other ends at MainView and is held by the manager for the way back.
        control.CamMove = CameraPath(control.gameObject, camera, new Vector3(12f, 0f, -10f), BonusView);
        manager.CamMoveBack = CameraPath(control.gameObject, camera, new Vector3(12f, 0f, -10f), MainView);

        Weapons weapons = Node("Weapons", area, typeof(Weapons)).GetComponent<Weapons>();
        // The guns start cold.
        weapons.WeaponsHot = false;
        weapons.MainCam = camera.GetComponent<Camera>();
        weapons.WeaponStart = new Vector3(BonusView.x, -4f, 0f);
        // Weapon 0 is the plasma bolt at speed 10 and weapon 1 the missile at speed 6. The other
        // per-weapon arrays follow the same indexes; Rotations is two zero vectors.
        weapons.Weapon = new[] { Projectile("PlasmaBolt"), Projectile("Missile") };
        weapons.ProjectileSpeed = new[] { 10f, 6f };
        weapons.Rotations = new Vector3[2];
        weapons.DestroyDelays = new[] { 0.05f, 0.05f };
        weapons.ProjectileExplode = Projectile("ProjectileExplosion");
        weapons.ProjectileExplodeDeleteDelay = 0.5f;
        // Weapons is given a projectile distance of 20 from the camera and a hit distance of 2.
        weapons.ProjectileDistFromCam = 20f;
        weapons.HitDistance = 2f;
        control.WeaponSystems = weapons;
        manager.Guns = weapons;

        // The bonus HUD is a world canvas at the area's centre, holding the score label and the
        // two weapon-switch buttons.
        Canvas hud = WorldCanvas("BonusHud", area, area.position);
        weapons.DisplayObject = Label("Score", hud.transform, "");
        WeaponSwitch switcher = hud.gameObject.AddComponent<WeaponSwitch>();
        switcher.Guns = weapons;
        Button("PlasmaBolt", hud.transform, "Plasma bolt", switcher.SwitchToPlasmaBolt);
        Button("Missile", hud.transform, "Missile", switcher.SwitchToMissile);

        PirateSpawner spawner = Node("PirateSpawner", area, typeof(PirateSpawner)).GetComponent<PirateSpawner>();
        // Ships spawn at z = 10, matching the CurrentZ the ship template is given.
        spawner.SpawnLocation = new Vector3(BonusView.x, 0f, 10f);
        manager.Spawner = spawner;
        // A ship takes the tap that shoots at it
        GameObject ship = Node("PirateShip", null, typeof(SpriteRenderer), typeof(PirateShip), typeof(WeaponClick));
        ship.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("PirateShip");
        PirateShip pirate = ship.GetComponent<PirateShip>();
        // Ships are bounded to ±5 in x around the bonus centre and −2 to 3 in y, with speeds from
        // 0.2 to 0.4 and health 100.
        pirate.MinX = BonusView.x - 5f;
        pirate.MaxX = BonusView.x + 5f;
        pirate.MinY = -2f;
        pirate.MaxY = 3f;
        pirate.MinSpeed = 0.2f;
        pirate.MaxSpeed = 0.4f;
        pirate.CurrentZ = 10f;
        pirate.Health = 100;
        pirate.Explode = Projectile("Explosion");
        // The same "+amount" popup as the reel wins, shifted 2 in z.
        pirate.WinDisplay = popup;
        pirate.WinZShift = 2f;
        ship.GetComponent<WeaponClick>().Guns = weapons;
        Trigger(ship, EventTriggerType.PointerDown, ship.GetComponent<WeaponClick>().OnMouseDownClick);
        // The ship is built in the scene, then made into the spawner's prefab.
        spawner.PiratePrefab = SceneKit.Prefab(ship);
    }

    static MoveThroughPoints CameraPath(GameObject owner, GameObject camera, Vector3 via, Vector3 to)
    {
        // The path is a component on the owner that moves the camera through the two points; its
        // Rotations are two zero vectors.
        MoveThroughPoints path = owner.AddComponent<MoveThroughPoints>();
        path.Target = camera;
        path.Points = new[] { via, to };
        path.Rotations = new Vector3[2];
        path.Speeds = new[] { 2f, 2f };
        return path;
    }

    static GameObject Projectile(string name)
    {
        GameObject go = Node(name, null, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = SceneKit.Art(name);
        // The sprite object is turned into a prefab for weapons and explosions to copy.
        return SceneKit.Prefab(go);
    }
}
