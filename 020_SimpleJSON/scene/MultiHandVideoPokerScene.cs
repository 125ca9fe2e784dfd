/*
 * Builds the multi-hand video poker scene in one call to Build. It makes root objects for input,
 * parameters, stats and the server, then the sprite, text and sound holders. Next comes one Canvas
 * holding the Game, Menu, Gift, TrophyUnlockShow, Notice, Splash and ExitPage pages; Splash is the
 * only page not hidden. Last is a Scripts node with Game_Control, Menu_Control, Notice_Control and
 * SpriteHolder. A node's name and its chain of parents are what the scripts read, so several nodes
 * share a name and are told apart only by where they sit. Thirteen tappable images are also
 * collected by fixed index into SpriteHolder.btnArr at the end.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.StandIn;

/// <summary>
/// The game's scene, built in code in place of the editor's scene: the objects named as the scripts find
/// them (GameObject.Find and transform.Find chains), the inspector fields they read, and a Buttons component
/// on every object a player taps (Buttons routes a tap by the object's name). Art is placeholder sprites named
/// after what they stand for.
/// </summary>
public static class MultiHandVideoPokerScene {

    public const string SceneName = "MultHandVidPokerGame";
    /// <summary>
    /// StatTracker gets this id.
    /// </summary>
    public const int GameId = 14;

    /// <summary>
    /// The order matters: cardSuitHolder picks Suits[i % 4], so Spades come at indexes 0, 4, 8 and
    /// 12.
    /// </summary>
    static readonly string[] Suits = { "Spades", "Clubs", "Diamonds", "Hearts" };
    static readonly string[] Faces = { "Jack", "Queen", "King" };
    /// <summary>
    /// There are nine hands, weakest first, one per trophy; the trophy loop labels Trophy_0 to
    /// Trophy_8 from this list in order.
    /// </summary>
    static readonly string[] Hands = { "JACKS OR BETTER", "2 PAIR", "3 OF A KIND", "STRAIGHT", "FLUSH", "FULLHOUSE", "4 OF A KIND", "STRAIGHT FLUSH", "ROYAL FLUSH" };

    static GameObject Ui(string name, Transform parent, params Type[] components) {
        return SceneKit.UiNode(name, parent, components);
    }

    static Text Label(string name, Transform parent, string text) {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string art) {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        // A null art name skips the assignment, leaving the Image's sprite as the component comes.
        if (art != null) image.sprite = SceneKit.Art(art);
        return image;
    }

    /// <summary>Something a player taps: an Image (the button sprite) and Buttons.</summary>
    static Image Tap(string name, Transform parent, string art) {
        Image image = Picture(name, parent, art);
        // Buttons goes on the same object as the Image, so the tap lands on the object whose name
        // identifies it.
        image.gameObject.AddComponent<Buttons>();
        return image;
    }

    static Animation Anim(GameObject go, params string[] clips) {
        Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        // Each clip lasts 0.2 seconds and is registered under its own name. Calling Anim with no
        // names, as for WinShineHold, adds an Animation with no clips.
        foreach (string clip in clips) anim.AddClip(SceneKit.Clip(clip, 0.2f), clip);
        return anim;
    }

    /// <summary>
    /// Hidden returns the object, so a creation call can be wrapped inline and still yield it.
    /// </summary>
    static GameObject Hidden(GameObject go) {
        go.SetActive(false);
        return go;
    }

    static GameObject Card(string name, Transform parent, bool tappable) {
        // Only tappable cards get Buttons, and every card starts on the CardBack sprite.
        Image card = tappable ? Tap(name, parent, "CardBack") : Picture(name, parent, "CardBack");
        Anim(card.gameObject, "FlipCard_Side", "FlipCard_Up", "Card_Bounce");
        // Every card carries these children. The letter is empty and the suit and face images have
        // no sprite; Cover and BtnShine start hidden.
        Label("CardLetter", card.transform, "");
        Picture("Suit1", card.transform, null);
        Picture("Suit2", card.transform, null);
        Picture("Char", card.transform, null);
        Hidden(Picture("Cover", card.transform, "Cover").gameObject);
        Hidden(Picture("BtnShine", card.transform, "BtnShine").gameObject);
        return card.gameObject;
    }

    static Sprite[] Named(int count, Func<int, string> name) {
        Sprite[] sprites = new Sprite[count];
        // Sprite i is loaded by the name name(i) gives, so Named(7, i => "CardFace_Deck" + i)
        // yields CardFace_Deck0 to CardFace_Deck6.
        for (int i = 0; i < count; i++) sprites[i] = SceneKit.Art(name(i));
        return sprites;
    }

    static AudioSource Source(string name, Transform parent) {
        return SceneKit.Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
    }

    public static void Build() {
        SceneKit.Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
        SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;
        SceneKit.Node("ServerInteraction", null, typeof(ServerInteraction));

        // Sprites and texts the scripts look up
        CardSpriteManager cards = SceneKit.Node("CardSpriteManager", null, typeof(CardSpriteManager)).GetComponent<CardSpriteManager>();
        // Seven decks: 0 stands for "random", 1 to 6 are the decks a player owns or unlocks
        cards.cardUp = Named(7, i => "CardFace_Deck" + i);
        cards.cardSpriteBacks = Named(7, i => "CardBack_Deck" + i);
        cards.deckBackdropsArr = Named(7, i => "Backdrop_Deck" + i);
        cards.deckViewsArr = Named(7, i => "View_Deck" + i);
        // The gift deck and gift images number five, not seven like the deck arrays above.
        cards.deckImageArr = Named(5, i => "GiftDeck" + i);
        cards.giftImgArr = Named(5, i => "Gift" + i);
        // There are 16 suit sprites, and the suit cycles fastest: index 5 is Clubs_1 and index 15
        // is Hearts_3.
        cards.cardSuitHolder = Named(16, i => Suits[i % 4] + "_" + (i / 4));
        // There are 18 face sprites, six per face, and the face cycles fastest: index 7 is Queen_2
        // and index 17 is King_5.
        cards.cardCharHolder = Named(18, i => Faces[i % 3] + "_" + (i / 3));

        TextFile textFile = SceneKit.Node("TextFile", null, typeof(TextFile)).GetComponent<TextFile>();
        textFile.payoutsImg = SceneKit.Art("Payouts");
        textFile.decksImg = SceneKit.Art("Decks");
        textFile.trophiesImg = SceneKit.Art("Trophies");
        textFile.settingImg = SceneKit.Art("Settings");
        textFile.noticeImg = SceneKit.Art("Notice");
        textFile.winImg = SceneKit.Art("Win");
        textFile.bigWinImg = SceneKit.Art("BigWin");
        textFile.megaWinImg = SceneKit.Art("MegaWin");

        SoundManager sound = SceneKit.Node("SoundAndMusic", null, typeof(SoundManager)).GetComponent<SoundManager>();
        // There are five sound sources and one music source on the SoundAndMusic node; only the
        // music source is set to loop.
        sound.sound_1 = Source("Sound_1", sound.transform);
        sound.sound_2 = Source("Sound_2", sound.transform);
        sound.sound_3 = Source("Sound_3", sound.transform);
        sound.sound_4 = Source("Sound_4", sound.transform);
        sound.sound_5 = Source("Sound_5", sound.transform);
        sound.music_0 = Source("Music_0", sound.transform);
        sound.music_0.loop = true;
        // The clips are stored in list order, each half a second long. Inserting a name shifts the
        // index of every later clip in soundAudioClips.
        string[] clips = { "CoinBtn", "Swoosh", "Whoosh", "CardFlip", "HandsBtn", "BtnClick", "Minimize", "Incorrect", "DrumRoll", "TrumpetWin", "Applause", "SlotWinTone", "BuildUp", "OpenWin", "DoubleChime" };
        sound.soundAudioClips = new AudioClip[clips.Length];
        for (int i = 0; i < clips.Length; i++) sound.soundAudioClips[i] = SceneKit.Sound(clips[i], 0.5f);
        // There are three music clips, 60 seconds each, stored in the order given.
        sound.musicAudioClips = new[] { SceneKit.Sound("Music0", 60f), SceneKit.Sound("MenuMusic", 60f), SceneKit.Sound("Music2", 60f) };

        // Canvas: the pages
        GameObject canvas = SceneKit.Node("Canvas", null, typeof(RectTransform), typeof(Canvas));
        Transform c = canvas.transform;

        // Game page
        GameObject game = Hidden(Ui("Game", c));
        Transform g = game.transform;
        GameObject cardsHolder = Ui("CardsHolder", g);
        Anim(cardsHolder, "MoveToMainGame", "MoveToBonusGame");
        GameObject cardHolder = Ui("CardHolder", cardsHolder.transform);
        // There are five rows of five cards, and only row 0's cards are made with Tap. Rows and
        // their parts are numbered 0 to 4 in their names: CardSetHold_n, CardSet_n, CardShadow_n.
        for (int n = 0; n < 5; n++) {
            GameObject row = Ui("CardSetHold_" + n, cardHolder.transform);
            Anim(row, "CardSetMove", "CardSetMoveBack");
            GameObject set = Ui("CardSet_" + n, row.transform);
            for (int i = 0; i < 5; i++) Card("Card_" + i, set.transform, n == 0);
            // Each row has its own hidden WinShow, so five objects share that name under different
            // parents.
            GameObject winShow = Hidden(Ui("WinShow", row.transform));
            Label("Win_Txt", winShow.transform, "");
            Label("WinAmm_Txt", winShow.transform, "");
            Picture("WinBackdrop", winShow.transform, null);
            Ui("CardShadow_" + n, row.transform);
            // One hand is played until the player adds more
            if (n > 0) Hidden(row);
        }
        GameObject doubleHolder = Ui("DoubleHolder", cardsHolder.transform);
        GameObject dblSet = Ui("DblCardSet", doubleHolder.transform);
        // The double-up row is the reverse: DblCard_0 is a plain picture, while DblCard_1 to
        // DblCard_4 take taps.
        for (int k = 0; k < 5; k++) Card("DblCard_" + k, dblSet.transform, k > 0);
        Label("dblDetails_Txt", Ui("DblWinShow", doubleHolder.transform).transform, "");

        GameObject winHolder = Hidden(Ui("WinHolder", g));
        // WinNumbers gets a SpriteNumbers component along with the WinNumsBounce clip.
        Anim(Ui("WinNumbers", winHolder.transform, typeof(SpriteNumbers)), "WinNumsBounce");
        Label("WinTot_Txt", winHolder.transform, "");
        Picture("WinTitle_Txt", winHolder.transform, null);
        Anim(Ui("WinShineHold", winHolder.transform));
        Hidden(Picture("WinParticlesHolder", winHolder.transform, "WinParticles").gameObject);

        // PrizeBar is made inside a new TopHolder on the game page; the menu and the notice each
        // have their own TopHolder.
        GameObject prizeBar = Ui("PrizeBar", Ui("TopHolder", g).transform, typeof(PrizeBar));
        Picture("GiftShow", prizeBar.transform, "GiftShow");
        Label("CoinsNeeded_Txt", prizeBar.transform, "");
        Picture("BarPivot", prizeBar.transform, "PrizeBarFill");

        Transform mask = Ui("Mask", Ui("CharHolder", g).transform).transform;
        Hidden(Ui("GameShowLightsHolder", mask));
        GameObject tutHolder = Ui("TutHolder", mask);
        Anim(tutHolder, "CharTutIn", "CharTutOut");
        Picture("QuestionMark", Tap("TutBtn", tutHolder.transform, "TutorialCharacter").transform, "QuestionMark");
        Transform explain = Ui("HoldExplain", tutHolder.transform).transform;
        Label("Explain_Txt", explain, "HOW TO PLAY");
        // Of the three explanation texts below the heading, only Phase1Hold starts visible;
        // Explain_TxtBonus and Phase2Hold start hidden.
        Hidden(Label("Explain_TxtBonus", explain, "").gameObject);
        Label("Phase1Hold", explain, "Select your total HANDS and COINS per hand, then press DEAL to start the game.");
        Hidden(Label("Phase2Hold", explain, "Press on the card/s you wish to hold. To unhold, press that card again.").gameObject);
        Hidden(Ui("GameShowLightsHolder2", g));

        GameObject details = Hidden(Ui("DetailsHolder", g));
        Anim(details, "DetailsIn");
        Label("Details_Txt", details.transform, "");
        Picture("WinBackdrop", details.transform, null);

        Transform bottom = Ui("BottomHolder", g).transform;
        Label("Credits_Txt", bottom, "");
        Label("Bet_Txt", bottom, "");
        // FingerPrint has its sprite but starts fully transparent (alpha 0).
        Picture("FingerPrint", bottom, "FingerPrint").color = new Color(1, 1, 1, 0);

        // Press and hold to see the cards under the details box
        Hidden(Tap("FadeOverCards", g, "FadeOverCards").gameObject);
        // BonusField, and BonusView below, likewise start at alpha 0 with their sprites set.
        Picture("BonusField", g, "BonusField").color = new Color(1, 1, 1, 0);
        Picture("Field", g, null);
        Transform window = Ui("WindowHolder", g).transform;
        Picture("BonusView", window, "BonusView").color = new Color(1, 1, 1, 0);
        Picture("MainWinBanner", window, null);

        // The 13 slots are filled out of creation order. The index is the position in
        // SpriteHolder.btnArr: 0 Coins, 1 Hands, 9 Deal, 10 Draw, 2 Collect, 11 Double and 3 Reset
        // on the game page. All 13 are set by the end of Build.
        Image[] buttons = new Image[13];
        Transform first = Ui("FirstPhaseBtns", g).transform;
        buttons[0] = Tap("Coins_Btn", first, "greenBtnUp");
        Label("Coins_Txt", buttons[0].transform, "1 COIN");
        buttons[1] = Tap("Hands_Btn", first, "greenBtnUp");
        Label("Hands_Txt", buttons[1].transform, "1");
        buttons[9] = Tap("Deal_Btn", first, "purpleBtnUp");
        Anim(buttons[9].gameObject, "SpecialBtnBounce");
        // Hidden returns the GameObject, so .transform gives the group its buttons go under.
        Transform second = Hidden(Ui("SecondPhaseBtns", g)).transform;
        buttons[10] = Tap("Draw_Btn", second, "purpleBtnUp");
        Anim(buttons[10].gameObject, "SpecialBtnBounce");
        Transform win = Hidden(Ui("ThirdPhaseWinBtns", g)).transform;
        buttons[2] = Tap("Collect_Btn", win, "greenBtnUp");
        buttons[11] = Tap("Double_Btn", win, "purpleBtnUp");
        Transform lose = Hidden(Ui("ThirdPhaseLooseBtns", g)).transform;
        buttons[3] = Tap("Reset_Btn", lose, "greenBtnUp");
        foreach (Transform group in new[] { first, second, win, lose }) {
            // Each of the four phase groups gets its own Sett_Btn with a hidden NewItemShow, so
            // four objects share the name Sett_Btn and differ only by parent.
            Hidden(Picture("NewItemShow", Tap("Sett_Btn", group, "SettingsBtn").transform, "NewItem").gameObject);
        }

        // Menu: payouts/trophies, decks and settings pages
        GameObject menu = Hidden(Ui("Menu", c));
        Transform m = menu.transform;
        // MenuBtns starts hidden inside the hidden menu.
        Transform menuBtns = Hidden(Ui("MenuBtns", m)).transform;
        Hidden(Picture("NewItemShow", Tap("Trophy_Btn", menuBtns, "greenBtnUp").transform, "NewItem").gameObject);
        Tap("DecksMenu_Btn", menuBtns, "greenBtnUp");
        Tap("SettMenu_Btn", menuBtns, "greenBtnUp");
        Tap("Back_Btn", menuBtns, "BackBtn");
        Ui("UI_CoinsToCurrency", m, typeof(CoinToCurrencyDisplay));
        // MenuPagesEndPosition is an empty UI node with no further components.
        Ui("MenuPagesEndPosition", m);
        Transform menuTop = Ui("TopHolder", m).transform;
        Label("Heading_Txt", menuTop, "");
        Picture("MenuHeaderImgTxt", menuTop, null);
        Tap("StartGame_Btn", Hidden(Ui("StartUpBtn", m)).transform, "purpleBtnUp");
        // This TutHolder shares its name with the one under the game page's Mask; its parent is
        // the menu.
        Transform payoutsTut = Hidden(Ui("TutHolder", m)).transform;
        Label("Explain_Txt", payoutsTut, "");
        Tap("OkPayoutsTutBtn", payoutsTut, "greenBtnUp");

        Transform pages = Ui("MenuPages", m).transform;
        Transform settPage = Ui("SettPage", pages).transform;
        Label("SoundMusicCred_Txt", settPage, "");
        // The indexes run against creation order: Music is 5 and Sound is 4.
        buttons[5] = Tap("Music_Btn", settPage, "greenBtnUp");
        Picture("MusicIcon", buttons[5].transform, "MusicIcon");
        buttons[4] = Tap("Sound_Btn", settPage, "greenBtnUp");
        Picture("SoundIcon", buttons[4].transform, "SoundIcon");

        Transform decksPage = Ui("DecksPage", pages).transform;
        Label("DeckExplain_Txt", decksPage, "");
        Picture("Backdrop", decksPage, null);
        Transform decksHold = Ui("DecksHold", decksPage).transform;
        Transform decksSpace = Ui("DecksSpaceHold", decksPage).transform;
        for (int i = 0; i < 7; i++) {
            // Locked decks are dimmed until SetUpDecks unlocks them
            Image deck = Picture("Deck_" + i, decksHold, "DeckCover" + i);
            // Deck_0 (RANDOM) is drawn at full alpha, while decks 1 to 6 are at alpha 0.3 and
            // labelled LOCKED.
            if (i > 0) deck.color = new Color(1, 1, 1, 0.3f);
            Label("DeckName_Txt", Ui("DeckName", deck.transform).transform, i == 0 ? "RANDOM" : "LOCKED");
            // The tap targets in DecksSpaceHold reuse the names Deck_0 to Deck_6 of the covers in
            // DecksHold, so the parent tells the two sets apart. Each target's DeckSelect starts
            // hidden.
            Hidden(Picture("DeckSelect", Tap("Deck_" + i, decksSpace, "DeckSpace").transform, "DeckSelected").gameObject);
        }

        Transform trophyPage = Ui("TrophyPage", pages).transform;
        Transform nameBackdrop = Ui("TrophyNameBackdrop", trophyPage).transform;
        buttons[6] = Tap("CoinsPayTable_Btn", nameBackdrop, "greenBtnUp");
        Label("Coins_Txt", buttons[6].transform, "1 COIN");
        Label("TouchDetails_Txt", nameBackdrop, "");
        Transform trophyHold = Ui("TrophyHold", trophyPage).transform;
        for (int i = 0; i < 9; i++) {
            Image trophy = Picture("Trophy_" + i, trophyHold, "TrophyLocked");
            // Every trophy starts on TrophyLocked at alpha 0.2; its card example is hidden and its
            // win text empty.
            trophy.color = new Color(1, 1, 1, 0.2f);
            GameObject name = Ui("TrophyName", trophy.transform, typeof(Text));
            name.GetComponent<Text>().text = Hands[i];
            Label("WinAmm_Txt", Ui("WinAmmHold", name.transform).transform, "");
            Hidden(Picture("CardExamplesHold", name.transform, "CardExample" + i).gameObject);
        }
        // This is the only tap target that also gets a BoxCollider2D.
        Tap("SeeCardExamplesBackdrop", trophyPage, "SeeCardExamples").gameObject.AddComponent<BoxCollider2D>();

        // Gift page: the prize bar's reward, a new deck
        GameObject gift = Hidden(Ui("Gift", c));
        Transform gf = gift.transform;
        Transform deckGift = Ui("DeckGift", gf).transform;
        Picture("DeckImg", deckGift, null);
        Image cardFront = Picture("CardFront", deckGift, null);
        Picture("KingImg", cardFront.transform, null);
        Picture("SuitImg", cardFront.transform, null);
        Picture("Shine", gf, "Shine");
        Label("GiftExplain_Txt", gf, "");
        Picture("ParticlesHolder", gf, "GiftParticles");
        // Gift_Btn is made with no art, so its Image keeps the component's own sprite, and it gets
        // the GiftOpen clip.
        Anim(Tap("Gift_Btn", gf, null).gameObject, "GiftOpen");
        Transform giftBtns = Ui("GiftBtns", gf).transform;
        Tap("ContinuePlay_Btn", giftBtns, "purpleBtnUp");
        buttons[8] = Tap("GoToDecks_Btn", giftBtns, "greenBtnUp");
        // NextGift_Btn sits in its own GiftBtns2 group, apart from ContinuePlay_Btn and
        // GoToDecks_Btn.
        buttons[12] = Tap("NextGift_Btn", Ui("GiftBtns2", gf).transform, "purpleBtnUp");
        Hidden(Picture("WhiteFlash", gf, "WhiteFlash").gameObject);

        GameObject unlock = Hidden(Ui("TrophyUnlockShow", c));
        Label("TrophyExplain_Txt", unlock.transform, "");
        Label("TrophyName_Txt", unlock.transform, "");
        Picture("Trophy", unlock.transform, null);

        // Notice: errors and the not-enough-credits message, with OK or exit
        GameObject notice = Hidden(Ui("Notice", c));
        Transform noticeBtns = Ui("NoticeBtns", notice.transform).transform;
        Tap("ExitBtn", noticeBtns, "blueBtnUp");
        buttons[7] = Tap("NoticeOK_Btn", noticeBtns, "greenBtnUp");
        Transform charAnim = Ui("CharAnim", notice.transform).transform;
        // The notice's Info_Txt is kept so Notice_Control can be given it as info_Txt later in
        // Build.
        Text info = Label("Info_Txt", Ui("SpeechBubble", charAnim).transform, "");
        Picture("KingImg", charAnim, "NoticeCharacter");
        Picture("NoticeHeaderImgTxt", Ui("TopHolder", notice.transform).transform, null);

        // Splash: logging in, then Enter (or the game enters by itself after five seconds)
        Transform splash = Ui("Splash", c).transform;
        // The splash is built without Hidden, so it is the page visible at the start.
        Tap("Enter_Btn", Ui("SplashBtns", splash).transform, "purpleBtnUp");
        Picture("LoadingSym1", splash, "Loading");
        Label("LoginStatusText", Ui("BotHolder", splash).transform, "");

        // The exit page carries the ExitGame component and starts hidden with its fade-in and
        // fade-out clips.
        GameObject exitPage = Hidden(Ui("ExitPage", c, typeof(ExitGame)));
        Anim(exitPage, "FadeInExit", "FadeOutExit");
        Label("Close_Txt", Ui("CloseDetailsHolder", exitPage.transform).transform, "");
        Tap("ExitGameBtn", exitPage.transform, "blueBtnUp");
        Tap("NoExitGameBtn", exitPage.transform, "greenBtnUp");

        Anim(Hidden(Ui("GiftBuildUp", c)), "GiftBuildUp");
        Image signal1 = Picture("SignalIndi1", c, "GoodSignal");
        // Only the hidden SignalIndi2 is given to NetSignalIndi; SignalIndi1 stays visible on the
        // GoodSignal sprite.
        Image signal2 = Hidden(Picture("SignalIndi2", c, "GoodSignal").gameObject).GetComponent<Image>();
        Hidden(Picture("LoadingSym2", c, "Loading").gameObject);
        Picture("FadeCover", c, null).gameObject.AddComponent<FadeScript>();

        // The advert overlay: its graphics show only while an advert is up; tapping it opens the advert's
        // link and the close button takes it away
        AdController ad = Ui("AdController", c, typeof(AdController)).GetComponent<AdController>();
        RawImage adImage = Ui("AdImage", ad.transform, typeof(RawImage), typeof(Button)).GetComponent<RawImage>();
        SceneKit.Wire(adImage.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(ad.Click));
        Image close = Picture("CloseAd", ad.transform, "CloseAd");
        // CloseAd gets a plain Button, not Buttons, so its tap reaches the AdController through
        // the wired onClick instead.
        close.gameObject.AddComponent<Button>();
        SceneKit.Wire(close.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(ad.Exit));
        // The AdController object stays active; only these two graphics start disabled.
        adImage.enabled = false;
        close.enabled = false;

        // NetSignalIndi is a root node that drives the SignalIndi2 image on the canvas.
        NetSignalIndi net = SceneKit.Node("NetSignalIndi", null, typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
        net.netSigIndi_Img = signal2;
        net.goodSig = SceneKit.Art("GoodSignal");
        net.medSig = SceneKit.Art("MediumSignal");
        net.badSig = SceneKit.Art("BadSignal");

        // Scripts
        Transform scripts = SceneKit.Node("Scripts", null).transform;
        Game_Control control = SceneKit.Node("Game_Control", scripts, typeof(Game_Control)).GetComponent<Game_Control>();
        control.gameName = "MultHandVidPoker";
        // coinSizes and coinDisplays pair by index: size 3 shows "3 COINS". Index 0's "1 COIN" is
        // also the text Coins_Txt starts with on both the game page and the trophy page.
        control.coinSizes = new float[] { 1, 2, 3, 4, 5 };
        control.coinDisplays = new[] { "1 COIN", "2 COINS", "3 COINS", "4 COINS", "5 COINS" };
        control.usingCoinSizes = true;
        control.winBanner = SceneKit.Art("WinBanner");
        control.looseBanner = SceneKit.Art("LoseBanner");
        // When an advert is ready, Game_Control's ShowAd runs rather than anything on the canvas.
        SceneKit.Wire(ad.AdReadyEvent, new UnityEngine.Events.UnityAction(control.ShowAd));

        Menu_Control menuControl = SceneKit.Node("Menu_Control", scripts, typeof(Menu_Control)).GetComponent<Menu_Control>();
        menuControl.trophyList = Named(9, i => "Trophy" + i);
        // There are seven deck names, with index 0 "RANDOM" matching Deck_0's label; the nine
        // trophy sprites match the nine trophies.
        menuControl.decksNamesHold = new[] { "RANDOM", "CLASSIC", "ROYAL", "NEON", "GOLD", "VINTAGE", "DIAMOND" };
        SceneKit.Node("Notice_Control", scripts, typeof(Notice_Control)).GetComponent<Notice_Control>().info_Txt = info;
        SpriteHolder holder = SceneKit.Node("SpriteHolder", scripts, typeof(SpriteHolder)).GetComponent<SpriteHolder>();
        holder.greenBtnUp = SceneKit.Art("greenBtnUp");
        holder.greenBtnHit = SceneKit.Art("greenBtnHit");
        holder.blueBtnUp = SceneKit.Art("blueBtnUp");
        holder.blueBtnHit = SceneKit.Art("blueBtnHit");
        holder.purpleBtnUp = SceneKit.Art("purpleBtnUp");
        holder.purpleBtnHit = SceneKit.Art("purpleBtnHit");
        // btnArr is the buttons array itself, holding the 13 images collected above.
        holder.btnArr = buttons;
        // The notice character sprites number three, separate from the single NoticeCharacter
        // image on the notice page.
        holder.charArr = Named(3, i => "NoticeCharacter" + i);
    }
}
