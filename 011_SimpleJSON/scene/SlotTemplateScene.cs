/*
 * Builds a whole slot game scene in code through SceneKit. Build first creates the camera, the
 * event system and a game object that holds the settings, sound, save, server, stats and paytable
 * components. It then creates a canvas whose UIController gets the reels, HUD, paylines, panels,
 * splash, signal indicator, error box and advert. The order of the build steps matters: later
 * builders read objects made earlier, either through fields such as reels.Display and ui.SpinBtn
 * or by child name under the HUD. Prefabs are built from parentless nodes and passed to
 * SceneKit.Prefab. Each panel is switched off once it is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// SlotTemplate's scene, built in code in place of the editor's scene: the objects its code reaches, their
/// inspector fields filled, its buttons wired. It plays as a scene added to the lobby, whose Server and
/// EnumeratorManager it uses. The bet, settings, paytable, tutorial and bonus panels start hidden; each
/// controller wakes when its panel first opens. Placeholder art: symbol sprites are named by index ("symbol12"
/// is the scatter, "symbol13" the wild), win numbers by their digits ("digit 5", "digit point").
/// </summary>
public static class SlotTemplateScene
{
    /// <summary>
    /// This is the name the scene is known by.
    /// </summary>
    public const string SceneName = "SlotTemplateScene";
    /// <summary>
    /// GameId goes to ServerInteractionAsync as a string and to StatTracker through int.Parse. It
    /// must stay all digits, or Build throws a FormatException.
    /// </summary>
    public const string GameId = "111";

    /// <summary>
    /// Each payline has ReelCount entries, and each entry is a row from 0 to Rows - 1. Symbols
    /// counts the sprites: indices 0 to 11 appear on the strips, and 12 and 13 are the two special
    /// symbols.
    /// </summary>
    const int ReelCount = 5, Rows = 3, Symbols = 14;

    /// <summary>The paylines, the row on each reel (the server stand-in pays the same lines).</summary>
    static readonly int[][] Lines =
    {
        new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
        new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
        new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
        new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
        new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
    };

    /// <summary>
    /// Node makes plain scene objects and Ui makes UI objects. Both pass the component types
    /// straight to SceneKit.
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
        // Label returns the Text component rather than its GameObject, so callers can store or
        // recolour it directly.
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // Null art leaves the sprite empty. The symbol, digit, wild, paytable and page marker
        // images are created this way.
        image.sprite = art != null ? SceneKit.Art(art) : null;
        return image;
    }

    static Image Button(string name, Transform parent, string art, UnityAction click)
    {
        Image image = Picture(name, parent, art);
        Button button = image.gameObject.AddComponent<Button>();
        // A null click still adds an interactive Button, just without a listener.
        if (click != null) SceneKit.Wire(button.onClick, click);
        return image;
    }

    static RectTransform Place(GameObject go, float x, float y, float width, float height)
    {
        // Place returns the RectTransform, so callers can cast and keep it, as BetPanel does for
        // the slider.
        return SceneKit.Place(go, new Vector2(x, y), new Vector2(width, height));
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        // Switching off playOnAwake keeps sources silent when the scene loads. SceneKit.Sound
        // makes the clip from its name and length in seconds.
        source.playOnAwake = false;
        source.loop = loop;
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        // Clip names are numbered from 1: Clips("click", 5) gives "click 1" to "click 5", each 0.3
        // seconds long.
        for (int i = 0; i < count; i++) clips[i] = SceneKit.Sound(name + " " + (i + 1), 0.3f);
        return clips;
    }

    /// <summary>A text prefab (value labels, paytable columns).</summary>
    static GameObject TextPrefab(string name, Color color)
    {
        // The node has no parent, so it sits at the scene root until SceneKit.Prefab takes it.
        // Every text prefab is 60 by 40.
        Text text = Ui(name, null, typeof(Text)).GetComponent<Text>();
        text.color = color;
        Place(text.gameObject, 0f, 0f, 60f, 40f);
        return SceneKit.Prefab(text.gameObject);
    }

    public static void Build()
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        GameObject camera = Node("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        Node("ParameterObject", null, typeof(ParameterScript));

        // The game's settings and logic; the sound wakes before SaveData, which applies the saved mute
        Transform game = Node("SlotTemplateGame", null).transform;
        GameController settings = Node("GameController", game, typeof(GameController)).GetComponent<GameController>();
        settings.CoinPerLineValues = new double[] { 1, 2, 3, 4, 5, 10 };
        settings.PaylineValues = new double[] { 1, 5, 10, 15, 20 };
        settings.CoinSizeValues = new double[] { 0.1, 0.25, 0.5, 1, 2 };
        Sounds(game);
        Node("SaveData", game, typeof(SaveData));
        Node("ServerInteractionAsync", game, typeof(ServerInteractionAsync)).GetComponent<ServerInteractionAsync>().GameId = GameId;
        // This parses the same GameId, so 111 reaches the stats component as a number.
        Node("StatTracker", game, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);
        PaytableManager paytable = Node("PaytableManager", game, typeof(PaytableManager)).GetComponent<PaytableManager>();
        // There are twelve entries, one per strip symbol from 0 to 11, each paying for 3 to 5 of a
        // kind. MinimumAmount is i + 1, so symbol 0 pays 1 and symbol 11 pays 12. The two special
        // symbols have no entry here.
        paytable.SymbolPayments = new SymbolPayment[12];
        for (int i = 0; i < paytable.SymbolPayments.Length; i++)
            paytable.SymbolPayments[i] = new SymbolPayment { Symbol = i, MinimumSymbolCount = 3, MaximumSymbolCount = 5, MinimumAmount = i + 1 };
        // Three, four or five scatters pay 5, 20 or 100.
        paytable.ScatterPayments = new[]
        {
            new ScatterPayment { ScatterSymbolAmount = 3, ScatterAmount = 5 },
            new ScatterPayment { ScatterSymbolAmount = 4, ScatterAmount = 20 },
            new ScatterPayment { ScatterSymbolAmount = 5, ScatterAmount = 100 }
        };

        GameObject canvas = Ui("SlotTemplate", null, typeof(Canvas), typeof(GraphicRaycaster));
        UIController ui = Ui("Game", canvas.transform, typeof(UIController)).GetComponent<UIController>();
        Transform hud = ui.transform;

        // Reels must be built before Hud, which sets reels.SpinArrow, and before Paylines, which
        // places its containers under reels.Display.
        ReelManager reels = Reels(hud);
        Hud(ui, reels);
        Paylines(hud, reels);

        // The panels are built after Hud because TutorialPanel looks up the HUD's SettingsButton,
        // BetBar and BalanceBar by name and reads ui.SpinBtn.
        ui.BetPanel = BetPanel(hud);
        ui.SettingsPanel = SettingsPanel(hud);
        ui.PaytablePanel = PaytablePanel(hud, paytable);
        ui.TutorialPanel = TutorialPanel(hud, ui);
        ui.BonusGamePanel = BonusGamePanel(hud);

        // The splash: its background covers the game until the player is registered
        ui.OverGameBackground = Picture("OverGameBackground", hud, "splash background");
        ui.SplashPanel = Ui("SplashPanel", hud);
        ui.Logo = Picture("Logo", ui.SplashPanel.transform, "logo");
        ui.Status = Label("Status", ui.SplashPanel.transform, "Connecting...");

        // The signal starts on the "signal good" art, because goodSig is read back from the sprite
        // that was just set.
        NetSignalIndi signal = Picture("Signal", canvas.transform, "signal good").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("signal medium");
        signal.badSig = SceneKit.Art("signal bad");

        // Error and Advert hang from the canvas rather than the HUD, and they are added last. As
        // the last siblings, they draw over the game and the signal.
        Error(canvas.transform);
        Advert(canvas.transform);
    }

    static void Sounds(Transform game)
    {
        SoundController sound = Node("Sound", game, typeof(SoundController)).GetComponent<SoundController>();
        // Only SpinLoop is built to loop. SFX is a one-second source, and the other effects are
        // clips assigned to fields.
        sound.SFX = Audio("SFX", sound.transform, 1f);
        sound.SpinLoop = Audio("SpinLoop", sound.transform, 2f, true);
        sound.ClickSnds = Clips("click", 5);
        sound.WinSnds = Clips("win", 5);
        sound.BigWinSnd = SceneKit.Sound("big win", 3f);
        sound.AllWinSnd = SceneKit.Sound("all win", 1f);
        sound.ScatterWinSnd = SceneKit.Sound("scatter win", 1f);
        sound.ReelStopSnd = SceneKit.Sound("reel stop", 0.3f);
        sound.AutospinOnSnd = SceneKit.Sound("autospin on", 0.5f);
        // The chained assignments set every effect volume to 1.
        sound.ClickVolume = sound.WinVolume = sound.ScatterVolume = sound.BigWinVolume = sound.AllWinVolume = 1f;
        sound.ReelStopVolume = sound.SpinLoopVolume = sound.AutospinOnVolume = 1f;
    }

    /// <summary>Five reels of twelve symbols (no scatter or wild on the strips: those come only from a result).</summary>
    static ReelManager Reels(Transform hud)
    {
        GameObject display = Ui("Reels", hud, typeof(ReelManager));
        // The reel area is 1000 by 600, centred 60 units above the HUD's middle.
        Place(display, 0f, 60f, 1000f, 600f);
        ReelManager reels = display.GetComponent<ReelManager>();
        reels.SpinDisabled = Color.grey;
        reels.Display = (RectTransform)display.transform;
        reels.Border = (RectTransform)Picture("Border", display.transform, "reel border").transform;
        reels.DisplayMask = (RectTransform)Ui("Mask", display.transform, typeof(RectMask2D)).transform;
        // The mask is pivoted at its bottom centre, and the reel container at its top left.
        reels.DisplayMask.pivot = new Vector2(0.5f, 0f);
        reels.ReelContainer = (RectTransform)Ui("ReelContainer", reels.DisplayMask).transform;
        reels.ReelContainer.pivot = new Vector2(0f, 1f);

        // Sprite i is the art "symbol" followed by i, so the array index and the Symbol field
        // always match.
        reels.SymbolSprites = new SymbolSprite[Symbols];
        for (int i = 0; i < Symbols; i++)
            reels.SymbolSprites[i] = new SymbolSprite { Symbol = i, Sprite = SceneKit.Art("symbol" + i), AnimationSprites = new List<Sprite>() };

        reels.Reels = new ReelSetup[ReelCount];
        for (int reel = 0; reel < ReelCount; reel++)
        {
            int[] strip = new int[12];
            // The strip formula is (row * 5 + reel * 7) % 12. Because 5 and 12 share no factor,
            // each reel holds every symbol from 0 to 11 exactly once, in a different order. For
            // example, reel 1 starts 7, 0, 5, 10.
            for (int row = 0; row < strip.Length; row++) strip[row] = (row * 5 + reel * 7) % 12;
            reels.Reels[reel] = new ReelSetup { Symbols = strip };
        }

        GameObject reelPrefab = Ui("Reel", null, typeof(ReelInstance));
        RectTransform reelRect = (RectTransform)reelPrefab.transform;
        // The reel and symbol prefabs are both anchored and pivoted at their top left, matching
        // the container's pivot.
        reelRect.anchorMin = reelRect.anchorMax = reelRect.pivot = new Vector2(0f, 1f);
        ReelInstance instance = reelPrefab.GetComponent<ReelInstance>();
        // Both reel fields point to the same RectTransform, and the symbol fields below do the
        // same.
        instance.ReelTransform = reelRect;
        instance.ReelRectTransform = reelRect;
        reels.ReelPrefab = SceneKit.Prefab(reelPrefab);

        Image symbolImage = Picture("Symbol", null, null);
        RectTransform symbolRect = symbolImage.rectTransform;
        symbolRect.anchorMin = symbolRect.anchorMax = symbolRect.pivot = new Vector2(0f, 1f);
        SymbolInstance symbol = symbolImage.gameObject.AddComponent<SymbolInstance>();
        symbol.SymbolTransform = symbolRect;
        symbol.SymbolRectTransform = symbolRect;
        symbol.SymbolImage = symbolImage;
        symbol.PaylineOverlay = Picture("Overlay", symbolRect, "payline overlay");
        // The payline overlay starts hidden in every symbol made from this prefab.
        symbol.PaylineOverlay.gameObject.SetActive(false);
        reels.SymbolPrefab = SceneKit.Prefab(symbolImage.gameObject);
        return reels;
    }

    /// <summary>The bars (balance, bet, win), the spin button with its autospin fill, and the settings button.</summary>
    static void Hud(UIController ui, ReelManager reels)
    {
        Transform hud = ui.transform;
        // The balance and bet bars are buttons wired to ui.ChangeCurrency and ui.Bet. The win bar
        // is only a picture. The three bars sit 400 units apart along y = -330.
        Image balance = Button("BalanceBar", hud, "balance bar", ui.ChangeCurrency);
        Place(balance.gameObject, -400f, -330f, 300f, 80f);
        ui.BalanceHeader = Label("BalanceHeader", balance.transform, "Balance");
        ui.BalanceValue = Label("BalanceValue", balance.transform, "0.00");
        Image bet = Button("BetBar", hud, "bet bar", ui.Bet);
        Place(bet.gameObject, 0f, -330f, 300f, 80f);
        Label("BetHeader", bet.transform, "Bet");
        ui.BetValue = Label("BetValue", bet.transform, "0.10");
        Image win = Picture("WinBar", hud, "win bar");
        Place(win.gameObject, 400f, -330f, 300f, 80f);
        Label("WinHeader", win.transform, "Win");
        ui.WinValue = Label("WinValue", win.transform, "0.00");
        ui.Debug = Label("Debug", hud, "");

        // A tap on the spin button spins; a hold fills the autospin ring and spins until the next tap
        ui.SpinBtn = Picture("SpinBtn", hud, "spin button");
        Place(ui.SpinBtn.gameObject, 600f, 60f, 160f, 160f);
        ui.SpinArrow = Picture("SpinArrow", ui.SpinBtn.transform, "spin arrow");
        // The reels and the UI share a single arrow transform.
        reels.SpinArrow = ui.SpinArrow.rectTransform;
        ui.AutoSpinArrow = Picture("AutoSpinArrow", ui.SpinBtn.transform, "autospin ring");
        // Both fills start empty.
        ui.AutoSpinArrow.fillAmount = 0f;
        ui.AutoSpinOff = Picture("AutoSpinOff", ui.SpinBtn.transform, "autospin word");
        // Hiding AutoSpinOff also hides AutoSpinOn, because AutoSpinOn is its child.
        ui.AutoSpinOff.gameObject.SetActive(false);
        ui.AutoSpinOn = Picture("AutoSpinOn", ui.AutoSpinOff.transform, "autospin word lit");
        ui.AutoSpinOn.fillAmount = 0f;

        // The names SettingsButton, BetBar and BalanceBar are looked up by TutorialPanel. If one
        // is renamed, Find returns null and the tutorial field is left null.
        Place(Button("SettingsButton", hud, "settings button", ui.Settings).gameObject, -600f, 300f, 100f, 100f);
    }

    static void Paylines(Transform hud, ReelManager reels)
    {
        PaylineManager paylines = Ui("Paylines", hud, typeof(PaylineManager)).GetComponent<PaylineManager>();
        paylines.RelativeRect = reels.Display;
        // Putting the line and win number containers under reels.Display makes them draw over the
        // reels.
        paylines.PaylineContainer = (RectTransform)Ui("Lines", reels.Display).transform;
        paylines.WinNumberContainter = (RectTransform)Ui("WinNumbers", reels.Display).transform;
        paylines.BigWinMinimumAmount = 50;
        paylines.ScatterColor = new Color(1f, 0.92f, 0.016f);
        for (int i = 0; i < Lines.Length; i++)
            paylines.Paylines.Add(new PaylineSetup { YPositions = Lines[i], LineColor = new Color(1f, i / (float)Lines.Length, 0f) });
        paylines.PaylinePrefab = SceneKit.Prefab(Ui("Payline", null, typeof(UILineRenderer)));
        paylines.WinNumberPrefab = WinNumberPrefab();

        // The big win banner plays its "DisplayWin" animation once, then the queue goes on
        Animator bigWin = Picture("BigWin", hud, "big win").gameObject.AddComponent<Animator>();
        // Idle is a looping one-second clip and DisplayWin lasts three seconds. The exit
        // transition returns the banner to Idle.
        RuntimeAnimatorController controller = SceneKit.Controller("BigWin", "Idle", SceneKit.Clip("Idle", 1f, WrapMode.Loop), SceneKit.Clip("DisplayWin", 3f));
        SceneKit.Transition(controller, "", "DisplayWin", "DisplayWin");
        SceneKit.ExitTransition(controller, "DisplayWin", "Idle");
        bigWin.runtimeAnimatorController = controller;
        // The banner stays inactive until a big win shows it.
        bigWin.gameObject.SetActive(false);
        paylines.BigWinAnimator = bigWin;
    }

    /// <summary>An amount drawn as digit sprites over a spinning background.</summary>
    static GameObject WinNumberPrefab()
    {
        // WinNumberPrefab is called twice, once here for paylines and once for bonus picks, so
        // each gets its own prefab.
        WinNumber number = Ui("WinNumber", null, typeof(WinNumber)).GetComponent<WinNumber>();
        number.Me = (RectTransform)number.transform;
        Place(number.gameObject, 0f, 0f, 300f, 100f);
        number.SpinBg = Picture("SpinBg", number.transform, "win number glow");
        // The glow and the digits start fully transparent.
        number.SpinBg.color = new Color(1f, 1f, 1f, 0f);
        number.NumberContainer = (RectTransform)Ui("Number", number.transform, typeof(HorizontalLayoutGroup)).transform;
        number.RemovedNumberContainer = (RectTransform)Ui("Removed", number.transform).transform;
        Image digit = Picture("Digit", null, null);
        digit.color = new Color(1f, 1f, 1f, 0f);
        number.WinNumberImagePrefab = SceneKit.Prefab(digit.gameObject);
        // Characters is indexed by digit value, so Characters[5] is the "digit 5" art. The decimal
        // point has its own field.
        number.Characters = new Sprite[10];
        for (int i = 0; i < 10; i++) number.Characters[i] = SceneKit.Art("digit " + i);
        number.Point = SceneKit.Art("digit point");
        return SceneKit.Prefab(number.gameObject);
    }

    /// <summary>The bet wheel: drag the slider to turn the coins per line.</summary>
    static GameObject BetPanel(Transform hud)
    {
        GameObject panel = Ui("BetPanel", hud, typeof(BetController));
        BetController bet = panel.GetComponent<BetController>();
        bet.BetOverlay = Button("BetOverlay", panel.transform, "bet overlay", UIController_Bet(hud));
        // Disabling the overlay's Image stops it from catching taps, although its Button remains.
        bet.BetOverlay.enabled = false;
        bet.BetContainer = Ui("BetContainer", panel.transform);
        bet.Movables = (RectTransform)Ui("Movables", bet.BetContainer.transform).transform;
        bet.Movables.anchoredPosition = new Vector2(0f, -250f);
        Picture("Wheel", bet.Movables, "bet wheel").color = new Color(1f, 1f, 1f, 0f);
        bet.RadialSlider = Ui("Coins", bet.Movables, typeof(RadialLayout)).GetComponent<RadialLayout>();
        // Coin labels are laid out on a radius of 200 across at most 142 degrees.
        bet.RadialSlider.fDistance = 200f;
        bet.RadialSlider.MaxAngle = 142f;
        bet.TextContainer = (RectTransform)bet.RadialSlider.transform;
        bet.BetTextPrefab = TextPrefab("Coin", new Color(1f, 1f, 1f, 0f));
        bet.Slider = Picture("BetSlider", bet.Movables, "bet slider").gameObject.AddComponent<BetSlider>();
        bet.Slider.Me = (RectTransform)Place(bet.Slider.gameObject, 0f, -150f, 500f, 80f);
        bet.Slider.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        // The cast picks the ChangePosition method group as a UnityAction for Wire.
        SceneKit.Wire(bet.Slider.ValueChanged, (UnityAction)bet.ChangePosition);
        panel.SetActive(false);
        return panel;
    }

    static UnityAction UIController_Bet(Transform hud)
    {
        // This works only because Build passes ui.transform as the HUD. On an object without a
        // UIController, it throws a NullReferenceException.
        return hud.GetComponent<UIController>().Bet;
    }

    static ValueSlider Slider(string name, Transform parent, string header, float y)
    {
        ValueSlider slider = Ui(name, parent, typeof(ValueSlider)).GetComponent<ValueSlider>();
        // Each slider is 400 by 80. SettingsPanel places its two sliders at y = 100 and y = -50.
        Place(slider.gameObject, 0f, y, 400f, 80f);
        slider.Background = Picture("Background", slider.transform, "slider background");
        slider.ValueHolder = (RectTransform)Ui("Values", slider.transform).transform;
        slider.Foreground = Picture("Foreground", slider.transform, "slider frame");
        slider.Arrow = Picture("Arrow", slider.transform, "slider arrow");
        slider.Header = Label("Header", slider.transform, header);
        slider.DefaultColor = Color.white;
        slider.HighlightColor = new Color(1f, 0.92f, 0.016f);
        slider.TextPrefab = TextPrefab("Value", Color.white);
        return slider;
    }

    /// <summary>Settings: sound, the paylines and coin size sliders, the paytable and the tutorial.</summary>
    static GameObject SettingsPanel(Transform hud)
    {
        UIController ui = hud.GetComponent<UIController>();
        GameObject panel = Ui("SettingsPanel", hud, typeof(SettingsController));
        SettingsController settings = panel.GetComponent<SettingsController>();
        settings.SettingsOverlay = Picture("SettingsOverlay", panel.transform, "settings overlay");
        settings.SettingsContainer = Ui("SettingsContainer", panel.transform);
        Transform box = settings.SettingsContainer.transform;
        settings.Panel = Picture("Panel", box, "settings panel");
        settings.SoundOn = SceneKit.Art("sound on");
        settings.SoundOff = SceneKit.Art("sound off");
        settings.SoundBtn = Button("SoundBtn", box, "sound on", settings.Sound);
        settings.PayoutBtn = Button("PayoutBtn", box, "payouts button", settings.Payouts);
        settings.TutorialBtn = Button("TutorialBtn", box, "tutorial button", settings.Tutorial);
        settings.ExitBtn = Button("SettingsExitBtn", box, "exit button", ui.Settings);
        settings.PaylineSlider = Slider("PaylineSlider", box, "Paylines", 100f);
        // Each slider's ValueChanged event is wired to the settings method for its value.
        SceneKit.Wire(settings.PaylineSlider.ValueChanged, (UnityAction)settings.PaylineChange);
        settings.CoinsizeSlider = Slider("CoinsizeSlider", box, "Coin Size", -50f);
        SceneKit.Wire(settings.CoinsizeSlider.ValueChanged, (UnityAction)settings.CoinsizeChange);
        settings.Versioning = Label("Versioning", box, "");
        // Every Image under the panel starts transparent, including the buttons, the overlay and
        // the slider parts. They are all still active at this point, so none is skipped.
        foreach (Image image in panel.GetComponentsInChildren<Image>()) image.color = new Color(1f, 1f, 1f, 0f);
        panel.SetActive(false);
        return panel;
    }

    static SymbolPaymentUI Payment(string name, Transform parent)
    {
        SymbolPaymentUI payment = Ui(name, parent, typeof(SymbolPaymentUI)).GetComponent<SymbolPaymentUI>();
        payment.Symbol = Picture("Symbol", payment.transform, null);
        // The symbol picture starts transparent and has no sprite.
        payment.Symbol.color = new Color(1f, 1f, 1f, 0f);
        payment.WinSymbols = (RectTransform)Ui("Counts", payment.transform, typeof(VerticalLayoutGroup)).transform;
        payment.WinAmounts = (RectTransform)Ui("Amounts", payment.transform, typeof(VerticalLayoutGroup)).transform;
        payment.SymbolAmountTextPrefab = TextPrefab("Count", Color.white);
        payment.WinAmountTextPrefab = TextPrefab("Amount", new Color(1f, 0.92f, 0.016f));
        return payment;
    }

    /// <summary>The paytable: the wild and scatter page, then the symbols four a page; arrows or a swipe turn it.</summary>
    static GameObject PaytablePanel(Transform hud, PaytableManager manager)
    {
        UIController ui = hud.GetComponent<UIController>();
        GameObject panel = Ui("PaytablePanel", hud, typeof(PaytableController));
        PaytableController paytable = panel.GetComponent<PaytableController>();
        paytable.Manager = manager;
        paytable.PaytableOverlay = Picture("PaytableOverlay", panel.transform, "paytable overlay");
        paytable.Panel = Picture("Panel", panel.transform, "paytable panel");
        paytable.InitialPage = Ui("InitialPage", panel.transform);
        paytable.WildSymbol = Picture("Wild", paytable.InitialPage.transform, null);
        paytable.WildDescription = Label("WildDescription", paytable.InitialPage.transform, "The wild stands in for every symbol but the scatter");
        paytable.WildDescriptionShadow = paytable.WildDescription.gameObject.AddComponent<Shadow>();
        paytable.ScatterSymbol = Payment("Scatter", paytable.InitialPage.transform);
        paytable.Paylines = Picture("PaylinesChart", paytable.InitialPage.transform, "paylines chart");
        paytable.ScatterAction = Picture("ScatterAction", paytable.InitialPage.transform, "scatters start the pick bonus");
        paytable.SymbolPage = Ui("SymbolPage", panel.transform);
        // Only four payment rows exist, and they are reused from page to page.
        paytable.Symbols = new SymbolPaymentUI[4];
        for (int i = 0; i < paytable.Symbols.Length; i++) paytable.Symbols[i] = Payment("Payment" + (i + 1), paytable.SymbolPage.transform);
        // The symbol page starts hidden, so the wild and scatter page shows first.
        paytable.SymbolPage.SetActive(false);
        paytable.LeftButton = Button("PaytableLeft", panel.transform, "left arrow", paytable.Left);
        paytable.RightButton = Button("PaytableRight", panel.transform, "right arrow", paytable.Right);
        paytable.ExitBtn = Button("PaytableExitBtn", panel.transform, "exit button", ui.Paytable);
        paytable.Disclaimer = Label("Disclaimer", panel.transform, "Wins are shown for the current bet");
        paytable.Disclaimer.color = new Color(1f, 1f, 1f, 0f);
        paytable.PositionContainer = (RectTransform)Ui("Positions", panel.transform, typeof(HorizontalLayoutGroup)).transform;
        paytable.PositionOn = SceneKit.Art("page on");
        paytable.PositionOff = SceneKit.Art("page off");
        paytable.PositionMarkerPrefab = SceneKit.Prefab(Picture("Position", null, null).gameObject);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>The tutorial: a pointer over each control in turn; a tap anywhere goes on.</summary>
    static GameObject TutorialPanel(Transform hud, UIController ui)
    {
        GameObject panel = Ui("TutorialPanel", hud, typeof(TutorialController));
        TutorialController tutorial = panel.GetComponent<TutorialController>();
        // TutorialScreen is the panel's own RectTransform.
        tutorial.TutorialScreen = (RectTransform)panel.transform;
        tutorial.TutorialOverlay = Button("TutorialOverlay", panel.transform, "tutorial overlay", tutorial.NextSlide);
        tutorial.Panel = Picture("Panel", panel.transform, "tutorial panel");
        tutorial.Instructions = Label("Instructions", panel.transform, "");
        tutorial.TapToContinue = Label("TapToContinue", panel.transform, "Tap to continue");
        tutorial.TapToContinue.color = new Color(1f, 1f, 1f, 0f);
        tutorial.ExitBtn = Button("TutorialExitBtn", panel.transform, "exit button", ui.Tutorial);
        tutorial.PointerContainer = (RectTransform)Ui("PointerContainer", panel.transform).transform;
        tutorial.PointerAnimator = tutorial.PointerContainer.gameObject.AddComponent<Animator>();
        tutorial.Pointer = Picture("Pointer", tutorial.PointerContainer, "pointer hand");
        // These four targets come from Hud, which has already run.
        tutorial.SpinButton = ui.SpinBtn.rectTransform;
        tutorial.SettingsButton = (RectTransform)hud.Find("SettingsButton");
        tutorial.Bet = (RectTransform)hud.Find("BetBar");
        tutorial.Balance = (RectTransform)hud.Find("BalanceBar");
        panel.SetActive(false);
        return panel;
    }

    /// <summary>The pick bonus: two rows of three tiles; each pick shows the next amount.</summary>
    static GameObject BonusGamePanel(Transform hud)
    {
        // The controller and the manager share one object, and the controller reaches the manager
        // through its field.
        GameObject panel = Ui("BonusGamePanel", hud, typeof(BonusGameController), typeof(BonusGameManager));
        BonusGameController bonus = panel.GetComponent<BonusGameController>();
        BonusGameManager manager = panel.GetComponent<BonusGameManager>();
        manager.BonusGame = SceneKit.Art("bonus tile");
        manager.BonusGameAnimation = new[] { SceneKit.Art("bonus tile opening"), SceneKit.Art("bonus tile open") };
        bonus.Manager = manager;
        bonus.BonusGameOverlay = Picture("BonusGameOverlay", panel.transform, "bonus overlay");
        bonus.Panel = Picture("Panel", panel.transform, "bonus panel");
        bonus.PicksLeftText = Label("PicksLeft", panel.transform, "");
        bonus.PickContainer = Ui("Picks", panel.transform, typeof(VerticalLayoutGroup));
        // Rows and tiles are separate prefabs, and the bonus panel fills its pick container with
        // them.
        bonus.RowPrefab = SceneKit.Prefab(Ui("Row", null, typeof(HorizontalLayoutGroup)));
        Image tile = Picture("Pick", null, "bonus tile");
        BonusGamePick pick = tile.gameObject.AddComponent<BonusGamePick>();
        pick.Me = tile;
        pick.WinNumberPrefab = WinNumberPrefab();
        // Each tile's Button calls Pick on the BonusGamePick of that same tile.
        SceneKit.Wire(tile.gameObject.AddComponent<Button>().onClick, (UnityAction)pick.Pick);
        bonus.PickPrefab = SceneKit.Prefab(tile.gameObject);
        panel.SetActive(false);
        return panel;
    }

    static void Error(Transform canvas)
    {
        ErrorController error = Ui("Error", canvas, typeof(ErrorController)).GetComponent<ErrorController>();
        // Only the panel child is hidden below. The Error object and its controller stay active.
        error.ErrorPanel = Picture("ErrorPanel", error.transform, "error panel").gameObject;
        error.Header = Label("ErrorHeader", error.ErrorPanel.transform, "");
        error.Content = Label("ErrorContent", error.ErrorPanel.transform, "");
        Button("ErrorOk", error.ErrorPanel.transform, "ok button", error.Okay);
        error.ErrorPanel.SetActive(false);
    }

    /// <summary>The advert: shown as soon as it is downloaded; a tap opens it, the cross closes it.</summary>
    static void Advert(Transform canvas)
    {
        AdController ad = Ui("GameAd", canvas, typeof(AdController)).GetComponent<AdController>();
        GameObject image = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(Button));
        SceneKit.Wire(image.GetComponent<Button>().onClick, (UnityAction)ad.Click);
        Button("GameAdClose", ad.transform, "close button", ad.Exit);
        // Disabling every Graphic means nothing under the advert draws or takes taps, while its
        // GameObjects and the AdController stay active.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>()) g.enabled = false;
    }
}
