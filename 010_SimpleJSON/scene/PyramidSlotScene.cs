/*
 * Builds the pyramid slot scene entirely from code and fills in the fields that the game's
 * components read. Build creates the camera, the input and the logic objects. It then passes the
 * GameController, UIController, HudController and the logic root to builders that each create one
 * part of the scene. Small helpers wrap SceneKit so that every world node, canvas node, image,
 * label, button, sound and sprite clip is made the same way. The static tables (column heights,
 * paylines, wheel slices, mummy clips) shape the pyramid, the payline block indices, the wheel
 * labels and the mummy's clip list, so they must stay in step with each other. Build has to call
 * its builders in its own order, because later builders read objects that earlier ones made.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The pyramid slot's scene, built in code in place of the editor's scene: the objects its code reaches, their
/// inspector fields filled, its buttons wired. It plays as a scene added to the lobby, whose Server and
/// EnumeratorManager it uses. The world (camera units) holds the pyramid, its paylines, the mummy, the scenery
/// and, below, the bonus wheel; overlay canvases hold the HUD, the splash, the settings, the error, the advert
/// and the blackout. Placeholder art: the block on column c, row r (from the bottom) is
/// Pyramid/Column{c}/Row{r}/Block, its sprite "symbol{n}" ("symbol7" is the scatter); payline n is Paylines/Payline{n}
/// (its markers Line{n}), the "+N" of its win Payline{n}/Letters/Holder/Letter{i} with sprites "win +", "win 0" ..
/// "win 9"; the mummy's sprite names the clip it plays.
/// </summary>
public static class PyramidSlotScene
{
	public const string SceneName = "PyramidSlotScene";
	/// <summary>The game id the game's code sends (ServerInteractionAsync._gameId), also the server's catalogue entry.</summary>
	public const int GameId = 11;

	/// <summary>
	/// Number of symbol sprites loaded, symbol0 to symbol7. Index 7 is the scatter, which Pyramid's
	/// starting layout avoids by taking place indices modulo Symbols - 1.
	/// </summary>
	const int Symbols = 8;
	/// <summary>
	/// World units between neighbouring block centres, both across and up. PaylineController
	/// receives the same value as Blocksize.
	/// </summary>
	const float BlockSize = 1.2f;
	/// <summary>
	/// Blocks per column from left to right, 19 in all. Places, the payline block indices and the
	/// markers' split are all built from this table, and every row in Lines must stay below its
	/// column's height here.
	/// </summary>
	static readonly int[] Heights = { 3, 4, 5, 4, 3 };

	/// <summary>The paylines: the row (from the bottom) of each column (the server stand-in pays the same lines).</summary>
	static readonly int[][] Lines =
	{
		new[] { 0, 0, 0, 0, 0 }, new[] { 1, 1, 1, 1, 1 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
		new[] { 2, 1, 0, 1, 2 }, new[] { 1, 2, 3, 2, 1 }, new[] { 2, 3, 4, 3, 2 }, new[] { 0, 0, 1, 0, 0 },
		new[] { 2, 2, 1, 2, 2 }, new[] { 1, 0, 0, 0, 1 }
	};

	/// <summary>The wheel's slices, coins per coin bet on a line (the server stand-in pays the same).</summary>
	static readonly int[] WheelAmounts = { 10, 20, 5, 50, 15, 25, 100, 10, 30, 5, 40, 20, 200 };

	/// <summary>The mummy's clips, by the index MummyController plays; each but the walk and the joy jump returns to idle.</summary>
	static readonly string[] MummyClips = { "walk", "wave", "stand", "idle", "land", "tap foot", "yawn", "angry", "happy", "joy jump", "giggle", "look at watch" };

	/// <summary>
	/// Thin wrappers over SceneKit so the builders stay short. Node makes a plain world GameObject
	/// and Ui makes one meant to sit under a canvas.
	/// </summary>
	static GameObject Node(string name, Transform parent, params Type[] components)
	{
		return SceneKit.Node(name, parent, components);
	}

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		return SceneKit.UiNode(name, parent, components);
	}

	/// <summary>
	/// Makes a canvas node, then sets its position (x, y) and size (w, h) through SceneKit.Place as
	/// two Vector2s.
	/// </summary>
	static GameObject Placed(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
	{
		GameObject go = Ui(name, parent, components);
		SceneKit.Place(go, new Vector2(x, y), new Vector2(w, h));
		return go;
	}

	/// <summary>
	/// Every label gets the same fixed 300 by 60 box, including the long pay rule texts in
	/// Settings.
	/// </summary>
	static Text Label(string name, Transform parent, float x, float y, string text)
	{
		Text t = Placed(name, parent, x, y, 300f, 60f, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A placed Image. A null art leaves the sprite empty, as it is for BottomBarDetail,
	/// WinBannerBg and Win.
	/// </summary>
	static Image Picture(string name, Transform parent, float x, float y, float w, float h, string art)
	{
		Image image = Placed(name, parent, x, y, w, h, typeof(Image)).GetComponent<Image>();
		image.sprite = art != null ? SceneKit.Art(art) : null;
		return image;
	}

	/// <summary>
	/// Makes a 160 by 80 Image with a Button and, when given, a child Text named Label. When click
	/// is null nothing is wired, so the caller can wire a handler that takes an argument, as the
	/// coin size buttons do.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, string label, UnityAction click)
	{
		GameObject go = Placed(name, parent, x, y, 160f, 80f, typeof(Image), typeof(Button));
		if (label != null)
			Label("Label", go.transform, 0f, 0f, label);
		if (click != null)
			SceneKit.Wire(go.GetComponent<Button>().onClick, click);
		return go;
	}

	/// <summary>
	/// A root canvas with a GraphicRaycaster so its buttons receive clicks. Its sortingOrder stays
	/// at the default unless a builder sets it.
	/// </summary>
	static GameObject Canvas(string name)
	{
		return Node(name, null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
	}

	/// <summary>
	/// A world sprite at a local position. The node name and the art name are separate, and a null
	/// art gives an empty renderer, as for the pyramid blocks and the win letters.
	/// </summary>
	static SpriteRenderer Sprite(string name, Transform parent, Vector3 position, string art)
	{
		SpriteRenderer sprite = Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		sprite.transform.localPosition = position;
		sprite.sprite = art != null ? SceneKit.Art(art) : null;
		return sprite;
	}

	static TextMesh Words(string name, Transform parent, Vector3 position, string text)
	{
		TextMesh words = Node(name, parent, typeof(TextMesh)).GetComponent<TextMesh>();
		words.transform.localPosition = position;
		words.text = text;
		return words;
	}

	/// <summary>
	/// The node name doubles as the sound name passed to SceneKit.Sound, with the given length in
	/// seconds. playOnAwake is off, so no source sounds when the scene starts.
	/// </summary>
	static AudioSource Audio(string name, Transform parent, float seconds)
	{
		AudioSource source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = SceneKit.Sound(name, seconds);
		return source;
	}

	/// <summary>
	/// A single frame takes the art of exactly that name. Several frames take the name plus a space
	/// as a prefix, so Clip("flame", 2, ...) asks for SceneKit.Art("flame ", 2). loop and afterDone
	/// are stored as given.
	/// </summary>
	static Clips Clip(string name, int frames, int fps, bool loop, int afterDone)
	{
		Clips clip = new Clips { name = name, fps = fps, loop = loop, afterDone = afterDone };
		clip.Frames = frames == 1 ? new[] { SceneKit.Art(name) } : SceneKit.Art(name + " ", frames);
		return clip;
	}

	/// <summary>
	/// The camera comes first because GameController and UIController take it. Hud runs before
	/// Settings and Tutorial because both read its buttons and texts.
	/// </summary>
	public static void Build()
	{
		GameObject camera = Node("Main Camera", null, typeof(Camera), typeof(Animator));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.GetComponent<Camera>().orthographic = true;
		// The camera's animator rests in Still. On Shake it plays the half-second Shake clip, then
		// returns to Still through an exit transition.
		RuntimeAnimatorController shake = SceneKit.Controller("CameraShake", "Still", SceneKit.Clip("Still", 1f, WrapMode.Loop), SceneKit.Clip("Shake", 0.5f));
		SceneKit.Transition(shake, "", "Shake", "Shake");
		SceneKit.ExitTransition(shake, "Shake", "Still");
		camera.GetComponent<Animator>().runtimeAnimatorController = shake;
		Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
		Node("ParameterObject", null, typeof(ParameterScript));

		// The game's logic; each sets its static instance in Awake
		Transform logic = Node("PyramidGame", null).transform;
		GameController game = Node("GameController", logic, typeof(GameController)).GetComponent<GameController>();
		game.CameraObj = camera;
		Node("ServerInteraction", logic, typeof(ServerInteractionAsync));
		UIController ui = Node("UIController", logic, typeof(UIController)).GetComponent<UIController>();
		ui.CameraAnimator = camera.GetComponent<Animator>();
		// StatTracker receives this scene's GameId, the same constant the server's catalogue uses.
		Node("StatTracker", logic, typeof(StatTracker)).GetComponent<StatTracker>().GameId = GameId;
		Node("DeviceChange", logic, typeof(DeviceChange));
		Node("SaveData", logic, typeof(SaveData));
		Sounds(logic);

		// The blackout and the signal lie over everything
		GameObject top = Canvas("PyramidBlackout");
		// Sorting order 10 is the highest set anywhere in Build (advert 8, error 5, the rest
		// default), so the blackout and the signal draw over every other canvas.
		top.GetComponent<Canvas>().sortingOrder = 10;
		game.Blackout = Ui("Blackout", top.transform, typeof(Image)).GetComponent<Image>();
		// The signal image starts with the good sprite, which is also stored as goodSig. The
		// medium and bad sprites are loaded separately.
		NetSignalIndi signal = Picture("Signal", top.transform, -480f, 900f, 60f, 60f, "signal good").gameObject.AddComponent<NetSignalIndi>();
		signal.netSigIndi_Img = signal.GetComponent<Image>();
		signal.goodSig = signal.netSigIndi_Img.sprite;
		signal.medSig = SceneKit.Art("signal medium");
		signal.badSig = SceneKit.Art("signal bad");

		// Scenery needs the game and UI controllers made above. Hud returns the controller that
		// Settings and Tutorial then use.
		Scenery(game, ui);
		Pyramid(logic);
		HudController hud = Hud(game);
		Splash(logic);
		Settings(hud);
		Tutorial(logic, hud);
		Bonus(logic);
		Error();
		Advert(game);
	}

	static void Sounds(Transform logic)
	{
		// Every source is a child of the SoundController's node. Some node names differ from their
		// fields: Thunderclap's sound is named Thunder and BlockLanding's is named BlockLand.
		// Clicks holds two sources in this order: Click, then Crumble.
		SoundController sound = Node("Sound", logic, typeof(SoundController)).GetComponent<SoundController>();
		Transform t = sound.transform;
		sound.Music = Audio("Music", t, 60f);
		sound.WinMusic = Audio("WinMusic", t, 30f);
		sound.Thunderclap = Audio("Thunder", t, 2f);
		sound.MummyHappy = Audio("MummyHappy", t, 1f);
		sound.MummyImpatient = Audio("MummyImpatient", t, 1f);
		sound.MummyAngry = Audio("MummyAngry", t, 1f);
		sound.CoinSound = Audio("Coin", t, 0.3f);
		sound.CoinLoop = Audio("CoinLoop", t, 1f);
		sound.BlockLanding = Audio("BlockLand", t, 0.2f);
		sound.Clicks = new[] { Audio("Click", t, 0.1f), Audio("Crumble", t, 0.5f) };
	}

	/// <summary>The desert for either orientation, the drifting eagles, clouds and camels, the sun rays and the mummy.</summary>
	static void Scenery(GameController game, UIController ui)
	{
		Transform world = Node("Scenery", null).transform;
		game.GameScenery = world.gameObject;
		// Each orientation gets its own container with its own desert, and UIController holds both
		// containers. The deserts sit at z 5, behind the pyramid and the mummy at z 0 as seen from
		// the camera at z -10.
		ui.GameSceneryHorizontalContainer = Node("SceneryLandscape", world).gameObject;
		Sprite("Desert", ui.GameSceneryHorizontalContainer.transform, new Vector3(0f, 0f, 5f), "desert landscape");
		ui.GameSceneryVerticalContainer = Node("SceneryPortrait", world).gameObject;
		Sprite("Desert", ui.GameSceneryVerticalContainer.transform, new Vector3(0f, 0f, 5f), "desert portrait");

		// Eagles and camels come from the left and clouds from the right. The last argument
		// becomes each spawner's TopPadding.
		game.Eagles = Spawner("Eagles", world, "eagle", SpawnSide.Left, 0.5f);
		game.Clouds = Spawner("Clouds", world, "cloud", SpawnSide.Right, 1.5f);
		game.Camels = Spawner("Camels", world, "camel", SpawnSide.Left, 5f);

		game.Sunrays = Rays("Sunrays", world, Vector3.zero, Common.CameraPosition.Game);
		// There are two ray sets: one at the origin for the Game camera position and one 100 units
		// up for the Splash position.
		game.SunraysSplash = Rays("SunraysSplash", world, new Vector3(0f, 100f, 0f), Common.CameraPosition.Splash);

		// The mummy walks in from the left to its place for the orientation
		GameObject mummy = Node("Mummy", world, typeof(SpriteRenderer), typeof(SpriteAnimation), typeof(BoxCollider2D), typeof(MummyController));
		// The mummy starts on its landscape mark at (-6, -3.5).
		mummy.transform.position = new Vector3(-6f, -3.5f, 0f);
		SpriteAnimation animation = mummy.GetComponent<SpriteAnimation>();
		animation.Clips = new Clips[MummyClips.Length];
		for (int i = 0; i < MummyClips.Length; i++)
		{
			// Walk (0), idle (3) and joy jump (9) are the looping clips.
			bool loops = i == 0 || i == 3 || i == 9;
			// Looping clips, wave (1) and stand (2) get afterDone -1. Every other clip gets 3, the
			// index of idle in MummyClips, so reordering MummyClips must keep idle at index 3.
			// Each clip is one frame, named "mummy " plus its entry.
			animation.Clips[i] = Clip("mummy " + MummyClips[i], 1, 1, loops, loops || i == 1 || i == 2 ? -1 : 3);
		}
		// Before any clip plays, the renderer shows the stand frame, clip index 2.
		mummy.GetComponent<SpriteRenderer>().sprite = animation.Clips[2].Frames[0];
		mummy.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 2.5f);
		MummyController controller = mummy.GetComponent<MummyController>();
		controller.MummyAnimation = animation;
		controller.Mummy = mummy.GetComponent<SpriteRenderer>();
		controller.Shadow = Sprite("Shadow", mummy.transform, new Vector3(0f, -1.2f, 0f), "mummy shadow");
		controller.WalkSpeed = 0.5f;
		// Both marks are RectTransforms under the world root and are placed by world position
		// rather than by anchors.
		controller.MummyPositionLandscape = (RectTransform)Node("MummyPositionLandscape", world, typeof(RectTransform)).transform;
		controller.MummyPositionLandscape.position = new Vector3(-6f, -3.5f, 0f);
		controller.MummyPositionPortrait = (RectTransform)Node("MummyPositionPortrait", world, typeof(RectTransform)).transform;
		controller.MummyPositionPortrait.position = new Vector3(-2.5f, -6.3f, 0f);

		// The storm cloud it comes with
		GameObject sky = Canvas("PyramidSky");
		// The cloud and its swirl share one rectangle. The two lightning bolts sit 50 units to
		// either side of the cloud's x and 100 lower.
		controller.Cloud = Picture("Cloud", sky.transform, -300f, -500f, 400f, 200f, "storm cloud");
		controller.Cloud2 = Picture("Cloud2", sky.transform, -300f, -500f, 400f, 200f, "storm cloud swirl");
		controller.Lightning = Picture("Lightning", sky.transform, -350f, -600f, 100f, 300f, "lightning");
		controller.Lightning2 = Picture("Lightning2", sky.transform, -250f, -600f, 100f, 300f, "lightning");
	}

	/// <summary>
	/// Builds a spawner whose spawned objects become children of the spawner itself, with at most
	/// three visible at a time per SpawnObjectVisibleAmount.
	/// </summary>
	static BackgroundSpawnController Spawner(string name, Transform world, string art, SpawnSide side, float padding)
	{
		BackgroundSpawnController spawner = Node(name, world, typeof(BackgroundSpawnController)).GetComponent<BackgroundSpawnController>();
		spawner.SpawnSide = side;
		// The spawned object is a loose sprite made without a parent and then handed to
		// SceneKit.Prefab.
		spawner.SpawnObject = SceneKit.Prefab(Sprite(art, null, Vector3.zero, art).gameObject);
		spawner.SpawnObjectHolder = spawner.transform;
		// Min stays below max for both sides. Left spawns move at +0.005 to +0.01 and right spawns
		// at -0.01 to -0.005, so the sign sets the direction of travel.
		spawner.SpawnObjectMinSpeed = side == SpawnSide.Left ? 0.005f : -0.01f;
		spawner.SpawnObjectMaxSpeed = side == SpawnSide.Left ? 0.01f : -0.005f;
		spawner.SpawnObjectMinSize = 0.5f;
		spawner.SpawnObjectMaxSize = 1f;
		spawner.TopPadding = padding;
		spawner.SpawnObjectVisibleAmount = 3;
		return spawner;
	}

	/// <summary>
	/// Builds one ray set tied to a camera position, with a pause of at most 2 seconds between rays
	/// and a ray speed of 0.5.
	/// </summary>
	static SunRayController Rays(string name, Transform world, Vector3 position, Common.CameraPosition screen)
	{
		SunRayController rays = Node(name, world, typeof(SunRayController)).GetComponent<SunRayController>();
		rays.transform.position = position;
		rays.Position = screen;
		rays.MaxRayWait = 2f;
		rays.RaySpeed = 0.5f;
		// Three rays, at local x -1, 0 and 1, 4 units up and at z 4.
		rays.Rays = new System.Collections.Generic.List<SpriteRenderer>();
		for (int i = 0; i < 3; i++)
			rays.Rays.Add(Sprite("Ray" + i, rays.transform, new Vector3(i - 1f, 4f, 4f), "sun ray"));
		return rays;
	}

	/// <summary>The pyramid's places column by column from the bottom, the paylines over them and the scatter's "+N".</summary>
	static void Pyramid(Transform logic)
	{
		PyramidController pyramid = Node("Pyramid", null, typeof(PyramidController)).GetComponent<PyramidController>();
		pyramid.LandscapePosition = new Vector3(0f, -3.2f, 0f);
		pyramid.PortraitPosition = new Vector3(0f, -3f, 0f);
		// The pyramid starts at its portrait position. LandscapePosition is only stored here.
		pyramid.transform.position = pyramid.PortraitPosition;
		pyramid.ColumnHeights = Heights;
		pyramid.Symbols = SceneKit.Art("symbol", Symbols);
		// Places holds one entry per block: 3 + 4 + 5 + 4 + 3 = 19.
		int count = 0;
		foreach (int h in Heights)
			count += h;
		pyramid.Places = new PaylineBlock[count];
		int index = 0;
		// Places is filled column by column, bottom row first, so each column starts at the sum of
		// the heights before it: 0, 3, 7, 12, 16. The payline block indices below rely on this
		// order.
		for (int column = 0; column < Heights.Length; column++)
		{
			Transform col = Node("Column" + column, pyramid.transform).transform;
			for (int row = 0; row < Heights[column]; row++)
			{
				PaylineBlock place = Node("Row" + row, col, typeof(PaylineBlock)).GetComponent<PaylineBlock>();
				// Column 2 is centred at x 0, so the columns lie at -2.4, -1.2, 0, 1.2 and 2.4.
				// Row r sits r * 1.2 above the pyramid's origin.
				place.transform.localPosition = new Vector3((column - 2) * BlockSize, row * BlockSize, 0f);
				place.Column = column;
				place.Row = row;
				place.Block = Sprite("Block", place.transform, Vector3.zero, null);
				// Starting symbols cycle through indices 0 to 6 by place index and never reach the
				// scatter at 7. For example, place 9 gets 9 % 7 = 2, which is symbol2.
				place.Block.sprite = pyramid.Symbols[index % (Symbols - 1)];
				pyramid.Places[index++] = place;
			}
		}

		PaylineController paylines = Node("PaylineController", logic, typeof(PaylineController)).GetComponent<PaylineController>();
		paylines.Blocksize = BlockSize;
		Transform lines = Node("Paylines", null).transform;
		// One coin object with a particle system of 1 second, which DestroyParticles times from
		// the start. It goes through SceneKit.Prefab and is shared by every payline's WinLetters.
		GameObject coin = Node("Coin", null, typeof(SpriteRenderer), typeof(ParticleSystem), typeof(DestroyParticles));
		coin.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("coin");
		ParticleSystem.MainModule sparkle = coin.GetComponent<ParticleSystem>().main;
		sparkle.duration = 1f;
		coin.GetComponent<DestroyParticles>().AutoStartTimer = true;
		coin.GetComponent<DestroyParticles>().LongestRunner = coin.GetComponent<ParticleSystem>();
		SceneKit.Prefab(coin);
		for (int i = 0; i < Lines.Length; i++)
		{
			Payline line = Node("Payline" + (i + 1), lines, typeof(Payline)).GetComponent<Payline>();
			line.Blocks = new int[Heights.Length];
			int first = 0;
			for (int column = 0; column < Heights.Length; column++)
			{
				line.Blocks[column] = first + Lines[i][column];
				first += Heights[column];
			}
			// Each line gets four segments, one between each pair of neighbouring columns, all
			// inactive at first.
			for (int piece = 0; piece < Heights.Length - 1; piece++)
			{
				PaylineObject segment = Node("Piece" + piece, line.transform, typeof(PaylineObject)).GetComponent<PaylineObject>();
				segment.PaylineBegin = Sprite("Begin", segment.transform, Vector3.zero, "payline end");
				// Only the middle sprite differs per line (payline 1 to payline 10); both ends of
				// every segment use payline end.
				segment.PaylineMiddle = Sprite("Middle", segment.transform, Vector3.zero, "payline " + (i + 1));
				segment.PaylineEnd = Sprite("End", segment.transform, Vector3.zero, "payline end");
				segment.gameObject.SetActive(false);
				line.PaylineObjects.Add(segment);
			}
			line.Letters = Letters(line, coin);
			paylines.Paylines.Add(line);
		}
		// The scatter line has no blocks and no segments, only its own letters.
		pyramid.ScatterPayline = Node("Scatter", lines, typeof(Payline)).GetComponent<Payline>();
		pyramid.ScatterPayline.Blocks = new int[0];
		pyramid.ScatterPayline.Letters = Letters(pyramid.ScatterPayline, coin);
	}

	/// <summary>A "+N" of up to five digits that a win slides along its payline, hidden until it shows.</summary>
	static WinLetters Letters(Payline line, GameObject coin)
	{
		WinLetters letters = Node("Letters", line.transform, typeof(WinLetters)).GetComponent<WinLetters>();
		// The ten digit sprites come back in index order, so WinLetterN gets digit N.
		Sprite[] digits = SceneKit.Art("win ", 10);
		letters.WinLetter0 = digits[0];
		letters.WinLetter1 = digits[1];
		letters.WinLetter2 = digits[2];
		letters.WinLetter3 = digits[3];
		letters.WinLetter4 = digits[4];
		letters.WinLetter5 = digits[5];
		letters.WinLetter6 = digits[6];
		letters.WinLetter7 = digits[7];
		letters.WinLetter8 = digits[8];
		letters.WinLetter9 = digits[9];
		letters.WinLetterPlus = SceneKit.Art("win +");
		letters.Holder = Node("Holder", letters.transform).transform;
		letters.Letters = new System.Collections.Generic.List<SpriteRenderer>();
		// Six slots, 0.3 apart inside the holder: room for a plus and up to five digits. Each slot
		// has no sprite and stays disabled until a win shows.
		for (int i = 0; i < 6; i++)
		{
			SpriteRenderer letter = Sprite("Letter" + i, letters.Holder, new Vector3(i * 0.3f, 0f, -1f), null);
			letter.enabled = false;
			letters.Letters.Add(letter);
		}
		letters.letterDifference = 0.15f;
		letters.BG = Sprite("Glow", letters.transform, new Vector3(0f, 0f, -0.5f), "win glow");
		letters.BG.enabled = false;
		letters.CoinPrefab = coin;
		letters.MyPayline = line;
		return letters;
	}

	/// <summary>The HUD: the bar with balance, bet and win, the spin button for either orientation, the settings button, the payline markers and the win banner.</summary>
	static HudController Hud(GameController game)
	{
		GameObject canvas = Canvas("PyramidHud");
		HudController hud = Ui("Hud", canvas.transform, typeof(HudController)).GetComponent<HudController>();
		hud.MainCanvas = (RectTransform)canvas.transform;
		hud.Canvas = canvas.GetComponent<Canvas>();
		hud.TextColour = Color.white;
		hud.HeaderColour = new Color(1f, 0.85f, 0.4f, 1f);
		hud.BottomBarDetailColor = new Color(1f, 0.85f, 0.4f, 1f);
		hud.InactiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		Transform t = hud.transform;

		// The bar and its detail are built with width 0. Bottom then stretches them, so their
		// width follows the screen while the heights of 160 and 100 stay.
		hud.BottomBar = Picture("BottomBar", t, 0f, 0f, 0f, 160f, "bottom bar");
		Bottom(hud.BottomBar.rectTransform, 0f);
		hud.BottomBarDetail = Picture("BottomBarDetail", t, 0f, 0f, 0f, 100f, null);
		Bottom(hud.BottomBarDetail.rectTransform, 0f);
		hud.InfoTextCenter = (RectTransform)Ui("InfoText", t).transform;
		Bottom(hud.InfoTextCenter, 10f);
		// After Bottom, a sizeDelta x of -20 leaves the text row 10 short of each screen edge; the
		// row is 140 tall and sits 10 above the bottom.
		hud.InfoTextCenter.sizeDelta = new Vector2(-20f, 140f);
		// Credits, bet and win form columns at x -330, 0 and 330, with each header 60 above its
		// value.
		hud.BalanceHeader = Label("BalanceHeader", hud.InfoTextCenter, -330f, 40f, "CREDITS");
		hud.BalanceText = Label("Balance", hud.InfoTextCenter, -330f, -20f, "0");
		hud.BetHeader = Label("BetHeader", hud.InfoTextCenter, 0f, 40f, "BET");
		hud.BetText = Label("Bet", hud.InfoTextCenter, 0f, -20f, "0");
		hud.WinHeader = Label("WinHeader", hud.InfoTextCenter, 330f, 40f, "WIN");
		hud.WinText = Label("Win", hud.InfoTextCenter, 330f, -20f, "0");

		hud.SpinHorizontal = Spin("SpinHorizontal", t, new Vector2(1f, 0.5f), new Vector2(-60f, 0f));
		// The arrow fields are found by the child names Arrow and ArrowHead that Spin creates. If
		// either name changes in Spin, Find returns null and these lines throw.
		hud.SpinHorizontalArrow = hud.SpinHorizontal.transform.Find("Arrow").GetComponent<Image>();
		hud.SpinHorizontalArrowChild = hud.SpinHorizontalArrow.transform.Find("ArrowHead").GetComponent<Image>();
		// The landscape button hangs at the middle of the right edge, 60 in. The portrait button
		// sits in the bottom-right corner, 50 in from each edge.
		hud.SpinVertical = Spin("SpinVertical", t, new Vector2(1f, 0f), new Vector2(-50f, 50f));
		hud.SpinVerticalArrow = hud.SpinVertical.transform.Find("Arrow").GetComponent<Image>();
		hud.SpinVerticalArrowChild = hud.SpinVerticalArrow.transform.Find("ArrowHead").GetComponent<Image>();

		// The payline markers: both sides of the pyramid in landscape, a container a side in portrait
		hud.PaylineHorizontalContainer = Ui("PaylinesLandscape", t);
		hud.PaylineVerticalContainer1 = Ui("PaylinesLeft", t);
		hud.PaylineVerticalContainer2 = Ui("PaylinesRight", t);
		for (int i = 0; i < Lines.Length; i++)
		{
			bool left = i < Lines.Length / 2;
			float y = 300f - (i % (Lines.Length / 2)) * 120f;
			Marker(hud.PaylineHorizontalContainer.transform, i, left ? -560f : 560f, y);
			// Portrait markers sit 200 higher and closer in, at x ±470 rather than ±560.
			Marker((left ? hud.PaylineVerticalContainer1 : hud.PaylineVerticalContainer2).transform, i, left ? -470f : 470f, y + 200f);
		}

		// The settings button opens and closes the settings
		hud.SettingsButton = Picture("SettingsButton", t, 0f, 0f, 100f, 100f, "settings");
		RectTransform corner = hud.SettingsButton.rectTransform;
		// The button is anchored to the top-right corner, 70 in from both edges. The Button
		// component is added here but wired in Settings, so Hud must run first.
		corner.anchorMin = corner.anchorMax = Vector2.one;
		corner.anchoredPosition = new Vector2(-70f, -70f);
		hud.SettingsButton.gameObject.AddComponent<Button>();

		WinBanner(canvas, hud);
		return hud;
	}

	/// <summary>Stretches a HUD part along the bottom of the screen, 'y' above it.</summary>
	static void Bottom(RectTransform rt, float y)
	{
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = new Vector2(1f, 0f);
		rt.pivot = new Vector2(0.5f, 0f);
		// Keeps the height the caller set but zeroes the width, which with the stretched anchors
		// makes the width match the parent's.
		rt.sizeDelta = new Vector2(0f, rt.sizeDelta.y);
		rt.anchoredPosition = new Vector2(0f, y);
	}

	/// <summary>A spin button anchored at a screen edge, with its arrow (that fills while held) and arrow head.</summary>
	static Image Spin(string name, Transform parent, Vector2 anchor, Vector2 position)
	{
		Image button = Picture(name, parent, 0f, 0f, 180f, 180f, "spin button");
		RectTransform rt = button.rectTransform;
		// Anchor and pivot share one point, so the position is an offset from that edge or corner.
		rt.anchorMin = rt.anchorMax = rt.pivot = anchor;
		rt.anchoredPosition = position;
		Image arrow = Picture("Arrow", rt, 0f, 0f, 140f, 140f, "spin arrow");
		// The Filled type lets the arrow's fillAmount show a partly filled arrow.
		arrow.type = Image.Type.Filled;
		Picture("ArrowHead", arrow.transform, 0f, 0f, 140f, 140f, "spin arrow head");
		return button;
	}

	/// <summary>
	/// Marker n shows "payline marker" plus n + 1 and stores the zero-based index n in
	/// PaylineButton.Payline.
	/// </summary>
	static void Marker(Transform container, int payline, float x, float y)
	{
		PaylineButton marker = Picture("Line" + (payline + 1), container, x, y, 90f, 90f, "payline marker " + (payline + 1)).gameObject.AddComponent<PaylineButton>();
		marker.Payline = payline;
	}

	/// <summary>The big, huge and mega win banner with its flames and the amount.</summary>
	static void WinBanner(GameObject canvas, HudController hud)
	{
		WinController win = Ui("WinBanner", canvas.transform, typeof(WinController), typeof(Animator)).GetComponent<WinController>();
		win.MainCanvas = (RectTransform)canvas.transform;
		// This resizes the HUD canvas's own RectTransform to 1080 by 1920, the same transform
		// HudController holds as MainCanvas.
		win.MainCanvas.sizeDelta = new Vector2(1080f, 1920f);
		win.BottomBarDetail = hud.BottomBarDetail;
		win.SettingsButton = hud.SettingsButton;
		win.WinBannerBg = Picture("WinBannerBg", win.transform, 0f, 0f, 0f, 220f, null);
		win.WinBannerGlow = Picture("WinBannerGlow", win.transform, 0f, 0f, 600f, 600f, "win glow");
		win.WinBannerGlow.gameObject.SetActive(false);
		// The Win image starts disabled with no sprite. The big, huge and mega sprites are held
		// separately on WinController.
		win.Win = Picture("Win", win.transform, 0f, 40f, 600f, 200f, null);
		win.Win.enabled = false;
		win.BigWinSprite = SceneKit.Art("big win");
		win.HugeWinSprite = SceneKit.Art("huge win");
		win.MegaWinSprite = SceneKit.Art("mega win");
		win.WinAmount = Label("WinAmount", win.transform, 0f, -60f, "0");
		win.WinAmount.gameObject.SetActive(false);
		win.HugeWinTextColour = new Color(1f, 0.6f, 0.1f, 1f);
		win.MegaWinTextColour = new Color(1f, 0.2f, 0.1f, 1f);
		win.FlamesTopAnim = Flames("FlamesTop", win.transform, 140f, "flame");
		win.FlamesBottomAnim = Flames("FlamesBottom", win.transform, -140f, "flame");
		win.FlamesTopAnimMega = Flames("FlamesTopMega", win.transform, 190f, "mega flame");
		win.FlamesBottomAnimMega = Flames("FlamesBottomMega", win.transform, -190f, "mega flame");
		// The flame Images are fetched from the same objects that carry the ImageAnimations.
		win.FlamesTop = win.FlamesTopAnim.GetComponent<Image>();
		win.FlamesBottom = win.FlamesBottomAnim.GetComponent<Image>();
		win.FlamesTopMega = win.FlamesTopAnimMega.GetComponent<Image>();
		win.FlamesBottomMega = win.FlamesBottomAnimMega.GetComponent<Image>();

		// The banner rests in Hidden. Show plays ShowWinBanner and then holds Shown; Hide plays
		// HideWinBanner and then returns to Hidden. Both moving clips last 0.5 seconds.
		RuntimeAnimatorController banner = SceneKit.Controller("WinBanner", "Hidden", SceneKit.Clip("Hidden", 1f, WrapMode.Loop), SceneKit.Clip("ShowWinBanner", 0.5f), SceneKit.Clip("Shown", 1f, WrapMode.Loop), SceneKit.Clip("HideWinBanner", 0.5f));
		SceneKit.Transition(banner, "", "Show", "ShowWinBanner");
		SceneKit.ExitTransition(banner, "ShowWinBanner", "Shown");
		SceneKit.Transition(banner, "", "Hide", "HideWinBanner");
		SceneKit.ExitTransition(banner, "HideWinBanner", "Hidden");
		win.WinBanner = win.GetComponent<Animator>();
		win.WinBanner.runtimeAnimatorController = banner;
	}

	static ImageAnimation Flames(string name, Transform parent, float y, string art)
	{
		GameObject go = Placed(name, parent, 0f, y, 0f, 50f, typeof(Image), typeof(ImageAnimation));
		ImageAnimation flames = go.GetComponent<ImageAnimation>();
		// Each flame strip has one looping two-frame clip at 10 frames a second. The mega flames
		// sit 50 units further out than the plain ones.
		flames.Clips = new[] { Clip(art, 2, 10, true, -1) };
		return flames;
	}

	static void Splash(Transform logic)
	{
		// Both splash images and the status label sit under one Splash node, which starts
		// inactive.
		SplashController splash = Node("SplashController", logic, typeof(SplashController)).GetComponent<SplashController>();
		GameObject canvas = Canvas("PyramidSplash");
		splash.Splash = Ui("Splash", canvas.transform);
		splash.SplashLandscape = Picture("SplashLandscape", splash.Splash.transform, 0f, 0f, 1920f, 1080f, "splash landscape").gameObject;
		splash.SplashPortrait = Picture("SplashPortrait", splash.Splash.transform, 0f, 0f, 1080f, 1920f, "splash portrait").gameObject;
		Label("Title", splash.Splash.transform, 0f, 300f, "Pyramid");
		splash.Status = Label("Status", splash.Splash.transform, 0f, -600f, "");
		splash.Splash.SetActive(false);
	}

	/// <summary>The settings: paylines, bet per line, coin size, the sound, and what pays.</summary>
	static void Settings(HudController hud)
	{
		GameObject canvas = Canvas("PyramidSettings");
		SettingsController settings = canvas.AddComponent<SettingsController>();
		// The HUD's settings button toggles the panel through the same Settings handler the Close
		// button uses.
		SceneKit.Wire(hud.SettingsButton.GetComponent<Button>().onClick, (UnityAction)settings.Settings);
		settings.Panel = (RectTransform)Picture("SettingsPanel", canvas.transform, 0f, 0f, 900f, 900f, "settings panel").transform;
		Transform p = settings.Panel;
		Label("LinesHeader", p, 0f, 350f, "LINES");
		// The starting text of 10 matches the ten entries in Lines.
		settings.LinesText = Label("Lines", p, 0f, 290f, "10");
		Button("LinesDown", p, -250f, 290f, "-", settings.LinesDown);
		Button("LinesUp", p, 250f, 290f, "+", settings.LinesUp);
		Label("BetHeader", p, 0f, 200f, "BET PER LINE");
		settings.BetText = Label("BetPerLine", p, 0f, 140f, "1");
		Button("BetDown", p, -250f, 140f, "-", settings.BetDown);
		Button("BetUp", p, 250f, 140f, "+", settings.BetUp);
		Label("CoinSizeHeader", p, 0f, 50f, "COIN SIZE");
		settings.CoinSizeText = Label("CoinSize", p, 0f, -10f, "1");
		GameObject smaller = Button("CoinSizeDown", p, -250f, -10f, "-", null);
		// CoinSize takes a step, so each button is wired with its argument: -1 for smaller and +1
		// for larger.
		SceneKit.Wire(smaller.GetComponent<Button>().onClick, (UnityAction<int>)settings.CoinSize, -1);
		GameObject larger = Button("CoinSizeUp", p, 250f, -10f, "+", null);
		SceneKit.Wire(larger.GetComponent<Button>().onClick, (UnityAction<int>)settings.CoinSize, 1);
		settings.SoundToggle = Placed("SoundSwitch", p, 0f, -110f, 300f, 80f, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
		settings.SoundToggle.isOn = true;
		Label("Label", settings.SoundToggle.transform, 0f, 0f, "SOUND");
		// These pay rules are fixed strings and are not built from the tables above.
		Label("Pays", p, 0f, -220f, "3, 4 or 5 alike from the left on a line pay (symbol + 1) x 1, 3 or 10 coins a line bet");
		Label("ScatterPays", p, 0f, -290f, "3 or more eyes anywhere pay the bet x (eyes - 2); on the first drop they turn the bonus wheel");
		Button("SettingsClose", p, 0f, -380f, "Close", settings.Settings);
		settings.Panel.gameObject.SetActive(false);
	}

	/// <summary>The first-run tutorial: a dark cover, a hand pointing at each control in turn and a speech bubble.</summary>
	static void Tutorial(Transform logic, HudController hud)
	{
		TutorialController controller = Node("TutorialController", logic, typeof(TutorialController)).GetComponent<TutorialController>();
		GameObject tutorial = Node("Tutorial", null, typeof(BoxCollider2D), typeof(ButtonTutDisplay));
		// The tutorial root sits at z -8, between the camera at -10 and the scene at 0. It carries
		// a 40 by 40 world-unit collider, and the whole tutorial starts inactive.
		tutorial.transform.position = new Vector3(0f, 0f, -8f);
		tutorial.GetComponent<BoxCollider2D>().size = new Vector2(40f, 40f);
		ButtonTutDisplay display = tutorial.GetComponent<ButtonTutDisplay>();
		controller.Tutorial = display;
		controller.Cover = Sprite("Cover", tutorial.transform, Vector3.zero, "tutorial cover");
		display.tutCover = controller.Cover.gameObject;
		display.handObject = Node("Hand", tutorial.transform, typeof(Animation));
		// The hand's Animation receives three clips, and none plays automatically.
		Anim(display.handObject, "HandAnimIndi", "HandAnimTap", "HandAnimTapHold");
		Transform hand = Sprite("Hand", display.handObject.transform, Vector3.zero, "hand").transform;
		Sprite("TouchIndi", hand, Vector3.zero, "touch");
		display.speechBubble = Sprite("SpeechBubble", tutorial.transform, new Vector3(0f, 2f, 0f), "speech bubble").gameObject;
		display.speechBubble.AddComponent<Animation>();
		Anim(display.speechBubble, "SpeechBubbleBounce");
		display.tut_Txt = Words("TutText", display.speechBubble.transform, new Vector3(0f, 0.3f, -0.1f), "");
		display.tapContinue_Txt = Words("TapText", display.speechBubble.transform, new Vector3(0f, -0.6f, -0.1f), "");
		display.totalSteps = 8;

		// Where the hand points (world places near the HUD's controls) and the controls it raises
		Transform[] raised = { hud.BalanceText.transform, hud.SettingsButton.transform, hud.SettingsButton.transform, hud.WinText.transform, hud.PaylineVerticalContainer1.transform, hud.BetText.transform, hud.SpinVertical.transform };
		// Points pair with raised by index, so both arrays must keep the same length and order.
		// The settings button is raised for two steps in a row.
		Vector3[] points = { new Vector3(-2.5f, -6.5f, 0f), new Vector3(3.5f, 6.5f, 0f), new Vector3(3.5f, 6.5f, 0f), new Vector3(2.5f, -6.5f, 0f), new Vector3(-3.5f, 2f, 0f), new Vector3(0f, -6.5f, 0f), new Vector3(3.5f, -6.5f, 0f) };
		display.highlightedObjects = raised;
		display.objectPositions = new GameObject[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			// Each point becomes an empty node placed at its world position.
			display.objectPositions[i] = Node("Point" + i, tutorial.transform);
			display.objectPositions[i].transform.position = points[i];
		}
		tutorial.SetActive(false);
	}

	static void Anim(GameObject go, params string[] clips)
	{
		Animation animation = go.GetComponent<Animation>();
		// Clips are added under their own names. Each is a one-second looping clip from SceneKit.
		animation.playAutomatically = false;
		foreach (string clip in clips)
			animation.AddClip(SceneKit.Clip(clip, 1f, WrapMode.Loop), clip);
	}

	/// <summary>The bonus wheel below the pyramid (the camera moves there) and its canvas: the spin button and the payout.</summary>
	static void Bonus(Transform logic)
	{
		BonusGameController bonus = Node("BonusGameController", logic, typeof(BonusGameController)).GetComponent<BonusGameController>();
		GameObject screen = Node("BonusWheel", null);
		// The wheel screen sits 100 units below the scene's origin and starts inactive.
		screen.transform.position = new Vector3(0f, -100f, 0f);
		Sprite("Pointer", screen.transform, new Vector3(0f, 3.5f, -1f), "wheel pointer");
		RotateWheel wheel = Sprite("Wheel", screen.transform, Vector3.zero, "wheel").gameObject.AddComponent<RotateWheel>();
		wheel.MaxSpinSpeed = 15f;
		// positions is 13, one per WheelAmounts slice.
		wheel.positions = WheelAmounts.Length;
		for (int i = 0; i < WheelAmounts.Length; i++)
		{
			// Each label sits at the middle of its slice, 2.5 from the centre, going
			// counterclockwise from the top. Slice 0 lies at 360 / 13 / 2 ≈ 13.8 degrees, which
			// gives about (-0.6, 2.43).
			float angle = (i + 0.5f) * 360f / WheelAmounts.Length * Mathf.Deg2Rad;
			Words("Slice" + i, wheel.transform, new Vector3(-(float)Math.Sin(angle) * 2.5f, (float)Math.Cos(angle) * 2.5f, -0.1f), WheelAmounts[i].ToString());
		}
		bonus.WheelScreen = screen;
		bonus.Wheel = wheel;
		screen.SetActive(false);

		GameObject canvas = Canvas("PyramidBonus");
		bonus.BonusCanvas = canvas;
		Label("BonusTitle", canvas.transform, 0f, 700f, "BONUS WHEEL");
		// The bonus canvas holds the SPIN button, wired to bonus.Spin, and an empty payout text,
		// and it starts inactive.
		bonus.SpinButton = Button("SpinWheel", canvas.transform, 0f, -600f, "SPIN", bonus.Spin);
		bonus.PayoutText = Label("BonusWin", canvas.transform, 0f, -450f, "");
		canvas.SetActive(false);
	}

	static void Error()
	{
		GameObject canvas = Canvas("PyramidError");
		// Sorting order 5 puts the error above the default canvases but below the advert (8) and
		// the blackout (10).
		canvas.GetComponent<Canvas>().sortingOrder = 5;
		ErrorController error = Ui("Error", canvas.transform, typeof(ErrorController)).GetComponent<ErrorController>();
		error.BgColor = new Color(0f, 0f, 0f, 0.8f);
		error.Background = Picture("ErrorBackground", error.transform, 0f, 0f, 900f, 600f, "error panel");
		// Every part of the error box starts hidden: the background is disabled and the header,
		// description and OK button are inactive.
		error.Background.enabled = false;
		error.Header = Label("ErrorHeader", error.transform, 0f, 150f, "");
		error.Header.gameObject.SetActive(false);
		error.Description = Label("ErrorDescription", error.transform, 0f, 20f, "");
		error.Description.gameObject.SetActive(false);
		// OkBtn holds the button's Image rather than its Button component.
		error.OkBtn = Button("ErrorOk", error.transform, 0f, -200f, "OK", error.Ok).GetComponent<Image>();
		error.OkBtn.gameObject.SetActive(false);
	}

	/// <summary>The advert, shown between spins when one is ready (GameController.AdReady).</summary>
	static void Advert(GameController game)
	{
		GameObject canvas = Canvas("PyramidAdvert");
		canvas.GetComponent<Canvas>().sortingOrder = 8;
		AdController ad = Ui("GameAd", canvas.transform, typeof(AdController)).GetComponent<AdController>();
		GameObject image = Ui("GameAdImage", ad.transform, typeof(RawImage), typeof(Button));
		SceneKit.Wire(image.GetComponent<Button>().onClick, (UnityAction)ad.Click);
		Button("GameAdClose", ad.transform, 400f, 800f, "X", ad.Exit);
		// Disables every Graphic under the ad, including the close button and its label. The
		// components themselves stay in place.
		foreach (Graphic g in ad.GetComponentsInChildren<Graphic>())
			g.enabled = false;
		// The ad's AdReadyEvent calls GameController.AdReady.
		SceneKit.Wire(ad.AdReadyEvent, (UnityAction)game.AdReady);
	}
}
