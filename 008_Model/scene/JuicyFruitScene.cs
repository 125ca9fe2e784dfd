/*
 * Builds the slot machine's object tree in code through a single static Build call. Small helpers
 * stack on one another: Node makes a named object, Label and Picture add a text mesh or a sprite,
 * and Press turns a picture into a Buttons component with up and down art. Toggle and Dash extend
 * Press with an icon, or with a light, caption and press clip. Build makes the services first,
 * then the camera with the menus riding on it, then the machine's parts, and last the logic
 * objects, which receive the coin prefab, the sound clips and the ad event. The machine's code
 * finds objects by name, so each name here is part of that lookup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using UnityStandardAssets.ImageEffects;

namespace JuicyFruitGame
{
    /// <summary>
    /// The JuicyFruit scene, built in code in place of the editor's scene: the objects named as the
    /// machine's code finds them, their inspector fields filled and the buttons (Buttons components,
    /// tapped through OnMouseDown/OnMouseUp) typed. The notice menu and the online calls come before
    /// the engine control, whose Start closes the notice; the engine control comes before the set up,
    /// which may hide the dust the engine control looks up.
    /// </summary>
    public static class JuicyFruitScene
    {
        public const string SceneName = "JuicyFruit_Game";
        /// <summary>
        /// The id is kept as a string because Slots_SetUp.slotID takes one, and parsed to an int
        /// for StatTracker; a non-numeric value would make int.Parse in Build throw.
        /// </summary>
        public const string GameId = "108";

        static GameObject Node(string name, Transform parent, params Type[] components)
        {
            return SceneKit.Node(name, parent, components);
        }

        static TextMesh Label(string name, Transform parent, string text)
        {
            // The MeshRenderer is added alongside the TextMesh because a text mesh needs it to be
            // drawn.
            TextMesh t = Node(name, parent, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
            t.text = text;
            return t;
        }

        static SpriteRenderer Picture(string name, Transform parent, string art)
        {
            SpriteRenderer r = Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // A null art name leaves the sprite empty, as for the toggle Icon, the menu Backdrop
            // and the WinTxt, which get no art here.
            r.sprite = art == null ? null : SceneKit.Art(art);
            return r;
        }

        static Animation Clips(GameObject go, params AnimationClip[] clips)
        {
            // An existing Animation is reused, so a second call adds clips instead of a second
            // component. With playAutomatically off, no clip plays until asked, and each clip is
            // keyed by its own name, which is the name it must be played by.
            Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            anim.playAutomatically = false;
            foreach (AnimationClip clip in clips) anim.AddClip(clip, clip.name);
            return anim;
        }

        /// <summary>A machine or menu button: sprite, Buttons of the type, up/down art named after it.</summary>
        static Buttons Press(string name, Transform parent, Buttons.ButtonType type)
        {
            // The art name equals the object name, so PlayBtn shows PlayBtn and its pressed art is
            // PlayBtn_Down.
            GameObject go = Picture(name, parent, name).gameObject;
            Buttons b = go.AddComponent<Buttons>();
            b.button_Type = type;
            b.btn_Up = SceneKit.Art(name);
            b.btn_Down = SceneKit.Art(name + "_Down");
            return b;
        }

        /// <summary>A settings toggle: a button with an Icon child showing on or off.</summary>
        static Buttons Toggle(string name, Transform parent, Buttons.ButtonType type)
        {
            Buttons b = Press(name, parent, type);
            // The Icon child is made without a sprite; the on and off art are named after the
            // button type, e.g. Sound_On and Sound_Off for ButtonType.Sound.
            Picture("Icon", b.transform, null);
            b.icon_Active = SceneKit.Art(type + "_On");
            b.icon_Inactive = SceneKit.Art(type + "_Off");
            return b;
        }

        /// <summary>A dashboard button: Buttons_Obj/NAME_Button/NAME_BtnObj with a Light and a Txt.</summary>
        static Buttons Dash(string name, Transform parent, Buttons.ButtonType type, string text)
        {
            // For Spin this gives Buttons_Obj/Spin_Button/Spin_BtnObj with art Spin_BtnObj and
            // Spin_BtnObj_Down. The 0.2 Btn_DownAndUp clip sits on the pressed object itself, and
            // its Light child starts hidden.
            GameObject holder = Node(name + "_Button", parent);
            Buttons b = Press(name + "_BtnObj", holder.transform, type);
            Clips(b.gameObject, SceneKit.Clip("Btn_DownAndUp", 0.2f));
            Picture("Light", b.transform, "Light").gameObject.SetActive(false);
            Label("Txt", b.transform, text);
            return b;
        }

        public static void Build()
        {
            // Services the machine's code reaches through statics (the lobby's Server serves the calls)
            SceneKit.Node("ParameterObject", null, typeof(ParameterScript));
            GameObject stats = Node("StatTracker", null, typeof(StatTracker));
            stats.GetComponent<StatTracker>().GameId = int.Parse(GameId);
            GameObject adCanvas = Node("AdCanvas", null, typeof(RectTransform), typeof(Canvas));
            // The ad controller sits on its own canvas; its image and close graphics are disabled
            // below, so nothing covers the machine until an ad turns them on.
            GameObject ads = SceneKit.UiNode("AdController", adCanvas.transform, typeof(AdController));
            RawImage adImage = SceneKit.UiNode("AdImage", ads.transform, typeof(RawImage), typeof(Button)).GetComponent<RawImage>();
            Image adClose = SceneKit.UiNode("AdClose", ads.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
            SceneKit.Place(adClose.gameObject, new Vector2(140f, 140f), new Vector2(40f, 40f));
            adClose.sprite = SceneKit.Art("AdClose");
            adImage.enabled = false;
            adClose.enabled = false;
            AdController adController = ads.GetComponent<AdController>();
            // A tap on the ad image calls Click and one on the close mark calls Exit. The same
            // controller's AdReadyEvent is wired near the end of Build, once the engine exists.
            SceneKit.Wire(adImage.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(adController.Click));
            SceneKit.Wire(adClose.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(adController.Exit));

            // ButtonTutDisplay finds this object by the name TextFile to get its tap text; only
            // the two win images are filled here, since the strings live in TextFile's code.
            TextFile textFile = Node("TextFile", null, typeof(TextFile)).GetComponent<TextFile>();
            textFile.win_ImgTxt = SceneKit.Art("Win");
            textFile.bigWin_ImgTxt = SceneKit.Art("BigWin");

            // Camera: the menus, the logo, the camera buttons and the quick pass ride on it
            GameObject hold = Node("CameraHold", null, typeof(CamMoveScript));
            // The camera is a child of CameraHold, and everything parented to it below (menus,
            // logo, camera buttons, status bar, signal) moves with it while its move clips run.
            GameObject camera = Node("Main Camera", hold.transform, typeof(Camera), typeof(AudioSource), typeof(BloomOptimized));
            camera.tag = "MainCamera";
            Clips(camera, SceneKit.Clip("Cam_MoveIn", 3f), SceneKit.Clip("Cam_MoveToPaytable", 1f), SceneKit.Clip("Cam_MoveToReels", 1f),
                SceneKit.Clip("Cam_MoveToCoinDrop", 1f), SceneKit.Clip("Cam_MoveUpToReels", 1f));
            Transform cam = camera.transform;

            GameObject menu = Node("Menu", cam, typeof(FadeBackdrop));
            FadeBackdrop fade = menu.GetComponent<FadeBackdrop>();
            // The Backdrop has no sprite and is handed straight to FadeBackdrop instead of being
            // looked up.
            fade.backdrop = Picture("Backdrop", menu.transform, null);
            fade.fadeAmm = 0.1f;
            fade.fadeTime = 0.02f;
            GameObject splash = Node("Splash", menu.transform);
            Picture("SplashArt", splash.transform, "Splash");
            Label("LoginStatusTxt", splash.transform, "");
            // The PLAY caption is a child of the play button, so it moves and hides with it.
            Label("Txt", Press("PlayBtn", splash.transform, Buttons.ButtonType.Play).transform, "PLAY");
            GameObject notice = Node("Notice", menu.transform, typeof(NoticeMenu));
            Label("Heading", notice.transform, "");
            Label("InfoTxt", notice.transform, "");
            Label("Txt", Press("NoticeBtn", notice.transform, Buttons.ButtonType.NoticeContinue).transform, "");
            GameObject settings = Node("Settings", menu.transform);
            Label("SettHeading", settings.transform, "");
            Transform texts = Node("TextHolder", settings.transform).transform;
            // The six caption names match keys that TextFile.GetText maps (SoundTxt to Sound,
            // MovementTxt to Camera Movement, TutTxt to Tutorial), and they start empty.
            foreach (string t in new[] { "SoundTxt", "MusicTxt", "VibrateTxt", "EffectsTxt", "MovementTxt", "TutTxt" }) Label(t, texts, "");
            Toggle("SoundBtn", settings.transform, Buttons.ButtonType.Sound);
            Toggle("MusicBtn", settings.transform, Buttons.ButtonType.Music);
            Toggle("VibrateBtn", settings.transform, Buttons.ButtonType.Vibrate);
            Toggle("EffectsBtn", settings.transform, Buttons.ButtonType.Effects);
            Toggle("MovementBtn", settings.transform, Buttons.ButtonType.Movement);
            Toggle("TutBtn", settings.transform, Buttons.ButtonType.Tut);
            Press("ExitBtn", settings.transform, Buttons.ButtonType.ExitMenu);
            // The settings menu is built whole, toggles included, and then hidden until something
            // activates it.
            settings.SetActive(false);

            Label("QuickPassExplainTxt", cam, "").gameObject.SetActive(false);
            GameObject logo = Picture("MainLogoObj", cam, "JuicyFruitLogo").gameObject;
            Clips(logo, SceneKit.Clip("LogoIn", 1f), SceneKit.Clip("LogoOut", 1f));
            GameObject camBtns = Node("CamBtns", cam);
            // The ArrowBot picture hangs under PayTableBtn and starts hidden, and the whole
            // CamBtns group is hidden a line later.
            Picture("ArrowBot", Press("PayTableBtn", camBtns.transform, Buttons.ButtonType.PayTable).transform, "ArrowBot").gameObject.SetActive(false);
            Press("SettingsBtn", camBtns.transform, Buttons.ButtonType.Settings);
            camBtns.SetActive(false);
            Press("QuickPass", cam, Buttons.ButtonType.QuickPass).gameObject.SetActive(false);
            Node("StatusBar", cam, typeof(StatusBar));
            Picture("LoadingSymbol", cam, "Loading");
            NetSignalIndi signal = Node("NetSignalIndi", cam, typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
            // The indicator is given the Signal sprite renderer, which starts on the good art,
            // along with the art for all three signal states.
            signal.imgOrSprite = true;
            signal.netSigIndi_Sprite = Picture("Signal", signal.transform, "Signal_Good");
            signal.goodSig = SceneKit.Art("Signal_Good");
            signal.medSig = SceneKit.Art("Signal_Medium");
            signal.badSig = SceneKit.Art("Signal_Bad");

            // The machine: reels, rollers, display, hud, win board, win lines, dashboard and lever
            for (int i = 0; i < 3; i++)
            {
                GameObject reel = Node("Symbol_Reel_" + i, null);
                // Each of the three reels gets a new Standard material of its own, named
                // ReelStrip_0 to ReelStrip_2, so changing one reel's strip leaves the others
                // alone.
                Node("Reel", reel.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "ReelStrip_" + i };
                Clips(reel, SceneKit.Clip("ReelOut", 0.3f), SceneKit.Clip("ReelIn", 0.3f));
            }
            // Nine root-level reel holders are made, each with a Roller mesh child under the same
            // child name.
            foreach (string name in new[] { "Reel_01", "Reel_11", "Reel_21", "Reel_02", "Reel_12", "Reel_22", "Reel_0", "Reel_1", "Reel_2" })
                Node("Roller", Node(name, null).transform, typeof(MeshRenderer));
            Node("Dust", Node("Display", null).transform, typeof(ParticleSystem));

            Transform hud = Node("Hud_Obj", null).transform;
            Transform creditsObj = Node("CreditsObj", hud).transform;
            Label("Credits_Txt", creditsObj, "");
            // The number labels start at 0 credits and 0 win, and the bet at 1.
            Label("CreditsNum_Txt", creditsObj, "0");
            Transform winObj = Node("WinObj", hud).transform;
            Label("Win_Txt", winObj, "");
            Label("WinNum_Txt", winObj, "0");
            Label("Bet_Txt", hud, "");
            Label("BetAmm_Txt", hud, "1");
            // BetAmm_Txt exists twice, once under Hud_Obj and once under the root BetAmm_Obj, and
            // both start at 1.
            Label("BetAmm_Txt", Node("BetAmm_Obj", null).transform, "1");

            Transform winBoard = Node("WinBoard", null).transform;
            Picture("WinLogo", winBoard, "WinLogo");
            Picture("WinTxt", winBoard, null).gameObject.SetActive(false);
            Picture("Backdrop", winBoard, "WinBoard");
            Transform winFocus = Node("WinFocusObj", null).transform;
            // The three win-line highlights use WinLine0 to WinLine2 art at alpha 0, so they exist
            // but show nothing until their colour's alpha is raised.
            for (int i = 0; i < 3; i++) Picture("WinFocus" + i, winFocus, "WinLine" + i).color = new Color(1f, 1f, 1f, 0f);
            Node("EdgeShadow", null);
            // CoinDropPos has no parent, so (0, 8, 2) is its world position.
            Node("CoinDropPos", null).transform.position = new Vector3(0f, 8f, 2f);

            Transform buttons = Node("Buttons_Obj", null).transform;
            Dash("BetMax", buttons, Buttons.ButtonType.BetMax, "");
            Dash("Spin", buttons, Buttons.ButtonType.Spin, "");
            Dash("BetOne", buttons, Buttons.ButtonType.BetOne, "");
            Transform betObj = Node("BetObj", buttons).transform;
            Dash("Add", betObj, Buttons.ButtonType.AddBet, "+");
            Dash("Minus", betObj, Buttons.ButtonType.MinusBet, "-");
            // The lever is a root-level button whose 0.5 Pull_Lever clip is added separately.
            Buttons lever = Press("Lever", null, Buttons.ButtonType.SpinLever);
            Clips(lever.gameObject, SceneKit.Clip("Pull_Lever", 0.5f));

            GameObject tutHolder = Node("Visual_Tut", null);
            ButtonTutDisplay tut = Node("VT_Obj", tutHolder.transform, typeof(ButtonTutDisplay)).GetComponent<ButtonTutDisplay>();
            // The tutorial's cover and texts are handed to ButtonTutDisplay and its object starts
            // inactive, so its Start, which fills the tap text and reads VisualTutFirstTime, waits
            // until the object is activated.
            tut.tutCover = Picture("Cover", tut.transform, "TutCover").gameObject;
            tut.tut_Txt = Label("TutTxt", tut.transform, "");
            tut.tapContinue_Txt = Label("TapTxt", tut.transform, "");
            tut.gameObject.SetActive(false);

            Node("Music", null, typeof(AudioSource));
            // The loop counts from 1, giving Sound_1 to Sound_3.
            for (int i = 1; i <= 3; i++) Node("Sound_" + i, null, typeof(AudioSource));

            // The coin of the coin shower (a prefab, cloned per coin)
            GameObject coin = SceneKit.Prefab(Node("Coin", null, typeof(Rigidbody), typeof(Coin)));
            Picture("CoinArt", coin.transform, "Coin");

            // The machine's logic, in the order their Start must run
            Node("Slots_OnlineCalls", null, typeof(SlotOnlineCalls));
            SlotsEngineControl engine = Node("Slots_EngineControl", null, typeof(SlotsEngineControl)).GetComponent<SlotsEngineControl>();
            engine.usingCoinSizes = true;
            // The ad's ready event can only be wired now that the engine component exists; an ad
            // becoming ready calls the engine's ShowAd.
            SceneKit.Wire(adController.AdReadyEvent, new UnityEngine.Events.UnityAction(engine.ShowAd));
            Slots_SetUp setUp = Node("Slots_SetUp", null, typeof(Slots_SetUp)).GetComponent<Slots_SetUp>();
            setUp.slotID = GameId;
            setUp.coin = coin;
            // Each name serves both as the setUp member handed to SceneKit.Set and as the sound's
            // name, and every sound is made with the length 1.
            foreach (string clip in new[] { "applause", "buttonClick", "correct", "incorrect", "reelDrop", "coinDrop", "leverPull", "coinsWin", "trumpet", "menuClose", "mediumCoinsDrop" })
                SceneKit.Set(setUp, clip, SceneKit.Sound(clip, 1f));
        }
    }
}
