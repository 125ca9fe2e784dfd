using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.StandIn;

/// <summary>
/// The video poker scene, built in code in place of the editor's scene: the objects the scripts find by name,
/// their inspector fields filled, the buttons wired to the handlers a player presses, placeholder art (cards
/// named suit_rank as Card.ConvertToFileString names them).
/// </summary>
public static class VideoPokerScene
{
	public const string SceneName = "VideoPoker";
	public const int GameId = 107;

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		return SceneKit.UiNode(name, parent, components);
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, string art)
	{
		Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
		// A null art gives an image with no sprite, as for the big-win digit slots and the page
		// indicators.
		image.sprite = art == null ? null : SceneKit.Art(art);
		return image;
	}

	static Button Button(string name, Transform parent, string label, UnityAction click)
	{
		Button button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		// A null label makes a button with no Text child, as for the icon-only option toggles and
		// the advert click.
		if (label != null)
			Label("Label", button.transform, label);
		SceneKit.Wire(button.onClick, click);
		return button;
	}

	static Canvas CanvasNode(string name, bool enabled)
	{
		Canvas canvas = SceneKit.Node(name, null, typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
		canvas.enabled = enabled;
		return canvas;
	}

	static AudioSource Sound(string name, Transform parent, float seconds)
	{
		AudioSource source = SceneKit.Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		// Effects stay silent until played; the music turns playOnAwake back on below.
		source.playOnAwake = false;
		source.clip = SceneKit.Sound(name, seconds);
		return source;
	}

	static Sprite[] Suit(int suit)
	{
		Sprite[] cards = new Sprite[13];
		// Rank 1 to 13 is stored at index rank - 1, so rank 13 lands at index 12.
		for (int rank = 1; rank <= 13; rank++)
			cards[rank - 1] = SceneKit.Art(Card.ConvertToFileString(suit, rank));
		return cards;
	}

	public static void Build()
	{
		// Services: the lobby's Server object serves this scene's calls too
		SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
		// The same GameId goes to StatTracker as an int and to GameSettings as the string "107".
		SceneKit.Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;
		NetSignalIndi signal = SceneKit.Node("NetSignal", null, typeof(SpriteRenderer), typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
		// imgOrSprite is set true alongside a SpriteRenderer target, not an Image.
		signal.imgOrSprite = true;
		signal.netSigIndi_Sprite = signal.GetComponent<SpriteRenderer>();
		signal.goodSig = SceneKit.Art("signal_good");
		signal.medSig = SceneKit.Art("signal_medium");
		signal.badSig = SceneKit.Art("signal_bad");
		SceneKit.Node("GameSettings", null, typeof(GameSettings)).GetComponent<GameSettings>().GameId = GameId.ToString();

		SoundController sounds = SceneKit.Node("Sounds", null, typeof(SoundController)).GetComponent<SoundController>();
		sounds.BtnClickRef = Sound("ButtonClick", sounds.transform, 0.2f);
		sounds.WinSoundRef = Sound("Win", sounds.transform, 1.5f);
		sounds.BigLoopRef = Sound("BigWinLoop", sounds.transform, 2f);
		// The big-win loop repeats, while the other effects play once.
		sounds.BigLoopRef.loop = true;
		sounds.DoubleWinRef = Sound("DoubleWin", sounds.transform, 1f);
		sounds.DoubleLoseRef = Sound("DoubleLose", sounds.transform, 1f);
		AudioSource music = Sound("Music", sounds.transform, 60f);
		music.loop = true;
		music.playOnAwake = true;

		CardLib cardLib = SceneKit.Node("CardLib", null, typeof(CardLib)).GetComponent<CardLib>();
		// Suit numbers 0 to 3 map to Hearts, Diamonds, Clubs and Spades, the same numbers
		// Card.ConvertToFileString gets for the art names.
		cardLib.Hearts = Suit(0);
		cardLib.Diamonds = Suit(1);
		cardLib.Clubs = Suit(2);
		cardLib.Spades = Suit(3);

		// Splash: progress of the login
		Canvas splashCanvas = CanvasNode("SplashCanvas", true);
		// Only the splash canvas starts enabled; the main, help and options canvases start off.
		Canvas mainCanvas = CanvasNode("MainCanvas", false);
		SplashScreen splash = splashCanvas.gameObject.AddComponent<SplashScreen>();
		splash.SplashCanvas = splashCanvas;
		splash.MainCanvas = mainCanvas;
		Label("Title", splashCanvas.transform, "Jacks or Better");
		GameObject progressPanel = Ui("ProgressPanel", splashCanvas.transform);
		Text progressText = Label("ProgressText", progressPanel.transform, "");
		Button startButton = Button("StartButton", splashCanvas.transform, "START GAME", splash.StartGame);
		// Hidden at start; GameController and CurrentState both hold it.
		startButton.gameObject.SetActive(false);

		// Table: paytable, cards, bet, balance and win, buttons
		GameObject table = mainCanvas.gameObject;
		// Cell has no parent, because it becomes the paytable's template prefab just below.
		GameObject cell = Ui("Cell", null, typeof(Text));
		GameObject paytableObject = Ui("Paytable", table.transform);
		BetLimits betLimits = Ui("BetLimits", table.transform, typeof(BetLimits)).GetComponent<BetLimits>();
		Paytable paytable = paytableObject.AddComponent<Paytable>();
		paytable.template = SceneKit.Prefab(cell);
		paytable.WinBar = Picture("WinBar", paytableObject.transform, "win_bar").gameObject;
		paytable.WinBar.SetActive(false);
		paytable.BetLimitter = betLimits;
		paytable.NormalColor = Color.white;
		paytable.SelectedColor = new Color(1f, 0.92f, 0.016f, 1f);
		paytable.WinColor = Color.red;
		Text[] columns = new Text[5];
		// WinColumn1 to WinColumn5 are handed to the bet updater as Txt1 to Txt5.
		for (int i = 0; i < 5; i++)
			columns[i] = Label("WinColumn" + (i + 1), paytableObject.transform, "");

		GameObject[] cards = new GameObject[5];
		HandManager hand = Ui("Cards", table.transform, typeof(HandManager)).GetComponent<HandManager>();
		for (int i = 0; i < 5; i++)
		{
			GameObject card = Ui("Card" + (i + 1), hand.transform, typeof(Image), typeof(FlipableCard), typeof(WinningCard), typeof(ClickableCard), typeof(DoubleCard));
			// Cards sit at x = -240, -120, 0, 120, 240: 100 wide and 120 apart, leaving 20 between
			// them, centred on the hand.
			SceneKit.Place(card, new Vector2(-240 + 120 * i, 0), new Vector2(100, 150));
			card.GetComponent<Image>().sprite = SceneKit.Art("card_back");
			FlipableCard flip = card.GetComponent<FlipableCard>();
			// Takes the card_back sprite set just above, so it must come after that line.
			flip.BackSide = card.GetComponent<Image>().sprite;
			flip.FlipSpeed = 10f;
			// One Held object serves both FlipableCard.holdObject and WinningCard.HoldObject.
			GameObject held = Picture("Held", card.transform, "held").gameObject;
			Label("Label", held.transform, "HELD");
			held.SetActive(false);
			GameObject win = Picture("WinMarker", card.transform, "win_marker").gameObject;
			win.SetActive(false);
			flip.holdObject = held;
			card.GetComponent<WinningCard>().HoldObject = held;
			card.GetComponent<WinningCard>().WinObject = win;
			// CardIndex runs 0 to 4 in the same order as Card1 to Card5 on the hand and on the
			// controller.
			card.GetComponent<DoubleCard>().CardIndex = i;
			card.GetComponent<DoubleCard>().handManager = hand;
			cards[i] = card;
		}
		hand.Card1 = cards[0];
		hand.Card2 = cards[1];
		hand.Card3 = cards[2];
		hand.Card4 = cards[3];
		hand.Card5 = cards[4];

		// The controller object must exist before the buttons, because a delegate to
		// controller.Deal and the others needs the instance. It carries CurrentState,
		// ServerInteraction, LanguageStore and, further down, LanguageChanger.
		GameObject controllerObject = SceneKit.Node("GameController", null);
		GameController controller = controllerObject.AddComponent<GameController>();
		CurrentState state = controllerObject.AddComponent<CurrentState>();
		ServerInteraction interaction = controllerObject.AddComponent<ServerInteraction>();
		LanguageStore languages = controllerObject.AddComponent<LanguageStore>();

		Button deal = Button("DealButton", table.transform, "DEAL", controller.Deal);
		Button draw = Button("DrawButton", table.transform, "DRAW", controller.Draw);
		Button doubleUp = Button("DoubleButton", table.transform, "DOUBLE", controller.DoubleUp);
		Button collect = Button("CollectButton", table.transform, "COLLECT", controller.Collect);
		ButtonActivator activator = table.AddComponent<ButtonActivator>();
		activator.DealButton = deal;
		activator.DrawButton = draw;
		activator.DoubleButton = doubleUp;
		activator.CollectButton = collect;

		// Bets labels and Amounts pair by index, and both hold five entries.
		betLimits.Bets = new[] { "1", "2", "3", "4", "5" };
		betLimits.Amounts = new double[] { 1, 2, 3, 4, 5 };
		// Both bet buttons take the deal button as the one to mimic, and each gets an Arrow child
		// as its SubItem.
		betLimits.DecBet = Mimic(Button("BetDown", table.transform, "-", betLimits.DecreaseBet), deal);
		betLimits.IncBet = Mimic(Button("BetUp", table.transform, "+", betLimits.IncreaseBet), deal);
		BetUpdater bet = Ui("Bet", table.transform, typeof(Image), typeof(InputField), typeof(BetUpdater)).GetComponent<BetUpdater>();
		bet.BetSelector = betLimits;
		// Coins paid per coin for Royal Flush, Straight Flush, 4 of a kind, Fullhouse, Flush, Straight, 3 of a kind, 2 Pairs, Jacks or better
		bet.intBaseValues = new[] { 250, 50, 25, 9, 6, 4, 3, 2, 1 };
		bet.Txt1 = columns[0];
		bet.Txt2 = columns[1];
		bet.Txt3 = columns[2];
		bet.Txt4 = columns[3];
		bet.Txt5 = columns[4];
		Text creditsLabel = Label("CreditsLabel", table.transform, "CREDITS");
		UpdateBalance balance = Ui("Balance", table.transform, typeof(Image), typeof(InputField), typeof(UpdateBalance)).GetComponent<UpdateBalance>();
		Text winLabel = Label("WinLabel", table.transform, "WIN");
		UpdateWin winField = Ui("Win", table.transform, typeof(Image), typeof(InputField), typeof(UpdateWin)).GetComponent<UpdateWin>();
		Button help = Button("HelpButton", table.transform, "HELP", controller.HelpButton);
		Button options = Button("OptionsButton", table.transform, "OPTIONS", controller.OptionsButton);

		BigWin bigWin = Ui("BigWin", table.transform, typeof(BigWin)).GetComponent<BigWin>();
		bigWin.num_0 = SceneKit.Art("digit_0");
		bigWin.num_1 = SceneKit.Art("digit_1");
		bigWin.num_2 = SceneKit.Art("digit_2");
		bigWin.num_3 = SceneKit.Art("digit_3");
		bigWin.num_4 = SceneKit.Art("digit_4");
		bigWin.num_5 = SceneKit.Art("digit_5");
		bigWin.num_6 = SceneKit.Art("digit_6");
		bigWin.num_7 = SceneKit.Art("digit_7");
		bigWin.num_8 = SceneKit.Art("digit_8");
		bigWin.num_9 = SceneKit.Art("digit_9");
		// Five digit slots run from ten-thousands down to ones, with the comma between thousands
		// and hundreds, laying out a number such as 12,345. Their sprites start empty, and num_0
		// to num_9 supply the digits.
		bigWin.numImg_4 = Picture("TenThousands", bigWin.transform, null);
		bigWin.numImg_3 = Picture("Thousands", bigWin.transform, null);
		bigWin.comma = Picture("Comma", bigWin.transform, "comma");
		bigWin.numImg_2 = Picture("Hundreds", bigWin.transform, null);
		bigWin.numImg_1 = Picture("Tens", bigWin.transform, null);
		bigWin.numImg_0 = Picture("Ones", bigWin.transform, null);
		bigWin.gameObject.SetActive(false);

		// Help: three pages
		Canvas helpCanvas = CanvasNode("HelpCanvas", false);
		HelpController helpController = helpCanvas.gameObject.AddComponent<HelpController>();
		helpController.MainCanvas = mainCanvas;
		helpController.HelpCanvas = helpCanvas;
		PageSlider pages = helpCanvas.gameObject.AddComponent<PageSlider>();
		pages.PageContents = new[]
		{
			Label("Page1", helpCanvas.transform, "Choose a bet and press Deal. Tap the cards to hold, then Draw.").gameObject,
			Label("Page2", helpCanvas.transform, "A hand pays by the paytable: from a pair of Jacks or better up to a Royal Flush.").gameObject,
			Label("Page3", helpCanvas.transform, "After a win press Double and pick a card: higher than the dealer's doubles the win. Collect takes it.").gameObject,
		};
		pages.Indicators = new[] { Picture("Indicator1", helpCanvas.transform, null), Picture("Indicator2", helpCanvas.transform, null), Picture("Indicator3", helpCanvas.transform, null) };
		pages.CurrentPageSprite = SceneKit.Art("page_current");
		pages.HiddenPageSprite = SceneKit.Art("page_hidden");
		// MinPage and MaxPage bound three pages, indices 0 to 2, matching the three PageContents
		// and three Indicators.
		pages.MinPage = 0;
		pages.MaxPage = 2;
		pages.PreviousButton = Button("PreviousPage", helpCanvas.transform, "<", pages.PrevPage);
		pages.NextButton = Button("NextPage", helpCanvas.transform, ">", pages.NextPage);
		Button helpBack = Button("HelpBack", helpCanvas.transform, "BACK", helpController.BackButton);

		// Options: sound, music, vibration, language
		Canvas optionsCanvas = CanvasNode("OptionsCanvas", false);
		OptionsController optionsController = optionsCanvas.gameObject.AddComponent<OptionsController>();
		optionsController.MainCanvas = mainCanvas;
		optionsController.OptionsCanvas = optionsCanvas;
		optionsController.MusicSource = music;
		optionsController.SoundOnSprite = SceneKit.Art("sound_on");
		optionsController.SoundOffSprite = SceneKit.Art("sound_off");
		optionsController.MusicOnSprite = SceneKit.Art("music_on");
		optionsController.MusicOffSprite = SceneKit.Art("music_off");
		optionsController.VibrationOnSprite = SceneKit.Art("vibration_on");
		optionsController.VibrationOffSprite = SceneKit.Art("vibration_off");
		optionsController.SoundButtonImage = Button("SoundButton", optionsCanvas.transform, null, optionsController.ToggleSound).GetComponent<Image>();
		optionsController.MusicButtonImage = Button("MusicButton", optionsCanvas.transform, null, optionsController.ToggleMusic).GetComponent<Image>();
		optionsController.VibrationButtonImage = Button("VibrationButton", optionsCanvas.transform, null, optionsController.ToggleVibration).GetComponent<Image>();
		// English is the only language offered.
		Button("English", optionsCanvas.transform, "English", () => languages.SetCurrentLanguage("English"));
		Button optionsBack = Button("OptionsBack", optionsCanvas.transform, "BACK", optionsController.BackButton);

		// Error screen
		Canvas errorCanvas = CanvasNode("ErrorCanvas", true);
		ErrorObject error = errorCanvas.gameObject.AddComponent<ErrorObject>();
		error.ErrorBase = Ui("ErrorBase", errorCanvas.transform);
		error.ErrorHeader = Label("Header", error.ErrorBase.transform, "");
		error.ErrorDescription = Label("Description", error.ErrorBase.transform, "");
		error.ErrorCode = Label("Code", error.ErrorBase.transform, "");
		Button("ErrorAction", error.ErrorBase.transform, "OK", error.ButtonMethod);
		Button restart = Button("ErrorButton", error.ErrorBase.transform, "Restart", state.RestartGame);
		error.ErrorBase.SetActive(false);

		// On top: the loading spinner and the advert
		Canvas overlay = CanvasNode("OverlayCanvas", true);
		GameObject loading = Picture("Loading", overlay.transform, "loading").gameObject;
		loading.SetActive(false);
		GameObject advert = Ui("Advert", overlay.transform, typeof(AdController));
		AdController adController = advert.GetComponent<AdController>();
		Ui("AdImage", advert.transform, typeof(RawImage));
		Button("AdClick", advert.transform, null, adController.Click);
		Button("AdClose", advert.transform, "X", adController.Exit);
		// Passing true reaches every graphic of the advert. They are disabled, not deactivated, so
		// the objects and AdController stay active while nothing shows.
		foreach (Graphic graphic in advert.GetComponentsInChildren<Graphic>(true))
			graphic.enabled = false;
		SceneKit.Wire(adController.AdReadyEvent, (UnityAction)controller.AdReady);

		controller.paytable = paytable;
		controller.MainCanvas = mainCanvas;
		controller.HelpCanvas = helpCanvas;
		controller.OptionsCanvas = optionsCanvas;
		controller.Card1 = cards[0];
		controller.Card2 = cards[1];
		controller.Card3 = cards[2];
		controller.Card4 = cards[3];
		controller.Card5 = cards[4];
		controller.PlayerHandManager = hand;
		controller.DealButton = deal.gameObject;
		controller.BetManager = betLimits;
		controller.updateBalanceScript = balance;
		controller.updateWinScript = winField;
		controller.BigWinScript = bigWin;
		controller.ProgressPanel = progressPanel;
		controller.ProgressText = progressText;
		controller.StartButton = startButton.gameObject;
		controller.serverInteraction = interaction;

		state.MainCanvas = mainCanvas;
		state.ErrorCanvas = errorCanvas;
		// The restart button sits under ErrorBase, which is made inactive above, so
		// includeInactive must be true to find its Text.
		state.ErrorButton = restart.GetComponentInChildren<Text>(true);
		state.SplashCanvas = splashCanvas;
		state.ErrorText = error.ErrorDescription;
		state.ProgressPanel = progressPanel;
		state.StartButton = startButton.gameObject;
		state.Controller = controller;
		state.serverInteraction = interaction;
		state.loading = loading;

		LanguageChanger changer = controllerObject.AddComponent<LanguageChanger>();
		// textObjects and languageKeys are parallel arrays of 11, where the key at each index
		// names the text at the same index; both back buttons share "button_back". Reorder one and
		// the other must follow. The start button is inactive, and GetComponentInChildren skips
		// inactive objects unless passed true.
		changer.textObjects = new[]
		{
			startButton.GetComponentInChildren<Text>(true), deal.GetComponentInChildren<Text>(), draw.GetComponentInChildren<Text>(),
			collect.GetComponentInChildren<Text>(), doubleUp.GetComponentInChildren<Text>(), help.GetComponentInChildren<Text>(),
			options.GetComponentInChildren<Text>(), creditsLabel, winLabel, helpBack.GetComponentInChildren<Text>(), optionsBack.GetComponentInChildren<Text>(),
		};
		changer.languageKeys = new[]
		{
			"splash_start_game", "button_deal", "button_draw", "button_collect", "button_double", "button_help",
			"button_options", "label_credits", "label_win", "button_back", "button_back",
		};
	}

	static MimicButtonState Mimic(Button button, Button mimicked)
	{
		MimicButtonState mimic = button.gameObject.AddComponent<MimicButtonState>();
		mimic.buttonToMimic = mimicked;
		mimic.SubItem = Picture("Arrow", button.transform, "arrow");
		return mimic;
	}
}
