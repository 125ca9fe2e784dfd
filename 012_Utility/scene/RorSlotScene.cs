/*
 * Builds the RorSlot game in code through SceneKit helpers. Build first makes the camera, the
 * input system and the parameter object. It then sets up the non-visual game objects under
 * "RorGame": server calls, stats, bet values, sound, reel options, symbols, paylines and wins.
 * Last it fills one canvas with the visible parts. Helpers return what later steps need: Reels'
 * strips go into ReelOptions and the first strip goes to the spin button, Hud's BalanceText goes
 * to Bonus, and Error's controller goes to Splash. Events are joined to handlers with
 * SceneKit.Wire, and several handlers may share one event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// RorSlot's scene, built in code in place of the editor's scene: the objects its code reaches, their inspector
/// fields filled, its buttons and events wired. It plays as a scene added to the lobby, whose Server and
/// EnumeratorManager it uses. Each reel is three strips of three symbols that take turns in view (StripA, B, C).
/// Placeholder art: a symbol's still is named by its index ("symbol8" is the scatter, "symbol9" the jackpot),
/// its win frames "symbolN win", its touch frames "symbolN touch"; a bonus card is "card", "card win" or
/// "card lose". Objects are made in the order their Start methods need each other (the reel display before the
/// strips, the cards before their deal, a slide menu after what it hides).
/// </summary>
public static class RorSlotScene
{
    public const string SceneName = "RorSlotScene";
    /// <summary>
    /// Sent as a string in the server's "gameid" field and parsed to an int for StatTracker, so it
    /// must stay a plain integer or int.Parse at Build throws.
    /// </summary>
    public const string GameId = "112";

    /// <summary>
    /// Symbols must cover every symbol index used below: art "symbol0" to "symbol9", ScatterSymbol
    /// 8, JackpotSymbol 9 and the ten BasePayout entries.
    /// </summary>
    const int ReelCount = 5, Rows = 3, Symbols = 10, Cards = 5;
    /// <summary>
    /// Block is one symbol's side in canvas units, so StripHeight is 200 × 3 = 600, exactly the
    /// height of the visible reel window set in Reels.
    /// </summary>
    const float Block = 200f, StripHeight = Block * Rows;

    /// <summary>The paylines, the row on each reel (the server stand-in pays the same lines).</summary>
    public static readonly string[] Lines =
    {
        "1,1,1,1,1", "0,0,0,0,0", "2,2,2,2,2", "0,1,2,1,0", "2,1,0,1,2", "0,0,1,2,2", "2,2,1,0,0", "1,0,0,0,1",
        "1,2,2,2,1", "0,1,1,1,0", "2,1,1,1,2", "1,0,1,2,1", "1,2,1,0,1", "0,1,0,1,0", "2,1,2,1,2", "1,1,0,1,1",
        "1,1,2,1,1", "0,2,0,2,0", "2,0,2,0,2", "0,2,2,2,0", "2,0,0,0,2", "0,0,2,0,0", "2,2,0,2,2", "1,0,2,0,1",
        "1,2,0,2,1"
    };

    /// <summary>
    /// Non-UI objects: the logic components under "RorGame" and the root objects.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        return SceneKit.Node(name, parent, components);
    }

    /// <summary>
    /// Every canvas object is made through this, so Place and the RectTransform casts below rely on
    /// it.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return SceneKit.UiNode(name, parent, components);
    }

    /// <summary>
    /// Returns the Text so callers can add a component such as BalanceText or PayoutText to the
    /// same GameObject.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // A null art name leaves the Image with no sprite; any other name is loaded through
        // SceneKit.Art.
        image.sprite = art != null ? SceneKit.Art(art) : null;
        return image;
    }

    static Button Button(string name, Transform parent, string art, params UnityAction[] clicks)
    {
        Button button = Picture(name, parent, art).gameObject.AddComponent<Button>();
        // Each action is wired in the order given. With none, as for FlipButton, the button is
        // wired later by its caller.
        foreach (UnityAction click in clicks) SceneKit.Wire(button.onClick, click);
        return button;
    }

    /// <summary>
    /// Sets the position and size of the object. The RectTransform is returned so a caller can keep
    /// it, as the strips and cards do.
    /// </summary>
    static RectTransform Place(GameObject go, float x, float y, float width, float height)
    {
        return SceneKit.Place(go, new Vector2(x, y), new Vector2(width, height));
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        // Nothing sounds on load; SoundController decides when each source plays.
        source.playOnAwake = false;
        source.loop = loop;
        // The clip is named like the object and lasts the given seconds, e.g. Music gets a
        // 60-second looping clip.
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    static Sprite[] Frames(string name, int count)
    {
        Sprite[] frames = new Sprite[count];
        // Every slot is a separate SceneKit.Art call on the same name, so count only sets the
        // animation's length, e.g. Frames("card win", 6) gives six frames.
        for (int i = 0; i < count; i++) frames[i] = SceneKit.Art(name);
        return frames;
    }

    /// <summary>A menu that slides up from below: it hides 'content' at start and shows it while open.</summary>
    static SlideMenu Slide(string name, Transform parent, GameObject content)
    {
        SlideMenu menu = Node(name, parent, typeof(SlideMenu)).GetComponent<SlideMenu>();
        menu.EnableObject = content;
        // The cast needs content to be a UI object; every caller passes something made by Ui.
        menu.MoveObject = (RectTransform)content.transform;
        return menu;
    }

    /// <summary>
    /// Order matters here: the logic objects come before the canvas, Reels comes before Hud because
    /// the spin button needs the first strip, and Error comes before Splash because Splash stores
    /// its panels on the ErrorController.
    /// </summary>
    public static void Build()
    {
        GameObject camera = Node("Main Camera", null, typeof(Camera));
        // The tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        // With the canvas's GraphicRaycaster, this input module delivers pointer clicks to the
        // buttons.
        Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        // ParameterScript is what ServerInteractionAsync.Start reaches through
        // ParameterScript.Instance to hear when the token and the server address arrive.
        Node("ParameterObject", null, typeof(ParameterScript));

        Transform game = Node("RorGame", null).transform;
        ServerInteractionAsync server = Node("ServerInteractionAsync", game, typeof(ServerInteractionAsync)).GetComponent<ServerInteractionAsync>();
        // Sent as "gameid" with both the register and the spin requests.
        server.GameId = GameId;
        Node("StatTracker", game, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);
        GameController controller = Node("GameController", game, typeof(GameController)).GetComponent<GameController>();
        controller.CoinPerLineValues = new[] { 1, 2, 3, 4, 5 };
        controller.PaylineValues = new int[Lines.Length];
        for (int i = 0; i < Lines.Length; i++) controller.PaylineValues[i] = i + 1;
        // The spin request sends Common.CoinValueIndex, a position in these sizes, not the size
        // itself.
        controller.CoinSizeValues = new[] { 0.1, 0.2, 0.5, 1, 2 };
        SoundController sound = Sounds(game);
        ReelOptions options = Node("ReelOptions", game, typeof(ReelOptions)).GetComponent<ReelOptions>();
        options.FramesPerSecond = 10;
        SymbolLibrary(game);
        // PaylineLib reads the same strings that the line markers below are numbered from, so
        // marker i and payline i stay aligned.
        Node("PaylineLib", game, typeof(PaylineLib)).GetComponent<PaylineLib>().PaylineStrings = Lines;
        Node("ReelDisplay", game, typeof(ReelDisplay));
        WinController win = Node("WinController", game, typeof(WinController)).GetComponent<WinController>();
        // These indexes match the art names ("symbol8" scatter, "symbol9" jackpot). BasePayout
        // pays nothing for indexes 7 and 8, and the pay page lists only 0–6 and 9.
        win.JackpotSymbol = 9;
        win.ScatterSymbol = 8;
        win.MinimumWin = 10;

        // The GraphicRaycaster is what lets this canvas's buttons and touch targets receive
        // pointer events.
        GameObject canvas = Ui("RorSlot", null, typeof(Canvas), typeof(GraphicRaycaster));
        Transform main = canvas.transform;
        DiscoDisco disco = Ui("Lights", main, typeof(DiscoDisco)).GetComponent<DiscoDisco>();
        disco.Images = new Image[6];
        // Six lights share the "light" art; DiscoDisco varies their colours between a dark grey
        // and white.
        for (int i = 0; i < disco.Images.Length; i++) disco.Images[i] = Picture("Light" + (i + 1), disco.transform, "light");
        disco.Duration = 3f;
        disco.SwitchSpeed = 5f;
        disco.SwitchDelay = 0.2f;
        disco.ColorRangeFrom = new Color(0.2f, 0.2f, 0.2f);
        disco.ColorRangeTo = Color.white;

        // The five SpinStrips become ReelOptions.Reels, and element 0 is the strip the spin button
        // drives.
        options.Reels = Reels(main, win);
        // The BalanceText is kept for Bonus, whose cards refresh it once the last pick is turned.
        BalanceText balance = Hud(main, options.Reels[0], server);
        controller.Tutorial = Tutorial(main);
        Options(main, sound);
        Wins(main);
        Bonus(main, balance);
        // Children made later draw above earlier ones on a canvas, so the error dialog and the
        // splash cover the game. The signal and ad made after them draw above both.
        Splash(main, Error(main));

        NetSignalIndi signal = Picture("Signal", main, "signal good").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        // The good sprite is taken from the image itself, so the starting look and goodSig always
        // match; ErrorController.LocalNetworkError later forces the bad one.
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("signal medium");
        signal.badSig = SceneKit.Art("signal bad");

        AdController ad = Ui("GameAd", main, typeof(AdController)).GetComponent<AdController>();
        // This image is a RawImage, not the Image the Button helper makes, so its button is added
        // directly.
        GameObject adImage = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(UnityEngine.UI.Button));
        SceneKit.Wire(adImage.GetComponent<UnityEngine.UI.Button>().onClick, (UnityAction)ad.Click);
        Button("GameAdClose", ad.transform, "close button", ad.Exit);
        // Disabling every Graphic hides the ad and stops it catching pointer events until
        // AdController turns them on again.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>()) g.enabled = false;
        // The win controller hears when an ad is ready.
        SceneKit.Wire(ad.AdReadyEvent, (UnityAction)win.AdsReady);
    }

    /// <summary>
    /// Three AudioSources (effects, spin loop, music) play the clips stored on the controller.
    /// </summary>
    static SoundController Sounds(Transform game)
    {
        SoundController sound = Node("Sound", game, typeof(SoundController)).GetComponent<SoundController>();
        Transform t = sound.transform;
        sound.SFX = Audio("SFX", t, 1f);
        sound.SpinLoop = Audio("SpinLoop", t, 2f, true);
        sound.Music = Audio("Music", t, 60f, true);
        sound.ClickSnds = new AudioClip[5];
        // Five click clips, "click 1" to "click 5".
        for (int i = 0; i < sound.ClickSnds.Length; i++) sound.ClickSnds[i] = SceneKit.Sound("click " + (i + 1), 0.2f);
        sound.WinSnds = new[] { SceneKit.Sound("win 1", 1f), SceneKit.Sound("win 2", 1f) };
        // "reel stop" is also made for ReelStopSnd below; they are two separate SceneKit.Sound
        // calls with the same name and length.
        sound.ReelStopSounds = new[] { SceneKit.Sound("reel stop", 0.3f) };
        sound.BigWinSnd = SceneKit.Sound("big win", 3f);
        sound.AllWinSnd = SceneKit.Sound("all win", 1f);
        sound.AllLoseSnd = SceneKit.Sound("all lose", 1f);
        sound.ScatterWinSnd = SceneKit.Sound("scatter win", 1f);
        sound.AutospinOnSnd = SceneKit.Sound("autospin on", 0.5f);
        sound.ReelStartSnd = SceneKit.Sound("reel start", 0.3f);
        sound.ReelStopSnd = SceneKit.Sound("reel stop", 0.3f);
        sound.SplashSnd = SceneKit.Sound("splash", 2f);
        sound.BonusWinSnd = SceneKit.Sound("bonus win", 1f);
        sound.BonusLoseSnd = SceneKit.Sound("bonus lose", 1f);
        sound.BonusDoneSnd = SceneKit.Sound("bonus done", 1f);
        sound.JackpotSound = SceneKit.Sound("jackpot", 3f);
        // Chained assignments give every volume field 1, full volume.
        sound.ClickVolume = sound.WinVolume = sound.ScatterVolume = sound.BigWinVolume = sound.AllWinVolume = sound.AllLoseVolume = 1f;
        sound.ReelStopVolume = sound.SpinLoopVolume = sound.AutospinOnVolume = sound.ReelStartVolume = sound.SplashVolume = 1f;
        sound.BonusWinVolume = sound.BonusLoseVolume = sound.BonusDoneVolume = sound.JackpotVolume = 1f;
        return sound;
    }

    /// <summary>Each symbol's frames, the same at every level: a still, then its win, appear and touch animations.</summary>
    static void SymbolLibrary(Transform game)
    {
        SymbolLib library = Node("SymbolLib", game, typeof(SymbolLib)).GetComponent<SymbolLib>();
        SymbolFrames[] frames = new SymbolFrames[Symbols];
        for (int i = 0; i < Symbols; i++)
        {
            frames[i] = Node("Symbol" + i, library.transform, typeof(SymbolFrames)).GetComponent<SymbolFrames>();
            // The still is loaded once and put in as the first touch frame at the end of the loop.
            Sprite still = SceneKit.Art("symbol" + i);
            frames[i].WinFrames = Frames("symbol" + i + " win", 8);
            // Appear frames reuse the still's name, four of them.
            frames[i].AppearFrames = Frames("symbol" + i, 4);
            frames[i].TouchFrames = Frames("symbol" + i + " touch", 8);
            frames[i].TouchFrames[0] = still;
        }
        // All three levels share one array, so a change to any entry shows at every level.
        library.Level1Images = library.Level2Images = library.Level3Images = frames;
        // Indexed by symbol: e.g. symbol 6 is 8, symbol 9 is 10, and symbols 7 and 8 are 0.
        library.BasePayout = new double[] { 1, 2, 3, 4, 5, 6, 8, 0, 0, 10 };
        // Three entries, matching the three ScatterText labels with Shift 0–2 on the pay page.
        library.ScatterBase = new double[] { 2, 10, 50 };
        library.WildBase = 20;
    }

    /// <summary>Five reels, each three strips of three symbols stacked at a strip's height apart.</summary>
    static SpinStrip[] Reels(Transform main, WinController win)
    {
        GameObject reels = Ui("Reels", main);
        // The reel area is 5 × 200 = 1000 wide and 600 high, raised 60 units above the canvas
        // centre.
        Place(reels, 0f, 60f, Block * ReelCount, StripHeight);
        SpinStrip[] strips = new SpinStrip[ReelCount];
        for (int reel = 0; reel < ReelCount; reel++)
        {
            GameObject column = Ui("Reel" + (reel + 1), reels.transform);
            // x = (reel − 2) × 200 centres the five columns: reel 0 at −400, reel 2 at 0, reel 4
            // at 400.
            Place(column, (reel - 2) * Block, 0f, Block, StripHeight);
            StripRefs[] parts = new StripRefs[3];
            for (int part = 0; part < 3; part++)
            {
                // Indexing "ABC" gives a char, so the names are StripA, StripB and StripC.
                StripRefs strip = Ui("Strip" + "ABC"[part], column.transform, typeof(StripRefs)).GetComponent<StripRefs>();
                // y = 600 × (1 − part) puts StripA one strip above the window (600), StripB in it
                // (0) and StripC below (−600).
                strip.StripTransform = Place(strip.gameObject, 0f, StripHeight * (1 - part), Block, StripHeight);
                strip.StripSymbols = new Symbol[Rows];
                for (int row = 0; row < Rows; row++)
                {
                    Image image = Picture("Row" + (row + 1), strip.transform, "symbol0");
                    // y = 200 × (1 − row) puts Row1 at 200, Row2 at 0 and Row3 at −200, top row
                    // first, like the rows of each reel in the spin reply's Display.
                    Place(image.gameObject, 0f, Block * (1 - row), Block, Block);
                    strip.StripSymbols[row] = image.gameObject.AddComponent<Symbol>();
                }
                for (int row = 0; row < Rows; row++)
                {
                    // Neighbours link only within one strip; the top row has no symbol above and
                    // the bottom row none below, even where another strip touches it.
                    strip.StripSymbols[row].SymbolAbove = row > 0 ? strip.StripSymbols[row - 1] : null;
                    strip.StripSymbols[row].SymbolBelow = row < Rows - 1 ? strip.StripSymbols[row + 1] : null;
                }
                parts[part] = strip;
            }
            SpinStrip spin = column.AddComponent<SpinStrip>();
            // parts[0] is StripA above the window and parts[2] is StripC below, so Top, Mid and
            // Bottom follow the layout.
            spin.PartTop = parts[0];
            spin.PartMid = parts[1];
            spin.PartBottom = parts[2];
            spin.ReelIndex = reel;
            spin.SpinSpeed = 3000f;
            spin.NudgeDist = 30f;
            spin.NudgeSpeed = 6f;
            spin.StartDelay = 0.1f;
            strips[reel] = spin;
        }
        // Each reel is chained to the next one; the fifth has no ChainStrip.
        for (int reel = 0; reel < ReelCount - 1; reel++) strips[reel].ChainStrip = strips[reel + 1];
        // The win cycle is wired only to the fifth reel's StoppedEvent, so it runs when that reel
        // reports stopping.
        SceneKit.Wire(strips[ReelCount - 1].StoppedEvent, (UnityAction)win.RunSpinCompleteCycle);

        // Touching a line's marker lights that line; a button turns the reels the other way
        GameObject markers = Ui("LineMarkers", main);
        for (int i = 0; i < Lines.Length; i++)
        {
            // Marker i is named "Line" + (i + 1) but carries PaylineIndex i, the zero-based index
            // into Lines.
            Image marker = Picture("Line" + (i + 1), markers.transform, "line " + (i + 1));
            PaylineToggle line = marker.gameObject.AddComponent<PaylineToggle>();
            line.PaylineIndex = i;
            ToggleGraphic toggle = marker.gameObject.AddComponent<ToggleGraphic>();
            toggle.TargetImage = marker;
            toggle.OnSprite = SceneKit.Art("line " + (i + 1) + " lit");
            // The off sprite is the marker's starting art, so an unlit marker looks as it did at
            // start.
            toggle.OffSprite = marker.sprite;
            SceneKit.Wire(toggle.OnEvent, (UnityAction)line.TurnOn);
            SceneKit.Wire(toggle.OffEvent, (UnityAction)line.TurnOff);
        }
        Button flip = Button("FlipButton", main, "reverse reels");
        for (int reel = 0; reel < ReelCount; reel++)
        {
            // One FlipDirection per reel sits on the same button, and each is wired to onClick, so
            // one press flips all five reels and their arrows.
            FlipDirection direction = flip.gameObject.AddComponent<FlipDirection>();
            direction.Spinner = strips[reel];
            direction.ItemToFlip = Picture("Arrow" + (reel + 1), flip.transform, "direction arrow").transform;
            // Each arrow starts mirrored on the y axis.
            direction.ItemToFlip.localScale = new Vector3(1f, -1f, 1f);
            SceneKit.Wire(flip.onClick, (UnityAction)direction.FlipItem);
        }
        return strips;
    }

    static ValueSlider Slider(string name, Transform parent, string header, float y, BetText bet)
    {
        ValueSlider slider = Ui(name, parent, typeof(ValueSlider)).GetComponent<ValueSlider>();
        Place(slider.gameObject, 0f, y, 400f, 80f);
        slider.Background = Picture("Background", slider.transform, "slider background");
        slider.ValueHolder = (RectTransform)Ui("Values", slider.transform).transform;
        slider.Foreground = Picture("Foreground", slider.transform, "slider frame");
        slider.Arrow = Picture("Arrow", slider.transform, "slider arrow");
        slider.Header = Label("Header", slider.transform, header);
        slider.DefaultColor = Color.white;
        slider.HighlightColor = Color.green;
        // The value text has no parent; it only serves as the template that SceneKit.Prefab turns
        // into the slider's TextPrefab.
        Text value = Ui("Value", null, typeof(Text)).GetComponent<Text>();
        value.color = Color.white;
        slider.TextPrefab = SceneKit.Prefab(value.gameObject);
        // Every slider change refreshes the bet text.
        SceneKit.Wire(slider.ValueChanged, (UnityAction)bet.UpdateBet);
        return slider;
    }

    /// <summary>The balance, bet and win texts, the bet sliders' menu and the spin button (press, or hold to autospin).</summary>
    static BalanceText Hud(Transform main, SpinStrip first, ServerInteractionAsync server)
    {
        BalanceText balance = Label("Balance", main, "0.00").gameObject.AddComponent<BalanceText>();
        balance.TargetText = balance.GetComponent<Text>();
        WinText win = Label("Win", main, "0.00").gameObject.AddComponent<WinText>();
        win.TargetText = win.GetComponent<Text>();
        BetText bet = Label("Bet", main, "").gameObject.AddComponent<BetText>();
        bet.TargetText = bet.GetComponent<Text>();

        SetValues values = Ui("BetMenu", main, typeof(SetValues)).GetComponent<SetValues>();
        // Each slider is stored on both SetValues and BetText, so both read the same instances.
        // They stack at y 150, 0 and −150.
        values.CoinSize = bet.CoinSize = Slider("CoinSize", values.transform, "Coin Size", 150f, bet);
        values.CoinCount = bet.CoinCount = Slider("Coins", values.transform, "Coins", 0f, bet);
        values.Paylines = bet.Paylines = Slider("Lines", values.transform, "Lines", -150f, bet);
        // The bet menu stays hidden until BetButton opens it; BetClose sits inside the menu.
        SlideMenu menu = Slide("BetSlide", main, values.gameObject);
        Button("BetButton", main, "bet button", menu.OpenMenu);
        Button("BetClose", values.transform, "close button", menu.CloseMenu);

        Image spin = Picture("SpinButton", main, "spin button");
        SpinButton button = spin.gameObject.AddComponent<SpinButton>();
        button.FirstStrip = first;
        button.AutoSpinIndicator = Picture("AutoSpinIndicator", spin.transform, "autospin ring").gameObject;
        // The autospin ring starts hidden.
        button.AutoSpinIndicator.SetActive(false);
        SpinButtonTrigger trigger = spin.gameObject.AddComponent<SpinButtonTrigger>();
        trigger.TargetImage = spin;
        // The unclicked sprite is the button's starting art; pressing swaps in "spin button
        // pressed".
        trigger.UnclickedSprite = spin.sprite;
        trigger.ClickedSprite = SceneKit.Art("spin button pressed");
        SceneKit.Wire(server.SpinCompleteEvent, (UnityAction)button.StopSpin);
        return balance;
    }

    /// <summary>The tutorial, opened on the first run: a tap moves on, the last step closes it.</summary>
    static SlideMenu Tutorial(Transform main)
    {
        GameObject panel = Ui("TutorialPanel", main);
        TutorialSequence sequence = panel.AddComponent<TutorialSequence>();
        // Three steps, shown one at a time.
        string[] steps = { "Press the spin button to spin, hold it to spin automatically", "Set the coin size, coins and lines in the bet menu", "Touch a line's number to see the line" };
        sequence.SequenceObjects = new GameObject[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            sequence.SequenceObjects[i] = Label("Step" + (i + 1), panel.transform, steps[i]).gameObject;
            // Only the first step starts visible.
            sequence.SequenceObjects[i].SetActive(i == 0);
        }
        // Made after the steps, the overlay draws above them and catches the taps that move the
        // tutorial on.
        TutorialClick tap = Picture("TutorialTap", panel.transform, "tutorial overlay").gameObject.AddComponent<TutorialClick>();
        tap.Sequence = sequence;
        SlideMenu menu = Slide("TutorialSlide", main, panel);
        // The sequence keeps its own slide so it can close the tutorial after the last step.
        sequence.TutorialSlide = menu;
        return menu;
    }

    /// <summary>The options: sound and music switches, then the pay pages (paged by arrows or a swipe).</summary>
    static void Options(Transform main, SoundController sound)
    {
        GameObject panel = Ui("OptionsPanel", main);
        PanelSlide pages = panel.AddComponent<PanelSlide>();
        pages.Panels = new GameObject[3];
        for (int i = 0; i < pages.Panels.Length; i++) pages.Panels[i] = Ui("Page" + (i + 1), panel.transform);

        Button soundButton = Button("SoundButton", pages.Panels[0].transform, "sound on");
        ToggleGraphic soundSwitch = soundButton.gameObject.AddComponent<ToggleGraphic>();
        soundSwitch.RunPointerEvents = false;
        soundSwitch.TargetImage = soundButton.GetComponent<Image>();
        // The on sprite is the button's starting art, so the switch starts in the "on" state.
        soundSwitch.OnSprite = soundSwitch.TargetImage.sprite;
        soundSwitch.OffSprite = SceneKit.Art("sound off");
        SyncSoundButton soundSync = soundButton.gameObject.AddComponent<SyncSoundButton>();
        // SyncSoundButton drives the switch through its override setters, not through a press.
        SceneKit.Wire(soundSync.TurnOn, (UnityAction)soundSwitch.SetOnOverride);
        SceneKit.Wire(soundSync.TurnOff, (UnityAction)soundSwitch.SetOffOverride);
        Button musicButton = Button("MusicButton", pages.Panels[0].transform, "music button");
        ToggleActive musicSwitch = musicButton.gameObject.AddComponent<ToggleActive>();
        musicSwitch.OnObject = Picture("MusicOn", musicButton.transform, "music on").gameObject;
        musicSwitch.OffObject = Picture("MusicOff", musicButton.transform, "music off").gameObject;
        // Only MusicOn starts visible, so the switch starts in the "on" state.
        musicSwitch.OffObject.SetActive(false);
        SyncMusicButton musicSync = musicButton.gameObject.AddComponent<SyncMusicButton>();
        SceneKit.Wire(musicSync.TurnOn, (UnityAction)musicSwitch.SetOn);
        SceneKit.Wire(musicSync.TurnOff, (UnityAction)musicSwitch.SetOff);

        // The pays for the current bet, refreshed every frame
        Transform pays = pages.Panels[1].transform;
        // The symbols with a nonzero BasePayout: 0–6 and 9.
        int[] paying = { 0, 1, 2, 3, 4, 5, 6, 9 };
        foreach (int symbol in paying)
        {
            Picture("Symbol" + symbol, pays, "symbol" + symbol);
            for (int multiplier = 1; multiplier <= 3; multiplier++)
            {
                // Multiplier 1–3 is named as a count of 3–5, e.g. symbol 2 with multiplier 1 gives
                // "Pay2x3".
                PayoutText payout = Label("Pay" + symbol + "x" + (multiplier + 2), pays, "").gameObject.AddComponent<PayoutText>();
                payout.TextItem = payout.GetComponent<Text>();
                payout.Index = symbol;
                payout.Multiplier = multiplier;
            }
        }
        for (int shift = 0; shift < 3; shift++)
        {
            // Shift 0–2 gives labels "Scatter3" to "Scatter5".
            ScatterText scatter = Label("Scatter" + (shift + 3), pays, "").gameObject.AddComponent<ScatterText>();
            scatter.TextItem = scatter.GetComponent<Text>();
            scatter.Shift = shift;
        }
        for (int multiplier = 1; multiplier <= 3; multiplier++)
        {
            WildText wild = Label("Wild" + (multiplier + 2), pays, "").gameObject.AddComponent<WildText>();
            wild.TextItem = wild.GetComponent<Text>();
            wild.Multiplier = multiplier;
        }
        JackpotText jackpot = Label("Jackpot", pays, "").gameObject.AddComponent<JackpotText>();
        jackpot.TextItem = jackpot.GetComponent<Text>();
        Label("Rules", pages.Panels[2].transform, "Three or more scatters start the pick-a-card bonus. A screen of jackpot symbols wins the jackpot.");
        // Only the first page starts visible; the arrows move between pages.
        pages.Panels[1].SetActive(false);
        pages.Panels[2].SetActive(false);

        Button("NextPage", panel.transform, "right arrow", pages.NextPanel);
        Button("PreviousPage", panel.transform, "left arrow", pages.PreviousPanel);
        SlideMenu menu = Slide("OptionsSlide", main, panel);
        // One press opens the menu, goes back to the first page and syncs both switches to the
        // current sound and music state, in that order.
        Button("OptionsButton", main, "options button", menu.OpenMenu, pages.ResetPanel, soundSync.Sync, musicSync.Sync);
        Button("OptionsClose", panel.transform, "close button", menu.CloseMenu);
        // The toggle is wired before its sync, so the sync reads the state the toggle just set.
        SceneKit.Wire(soundButton.onClick, (UnityAction)sound.ToggleSound);
        SceneKit.Wire(soundButton.onClick, (UnityAction)soundSync.Sync);
        SceneKit.Wire(musicButton.onClick, (UnityAction)sound.ToggleMusic);
        SceneKit.Wire(musicButton.onClick, (UnityAction)musicSync.Sync);
    }

    /// <summary>The big win and jackpot banners, each a short frame animation.</summary>
    static void Wins(Transform main)
    {
        BigWin bigWin = Ui("BigWin", main, typeof(BigWin)).GetComponent<BigWin>();
        bigWin.TargetSprite = Picture("BigWinBanner", bigWin.transform, "big win");
        // Each banner hides itself through DisableObject, which starts inactive.
        bigWin.DisableObject = bigWin.TargetSprite.gameObject;
        bigWin.Frames = Frames("big win", 10);
        bigWin.DisableObject.SetActive(false);
        JackpotWin jackpot = Ui("JackpotWin", main, typeof(JackpotWin)).GetComponent<JackpotWin>();
        jackpot.TargetSprite = Picture("JackpotBanner", jackpot.transform, "jackpot");
        jackpot.DisableObject = jackpot.TargetSprite.gameObject;
        jackpot.Frames = Frames("jackpot", 10);
        jackpot.DisableObject.SetActive(false);
    }

    /// <summary>
    /// The bonus: five cards dealt face down; each pick turns over the next of the reply's picks. Once the last
    /// pick is turned the balance shows the bonus's wins too.
    /// </summary>
    static void Bonus(Transform main, BalanceText balance)
    {
        GameObject panel = Ui("BonusPanel", main);
        BonusGameController bonus = panel.AddComponent<BonusGameController>();
        GameObject cards = Ui("Cards", panel.transform);
        RectTransform[] transforms = new RectTransform[Cards];
        for (int i = 0; i < Cards; i++)
        {
            Image card = Picture("Card" + (i + 1), cards.transform, "card");
            // Every card starts at (0, −600), the same point as CardStarts, so the deal moves each
            // card from there.
            transforms[i] = Place(card.gameObject, 0f, -600f, 180f, 260f);
            Button button = card.gameObject.AddComponent<Button>();
            BonusSymbol symbol = card.gameObject.AddComponent<BonusSymbol>();
            symbol.RotateTransform = transforms[i];
            symbol.SymbolImage = card;
            // Each card wobbles between −5 and 5 degrees about z, waiting 0.5 to 1.5 seconds
            // between moves.
            symbol.MinWait = 0.5f;
            symbol.MaxWait = 1.5f;
            symbol.MaxRotation = new Vector3(0f, 0f, 5f);
            symbol.MinRotation = new Vector3(0f, 0f, -5f);
            symbol.Frames = card.gameObject.AddComponent<BonusFrames>();
            // The face-down art is the card's starting sprite; win and lose each get six frames.
            symbol.Frames.IdleFrame = card.sprite;
            symbol.Frames.WinFrames = Frames("card win", 6);
            symbol.Frames.LoseFrames = Frames("card lose", 6);
            // The prize text is a child of its card, so it moves and turns with the card.
            symbol.BonusTextObject = Label("Prize", card.transform, "").gameObject.AddComponent<BonusText>();
            symbol.BonusTextObject.TextObject = symbol.BonusTextObject.GetComponent<Text>();
            PingPongScaler scaler = symbol.BonusTextObject.gameObject.AddComponent<PingPongScaler>();
            // The prize text grows to 1.2 and back once when shown.
            scaler.DoOnce = true;
            scaler.ScaleFrom = Vector3.one;
            scaler.ScaleTo = new Vector3(1.2f, 1.2f, 1f);
            scaler.ScaleSpeed = 4f;
            // A tap on a card starts its turn-over.
            SceneKit.Wire(button.onClick, (UnityAction)symbol.PlayAnim);
            // Every card wires SelectedAllEvent to both handlers, so whichever card raises it ends
            // the bonus and refreshes the balance.
            SceneKit.Wire(symbol.SelectedAllEvent, (UnityAction)bonus.EndBonusGame);
            SceneKit.Wire(symbol.SelectedAllEvent, (UnityAction)balance.UpdateBalanceWithBonus);
        }
        CardDeal deal = cards.AddComponent<CardDeal>();
        deal.CardTransforms = transforms;
        deal.CardStarts = new Vector3(0f, -600f, 0f);
        deal.CardLocations = new Vector3[Cards];
        // x = (i − 2) × 200 spreads the five cards from −400 to 400 in the row.
        for (int i = 0; i < Cards; i++) deal.CardLocations[i] = new Vector3((i - 2) * 200f, 0f, 0f);
        deal.DealSpeed = 4f;
        deal.DealDelay = 0.2f;
        bonus.BonusCards = deal;
        bonus.TotalWinBoard = Picture("TotalWinBoard", panel.transform, "total win board").gameObject;
        bonus.TotalWinText = Label("TotalWin", bonus.TotalWinBoard.transform, "").gameObject.AddComponent<BonusText>();
        bonus.TotalWinText.TextObject = bonus.TotalWinText.GetComponent<Text>();
        bonus.TotalWinScaler = bonus.TotalWinText.gameObject.AddComponent<PingPongScaler>();
        // The total grows to 1.5 and back once, at half the prize text's speed.
        bonus.TotalWinScaler.DoOnce = true;
        bonus.TotalWinScaler.ScaleFrom = Vector3.one;
        bonus.TotalWinScaler.ScaleTo = new Vector3(1.5f, 1.5f, 1f);
        bonus.TotalWinScaler.ScaleSpeed = 2f;
        // The bonus panel stays hidden until this slide opens it.
        bonus.BonusGame = Slide("BonusSlide", main, panel);
    }

    static ErrorController Error(Transform main)
    {
        ErrorController error = Ui("Error", main, typeof(ErrorController)).GetComponent<ErrorController>();
        error.ErrorPanel = Picture("ErrorPanel", error.transform, "error panel").gameObject;
        error.Header = Label("ErrorHeader", error.ErrorPanel.transform, "");
        error.Content = Label("ErrorContent", error.ErrorPanel.transform, "");
        // ErrorController.Okay hides the panel and, for a Quit action, leaves the game.
        Button("ErrorOk", error.ErrorPanel.transform, "ok button", error.Okay);
        // The dialog starts hidden; ErrorController's Show methods turn it on.
        error.ErrorPanel.SetActive(false);
        return error;
    }

    /// <summary>The splash, over the game until the player is registered (and again while an error logs in anew).</summary>
    static void Splash(Transform main, ErrorController error)
    {
        GameObject splash = Ui("Splash", main);
        // The error controller keeps both the background and the splash itself so it can bring
        // them back.
        error.SplashBGPanel = Picture("SplashBackground", splash.transform, "splash background").gameObject;
        SplashAnim anim = splash.AddComponent<SplashAnim>();
        // The logo animation hides the whole splash object when it is done.
        anim.DisableObject = splash;
        anim.TargetSprite = Picture("Logo", splash.transform, "logo");
        anim.Frames = Frames("logo", 10);
        error.SplashPanel = splash;
    }
}
