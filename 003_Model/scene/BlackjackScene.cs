/*
 * Creates the blackjack table entirely from code when Build is called. It adds the service
 * objects, then the GameController and CasinoGameEngine linked to each other, then the card, chip
 * and error-dialog prefabs. After that comes one Canvas holding the dealer, player, chips, action
 * buttons and advert, plus separate tutorial and settings canvases. The private helpers wrap
 * SceneKit so each node gets the name and components it is given here, and each inspector field is
 * filled by direct assignment right after its object exists. Objects that others point to are
 * built first, so the sound controller, card prefab and canvas already exist when the dealer and
 * player receive them.
 */
using System;
using Animation;
using Component;
using Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Utility;

/// <summary>
/// The blackjack scene, built in code in place of the editor's scene: the objects the scripts find by name, their
/// inspector fields and the buttons a player presses. Cards are placeholder sprites named like Card.ToString()
/// ("card_hearts_12"), so the console shows which card lies where.
/// </summary>
public static class BlackjackScene
{
    /// <summary>
    /// Public so other code can name the scene; Build itself never reads it.
    /// </summary>
    public const string SceneName = "Blackjack";

    /// <summary>The game id the scripts send ("4", fixed in CasinoGameEngine); the stats and ads use it too.</summary>
    const int GameId = 4;

