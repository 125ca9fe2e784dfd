/*
 * Builds the whole totem slot scene in code. Build creates, in order, the camera, the game's
 * controller objects, the sound sources, the HUD canvas, the scrolling desert, the totems, the
 * pick bonus, the win overlay, the menu, the tumbleweed and the advert, filling each component's
 * fields and wiring its buttons and events. Small helpers wrap SceneKit to make nodes, UI nodes,
 * labels, pictures, buttons, sprites, audio sources and animators. The static digits array is
 * shared state: Build loads it first, and every Amount hands it on. Hud must run before Win, Menu
 * and Tutorial, because those read its fields. Template objects are turned into prefabs only after
 * their references are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// TotemSlot's scene, built in code in place of the editor's scene: the objects its code reaches, their inspector
/// fields filled, its buttons wired. It plays as a scene added to the lobby, whose Server and EnumeratorManager it
/// uses. Placeholder art: block symbols are named by index ("symbol12" is the scatter), the win amounts are digit
/// sprites ("digit 7", "plus"). The block on totem c, row r (1 at the bottom) is Totems/Portrait/Column{c}/Block{r}
/// (Landscape when the screen is turned).
/// </summary>
public static class TotemSlotScene
{
    public const string SceneName = "TotemSlotScene";
    /// <summary>
    /// Handed to the StatTracker in Build; it is the only use here.
    /// </summary>
    public const int GameId = 15;

    /// <summary>
    /// Columns and Rows shape each totem layout and must match the five entries of every Lines row
    /// and its 1 to 3 range. Symbols is how many symbol sprites are loaded. Digits is how many
    /// digit renderers each Amount gets.
    /// </summary>
    const int Columns = 5, Rows = 3, Symbols = 13, Digits = 6;

    /// <summary>The paylines: the block row on each totem, 1 at the bottom (the server stand-in pays the same lines).</summary>
    static readonly int[][] Lines =
    {
        new[] { 2, 2, 2, 2, 2 }, new[] { 3, 3, 3, 3, 3 }, new[] { 1, 1, 1, 1, 1 }, new[] { 3, 2, 1, 2, 3 },
        new[] { 1, 2, 3, 2, 1 }, new[] { 3, 3, 2, 1, 1 }, new[] { 1, 1, 2, 3, 3 }, new[] { 2, 3, 3, 3, 2 },
        new[] { 2, 1, 1, 1, 2 }, new[] { 3, 2, 2, 2, 3 }, new[] { 1, 2, 2, 2, 1 }, new[] { 2, 3, 2, 1, 2 },
        new[] { 2, 1, 2, 3, 2 }, new[] { 3, 2, 3, 2, 3 }, new[] { 1, 2, 1, 2, 1 }, new[] { 2, 2, 3, 2, 2 },
        new[] { 2, 2, 1, 2, 2 }, new[] { 3, 1, 3, 1, 3 }, new[] { 1, 3, 1, 3, 1 }, new[] { 3, 1, 1, 1, 3 }
    };

    /// <summary>
    /// Each string is both the name and the text of a settings slider label. Only the first bet
    /// choice is parsed, in Settings.
    /// </summary>
    static readonly string[] PaylineChoices = { "1", "5", "10", "15", "20" };
    /// <summary>
    /// BetChoices[0] is parsed to 1f for the Bet slider's starting TextValue, so this first entry
    /// must stay numeric.
    /// </summary>
    static readonly string[] BetChoices = { "1", "2", "3", "5", "10" };

    /// <summary>
    /// This holds what SceneKit.Art returns for "digit " and 10. Build sets it before any Amount
    /// call, and every Numbers shares this same array.
    /// </summary>
    static Sprite[] digits;

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        return SceneKit.Node(name, parent, components);
    }

    /// <summary>
    /// Viewer, Slider and Tutorial cast the transform of nodes made here to RectTransform, so these
    /// nodes are expected to carry one, unlike Node's.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return SceneKit.UiNode(name, parent, components);
    }

    static Text Label(string name, Transform parent, string text, Color color)
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        t.color = color;
        return t;
    }

    static Image Picture(string name, Transform parent, string art)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // A null art leaves the image with no sprite. Callers use this for invisible hit areas and
        // for images whose sprite is not chosen here.
        image.sprite = art != null ? SceneKit.Art(art) : null;
        return image;
    }

    static Image Button(string name, Transform parent, string art, UnityAction click)
    {
        Image image = Picture(name, parent, art);
        // The Button goes on the picture's own object, so the image itself is what is clicked.
        SceneKit.Wire(image.gameObject.AddComponent<Button>().onClick, click);
        return image;
    }

    static SpriteRenderer SpriteObject(string name, Transform parent, string art, params Type[] components)
    {
        SpriteRenderer sprite = Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The extra components go on the renderer's object, so callers can fetch them with
        // GetComponent on the returned renderer, as Totems does with BlockObj.
        foreach (Type t in components) sprite.gameObject.AddComponent(t);
        sprite.sprite = art != null ? SceneKit.Art(art) : null;
        return sprite;
    }

    static GameObject Canvas(string name)
    {
        // Each canvas is a root object. The GraphicRaycaster is what lets its buttons and event
        // triggers receive pointer events.
        return Node(name, null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
    }

    static AudioSource Audio(string name, Transform parent, float seconds, bool loop = false)
    {
        AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        // Sources do not play when they wake; they stay silent until the SoundController plays
        // them. The clip is made by SceneKit.Sound with the source's name and length.
        source.playOnAwake = false;
        source.loop = loop;
        source.clip = SceneKit.Sound(name, seconds);
        return source;
    }

    /// <summary>An animation of 'seconds' that sends 'message' to its object when it ends.</summary>
    static AnimationClip Clip(string name, float seconds, string message)
    {
        AnimationClip clip = SceneKit.Clip(name, seconds);
        // The event fires at the clip's last moment and calls the method named by message on the
        // object's components. With a null message no event is added, which the win and menu
        // banners rely on.
        if (message != null) clip.AddEvent(new AnimationEvent { time = seconds, functionName = message });
        return clip;
    }

    /// <summary>An animator whose triggers (or bools) of the clips' names play those clips; a clip that ends goes to 'rest'.</summary>
    static Animator Animated(GameObject go, string rest, params AnimationClip[] clips)
    {
        // For each clip, a transition keyed by the clip's name leads from "" into that clip's
        // state, and an exit transition returns to rest. For example, BlockLand2 plays and then
        // goes back to Idle.
        RuntimeAnimatorController controller = SceneKit.Controller(go.name, rest, clips);
        foreach (AnimationClip clip in clips)
        {
            SceneKit.Transition(controller, "", clip.name, clip.name);
            SceneKit.ExitTransition(controller, clip.name, rest);
        }
        // The Animator is added only after the controller holds every state and transition.
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    /// <summary>An amount in digit sprites, with a plus before it (Numbers).</summary>
    static Numbers Amount(string name, Transform parent)
    {
        Numbers numbers = Node(name, parent, typeof(Numbers)).GetComponent<Numbers>();
        numbers.NumberCenter = Node("Center", numbers.transform);
        numbers.PlusObj = SpriteObject("Plus", numbers.NumberCenter.transform, "plus");
        // The plus starts fully transparent, so it is invisible until Numbers changes its colour.
        numbers.PlusObj.color = new Color(1f, 1f, 1f, 0f);
        numbers.NumberObjs = new SpriteRenderer[Digits];
        // The digit renderers start with no sprite; the sprites to draw come from NumberSprites.
        for (int i = 0; i < Digits; i++) numbers.NumberObjs[i] = SpriteObject("Digit" + i, numbers.NumberCenter.transform, null);
        numbers.CenterPositions = new float[Digits + 1];
        // There is one entry for each digit count from 0 to Digits, and entry i is -0.25 × i. For
        // example, entry 4 is -1.0 and entry 6 is -1.5.
        for (int i = 0; i <= Digits; i++) numbers.CenterPositions[i] = -0.25f * i;
        // This passes the shared array set at the start of Build, so Amount must never run before
        // it.
        numbers.NumberSprites = digits;
        return numbers;
    }

    public static void Build()
    {
        // This must come first, because Totems, Bonus and Win all build Amounts that read digits.
        digits = SceneKit.Art("digit ", 10);

        // The camera first: the blocks measure their drop by what it sees as they wake
        GameObject camera = Node("Main Camera", null, typeof(Camera), typeof(CommonCameraInfo));
        // The MainCamera tag makes this the camera that Camera.main returns. At z -10 it sits in
        // front of objects placed at z 0.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Node("ParameterObject", null, typeof(ParameterScript));

        // Advert later finds "GameController" by name under this root, so that child's name and
        // parent must stay as they are.
        Transform game = Node("TotemSlotGame", null).transform;
        Node("GameController", game, typeof(GameController));
        Node("ServerInteraction", game, typeof(ServerInteractionAsync));
        Node("StatTracker", game, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;
        Node("SaveData", game, typeof(SaveData));
        Node("DeviceChange", game, typeof(DeviceChange));
        Sounds(game);

        GameObject hudCanvas = Canvas("TotemHud");
        // UIController lives under the game root, but its Status label is drawn on the HUD canvas.
        UIController ui = Node("UI", game, typeof(UIController)).GetComponent<UIController>();
        ui.StatusTextColor = Color.white;
        ui.Status = Label("Status", hudCanvas.transform, "", Color.white);
        // The sprite loaded as "signal good" becomes both the starting image and goodSig. The
        // medium and bad sprites are loaded separately.
        NetSignalIndi signal = Picture("Signal", hudCanvas.transform, "signal good").gameObject.AddComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        signal.goodSig = signal.netSigIndi_Img.sprite;
        signal.medSig = SceneKit.Art("signal medium");
        signal.badSig = SceneKit.Art("signal bad");

        // Hud runs before the rest because Win and Menu receive it, and Tutorial copies its
        // arrows, settings icons, text containers and viewer rects.
        HudController hud = Hud(hudCanvas.transform);
        Background(game);
        Totems();
        Bonus();
        Win(hud);
        Menu(hud);
        Tumbleweed();
        Advert(game);
    }

    static void Sounds(Transform game)
    {
        SoundController sound = Node("SoundController", game, typeof(SoundController)).GetComponent<SoundController>();
        Transform t = sound.transform;
        // Only the two music sources loop with 60-second clips. The effect sources hold short
        // clips, and the bare clips below are kept on the SoundController rather than on a source.
        sound.Music = Audio("MusicAudio", t, 60f, true);
        sound.MusicIntensity = Audio("MusicIntensityAudio", t, 60f, true);
        sound.Effects = Audio("EffectsAudio", t, 1f);
        sound.ClickSource = Audio("ClickAudio", t, 0.1f);
        sound.ImpactSource = Audio("ImpactAudio", t, 0.3f);
        sound.WinSource = Audio("WinStageAudio", t, 1f);
        sound.CoinLoop = Audio("CoinLoopAudio", t, 1f, true);
        sound.BonusGame = SceneKit.Sound("BonusGame", 2f);
        sound.Coin = SceneKit.Sound("Coin", 0.5f);
        sound.Pop = SceneKit.Sound("Pop", 0.3f);
        sound.WinDone = SceneKit.Sound("WinDone", 1f);
        sound.Wind = SceneKit.Sound("Wind", 3f);
        sound.Land = SceneKit.Sound("Land", 0.2f);
    }

    /// <summary>
    /// The HUD: balance, bet and win, the spin arrow (tap to spin, hold for autospin) and the settings icon, for
    /// each orientation; the payline viewer shows the line of each win (press it to see that line).
    /// </summary>
    static HudController Hud(Transform canvas)
    {
        // The payline viewers come first: they measure themselves as they wake, before the HUD switches off the
        // other orientation's (in Unity their execution order does it). Off screen until a win shows them; only the
        // line number in the middle is lit
        RectTransform viewerPortrait = SceneKit.Place(Ui("PaylineViewerPortraitRect", canvas), new Vector2(0f, -150f), new Vector2(400f, 80f));
        RectTransform viewerLandscape = SceneKit.Place(Ui("PaylineViewerLandscapeRect", canvas), new Vector2(-150f, 0f), new Vector2(80f, 400f));
        // The HUD node is created after both viewer rects, so it comes after them in the canvas's
        // children.
        HudController hud = Ui("Hud", canvas, typeof(HudController)).GetComponent<HudController>();
        hud.PaylineViewerPortraitRect = viewerPortrait;
        hud.PaylineViewerPortrait = Viewer(viewerPortrait, false).GetComponent<ValueSlider>();
        hud.PaylineViewerLandscapeRect = viewerLandscape;
        hud.PaylineViewerLandscape = Viewer(viewerLandscape, true).GetComponent<ValueSliderVertical>();
        hud.InactiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        // One pass builds the portrait set of controls and a second pass builds the landscape set.
        // The only difference is which HudController fields receive them.
        foreach (bool landscape in new[] { false, true })
        {
            string side = landscape ? "Landscape" : "Portrait";
            // Both panels use the same 1080×300 rect at y -150, with the settings icon at x -400
            // and the spin arrow at x 400.
            RectTransform panel = SceneKit.Place(Ui(side, hud.transform), new Vector2(0f, -150f), new Vector2(1080f, 300f));
            GameObject settings = Ui("Settings" + side + "Obj", panel);
            Image settingsIcon = SceneKit.Place(Picture("Settings" + side, settings.transform, "settings").gameObject, new Vector2(-400f, 0f), new Vector2(120f, 120f)).GetComponent<Image>();
            GameObject spin = Ui("Spin" + side + "Obj", panel);
            Image arrow = SceneKit.Place(Picture("Arrow" + side, spin.transform, "spin arrow").gameObject, new Vector2(400f, 0f), new Vector2(200f, 200f)).GetComponent<Image>();
            Image autospin = Picture("ArrowAutospin" + side, arrow.transform, "autospin arrow");
            // The autospin arrow is a child of the spin arrow and starts with nothing filled.
            autospin.fillAmount = 0f;
            // The text containers hang from the HUD, not from the panel, so the tutorial can read
            // their rects separately.
            GameObject texts = Ui("HudText" + side, hud.transform);
            Text balance = Label("Balance", texts.transform, "0", Color.white);
            Text bet = Label("Bet", texts.transform, "0", Color.white);
            Text win = Label("Win", texts.transform, "0", Color.white);

            if (landscape)
            {
                hud.LandscapeRect = panel;
                hud.Landscape = panel.gameObject;
                hud.SettingsLandscape = settingsIcon;
                hud.LandscapeSettingsObj = settings;
                hud.ArrowLandscape = arrow;
                hud.ArrowAutospinLandscape = autospin;
                hud.LandscapeSpinObj = spin;
                hud.HudTextContainerLandscape = texts;
                hud.BalanceLandscape = balance;
                hud.BetLandscape = bet;
                hud.WinLandscape = win;
            }
            else
            {
                hud.PortraitRect = panel;
                hud.Portrait = panel.gameObject;
                hud.SettingsPortrait = settingsIcon;
                hud.PortraitSettingsObj = settings;
                hud.ArrowPortrait = arrow;
                hud.ArrowAutospinPortrait = autospin;
                hud.PortraitSpinObj = spin;
                hud.HudTextContainerPortrait = texts;
                hud.BalancePortrait = balance;
                hud.BetPortrait = bet;
                hud.WinPortrait = win;
            }
        }

        hud.AutospinWord = Picture("AutospinWord", hud.transform, "autospin");
        hud.AutospinWordOverlay = Picture("AutospinWordOverlay", hud.AutospinWord.transform, "autospin lit");
        // The autospin word and its lit overlay start hidden.
        hud.AutospinWord.gameObject.SetActive(false);

        return hud;
    }

    static GameObject Viewer(Transform parent, bool vertical)
    {
        GameObject viewer = Ui(vertical ? "PaylineViewerLandscape" : "PaylineViewerPortrait", parent, typeof(Image), typeof(EventTrigger));
        RectTransform holder = (RectTransform)Ui("Values", viewer.transform).transform;
        List<Text> values = new List<Text>();
        // There is one label per payline (20 here). Each is named and worded with its 1-based
        // number. Only label 1 is white; the others start fully transparent.
        for (int i = 0; i < Lines.Length; i++)
        {
            Text value = Label((i + 1).ToString(), holder, (i + 1).ToString(), i == 0 ? Color.white : new Color(1f, 1f, 1f, 0f));
            if (vertical) value.rectTransform.offsetMax = new Vector2(0f, -50f * i);
            else value.rectTransform.anchoredPosition = new Vector2(50f * i, 0f);
            values.Add(value);
        }
        if (vertical)
        {
            ValueSliderVertical slider = viewer.AddComponent<ValueSliderVertical>();
            slider.Values = values;
            slider.ValueHolder = holder;
            slider.DefaultColor = new Color(1f, 1f, 1f, 0f);
            slider.HighlightColor = Color.white;
            slider.Position = 0;
            slider.TextValue = 1;
        }
        else
        {
            ValueSlider slider = viewer.AddComponent<ValueSlider>();
            slider.Values = values;
            slider.ValueHolder = holder;
            slider.DefaultColor = new Color(1f, 1f, 1f, 0f);
            slider.HighlightColor = Color.white;
            slider.Position = 0;
            slider.TextValue = 1;
        }
        return viewer;
    }

    /// <summary>Wires the payline viewers: a press shows the line they show, the release hides it.</summary>
    static void WireViewer(GameObject viewer, HudController hud)
    {
        EventTrigger trigger = viewer.GetComponent<EventTrigger>();
        EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        // The casts pick the UnityAction<BaseEventData> overload. Pressing calls UpdateViewPayline
        // and releasing calls HidePayline.
        SceneKit.Wire(down.callback, (UnityAction<BaseEventData>)(data => hud.UpdateViewPayline()));
        EventTrigger.Entry up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        SceneKit.Wire(up.callback, (UnityAction<BaseEventData>)(data => hud.HidePayline()));
        // Entries are added to the EventTrigger that Viewer put on the same object. Without it,
        // GetComponent above would return null.
        trigger.triggers.Add(down);
        trigger.triggers.Add(up);
    }

    /// <summary>The desert that scrolls from the splash to the totems and on to the bonus.</summary>
    static void Background(Transform game)
    {
        ScrollingLayers layers = Node("ScrollingLayers", game, typeof(ScrollingLayers)).GetComponent<ScrollingLayers>();
        // The desert is a root object, not a child of ScrollingLayers; the layers component
        // reaches it only through the list below.
        SpriteRenderer desert = Node("Desert", null, typeof(SpriteRenderer), typeof(HorizontalTileSprite)).GetComponent<SpriteRenderer>();
        Texture2D texture = new Texture2D(1024, 512) { name = "desert" };
        // A 1024×512 blank texture at 100 pixels per unit gives a 10.24 by 5.12 unit sprite,
        // pivoted at its centre.
        desert.sprite = Sprite.Create(texture, new Rect(0f, 0f, 1024f, 512f), new Vector2(0.5f, 0.5f), 100f);
        desert.sprite.name = "desert";
        // This is the only layer, with weight 1.
        layers.Layers = new List<LayerInstance> { new LayerInstance { Weight = 1f, Layer = desert.GetComponent<HorizontalTileSprite>() } };
    }

    /// <summary>The totems (a set of columns of blocks for each orientation), their paylines and the block that drops.</summary>
    static TotemController Totems()
    {
        TotemController totems = Node("Totems", null, typeof(TotemController)).GetComponent<TotemController>();
        totems.columns = Columns;
        totems.rows = Rows;
        totems.Symbols = new List<Sprite>(SceneKit.Art("symbol", Symbols));
        totems.SymbolFadeColour = new Color(0.4f, 0.4f, 0.4f, 1f);
        // The landscape totems space blocks 1.6 units apart, against 1.1 in portrait. Only the
        // spacing differs between the two layouts.
        totems.BlocksPortrait = Totem(totems.transform, "Portrait", 1.1f);
        totems.BlocksLandscape = Totem(totems.transform, "Landscape", 1.6f);
        totems.PaylinesPortrait = Paylines(totems.transform, "PaylinesPortrait");
        totems.PaylinesLandscape = Paylines(totems.transform, "PaylinesLandscape");

        // The block template is a root object whose BlockObj points at its own renderer. Its
        // sprite is left empty for the TotemController to choose.
        SpriteRenderer block = SpriteObject("Block", null, null, typeof(BlockObj));
        BlockObj blockObj = block.GetComponent<BlockObj>();
        blockObj.symbol = block;
        // Three landing variants each end with LandDone. BlockHit comes straight from
        // SceneKit.Clip with a looping wrap mode, so it has no end event.
        blockObj.landingAnimator = Animated(block.gameObject, "Idle", Clip("BlockLand1", 0.3f, "LandDone"), Clip("BlockLand2", 0.3f, "LandDone"),
            Clip("BlockLand3", 0.3f, "LandDone"), SceneKit.Clip("BlockHit", 0.5f, WrapMode.Loop));
        // The prefab is made after the symbol and animator are set, so every copy carries them.
        totems.BlockPrefab = SceneKit.Prefab(block.gameObject);
        // The amount template has no parent and is turned into a prefab at once.
        totems.NumberPrefab = SceneKit.Prefab(Amount("Numbers", null).gameObject);
        return totems;
    }

    static List<Column> Totem(Transform parent, string name, float spacing)
    {
        Transform layout = Node(name, parent).transform;
        List<Column> columns = new List<Column>();
        for (int c = 0; c < Columns; c++)
        {
            Column column = Node("Column" + (c + 1), layout, typeof(Column)).GetComponent<Column>();
            // x is (c - 2) × spacing, which centres column 3. In portrait the columns sit at -2.2,
            // -1.1, 0, 1.1 and 2.2, all at y -1.5.
            column.transform.localPosition = new Vector3((c - 2) * spacing, -1.5f, 0f);
            column.ColumnNo = c + 1;
            column.Shadow = SpriteObject("Shadow", column.transform, "shadow");
            column.Shadow.enabled = false;
            column.Dust = Node("Dust", column.transform, typeof(Animator)).GetComponent<Animator>();
            column.Blocks = new List<Block>();
            for (int r = 1; r <= Rows; r++)
            {
                Block block = Node("Block" + r, column.transform, typeof(Block)).GetComponent<Block>();
                // Rows stack upward from the column's base: row r sits at (r - 1) × spacing, so
                // landscape row 3 is 3.2 up.
                block.transform.localPosition = new Vector3(0f, (r - 1) * spacing, 0f);
                block.RowNo = r;
                // Lower rows get higher Layer values: row 1 is 149 and row 3 is 147.
                block.Layer = 150 - r;
                // Column and Row are both 1-based, the same way Paylines addresses them.
                block.Identification = new SymbolIdentification { Column = c + 1, Row = r };
                column.Blocks.Add(block);
            }
            columns.Add(column);
        }
        return columns;
    }

    static List<PaylineSpline> Paylines(Transform parent, string name)
    {
        Transform set = Node(name, parent).transform;
        List<PaylineSpline> paylines = new List<PaylineSpline>();
        for (int i = 0; i < Lines.Length; i++)
        {
            // The renderer's name and art use the 1-based line number, and the renderer starts
            // hidden.
            SpriteRenderer line = SpriteObject("Payline" + (i + 1), set, "payline " + (i + 1), typeof(PaylineSpline));
            line.enabled = false;
            PaylineSpline payline = line.GetComponent<PaylineSpline>();
            // Payline is the 0-based index into Lines, unlike the name and art above.
            payline.Payline = i;
            payline.Line = line;
            payline.SymbolsPoints = new List<SymbolIdentification>();
            // Each point takes its row from Lines. For example, index 3 {3,2,1,2,3} gives (1,3),
            // (2,2), (3,1), (4,2), (5,3).
            for (int c = 0; c < Columns; c++) payline.SymbolsPoints.Add(new SymbolIdentification { Column = c + 1, Row = Lines[i][c] });
            paylines.Add(payline);
        }
        return paylines;
    }

    /// <summary>The pick bonus: Jon, the clouds that drift by (tap one to pop it) and the picks left.</summary>
    static void Bonus()
    {
        BonusGameController bonus = Node("BonusGame", null, typeof(BonusGameController)).GetComponent<BonusGameController>();
        bonus.Jon = SpriteObject("Jon", bonus.transform, null, typeof(SpriteAnimation)).GetComponent<SpriteAnimation>();
        // Waiting and cheering loop at 2 fps; picking plays once at 4 fps. Each clip has two
        // frames.
        bonus.Jon.Clips = new[]
        {
            new Clips { name = "wait", Frames = SceneKit.Art("jon waits ", 2), fps = 2, loop = true },
            new Clips { name = "pick", Frames = SceneKit.Art("jon picks ", 2), fps = 4 },
            new Clips { name = "cheer", Frames = SceneKit.Art("jon cheers ", 2), fps = 2, loop = true }
        };
        bonus.SmokePoint = Node("SmokePoint", bonus.transform).transform;
        bonus.PicksLeftCount = SpriteObject("PicksLeft", bonus.transform, null);
        // There is one sprite for each count of picks left, from 0 to 3.
        bonus.PicksLeft0 = SceneKit.Art("picks left 0");
        bonus.PicksLeft1 = SceneKit.Art("picks left 1");
        bonus.PicksLeft2 = SceneKit.Art("picks left 2");
        bonus.PicksLeft3 = SceneKit.Art("picks left 3");

        SpriteRenderer bag = SpriteObject("MoneyBag", null, "money bag", typeof(MoneyBag));
        // This controller only gets its single 2.5-second clip, which ends with AnimationDone. No
        // transitions are added, unlike Animated.
        bag.gameObject.AddComponent<Animator>().runtimeAnimatorController = SceneKit.Controller("MoneyBag", "MoneyBag", Clip("MoneyBag", 2.5f, "AnimationDone"));
        // The bag's win amount is a child of the bag, so it is part of the bag prefab.
        bag.GetComponent<MoneyBag>().WinNumber = Amount("WinNumber", bag.transform);

        // The BoxCollider2D is what a tap on a cloud hits.
        SpriteRenderer cloud = SpriteObject("SmokeCloud", null, "cloud", typeof(Cloud), typeof(BoxCollider2D));
        Cloud smoke = cloud.GetComponent<Cloud>();
        smoke.Collider = cloud.GetComponent<BoxCollider2D>();
        // Three 8-second drift variants end with CloudDone, the pop ends with CloudPopDone, and
        // each returns to Gone.
        smoke.Animator = Animated(cloud.gameObject, "Gone", Clip("Cloud", 8f, "CloudDone"), Clip("Cloud1", 8f, "CloudDone"), Clip("Cloud2", 8f, "CloudDone"),
            Clip("CloudPop", 0.5f, "CloudPopDone"));
        smoke.Impact = SpriteObject("Impact", cloud.transform, "impact").gameObject;
        smoke.Impact.SetActive(false);
        // The bag prefab is made before the cloud prefab, so every cloud copy carries the bag
        // reference.
        smoke.MoneyBagPrefab = SceneKit.Prefab(bag.gameObject);
        bonus.SmokeCloud = SceneKit.Prefab(cloud.gameObject);
    }

    /// <summary>The big / huge / mega win overlay: a tap on it closes it once the count is done.</summary>
    static void Win(HudController hud)
    {
        WinController win = Node("WinOverlay", null, typeof(WinController)).GetComponent<WinController>();
        // These are only stored; how WinController compares them against a win is not decided
        // here.
        win.WinAmountMinimum = 100;
        win.BigWinPerc = 10f;
        win.HugeWinPerc = 20f;
        win.MegaWinPerc = 30f;
        win.BackColor = new Color(0f, 0f, 0f, 0.7f);
        win.WinBannerObj = Node("WinBanner", win.transform);
        // No clip has an end event. Each state change here comes from the transitions below, with
        // Hidden as the rest state.
        RuntimeAnimatorController controller = SceneKit.Controller("WinBanner", "Hidden", Clip("WinBannerPopIn", 0.5f, null),
            Clip("WinSignPopIn", 0.5f, null), Clip("WinSignPopOut", 0.3f, null), Clip("WinBannerPopOut", 0.5f, null));
        SceneKit.Transition(controller, "", "WinBannerPopIn", "WinBannerPopIn");
        // When a pop-in ends, the controller moves to a holding state: BannerShown after the
        // banner, SignShown after the sign.
        SceneKit.ExitTransition(controller, "WinBannerPopIn", "BannerShown");
        SceneKit.Transition(controller, "", "WinSignPopIn", "WinSignPopIn");
        SceneKit.ExitTransition(controller, "WinSignPopIn", "SignShown");
        // The banner and the sign are one animator here: closing pops the banner out (the sign with it), and the
        // sign's own pop-out then has nothing left to do
        SceneKit.Transition(controller, "", "WinBannerPopOut", "WinBannerPopOut");
        SceneKit.ExitTransition(controller, "WinBannerPopOut", "Hidden");
        // A sign pop-out requested while Hidden leads back into Hidden.
        SceneKit.Transition(controller, "Hidden", "WinSignPopOut", "Hidden");
        SceneKit.Transition(controller, "SignShown", "WinSignPopOut", "WinSignPopOut");
        SceneKit.ExitTransition(controller, "WinSignPopOut", "SignHidden");
        win.WinBanner = win.WinBannerObj.AddComponent<Animator>();
        win.WinBanner.runtimeAnimatorController = controller;
        // The sign starts with no sprite; the big, huge and mega sprites are stored for
        // WinController to choose from.
        win.WinSign = SpriteObject("WinSign", win.WinBannerObj.transform, null);
        win.Win = SceneKit.Art("big win");
        win.HugeWin = SceneKit.Art("huge win");
        win.MegaWin = SceneKit.Art("mega win");
        win.WinBannerNumber = Amount("WinNumber", win.WinBannerObj.transform);

        GameObject canvas = Canvas("TotemWin");
        // The close area has no art and its image starts disabled.
        win.Black = Button("WinClose", canvas.transform, null, win.Hide);
        win.Black.enabled = false;

        SpriteRenderer feather = SpriteObject("Feather", null, null, typeof(Feather));
        Feather falling = feather.GetComponent<Feather>();
        falling.FeatherRenderer = feather;
        falling.Feathers = SceneKit.Art("feather ", 4);
        // The feather template loads four sprites, and four 3-second falls each end with
        // FeatherDone and rest in Gone.
        falling.FeatherAnimator = Animated(feather.gameObject, "Gone", Clip("FeatherFall", 3f, "FeatherDone"), Clip("FeatherFall1", 3f, "FeatherDone"),
            Clip("FeatherFall2", 3f, "FeatherDone"), Clip("FeatherFall3", 3f, "FeatherDone"));
        win.FeatherPrefab = SceneKit.Prefab(feather.gameObject);
    }

    /// <summary>The menu: settings, tutorial, payouts and errors on one banner, closed by its exit button.</summary>
    static void Menu(HudController hud)
    {
        GameObject canvas = Canvas("TotemMenu");
        MenuController menu = Ui("Menu", canvas.transform, typeof(MenuController)).GetComponent<MenuController>();
        menu.BackColor = new Color(0f, 0f, 0f, 0.6f);
        // The dimming image starts disabled; the menu keeps BackColor for it.
        menu.Black = Picture("Black", menu.transform, null);
        menu.Black.enabled = false;
        menu.BannerObj = Ui("Banner", menu.transform);
        menu.Banner = Animated(menu.BannerObj, "Idle", Clip("BannerPopIn", 0.3f, null), Clip("BannerPopOut", 0.3f, null));
        menu.BannerBg = Picture("BannerBg", menu.BannerObj.transform, "banner");
        // Both exit buttons call the same Hide.
        menu.ExitButtonPortrait = Button("ExitButtonPortrait", menu.BannerObj.transform, "exit", menu.Hide);
        menu.ExitButtonLandscape = Button("ExitButtonLandscape", menu.BannerObj.transform, "exit", menu.Hide);

        menu.Settings = Settings(menu.BannerObj.transform, hud);

        menu.Error = Ui("Error", menu.BannerObj.transform);
        menu.Header = Label("Header", menu.Error.transform, "", Color.white);
        menu.Content = Label("Content", menu.Error.transform, "", Color.white);

        menu.Tutorial = Tutorial(menu.BannerObj.transform, hud);

        menu.Payouts = Ui("Payouts", menu.BannerObj.transform, typeof(PaytableController));
        PaytableController paytable = menu.Payouts.GetComponent<PaytableController>();
        // Four slides, with one dot made per slide below and only the first dot lit, matching the
        // page shown first.
        paytable.Slides = new List<Sprite>(SceneKit.Art("payouts page ", 4));
        paytable.SlideDisplay = Picture("Page", menu.Payouts.transform, "payouts page 0");
        paytable.ActivePosition = SceneKit.Art("dot lit");
        paytable.InactivePosition = SceneKit.Art("dot");
        paytable.PositionIdentifiers = new List<Image>();
        for (int i = 0; i < paytable.Slides.Count; i++) paytable.PositionIdentifiers.Add(Picture("Dot" + i, menu.Payouts.transform, i == 0 ? "dot lit" : "dot"));
        menu.LeftPortrait = Picture("LeftPortrait", menu.Payouts.transform, "swipe left").gameObject;
        menu.RightPortrait = Picture("RightPortrait", menu.Payouts.transform, "swipe right").gameObject;
        menu.LeftLandscape = Picture("LeftLandscape", menu.Payouts.transform, "swipe left").gameObject;
        menu.RightLandscape = Picture("RightLandscape", menu.Payouts.transform, "swipe right").gameObject;

        // Every screen, and then the banner, starts switched off.
        foreach (GameObject screen in new[] { menu.Settings, menu.Error, menu.Tutorial, menu.Payouts }) screen.SetActive(false);
        menu.BannerObj.SetActive(false);
    }

    /// <summary>The settings: the bet and paylines sliders (drag them), music, sound and vibrate, tutorial and payouts.</summary>
    static GameObject Settings(Transform banner, HudController hud)
    {
        // The controller wakes with the game (its sliders set the bet at once); its screen opens with the menu
        SettingsController settings = Node("SettingsController", hud.transform.parent, typeof(SettingsController)).GetComponent<SettingsController>();
        GameObject screen = Ui("Settings", banner);
        settings.MusicOn = SceneKit.Art("music on");
        settings.MusicOff = SceneKit.Art("music off");
        settings.SoundOn = SceneKit.Art("sound on");
        settings.SoundOff = SceneKit.Art("sound off");
        settings.VibrateOn = SceneKit.Art("vibrate on");
        settings.VibrateOff = SceneKit.Art("vibrate off");
        // Music, Sound and Vibrate start without art; their on and off sprites are loaded just
        // above.
        settings.Music = Button("Music", screen.transform, null, settings.MusicClick);
        settings.Sound = Button("Sound", screen.transform, null, settings.SoundClick);
        settings.Vibrate = Button("Vibrate", screen.transform, null, settings.VibrateClick);
        Button("TutorialButton", screen.transform, "tutorial", settings.TutorialClick);
        Button("PayoutsButton", screen.transform, "payouts", settings.PayoutClick);
        // Both sliders call UpdateBet, so changing either the paylines or the bet recalculates the
        // bet.
        settings.Payline = Slider("Paylines", screen.transform, PaylineChoices, settings.UpdateBet);
        settings.Bet = Slider("Bet", screen.transform, BetChoices, settings.UpdateBet);
        // The bet starts at its first choice; the paylines at their last (SettingsController moves them there)
        settings.Bet.Position = 0;
        settings.Bet.TextValue = float.Parse(BetChoices[0]);
        // The first bet label is lit white, and the rest keep the dimmed DefaultColor.
        settings.Bet.Values[0].color = Color.white;
        return screen;
    }

    static ValueSlider Slider(string name, Transform parent, string[] choices, UnityAction changed)
    {
        ValueSlider slider = Ui(name, parent, typeof(Image), typeof(ValueSlider)).GetComponent<ValueSlider>();
        slider.ValueHolder = (RectTransform)Ui("Values", slider.transform).transform;
        slider.Values = new List<Text>();
        // Unselected labels show at 40% alpha.
        slider.DefaultColor = new Color(1f, 1f, 1f, 0.4f);
        slider.HighlightColor = Color.white;
        for (int i = 0; i < choices.Length; i++)
        {
            Text value = Label(choices[i], slider.ValueHolder, choices[i], slider.DefaultColor);
            // Labels step 100 apart, so the fifth choice (index 4) sits at x 400.
            value.rectTransform.anchoredPosition = new Vector2(100f * i, 0f);
            slider.Values.Add(value);
        }
        // Only changes after this wiring reach the callback; the starting values set by Settings
        // come afterwards but fire nothing here.
        SceneKit.Wire(slider.ValueChanged, changed);
        return slider;
    }

    /// <summary>The tutorial: five steps over the HUD's own controls, a tap anywhere goes on.</summary>
    static GameObject Tutorial(Transform banner, HudController hud)
    {
        GameObject screen = Ui("Tutorial", banner, typeof(TutorialController));
        TutorialController tutorial = screen.GetComponent<TutorialController>();
        tutorial.Instructions = Label("Instructions", screen.transform, "", Color.white);
        // A fully transparent button, so a tap on it advances the tutorial without anything
        // visible.
        Button("TutorialNext", screen.transform, null, tutorial.NextSlide).color = new Color(1f, 1f, 1f, 0f);

        foreach (bool landscape in new[] { false, true })
        {
            string side = landscape ? "Landscape" : "Portrait";
            GameObject container = Ui(side, screen.transform);
            RectTransform pointerContainer = (RectTransform)Ui("Pointer", container.transform).transform;
            // The hand's Animator gets no controller here.
            Animator pointer = Picture("Hand", pointerContainer, "pointing hand").gameObject.AddComponent<Animator>();
            GameObject spin = Picture("SpinButton", container.transform, "spin arrow").gameObject;
            GameObject settingsButton = Picture("SettingsButton", container.transform, "settings").gameObject;
            GameObject viewer = Picture("PaylineViewer", container.transform, "payline viewer").gameObject;
            RectTransform values = (RectTransform)Ui("Values", viewer.transform).transform;
            GameObject texts = Ui("Texts", container.transform);
            Text balance = Label("Balance", texts.transform, "0", Color.white);
            Text bet = Label("Bet", texts.transform, "0", Color.white);
            Text win = Label("Win", texts.transform, "0", Color.white);
            if (landscape)
            {
                tutorial.LandscapeContainer = container;
                tutorial.PointerLandscape = pointer;
                tutorial.PointerContainterLandscape = pointerContainer;
                tutorial.SpinButtonLandscape = spin;
                tutorial.SettingsButtonLandscape = settingsButton;
                tutorial.PaylineViewerLandscape = viewer;
                tutorial.TextLandscape = texts;
                tutorial.BalanceLandscape = balance;
                tutorial.BetLandscape = bet;
                tutorial.WinLandscape = win;
                tutorial.TutorialValueHolderLandscape = values;
                // The real value holders and positions come from the HUD built earlier, so
                // Tutorial must run after Hud.
                tutorial.RealValueHolderLandscape = hud.PaylineViewerLandscape.ValueHolder;
                tutorial.SpinButtonPositionLandscape = hud.ArrowLandscape.rectTransform;
                tutorial.SettingsButtonPositionLandscape = hud.SettingsLandscape.rectTransform;
                tutorial.TextPositionLandscape = (RectTransform)hud.HudTextContainerLandscape.transform;
                tutorial.PaylinePositionLandscape = hud.PaylineViewerLandscapeRect;
            }
            else
            {
                tutorial.PortraitContainer = container;
                tutorial.PointerPortrait = pointer;
                tutorial.PointerContainterPortrait = pointerContainer;
                tutorial.SpinButtonPortrait = spin;
                tutorial.SettingsButtonPortrait = settingsButton;
                tutorial.PaylineViewerPortrait = viewer;
                tutorial.TextPortrait = texts;
                tutorial.BalancePortrait = balance;
                tutorial.BetPortrait = bet;
                tutorial.WinPortrait = win;
                tutorial.TutorialValueHolderPortrait = values;
                tutorial.RealValueHolderPortrait = hud.PaylineViewerPortrait.ValueHolder;
                tutorial.SpinButtonPositionPortrait = hud.ArrowPortrait.rectTransform;
                tutorial.SettingsButtonPositionPortrait = hud.SettingsPortrait.rectTransform;
                tutorial.TextPositionPortrait = (RectTransform)hud.HudTextContainerPortrait.transform;
                tutorial.PaylinePositionPortrait = hud.PaylineViewerPortraitRect;
            }
        }
        // The viewers are wired here, once the HUD exists.
        WireViewer(hud.PaylineViewerPortrait.gameObject, hud);
        WireViewer(hud.PaylineViewerLandscape.gameObject, hud);
        return screen;
    }

    /// <summary>The tumbleweed that blows by when the player is idle.</summary>
    static void Tumbleweed()
    {
        GameObject go = Node("Tumbleweed", null);
        // The only clip is 4 seconds long and ends with TumbleweedDone, and the object rests in
        // Still.
        RuntimeAnimatorController controller = SceneKit.Controller("Tumbleweed", "Still", Clip("BlowTumbleweed", 4f, "TumbleweedDone"));
        SceneKit.Transition(controller, "", "BlowTumbleweed", "BlowTumbleweed");
        SceneKit.ExitTransition(controller, "BlowTumbleweed", "Still");
        go.AddComponent<Animator>().runtimeAnimatorController = controller;
        TumbleweedController tumbleweed = go.AddComponent<TumbleweedController>();
        tumbleweed.TumbleweedSprite = SpriteObject("Weed", go.transform, "tumbleweed");
        tumbleweed.TumbleweedShadowSprite = SpriteObject("WeedShadow", go.transform, "tumbleweed shadow");
        // Both sprites start hidden.
        tumbleweed.TumbleweedSprite.enabled = false;
        tumbleweed.TumbleweedShadowSprite.enabled = false;
    }

    /// <summary>The advert, shown when the totems are idle (GameController.AdReady).</summary>
    static void Advert(Transform game)
    {
        GameObject canvas = Canvas("TotemAdvert");
        AdController ad = Ui("GameAd", canvas.transform, typeof(AdController)).GetComponent<AdController>();
        // The ad image is a RawImage with its own Button calling Click; the close button calls
        // Exit.
        GameObject image = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(Button));
        SceneKit.Wire(image.GetComponent<Button>().onClick, (UnityAction)ad.Click);
        Button("GameAdClose", ad.transform, "close", ad.Exit);
        // Every graphic under the ad starts disabled, including the image and the close button.
        foreach (Graphic g in ad.GetComponentsInChildren<Graphic>()) g.enabled = false;
        // GameController is found by name under the game root, so a renamed or moved child makes
        // GetComponent run on a null reference.
        SceneKit.Wire(ad.AdReadyEvent, (UnityAction)game.Find("GameController").GetComponent<GameController>().AdReady);
    }
}
