/*
 * Builds the wizard slot's whole scene from code and links its components to one another. The
 * small helpers each wrap SceneKit.Node: they place an object at a local position and set up one
 * kind of part, such as a sprite, a text label, named animation clips, a Buttons object, an
 * up/down pair or a frame-animated symbol. Build runs from top to bottom. It first creates the
 * shared services and the StartUp, ServerInteraction, GameEngine and AnimatedSpriteHolder objects,
 * because later parts take references to them. It then builds the camera, reels, banner, side
 * controls, bet panel, wizard, feature explanation, info menu, both bonuses, notice, adverts and
 * sounds, and it ends by filling StartUp, ServerInteraction and GameEngine with the objects made
 * along the way. Many objects start inactive or fully transparent, and the game's code shows them
 * later. The order matters: the wizards and the showcase read sprite arrays from the holder, so
 * the holder must be filled before them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The wizard slot's scene, built in code in place of the editor's scene: the objects named as the game's code
/// finds them, their inspector fields filled and the buttons a player presses (Buttons acts by its object's name).
/// Art is a placeholder named after what it stands for; a reel symbol's sprite is "Symbol" and its type (0-8 line
/// symbols, 9 scatter, 10 wild, 11 fire, 12 thunder, 13 ice wild), so `show Reel_` tells which symbol is where.
/// </summary>
public static class WizardSlotScene
{
    /// <summary>The name the game's code reloads its scene by (NoticeMenu: SceneManager.LoadScene("Game")).</summary>
    public const string SceneName = "Game";

    /// <summary>The server catalogue's game id (StartUp.gameID, StatTracker.GameId).</summary>
    const int GameId = 105;

    /// <summary>
    /// Sets localPosition, so x and y are relative to the parent, or to the world when the parent
    /// is null. z is always 0, so depth comes only from the camera at z -10.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject go = SceneKit.Node(name, parent, components);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// A null art leaves the sprite empty. Callers pass null when they assign the sprite
    /// afterwards, as with btnHit, PayoutSym, the door prizes and the digit slots.
    /// </summary>
    static SpriteRenderer Picture(string name, Transform parent, float x, float y, string art)
    {
        SpriteRenderer s = Node(name, parent, x, y, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        if (art != null) s.sprite = SceneKit.Art(art);
        return s;
    }

    /// <summary>
    /// Adds a MeshRenderer next to the TextMesh, because a TextMesh draws through the MeshRenderer
    /// on its own object.
    /// </summary>
    static TextMesh Label(string name, Transform parent, float x, float y, string text)
    {
        TextMesh t = Node(name, parent, x, y, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// With playAutomatically off, no clip plays until game code starts one. Each clip is stored
    /// under its own name, so the game can play it by that name.
    /// </summary>
    static Animation Clips(GameObject go, params string[] names)
    {
        Animation anim = go.AddComponent<Animation>();
        anim.playAutomatically = false;
        foreach (string name in names)
            anim.AddClip(SceneKit.Clip(name, 1f), name);
        return anim;
    }

    /// <summary>A Buttons object: its face, and the "Hit" overlay (btnHit) that lights when pressed and fades.</summary>
    static Buttons Btn(string name, Transform parent, float x, float y)
    {
        // The BoxCollider2D lets the object take touches. All three sprites come from the object's
        // name: "SpinBtn" gives "SpinBtn", "SpinBtnHit" and "SpinBtnGrey". The Hit overlay starts
        // at alpha 0, so the button first shows only its face.
        GameObject go = Node(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Buttons));
        go.GetComponent<SpriteRenderer>().sprite = SceneKit.Art(name);
        Buttons b = go.GetComponent<Buttons>();
        b.btnHitSprite = SceneKit.Art(name + "Hit");
        b.btnGreySprite = SceneKit.Art(name + "Grey");
        b.btnHit = Picture("Hit", go.transform, 0f, 0f, null);
        b.btnHit.sprite = b.btnHitSprite;
        b.btnHit.color = new Color(1f, 1f, 1f, 0f);
        return b;
    }

    /// <summary>An up/down pair over one value label; the lower end starts greyed (isAtMax).</summary>
    static void Pair(Transform parent, string up, string down, float x, TextMesh label, Transform bar)
    {
        // The up button sits one unit right of x and the down button one unit left. For the coin
        // value pair at x -4, that puts up at -3 and down at -5, with the label at -4 between
        // them. Both buttons share the label and the bar, and otherBtn links each one to the
        // other.
        Buttons upBtn = Btn(up, parent, x + 1f, 0f);
        Buttons downBtn = Btn(down, parent, x - 1f, 0f);
        foreach (Buttons b in new[] { upBtn, downBtn })
        {
            b.textEle = label;
            b.scrollBar = bar;
        }
        upBtn.otherBtn = downBtn;
        downBtn.otherBtn = upBtn;
        downBtn.isAtMax = true;
        // The greyed look comes from swapping the overlay to the grey sprite and making it opaque.
        // Btn had left that overlay transparent.
        downBtn.btnHit.sprite = downBtn.btnGreySprite;
        downBtn.btnHit.color = Color.white;
    }

    static AnimateSymbol Animated(string name, Transform parent, float x, float y, Sprite[] frames)
    {
        // The first frame is shown before any animation runs, so frames must hold at least one
        // sprite.
        GameObject go = Node(name, parent, x, y, typeof(SpriteRenderer), typeof(AnimateSymbol));
        AnimateSymbol a = go.GetComponent<AnimateSymbol>();
        a.symbolImgs = frames;
        a.waitTime = 0.1f;
        go.GetComponent<SpriteRenderer>().sprite = frames[0];
        return a;
    }

    public static void Build()
    {
        // Services the shared code finds
        SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
        // GameId is written into StatTracker as it is created. ParameterObject and StatTracker are
        // root objects with no parent.
        SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;

        GameObject camera = Node("Main Camera", null, 0f, 0f, typeof(Camera));
        camera.tag = "MainCamera";
        // With orthographicSize 5 the view is 10 units tall, spanning y -5 to 5 around the camera.
        // The top bar at 4.6 and the bet panel at -4.2 sit inside it. Menu and Bonus are placed at
        // y 20, outside the view, and only the camera's clips bring them into sight.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().orthographic = true;
        camera.GetComponent<Camera>().orthographicSize = 5f;
        // The camera's moves: logo -> game at the start, game <-> info/bonus screen
        Animation camAnim = Clips(camera, "LogoStartAnim", "StartLogoAway", "BonusToGame", "GameToBonus");
        // StartLogo, Fairy, Loading and the signal icon are children of the camera, so they stay
        // in the same screen spot as the camera moves.
        SpriteRenderer startLogo = Picture("StartLogo", camera.transform, 0f, 0f, "StartLogo");
        TextMesh registerTxt = Label("RegisterTxt", startLogo.transform, 0f, -2f, "");
        GameObject fairy = Picture("Fairy", camera.transform, 2f, 1f, "Fairy").gameObject;
        fairy.SetActive(false);
        GameObject loading = Picture("Loading", camera.transform, 0f, -3f, "Loading").gameObject;
        loading.SetActive(false);
        // The icon sits in the camera's top-left area at (-8, 4.6). It is wired to draw through
        // its SpriteRenderer, shows goodSig first and starts hidden.
        GameObject signal = Node("NetSignalIndi", camera.transform, -8f, 4.6f, typeof(SpriteRenderer), typeof(NetSignalIndi));
        NetSignalIndi indi = signal.GetComponent<NetSignalIndi>();
        indi.imgOrSprite = true;
        indi.netSigIndi_Sprite = signal.GetComponent<SpriteRenderer>();
        indi.goodSig = SceneKit.Art("SignalGood");
        indi.medSig = SceneKit.Art("SignalMedium");
        indi.badSig = SceneKit.Art("SignalBad");
        indi.netSigIndi_Sprite.sprite = indi.goodSig;
        signal.SetActive(false);

        // These three are created before the reels and UI because most of the objects below hold
        // references to them.
        GameObject startUpGo = SceneKit.Node("StartUp", null, typeof(StartUp));
        StartUp startUp = startUpGo.GetComponent<StartUp>();
        ServerInteraction serverIntr = SceneKit.Node("ServerInteraction", null, typeof(ServerInteraction)).GetComponent<ServerInteraction>();
        GameEngine engine = SceneKit.Node("GameEngine", null, typeof(GameEngine)).GetComponent<GameEngine>();
        AnimatedSpriteHolder holder = SceneKit.Node("AnimatedSpriteHolder", null, typeof(AnimatedSpriteHolder)).GetComponent<AnimatedSpriteHolder>();
        // Each state name becomes a field name plus a sprite name. For "Idle", the holder's
        // "wizardIdle" gets ten "WizardIdle" frames.
        foreach (string state in new[] { "Idle", "Spin", "Sad", "Win", "Walk" })
            SceneKit.Set(holder, "wizard" + state, SceneKit.Art("Wizard" + state, 10));
        string[] animated = { "unicornAnim", "fairyAnim", "pheonixAnim", "tigerAnim", "dragonAnim", "scatterAnim" };
        // Index i maps to symbol 4 + i, so "unicornAnim" gets four Symbol4Win frames and
        // "scatterAnim", at i = 5, gets Symbol9Win, the scatter type.
        for (int i = 0; i < animated.Length; i++)
            SceneKit.Set(holder, animated[i], SceneKit.Art("Symbol" + (4 + i) + "Win", 4));
        holder.fireWild = SceneKit.Art("Symbol11Win", 4);
        holder.thunderWild = SceneKit.Art("Symbol12Win", 4);
        holder.iceWild = SceneKit.Art("Symbol13Win", 4);
        holder.scatterNoticeAnim = SceneKit.Art("Symbol9Notice", 4);
        // Fourteen sprites, indexed 0 to 13, one for each symbol type.
        Sprite[] symbols = SceneKit.Art("Symbol", 14);

        // The reels: Reel_n/Symbol_0..2 are the rows, Symbol_3 turns round out of sight
        GameObject reelsHold = Node("ReelsHold", null, 0f, 0.5f);
        ReelControl[] reels = new ReelControl[5];
        Animation[] sweeps = new Animation[5];
        for (int n = 0; n < 5; n++)
        {
            // Reels 0 to 4 sit at x -4, -2, 0, 2 and 4 inside ReelsHold, which is raised 0.5 above
            // the centre.
            GameObject reelGo = Node("Reel_" + n, reelsHold.transform, -4f + 2f * n, 0f, typeof(ReelControl));
            ReelControl reel = reelGo.GetComponent<ReelControl>();
            reel.thisAnim = Clips(reelGo, "ReelStop");
            // Setting the default clip lets a plain Play() on thisAnim run ReelStop.
            reel.thisAnim.clip = reel.thisAnim.GetClip("ReelStop");
            reel.reelNum = n;
            // The markers sit three units above and below the reel's centre. endPercArr and
            // symbolArr both have four entries, one for each Symbol_n.
            reel.startMarker = Node("StartMarker", reelGo.transform, 0f, 3f).transform;
            reel.endMarker = Node("EndMarker", reelGo.transform, 0f, -3f).transform;
            reel.endPercArr = new[] { 0.25f, 0.5f, 0.75f, 0f };
            reel.symbolArr = new Transform[4];
            for (int s = 0; s < 4; s++)
            {
                GameObject symbol = Node("Symbol_" + s, reelGo.transform, 0f, 0f);
                // The sprite, its collider and its animation live on the child Symbol_Tex, not on
                // Symbol_n. Only rows 0 to 2 get SymbolBtns, so Symbol_3 gets none.
                GameObject tex = Node("Symbol_Tex", symbol.transform, 0f, 0f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AnimateSymbol));
                tex.GetComponent<AnimateSymbol>().gameEngine = engine;
                if (s < 3)
                    tex.AddComponent<SymbolBtns>();
                reel.symbolArr[s] = symbol.transform;
            }
            // Only reels 3 and 4 get a ScatterBuildUp, and it starts hidden.
            if (n >= 3)
                Picture("ScatterBuildUp", reelGo.transform, 0f, 0f, "ScatterBuildUp").gameObject.SetActive(false);
            // sweeps[n] belongs to reel n, and GameEngine receives the array in that order.
            sweeps[n] = Clips(Node("Sweep", reelGo.transform, 0f, 0f), "ReelSweep");
            reel.spdMax = 2f;
            reel.addMinusSpd = 0.2f;
            reel.gameEngine = engine;
            reel.startUp = startUp;
            reels[n] = reel;
        }
        // Links each reel to the one on its right, from 0 to 1 up to 3 to 4. Reel 4's nextReel is
        // left unassigned.
        for (int n = 0; n < 4; n++)
            reels[n].nextReel = reels[n + 1];

        // The mini payout shown while a symbol is held
        GameObject payoutHolder = Node("PayoutHolder", reelsHold.transform, 0f, 0f, typeof(SymPayoutDisplay));
        SymPayoutDisplay payout = payoutHolder.GetComponent<SymPayoutDisplay>();
        // Both text holders share the point (1, 0). Each text is placed on its holder, so hiding
        // the parent, as the next two lines do, hides the text too. The whole payout display
        // starts inactive.
        payout.payoutSym = Picture("PayoutSym", payoutHolder.transform, -1f, 0f, null);
        payout.payoutAmmTxt = Label("PayoutAmm_Txt", Picture("AmmHold", payoutHolder.transform, 1f, 0f, "PayoutBack").transform, 0f, 0f, "");
        payout.wildScatTxt = Label("WildScat_Txt", Picture("WildHold", payoutHolder.transform, 1f, 0f, "PayoutBack").transform, 0f, 0f, "");
        payout.payoutAmmTxt.transform.parent.gameObject.SetActive(false);
        payout.wildScatTxt.transform.parent.gameObject.SetActive(false);
        payout.gameEngine = engine;
        payoutHolder.SetActive(false);

        // The banner over the reels, which gives way to the win
        GameObject scroll = Node("ScrollText", null, 0f, 4f, typeof(SpriteRenderer), typeof(ScrollText));
        ScrollText scrollText = scroll.GetComponent<ScrollText>();
        scrollText.scrollTxtRend = scroll.GetComponent<SpriteRenderer>();
        // The Animation component is added by hand here, not through Clips, so ScrollText gets its
        // clip with the second argument 5f and no default clip.
        scrollText.scrollTxtAnim = scroll.AddComponent<Animation>();
        scrollText.scrollTxtAnim.AddClip(SceneKit.Clip("ScrollText", 5f), "ScrollText");
        scrollText.mayYourDreams_Txt = SceneKit.Art("MayYourDreamsTxt");
        scrollText.winUpTo_txt = SceneKit.Art("WinUpToTxt");
        scrollText.holdToAuto_txt = SceneKit.Art("HoldToAutoSpinTxt");
        scrollText.winTxt = Label("WinTxt", scroll.transform, 0f, 0f, "");
        // The win text starts at alpha 0, so only the banner sprite shows at first.
        scrollText.winTxt.color = new Color(1f, 1f, 1f, 0f);
        scrollText.gameEngine = engine;

        GameObject topBar = Node("TopBar", null, 0f, 4.6f);
        // Balance sits on the left of the top bar and the bet on the right. Both start empty.
        TextMesh balanceTxt = Label("BalanceTxt", topBar.transform, -5f, 0f, "");
        TextMesh betTxt = Label("BetTxt", topBar.transform, 5f, 0f, "");

        // Spin, info and settings at the side
        GameObject side = Node("SideElements", null, 8f, 0f);
        Animation sideAnim = Clips(side, "SideElementsIn");
        Buttons spinBtn = Btn("SpinBtn", side.transform, 0f, 0f);
        // AutoSpinEffect becomes the spin button's default clip, as ReelStop does on the reels.
        spinBtn.autoSpinEffect = Clips(spinBtn.gameObject, "AutoSpinEffect");
        spinBtn.autoSpinEffect.clip = spinBtn.autoSpinEffect.GetClip("AutoSpinEffect");
        GameObject barGo = Node("AutoSpinBar", side.transform, 0f, -1f, typeof(AutoSpinBar));
        // The bar and the spin button point at each other. The bar sits one unit below the button
        // and starts hidden.
        AutoSpinBar autoSpinBar = barGo.GetComponent<AutoSpinBar>();
        autoSpinBar.spinBtn = spinBtn;
        autoSpinBar.scrollBar = Picture("Bar", barGo.transform, 0f, 0f, "AutoSpinBar").transform;
        autoSpinBar.scrollAm = 0.5f;
        barGo.SetActive(false);
        spinBtn.autoSpinBar = autoSpinBar;
        Buttons infoBtn = Btn("InfoBtn", side.transform, 0f, 2f);
        // Opening the info screen refreshes the paytable
        infoBtn.forPayTable = true;
        // The three setting buttons get settBtns 1, 2 and 3, in the order sound, music and
        // vibrate.
        Btn("SoundBtn", side.transform, 0f, -2f).settBtns = 1;
        Btn("MusicBtn", side.transform, 0f, -3f).settBtns = 2;
        Btn("VibrateBtn", side.transform, 0f, -4f).settBtns = 3;

        // The bet: coin value and coins per line
        GameObject betPanel = Node("BetPanel", null, 0f, -4.2f);
        // The labels start as "0.10" and "1". Each bar sits half a unit under its label, at the
        // same x as the label and its pair.
        TextMesh coinValueTxt = Label("CoinValueTxt", betPanel.transform, -4f, 0f, "0.10");
        Pair(betPanel.transform, "CoinValueUp_Btn", "CoinValueDown_Btn", -4f, coinValueTxt, Picture("CoinValueBar", betPanel.transform, -4f, -0.5f, "Bar").transform);
        TextMesh perLineTxt = Label("CoinPerLineTxt", betPanel.transform, 4f, 0f, "1");
        Pair(betPanel.transform, "CoinPerLineUp_Btn", "CoinPerLineDown_Btn", 4f, perLineTxt, Picture("CoinPerLineBar", betPanel.transform, 4f, -0.5f, "Bar").transform);

        // The wizard beside the reels: he walks in with the side elements (animation events), then idles
        Buttons wizardBtn = Btn("Wizard", null, -7.5f, 0f);
        AnimateSymbol wizard = wizardBtn.gameObject.AddComponent<AnimateSymbol>();
        wizard.isWizard = true;
        wizard.gameEngine = engine;
        wizard.symbolImgs = holder.wizardWalk;
        wizard.repeat = true;
        wizard.waitTime = 0.05f;
        SetWizardToIdle walkIn = side.AddComponent<SetWizardToIdle>();
        walkIn.gameEngine = engine;
        walkIn.wizard = wizard;
        walkIn.startUp = startUp;
        walkIn.animSpriteHold = holder;
        // Unity sends animation events to components on the Animation's own object. Side carries
        // SetWizardToIdle, so its SetWizardWalk runs when SideElementsIn starts and SetWizardIdle
        // runs at time 1.
        AnimationClip sideIn = sideAnim.GetClip("SideElementsIn");
        sideIn.AddEvent(new AnimationEvent { time = 0f, functionName = "SetWizardWalk" });
        sideIn.AddEvent(new AnimationEvent { time = 1f, functionName = "SetWizardIdle" });

        // The feature explanation shown on start until "don't show again"
        GameObject explain = Node("FeaturesExplain", null, 0f, 0f, typeof(SpriteRenderer));
        explain.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("FeaturesPanel");
        Animation explainAnim = Clips(explain, "FadeExplainOut");
        Label("ExplainTxt", explain.transform, 0f, 2f, "Fire wilds expand, thunder wilds double the win, ice wilds freeze their reel for a free spin. Three scatters open a bonus.");
        // Of the three groups, only NormalSymbols starts visible. The two animated groups are
        // hidden until ShowSymbols turns them on.
        GameObject showcase = Node("ShowSymbols", explain.transform, 0f, 0f, typeof(ShowSymbols));
        ShowSymbols show = showcase.GetComponent<ShowSymbols>();
        show.normalSymbols = Node("NormalSymbols", showcase.transform, 0f, 0f);
        show.animateSymbols = Node("AnimateSymbols", showcase.transform, 0f, 0f);
        show.animateSymbols2 = Node("AnimateSymbols2", showcase.transform, 0f, 0f);
        show.animSyms = new AnimateSymbol[3];
        show.animSyms2 = new AnimateSymbol[3];
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1 and 2, each group places symbol 11 + i at x -2, 0 and 2. The second
            // animated row starts with the holder's scatter frames, then uses Chest1Open and
            // Chest2Open.
            Picture("Symbol" + (11 + i), show.normalSymbols.transform, -2f + 2f * i, 0f, "Symbol" + (11 + i));
            show.animSyms[i] = Animated("Wild" + (11 + i), show.animateSymbols.transform, -2f + 2f * i, 0f, SceneKit.Art("Symbol" + (11 + i) + "Win", 4));
            show.animSyms2[i] = Animated("Bonus" + i, show.animateSymbols2.transform, -2f + 2f * i, 0f, i == 0 ? holder.scatterAnim : SceneKit.Art("Chest" + i + "Open", 4));
        }
        show.animateSymbols.SetActive(false);
        show.animateSymbols2.SetActive(false);
        Btn("ContinueExplainBtn", explain.transform, 2f, -3f);
        Buttons dontShow = Btn("DontShowBtn", explain.transform, -2f, -3f);
        // DontShowBtn starts with the same opaque grey overlay that Pair gives to a lower button.
        dontShow.btnHit.sprite = dontShow.btnGreySprite;
        dontShow.btnHit.color = Color.white;

        // The info screen: paytable pages 1-4 (buttons or a swipe) and the credits
        GameObject menu = Node("Menu", null, 0f, 20f, typeof(SpriteRenderer));
        menu.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("MenuBack");
        Buttons returnBtn = Btn("ReturnBtn", menu.transform, 8f, 4f);
        GameObject pages = Node("PaytablePages", menu.transform, 0f, 0f);
        GameObject pg1 = Node("Page1", pages.transform, 0f, 0f);
        Label("PaylinesTxt", pg1.transform, 0f, 2f, "20 lines pay from the left: 3, 4 or 5 of a symbol in a row");
        GameObject pg2 = Node("Page2", pages.transform, 0f, 0f);
        Label("WildsTxt", pg2.transform, 0f, 2f, "Wilds stand in for every symbol but the scatter. Fire wilds expand over their reel, thunder wilds double the win, ice wilds freeze their reel for a free spin");
        Label("BonusTxt", pg2.transform, 0f, 0f, "3 scatters: pick a door. 4 or 5 scatters: open a chest in each of three rounds");
        GameObject pg3 = Node("Page3", pages.transform, 0f, 0f);
        GameObject pg4 = Node("Page4", pages.transform, 0f, 0f);
        string[] high = { "Book", "Potion", "Pumpkin", "Pot", "Hat" };
        // High symbols use sprites Symbol4 to Symbol8 on page 3, and low symbols use Symbol0 to
        // Symbol3 on page 4. Every picture carries its own "SymbolPayout_Txt" label one unit below
        // it, and all these labels share that name.
        for (int i = 0; i < high.Length; i++)
            Label("SymbolPayout_Txt", Picture(high[i], pg3.transform, -4f + 2f * i, 0f, "Symbol" + (4 + i)).transform, 0f, -1f, "");
        string[] low = { "Jack", "Queen", "King", "Ace" };
        for (int i = 0; i < low.Length; i++)
            Label("SymbolPayout_Txt", Picture(low[i], pg4.transform, -4f + 2f * i, 0f, "Symbol" + i).transform, 0f, -1f, "");
        // The scatter on page 4 uses sprite type 9.
        TextMesh scatterAmms = Label("ScatterAmms_Txt", Picture("Scatter", pg4.transform, 4f, 0f, "Symbol9").transform, 0f, -1f, "");
        // Pages 1, 3 and 4 each get a CoinValueAndPerLine label. Page 2 has none.
        TextMesh[] coinValueAndPerLine = { Label("CoinValueAndPerLine", pg1.transform, 0f, -3f, ""), Label("CoinValueAndPerLine", pg3.transform, 0f, -3f, ""), Label("CoinValueAndPerLine", pg4.transform, 0f, -3f, "") };
        // Only page 1 starts visible, which matches the "1/4" page text and the left scroll button
        // starting greyed.
        pg2.SetActive(false);
        pg3.SetActive(false);
        pg4.SetActive(false);
        TextMesh pageTxt = Label("PageTxt", pages.transform, 0f, -4f, "1/4");
        Buttons scrollR = Btn("MenuScrollR_Btn", pages.transform, 2f, -4f);
        Buttons scrollL = Btn("MenuScrollL_Btn", pages.transform, -2f, -4f);
        foreach (Buttons b in new[] { scrollR, scrollL })
        {
            b.forPayTable = true;
            b.textEle = pageTxt;
        }
        scrollR.otherBtn = scrollL;
        scrollL.otherBtn = scrollR;
        scrollL.isAtMax = true;
        scrollL.btnHit.sprite = scrollL.btnGreySprite;
        scrollL.btnHit.color = Color.white;
        Btn("CreditsBtn", pages.transform, 6f, -4f).forPayTable = true;
        // The swipe collider covers the pages. It turns swipes into the same moves as the two
        // scroll buttons it holds.
        GameObject swipeGo = Node("SwipeArea", pages.transform, 0f, 0f, typeof(BoxCollider2D), typeof(SwipeInput));
        SwipeInput swipe = swipeGo.GetComponent<SwipeInput>();
        swipe.gameEngine = engine;
        swipe.startUp = startUp;
        swipe.menuScrollR = scrollR;
        swipe.menuScrollL = scrollL;
        GameObject credits = Node("Credits", menu.transform, 0f, 0f);
        Label("CreditsTxt", credits.transform, 0f, 2f, "Music and sound effects: credits.example");
        // The visible TextMesh and the CreditLink field hold the same string. The credits panel
        // starts hidden.
        GameObject link = Node("CreditLink", credits.transform, 0f, 1f, typeof(MeshRenderer), typeof(TextMesh), typeof(BoxCollider2D), typeof(CreditLink));
        link.GetComponent<TextMesh>().text = "https://credits.example/";
        link.GetComponent<CreditLink>().link = "https://credits.example/";
        Btn("ReturnToMenuBtn", credits.transform, 6f, -4f).forPayTable = true;
        credits.SetActive(false);
        menu.SetActive(false);
        // The info and return buttons share the camera animation and the menu object, which they
        // use to move between the game and the menu.
        foreach (Buttons b in new[] { infoBtn, returnBtn })
        {
            b.camAnim = camAnim;
            b.menu = menu;
        }

        // Paytable holds the page objects and the text targets. SwipeInput and SymPayoutDisplay
        // both work through it.
        Paytable paytable = SceneKit.Node("Paytable", null, typeof(Paytable)).GetComponent<Paytable>();
        paytable.gameEngine = engine;
        paytable.paytable = pages;
        paytable.credits = credits;
        paytable.payTablePg1 = pg1;
        paytable.payTablePg2 = pg2;
        paytable.payTablePg3 = pg3;
        paytable.payTablePg4 = pg4;
        paytable.coinValueAndPerLine = coinValueAndPerLine;
        paytable.scatterAmms = scatterAmms;
        swipe.payTable = paytable;
        payout.payTable = paytable;

        // The chest bonus (4 or 5 scatters): three rounds of three chests
        GameObject bonusGo = Node("Bonus", null, 0f, 20f, typeof(Bonus));
        Bonus bonus = bonusGo.GetComponent<Bonus>();
        GameObject chestHolder = Node("ChestHolder", bonusGo.transform, 0f, 0f);
        bonus.chestHolder = Clips(chestHolder, "ChestDrops", "ChestFade");
        bonus.banner = Picture("Banner", chestHolder.transform, 0f, 4f, "BonusBanner");
        bonus.pickAChestTxt = Picture("PickAChestTxt", chestHolder.transform, 0f, 3f, "PickAChestTxt");
        bonus.chestDescBackdrop = Picture("ChestDescBackdrop", chestHolder.transform, 0f, 3f, "ChestDescBackdrop");
        bonus.bonusWinHold = Picture("BonusWinHold", chestHolder.transform, 0f, -3f, "BonusWinHold");
        bonus.bonusWinTxt = Picture("BonusWinTxt", chestHolder.transform, 0f, -2.5f, "BonusWinTxt");
        // All five banner and text sprites start at alpha 0.
        foreach (SpriteRenderer s in new[] { bonus.banner, bonus.pickAChestTxt, bonus.chestDescBackdrop, bonus.bonusWinHold, bonus.bonusWinTxt })
            s.color = new Color(1f, 1f, 1f, 0f);
        bonus.chestTex = new[] { SceneKit.Art("ChestSmall"), SceneKit.Art("ChestMedium"), SceneKit.Art("ChestLarge") };
        bonus.smallChestAnim = SceneKit.Art("ChestSmallOpen", 4);
        bonus.medChestAnim = SceneKit.Art("ChestMediumOpen", 4);
        bonus.largeChestAnim = SceneKit.Art("ChestLargeOpen", 4);
        bonus.chestArr = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            // The chests sit at x -4, 0 and 4 and all start with the small chest sprite. chestInt
            // tells the bonus which of the three was picked.
            GameObject chest = Node("Chest_" + i, chestHolder.transform, -4f + 4f * i, 0f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AnimateSymbol), typeof(OpenChest));
            chest.GetComponent<SpriteRenderer>().sprite = bonus.chestTex[0];
            chest.GetComponent<AnimateSymbol>().waitTime = 0.05f;
            SpriteRenderer ammHold = Picture("ChestAmmHold", chest.transform, 0f, 1f, "ChestAmmHold");
            ammHold.color = new Color(1f, 1f, 1f, 0f);
            Label("ChestAmm_Txt", ammHold.transform, 0f, 0f, "").color = new Color(1f, 1f, 1f, 0f);
            OpenChest open = chest.GetComponent<OpenChest>();
            open.chestInt = i;
            // Locked until the chests have dropped (Bonus.PlayToBonusSetUp unlocks them)
            open.canPress = true;
            open.animSym = chest.GetComponent<AnimateSymbol>();
            open.bonus = bonus;
            bonus.chestArr[i] = chest.GetComponent<SpriteRenderer>();
        }
        GameObject winNums = Node("WinNums", chestHolder.transform, 0f, -3f, typeof(SpriteNumbers));
        SpriteNumbers numbers = winNums.GetComponent<SpriteNumbers>();
        // Eight digit slots, each starting with no sprite.
        numbers.imageNums = new SpriteRenderer[8];
        for (int i = 0; i < 8; i++)
            numbers.imageNums[i] = Picture("Num_" + i, winNums.transform, 0f, 0f, null);
        // Digits 0-9, then the decimal point
        numbers.numSprites = SceneKit.Art("Digit", 11);
        // Art("Digit", 11) returns eleven sprites, and index 10 is replaced by the point sprite.
        numbers.numSprites[10] = SceneKit.Art("DigitPoint");
        winNums.SetActive(false);
        bonus.winNums = numbers;
        chestHolder.SetActive(false);
        GameObject chestIcons = Node("ChestIcons", bonusGo.transform, -7f, 3f);
        // The icons stack downward at y -1, -2 and -3 for i = 1 to 3.
        for (int i = 1; i <= 3; i++)
            Picture("Chest" + i, chestIcons.transform, 0f, -i, "ChestIcon" + i);
        chestIcons.SetActive(false);
        bonus.chestIconHolder = chestIcons;
        // Wizard2 carries its own SetWizardToIdle, so the events on its move-in clip,
        // SetWizard2Walk at time 0 and SetWizard2Idle at time 1, reach that component. It is
        // marked as the bonus wizard and linked to Bonus.
        GameObject wizard2Go = Node("Wizard2", bonusGo.transform, -6f, 0f, typeof(SpriteRenderer), typeof(AnimateSymbol), typeof(SetWizardToIdle));
        AnimateSymbol wizard2 = wizard2Go.GetComponent<AnimateSymbol>();
        wizard2.isWizard = true;
        wizard2.isBonus = true;
        wizard2.bonus = bonus;
        wizard2.gameEngine = engine;
        wizard2.symbolImgs = holder.wizardWalk;
        wizard2.waitTime = 0.05f;
        Animation wizard2Anim = Clips(wizard2Go, "BonusWizardMoveTOBonus", "BonusWizardAway");
        AnimationClip moveIn = wizard2Anim.GetClip("BonusWizardMoveTOBonus");
        moveIn.AddEvent(new AnimationEvent { time = 0f, functionName = "SetWizard2Walk" });
        moveIn.AddEvent(new AnimationEvent { time = 1f, functionName = "SetWizard2Idle" });
        SetWizardToIdle walk2 = wizard2Go.GetComponent<SetWizardToIdle>();
        walk2.gameEngine = engine;
        walk2.wizard = wizard2;
        walk2.startUp = startUp;
        walk2.animSpriteHold = holder;
        wizard2Go.SetActive(false);
        bonus.wizard2 = wizard2;
        // Bonus plays the same camera Animation that StartUp and the info buttons use.
        bonus.backdropAnim = camAnim;
        bonus.signalIndi = signal;
        bonus.startUp = startUp;
        bonus.gameEngine = engine;

        // The pick-a-door bonus (3 scatters)
        GameObject doorsGo = Node("FreePickBonus", null, 0f, 0f, typeof(FreePickBonus));
        FreePickBonus doors = doorsGo.GetComponent<FreePickBonus>();
        doors.startUp = startUp;
        doors.gameEngine = engine;
        // The colour is yellow-gold at full alpha.
        doors.textSelectCol = new Color(1f, 0.85f, 0f, 1f);
        doors.openDoor = SceneKit.Art("DoorOpen");
        doors.closedDoor = SceneKit.Art("DoorClosed");
        doors.winImgs = new[] { SceneKit.Art("PrizeGold"), SceneKit.Art("PrizeGems"), SceneKit.Art("PrizePotion") };
        doors.pickObj = new PickObj[3];
        doors.wins = new SpriteRenderer[3];
        doors.winText = new TextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            // The doors sit at x -5, 0 and 5. pickNum gives each door's index to FreePickBonus.
            // The Prize child starts with no sprite, and its label sits 1.5 units below it.
            GameObject door = Node("Door_" + i, doorsGo.transform, -5f + 5f * i, 0f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PickObj));
            Clips(door, "PickIndicate");
            door.GetComponent<PickObj>().pickNum = i;
            door.GetComponent<PickObj>().freePickBonus = doors;
            doors.pickObj[i] = door.GetComponent<PickObj>();
            SpriteRenderer prize = Picture("Prize", door.transform, 0f, 0f, null);
            Clips(prize.gameObject, "ShowPrizes");
            Picture("Shadow", prize.transform, 0f, -1f, "PrizeShadow");
            Label("Amm_Txt", Picture("AmmHold", prize.transform, 0f, -1.5f, "PrizeAmmHold").transform, 0f, 0f, "");
            doors.wins[i] = prize;
            doors.winText[i] = Label("DoorWin", door.transform, 0f, -2.5f, "");
        }
        GameObject fireHold = Node("FireIndi", doorsGo.transform, 0f, 0f);
        // The two fire sprites share the same four frames, one at x -1 and one at x 1. Their
        // holder starts hidden.
        doors.fireIndi = new[] { Animated("Fire_0", fireHold.transform, -1f, 0f, SceneKit.Art("DoorFire", 4)), Animated("Fire_1", fireHold.transform, 1f, 0f, SceneKit.Art("DoorFire", 4)) };
        fireHold.SetActive(false);
        doors.explainTxt = Label("ExplainTxt", doorsGo.transform, 0f, 3.5f, "");
        doorsGo.SetActive(false);

        SpriteRenderer forDrop = Picture("ForDrop", null, 0f, 0f, "ForDrop");
        // ForDrop starts black at alpha 0 and inactive. Only GameEngine holds a reference to it.
        forDrop.color = new Color(0f, 0f, 0f, 0f);
        forDrop.gameObject.SetActive(false);

        // The notice over everything, and the white fade before quitting or restarting
        GameObject noticeGo = SceneKit.Node("NoticeMenu", null, typeof(NoticeMenu));
        NoticeMenu notice = noticeGo.GetComponent<NoticeMenu>();
        GameObject noticePanel = Node("Notice", noticeGo.transform, 0f, 0f, typeof(SpriteRenderer));
        noticePanel.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("Notice");
        // The panel's two clips fade it in and out, and it starts inactive.
        notice.noticeMenu = Clips(noticePanel, "FadeNoticeIn", "FadeNoticeOut");
        notice.noticeText = Label("NoticeTxt", noticePanel.transform, 0f, 1f, "");
        notice.banner = Animated("NoticeBanner", noticePanel.transform, 0f, 3f, SceneKit.Art("NoticeBanner", 4));
        Btn("NoticeOkBtn", noticePanel.transform, 0f, -2f);
        noticePanel.SetActive(false);
        notice.fadeDrop = Picture("FadeDrop", noticeGo.transform, 0f, 0f, "FadeDrop");
        // The white fade starts transparent and inactive.
        notice.fadeDrop.color = new Color(1f, 1f, 1f, 0f);
        notice.fadeDrop.gameObject.SetActive(false);
        notice.startUp = startUp;
        notice.netSigIndi = signal.transform;
        notice.gameEngine = engine;
        notice.loadingEle = loading;
        // The side controls and the bet panel are the objects the notice switches on and off.
        notice.activeInactiveArr = new[] { side, betPanel };

        // Adverts (shared AdController): its close button and image reach Exit and Click
        GameObject adCanvas = SceneKit.Node("AdCanvas", null, typeof(RectTransform), typeof(Canvas));
        GameObject adRoot = SceneKit.UiNode("AdController", adCanvas.transform, typeof(AdController));
        GameObject adImage = SceneKit.UiNode("AdImage", adRoot.transform, typeof(RawImage), typeof(Button));
        GameObject adClose = SceneKit.UiNode("AdClose", adRoot.transform, typeof(Image), typeof(Button));
        AdController ads = adRoot.GetComponent<AdController>();
        SceneKit.Wire(adImage.GetComponent<Button>().onClick, (UnityAction)ads.Click);
        SceneKit.Wire(adClose.GetComponent<Button>().onClick, (UnityAction)ads.Exit);
        adImage.GetComponent<RawImage>().enabled = false;
        adClose.GetComponent<Image>().enabled = false;

        // Sounds
        string[] clips = { "start", "correct", "twinkle", "btnHit", "smallBtnHit", "menuBtnHit", "noticeUp", "thud", "chestOpen", "coin1", "coin2", "coin3",
            "wildSpin", "winSuccess", "bigWin", "buildUp", "chuckle", "grumble", "fire", "thunder", "ice" };
        // Each sound name doubles as the StartUp field it fills, so "coin1" fills startUp.coin1.
        foreach (string clip in clips)
            SceneKit.Set(startUp, clip, SceneKit.Sound(clip, 1f));
        string[] sources = { "music1", "music2", "sound1", "sound2", "sound3", "sound4", "sound5" };
        // The sources are children of the StartUp object. music1 and music2 get their clips only
        // afterwards, because those fields are set in this loop.
        foreach (string source in sources)
            SceneKit.Set(startUp, source, SceneKit.Node(source, startUpGo.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        startUp.music1.clip = SceneKit.Sound("Music", 50f);
        startUp.music2.clip = SceneKit.Sound("Ambience", 50f);

        // Inspector fields
        startUp.gameID = GameId.ToString();
        startUp.statsID = "WizardSlot";
        startUp.fairy = fairy;
        startUp.isLoadingObj = loading;
        startUp.signalIndi = signal;
        startUp.sceneAnim = camAnim;
        startUp.startUpExplain = explainAnim;
        startUp.sideElements = sideAnim;
        startUp.serverIntr = serverIntr;
        startUp.gameEngine = engine;

        // ServerInteraction gets the register text from under the start logo, and the notice for
        // showing messages.
        serverIntr.gameEngine = engine;
        serverIntr.startUp = startUp;
        serverIntr.noticeMenu = notice;
        serverIntr.registerTxt = registerTxt;

        // GameEngine gets references to most parts of the scene. Its winTxt is the same TextMesh
        // that ScrollText fades in.
        engine.serverIntr = serverIntr;
        engine.startUp = startUp;
        engine.noticeMenu = notice;
        engine.spinBtn = spinBtn;
        engine.reels = reels;
        engine.reelSweeps = sweeps;
        engine.wizard = wizard;
        engine.animSpriteHold = holder;
        engine.bonus = bonus;
        engine.freePickBonus = doors;
        engine.forDrop = forDrop;
        engine.symbolSprites = symbols;
        engine.balanceTxt = balanceTxt;
        engine.betTxt = betTxt;
        engine.winTxt = scrollText.winTxt;
        engine.coinValueTxt = coinValueTxt;
    }
}