    /// <summary>
    /// Every UI node goes through here; a null parent is passed for the prefabs and the error
    /// dialog, which are built outside the canvas.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return SceneKit.UiNode(name, parent, components);
    }

    /// <summary>
    /// Returns the Text rather than its object, so callers can either keep it in a Text field or
    /// take its gameObject.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The sprite comes from SceneKit.Art by the art name, e.g. "total_box" for a hand's total box.
    /// </summary>
    static GameObject Picture(string name, Transform parent, string art)
    {
        GameObject go = Ui(name, parent, typeof(Image));
        go.GetComponent<Image>().sprite = SceneKit.Art(art);
        return go;
    }

    /// <summary>
    /// A null label adds no Label child and a null click wires no listener; the error dialog's
    /// button passes both as null and gets its own "Text" child instead.
    /// </summary>
    static GameObject Button(string name, Transform parent, string label, UnityAction click)
    {
        GameObject go = Ui(name, parent, typeof(Image), typeof(CanvasRenderer), typeof(Button));
        if (label != null) Label("Label", go.transform, label);
        if (click != null) SceneKit.Wire(go.GetComponent<Button>().onClick, click);
        return go;
    }

    /// <summary>A hand: child 0 is the total box (its child 0 holds the total); the cards follow it.</summary>
    static GameObject Hand(string name, Transform parent)
    {
        // The Lerp on the hand object lets the hand be slid as a whole.
        GameObject hand = Ui(name, parent, typeof(Lerp));
        GameObject total = Picture("Total", hand.transform, "total_box");
        Label("Text", total.transform, "");
        // The total box starts hidden, with an empty total text.
        total.SetActive(false);
        return hand;
    }

    static GameObject Badge(string name, Transform parent)
    {
        GameObject badge = Ui(name, parent, typeof(Image));
        // Placed at (0, -120) with size (200, 50) as SceneKit.Place takes them, so the result
        // badge lies below its hand; it starts hidden with an empty text.
        SceneKit.Place(badge, new Vector2(0f, -120f), new Vector2(200f, 50f));
        Label("Text", badge.transform, "");
        badge.SetActive(false);
        return badge;
    }

    static Sprite[] Suit(string suit)
    {
        // The index is the rank minus one: rank 1 goes to cards[0] and rank 13 to cards[12], so
        // Suit("hearts")[11] is the sprite "card_hearts_12".
        Sprite[] cards = new Sprite[13];
        for (int rank = 1; rank <= 13; rank++) cards[rank - 1] = SceneKit.Art("card_" + suit + "_" + rank);
        return cards;
    }

    /// <summary>
    /// Must run as a whole: later steps assign objects made by earlier ones (the sound controller,
    /// the card prefab, the canvas) into fields.
    /// </summary>
    public static void Build()
    {
        // Services the scripts reach through static instances. The game plays as a scene added to the lobby and
        // uses the lobby's Server (one of its own would take Server.instance from the lobby and go with the scene).
        SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
        // The stats object carries the same id as the GameId constant, 4.
        SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;
        CardLib cardLib = SceneKit.Node("CardLib", null, typeof(CardLib)).GetComponent<CardLib>();
        // CardLib gets the card back and all four suits of 13 sprites each.
        cardLib.CardBack = SceneKit.Art("card_back");
        cardLib.Clubs = Suit("clubs");
        cardLib.Diamonds = Suit("diamonds");
        cardLib.Hearts = Suit("hearts");
        cardLib.Spades = Suit("spades");

        // Three AudioSources sit on one object; they are handed out by their index in the
        // GetComponents array, and none plays when it wakes.
        GameObject soundObject = SceneKit.Node("SoundController", null, typeof(SoundController), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        SoundController sound = soundObject.GetComponent<SoundController>();
        AudioSource[] sources = soundObject.GetComponents<AudioSource>();
        sound.soundSource_1 = sources[0];
        sound.soundSource_2 = sources[1];
        sound.soundSource_3 = sources[2];
        foreach (AudioSource source in sources) source.playOnAwake = false;
        sound.btnClick = SceneKit.Sound("btnClick", 0.2f);
        sound.menuUpAndDown = SceneKit.Sound("menuUpAndDown", 0.3f);
        sound.applause = SceneKit.Sound("applause", 2f);
        sound.loose = SceneKit.Sound("loose", 1f);
        sound.coinsDrop = SceneKit.Sound("coinsDrop", 1f);
        sound.trumpet = SceneKit.Sound("trumpet", 1.5f);
        sound.chip = SceneKit.Sound("chip", 0.2f);
        sound.card = SceneKit.Sound("card", 0.2f);
        // Music sits on its own object and loops; the same source goes to GameController and to
        // the settings.
        AudioSource music = SceneKit.Node("Music", null, typeof(AudioSource)).GetComponent<AudioSource>();
        music.clip = SceneKit.Sound("music", 60f);
        music.loop = true;

        // Engine and GameController point at each other (engine.gc and gc.CE); the engine's status
        // text starts hidden.
        GameController gc = SceneKit.Node("GameController", null, typeof(GameController)).GetComponent<GameController>();
        CasinoGameEngine engine = SceneKit.Node("CasinoEngine", null, typeof(CasinoGameEngine)).GetComponent<CasinoGameEngine>();
        engine.gc = gc;
        engine.statusTxt = Label("StatusTxt", engine.transform, "");
        engine.statusTxt.gameObject.SetActive(false);
        gc.CE = engine;
        gc.soundCont = sound;
        gc.music = music;

        // Prefabs: a card, a bet chip and the error dialog
        GameObject card = SceneKit.Prefab(Ui("Card", null, typeof(Image), typeof(Lerp)));
        // The chip's displayTxt is wired to its own Label child before SceneKit.Prefab is called
        // on it.
        GameObject chip = Ui("Chip", null, typeof(Image), typeof(ChipProperties), typeof(Lerp));
        chip.GetComponent<ChipProperties>().displayTxt = Label("Text", chip.transform, "");
        SceneKit.Prefab(chip);
        // The error dialog's title, description and button text are the bracketed tokens as
        // written here.
        GameObject errorDialog = Picture("ErrorDialog", null, "error_dialog");
        Label("Title", errorDialog.transform, "[ERROR_TITLE]");
        Label("Description", errorDialog.transform, "[ERROR_DESCRIPTION]");
        GameObject errorButton = Button("Button", errorDialog.transform, null, null);
        Label("Text", errorButton.transform, "[ERROR_BUTTON_TEXT]");
        SceneKit.Prefab(errorDialog);
        // Of the prefabs, only the error dialog and the bet chip go to GameController; the card
        // prefab goes to the dealer and the player below.
        gc.ErrorPrefab = errorDialog;
        gc.BetChipPrefab = chip;

        // The table
        GameObject canvasObject = SceneKit.Node("Canvas", null, typeof(RectTransform), typeof(Canvas));
        // All table UI hangs under this root; the tutorial and settings get canvases of their own.
        Transform root = canvasObject.transform;
        // Play lives on the splash, while Tutorial and Settings sit straight on the canvas.
        GameObject splash = Picture("Splash", root, "splash");
        Button("PlayBtn", splash.transform, "Play", gc.OnClickPlayGame);
        gc.ProgressDebug = Label("ProgressDebug", root, "").gameObject;
        Button("TutorialButton", root, "Tutorial", gc.OnClickTutorial);
        Button("SettingsButton", root, "Settings", gc.OnClickSettings);
        // The indicator drives its own Image and shows the good-signal sprite at the start.
        NetSignalIndi signal = Ui("NetSignal", root, typeof(Image), typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
        signal.netSigIndi_Img = signal.GetComponent<Image>();
        signal.goodSig = SceneKit.Art("signal_good");
        signal.medSig = SceneKit.Art("signal_medium");
        signal.badSig = SceneKit.Art("signal_bad");
        signal.netSigIndi_Img.sprite = signal.goodSig;

        // The dealer sits at (0, 300) and the player at (0, -100), both 400 by 150; both get the
        // same card prefab, the same canvas and a horizontal offset of 40.
        DealerController dealer = Ui("Dealer", root, typeof(DealerController)).GetComponent<DealerController>();
        SceneKit.Place(dealer.gameObject, new Vector2(0f, 300f), new Vector2(400f, 150f));
        dealer.soundCont = sound;
        dealer.CardPrefab = card;
        dealer.HandGameObject = Hand("DealerHand", dealer.transform);
        dealer.HorizontalOffset = 40;
        dealer.canvas = canvasObject.GetComponent<Canvas>();

        // The player holds the game controller, engine, sound and the dealer's transform, and owns
        // a main and a split hand, each with its own result badge.
        PlayerController player = Ui("Player", root, typeof(PlayerController)).GetComponent<PlayerController>();
        SceneKit.Place(player.gameObject, new Vector2(0f, -100f), new Vector2(400f, 150f));
        player.gC = gc;
        player.cGE = engine;
        player.soundCont = sound;
        player.DealerControllerTransform = dealer.transform;
        player.CardPrefab = card;
        player.HandGameObject = Hand("Hand", player.transform);
        player.SplitHandGameObject = Hand("SplitHand", player.transform);
        player.HandResult = Badge("HandResult", player.transform);
        player.SplitHandResult = Badge("SplitHandResult", player.transform);
        player.notificationWin = SceneKit.Art("notification_win");
        player.notificationLose = SceneKit.Art("notification_lose");
        // Balance, bet and win texts hang on the canvas root, not on the player, and start at "0".
        player.BalanceGameObject = Label("BalanceTxt", root, "0").gameObject;
        player.BetGameObject = Label("BetTxt", root, "0").gameObject;
        player.WinGameObject = Label("WinTxt", root, "0").gameObject;
        player.HorizontalOffset = 40;
        player.canvas = canvasObject.GetComponent<Canvas>();
        // The same player goes into two GameController fields (PlayerController and playerCont)
        // and into the engine.
        engine.playerCont = player;
        gc.PlayerController = player;
        gc.playerCont = player;
        gc.DealerController = dealer;

        // Chips: five bet chips (values and labels from the register reply) and the chip that shows a whole bet
        GameObject inGame = Ui("InGame", root);
        GameObject chips = Ui("Chips", inGame.transform);
        player.betChips = new BetButtonProperties[5];
        // Five chips get betInt 0..4; for i = 2 the chip is "Chip3" with sprite "chip_3" and
        // betInt 2.
        for (int i = 0; i < 5; i++)
        {
            GameObject betChip = Ui("Chip" + (i + 1), chips.transform, typeof(Image), typeof(Button), typeof(BetButtonProperties));
            betChip.GetComponent<Image>().sprite = SceneKit.Art("chip_" + (i + 1));
            BetButtonProperties properties = betChip.GetComponent<BetButtonProperties>();
            properties.betInt = i;
            properties.displayTxt = Label("Text", betChip.transform, "");
            // The cast selects the Wire overload that passes an argument, so each click hands its
            // own chip object to OnClickBetButton.
            SceneKit.Wire(betChip.GetComponent<Button>().onClick, (UnityAction<GameObject>)gc.OnClickBetButton, betChip);
            player.betChips[i] = properties;
        }
        // The whole-bet chip has betInt 5, one past the five bet chips, with no Button and no
        // place in betChips.
        GameObject allChip = Picture("AllChip", chips.transform, "chip_all");
        player.allChip = allChip.AddComponent<BetButtonProperties>();
        player.allChip.betInt = 5;
        player.allChip.displayTxt = Label("Text", allChip.transform, "");
        gc.Chips = chips;
        gc.BetChips = Ui("BetChips", root);
        gc.WinChips = Ui("WinChips", root);
        // No field keeps InGameChips; it is only created under its name.
        Ui("InGameChips", root);

        // Each action button is kept in a GameController field and wired to its handler; Insurance
        // calls the "yes" handler, and the restart button is kept in no field.
        gc.DealButton = Button("DealButton", root, "Deal", gc.OnClickDealButton);
        gc.HitButton = Button("HitButton", root, "Hit", gc.OnClickHitButton);
        gc.StandButton = Button("StandButton", root, "Stand", gc.OnClickStandButton);
        gc.ClearButton = Button("ClearButton", root, "Clear", gc.OnClickClearButton);
        gc.ReBetButton = Button("ReBetButton", root, "Rebet", gc.OnClickRebetButton);
        gc.InsuranceButton = Button("InsuranceButton", root, "Insurance", gc.OnClickYesInsuranceButton);
        gc.SplitButton = Button("SplitButton", root, "Split", gc.OnClickSplitButton);
        gc.DoubleButton = Button("DoubleButton", root, "Double", gc.OnClickDoubleDownButton);
        Button("RestartButton", root, "New round", gc.OnClickRestartButton);
        gc.insuranceIndi = Label("InsuranceIndi", root, "Insured").gameObject;
        gc.insuranceIndi.SetActive(false);
        // The bet-limit indicator holds its "Maximum bet reached" text and a backdrop image.
        BetLimitIndi betLimit = Ui("BetLimitIndi", root, typeof(BetLimitIndi)).GetComponent<BetLimitIndi>();
        Label("MaxBet_Txt", betLimit.transform, "Maximum bet reached");
        Ui("Backdrop", betLimit.transform, typeof(Image));
        gc.betLimitIndi = betLimit;
        // The loading symbol starts hidden; "Error" is an empty child of the canvas.
        gc.loadingSym = Picture("Loading", root, "loading");
        gc.loadingSym.SetActive(false);
        Ui("Error", root);

        // The advert: hidden until AdController shows it; its close button ends it
        AdController ads = Ui("AdController", root, typeof(AdController)).GetComponent<AdController>();
        // The advert image and the close button's Image start disabled; closing calls ads.Exit,
        // and AdReadyEvent calls gc.ShowAd.
        Ui("AdImage", ads.transform, typeof(RawImage)).GetComponent<RawImage>().enabled = false;
        GameObject adClose = Button("AdClose", ads.transform, null, ads.Exit);
        adClose.GetComponent<Image>().enabled = false;
        SceneKit.Wire(ads.AdReadyEvent, (UnityAction)gc.ShowAd);
        gc.adController = ads.transform;

        // Tutorial: three slides, paged with the arrows or a swipe
        GameObject tutorialCanvas = SceneKit.Node("TutorialCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(TutorialController));
        // The tutorial has its own Canvas and holds both the main canvas and itself, plus the
        // advert and the sound.
        TutorialController tutorial = tutorialCanvas.GetComponent<TutorialController>();
        tutorial.adController = ads.transform;
        tutorial.soundCont = sound;
        tutorial.mainCanvas = canvasObject;
        tutorial.tutorialCanvas = tutorialCanvas;
        tutorial.ActiveSlide = SceneKit.Art("slide_active");
        tutorial.InactiveSlide = SceneKit.Art("slide_inactive");
        tutorial.Slides = new GameObject[3];
        tutorial.TextObjects = new GameObject[3];
        tutorial.SlideIndicators = new GameObject[3];
        string[] pages = { "Bet with the chips, then deal.", "Hit, stand, double down or split to beat the dealer without going over 21.", "Insure against a dealer blackjack when the dealer shows an ace." };
        // Slide i, its text pages[i] and its indicator share index i across the three arrays,
        // which all have three entries.
        for (int i = 0; i < 3; i++)
        {
            tutorial.Slides[i] = Picture("Slide" + i, tutorialCanvas.transform, "tutorial_" + i);
            tutorial.TextObjects[i] = Label("Text" + i, tutorialCanvas.transform, pages[i]).gameObject;
            tutorial.SlideIndicators[i] = Ui("Indicator" + i, tutorialCanvas.transform, typeof(Image));
        }
        tutorial.LeftButton = Button("LeftButton", tutorialCanvas.transform, "<", tutorial.OnClickLeft);
        tutorial.RightButton = Button("RightButton", tutorialCanvas.transform, ">", tutorial.OnClickRight);
        // Back calls the tutorial's OnClickPlayGame; the whole canvas is then deactivated and
        // handed to gc.tutorial.
        Button("BackButton", tutorialCanvas.transform, "Back", tutorial.OnClickPlayGame);
        tutorialCanvas.SetActive(false);
        gc.tutorial = tutorialCanvas;

        // Settings: sound, music and vibration toggles
        GameObject settingsCanvas = SceneKit.Node("SettingsCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(SettingsController));
        // The settings mirror the tutorial's wiring and share the music source built above.
        SettingsController settings = settingsCanvas.GetComponent<SettingsController>();
        settings.adController = ads.transform;
        settings.soundCont = sound;
        settings.mainCanvas = canvasObject;
        settings.settingsCanvas = settingsCanvas;
        settings.music = music;
        settings.sound_On = SceneKit.Art("sound_on");
        settings.sound_Off = SceneKit.Art("sound_off");
        settings.music_On = SceneKit.Art("music_on");
        settings.music_Off = SceneKit.Art("music_off");
        settings.vibrate_On = SceneKit.Art("vibrate_on");
        settings.vibrate_Off = SceneKit.Art("vibrate_off");
        // Each toggle is a label-less button whose icon starts on its On sprite.
        settings.sound_Icon = Button("SoundButton", settingsCanvas.transform, null, settings.OnClickSound);
        settings.sound_Icon.GetComponent<Image>().sprite = settings.sound_On;
        settings.music_Icon = Button("MusicButton", settingsCanvas.transform, null, settings.OnClickMusic);
        settings.music_Icon.GetComponent<Image>().sprite = settings.music_On;
        settings.vibrate_Icon = Button("VibrateButton", settingsCanvas.transform, null, settings.OnClickVibrate);
        settings.vibrate_Icon.GetComponent<Image>().sprite = settings.vibrate_On;
        Button("BackButton", settingsCanvas.transform, "Back", settings.OnClickPlayGame);
        // The settings canvas is deactivated once built, and gc.settings keeps it.
        settingsCanvas.SetActive(false);
        gc.settings = settingsCanvas;
    }
}
