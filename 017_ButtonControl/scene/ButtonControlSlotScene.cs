/*
 * Builds the Slot_Game scene in code through one entry point, Build, which creates objects top to
 * bottom: static services and ads, camera and splash, reel strips and paylines, the board, the
 * menus, the tutorial, sound sources, the prefabs, and finally SlotOnlineCalls, Slot_Type_SetUp
 * and SlotGameEngine. The small helpers wrap SceneKit so that every object is made by name, with
 * its art, text, clips or Buttons settings looked up from names derived from that object's name.
 * Later steps take references made by earlier ones (the loading symbol, the reel strips, the
 * prefabs, buttons found by name), so the order of the blocks in Build matters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Button_Control;
using SlotEngineControl;
using SlotOnlineControl;
using PayLine_Control;
using PlayerControl;
using Symbol_Control;
using Slot_Type_SetUp_Control;

namespace ButtonControlSlotGame
{
    /// <summary>
    /// The Slot_Game scene, built in code in place of the editor's scene: the objects named as the engine's code
    /// finds them (all active at load, as GameObject.Find needs, but the panels the code opens itself), their
    /// inspector fields filled, the buttons typed (Buttons components, tapped through OnMouseDown/OnMouseUp) and
    /// placeholder art (symbols named Symbol_0 .. Symbol_15). The 5 cover reels and their symbols are made by the
    /// engine from the prefabs at start.
    /// </summary>
    public static class ButtonControlSlotScene
    {
        public const string SceneName = "Slot_Game";
        /// <summary>
        /// Build parses this to the int 113 for StatTracker and assigns the same string to
        /// Slot_Type_SetUp.slotID, so the two always agree.
        /// </summary>
        public const string GameId = "113";

        static GameObject Node(string name, Transform parent, params Type[] components)
        {
            // Thin wrapper so every object in Build goes through SceneKit.Node with a name, an
            // optional parent (null makes a root object) and the component types to add.
            return SceneKit.Node(name, parent, components);
        }

        static TextMesh Label(string name, Transform parent, string text)
        {
            // Adds a MeshRenderer alongside the TextMesh, since the text needs a renderer to be
            // drawn; the label starts with the given text, which Build mostly passes as empty.
            TextMesh t = Node(name, parent, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
            t.text = text;
            return t;
        }

        static SpriteRenderer Picture(string name, Transform parent, string art)
        {
            SpriteRenderer r = Node(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // A null art name leaves the sprite empty rather than looking art up, which Build uses
            // for images the engine fills later, such as Symbol_Img and BigWinTxt.
            r.sprite = art == null ? null : SceneKit.Art(art);
            return r;
        }

        static Animation Clips(GameObject go, params string[] clips)
        {
            // Reuses an Animation already on the object, so calling Clips on an object that has
            // one adds clips to it rather than a second component.
            Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            // Clips must not start on their own; each is added under its own name, with a length
            // of 0.5, so it can be played by that name.
            anim.playAutomatically = false;
            foreach (string clip in clips) anim.AddClip(SceneKit.Clip(clip, 0.5f), clip);
            return anim;
        }

        static AudioSource Sound(string name, Transform parent)
        {
            return Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        }

        /// <summary>A button of the type: up/down/inactive art named after it, on itself or on a Btn_Img child.</summary>
        static Buttons Press(string name, Transform parent, Buttons.ButtonType type, bool imageChild)
        {
            // With imageChild the Buttons sits on an empty object and the art goes on a Btn_Img
            // child; otherwise the button object itself carries the art. For example,
            // Press("Spin_Btn", .., true) gives Spin_Btn with a child Btn_Img showing Spin_Btn
            // art.
            GameObject go = imageChild ? Node(name, parent) : Picture(name, parent, name).gameObject;
            if (imageChild) Picture("Btn_Img", go.transform, name);
            Buttons b = go.AddComponent<Buttons>();
            b.button_Type = type;
            b.btn_Up = SceneKit.Art(name);
            // The three states come from suffixes on the button's name: Spin_Btn uses Spin_Btn,
            // Spin_Btn_Down and Spin_Btn_Inactive.
            b.btn_Down = SceneKit.Art(name + "_Down");
            b.btn_Inactive = SceneKit.Art(name + "_Inactive");
            return b;
        }

        /// <summary>A settings toggle: Btn_Img and a Btn_Icon showing on or off.</summary>
        static Buttons Toggle(string name, Transform parent, Buttons.ButtonType type)
        {
            Buttons b = Press(name, parent, type, true);
            // The icon art comes from the enum value's name, not the button's: ButtonType.Sound
            // gives Sound_On and Sound_Off, and the icon starts showing the on art.
            Picture("Btn_Icon", b.transform, type + "_On");
            b.icon_Active = SceneKit.Art(type + "_On");
            b.icon_Inactive = SceneKit.Art(type + "_Off");
            return b;
        }

        /// <summary>Digit sprites Num_0 .. Num_(count-1), hidden until a number is shown, and a Comma under a new object.</summary>
        static Transform Digits(string name, Transform parent, int count, bool comma)
        {
            Transform holder = Node(name, parent).transform;
            // Each digit starts on Digit_0 art and inactive; Digits("Win_Num_Imgs", chest, 4,
            // true) gives Num_0 .. Num_3 plus Comma, all hidden.
            for (int i = 0; i < count; i++) Picture("Num_" + i, holder, "Digit_0").gameObject.SetActive(false);
            if (comma) Picture("Comma", holder, "Comma").gameObject.SetActive(false);
            return holder;
        }

        static void Numbers(object target)
        {
            // Sets fields num_0 .. num_9 on the target to Digit_0 .. Digit_9, so index i of a
            // shown number maps to the sprite for i.
            for (int i = 0; i < 10; i++) SceneKit.Set(target, "num_" + i, SceneKit.Art("Digit_" + i));
        }

        /// <summary>
        /// Runs once to build the whole scene; references are handed forward, so a block that uses
        /// an object must stay below the block that makes it.
        /// </summary>
        public static void Build()
        {
            // Services the engine's code reaches through statics (the lobby's Server serves the calls)
            Node("ParameterObject", null, typeof(ParameterScript));
            // StatTracker takes the game id as a number, parsed from the same constant that
            // Slot_Type_SetUp receives as a string.
            Node("StatTracker", null, typeof(StatTracker)).GetComponent<StatTracker>().GameId = int.Parse(GameId);
            GameObject adCanvas = Node("AdCanvas", null, typeof(RectTransform), typeof(Canvas));
            GameObject ads = SceneKit.UiNode("AdController", adCanvas.transform, typeof(AdController));
            RawImage adImage = SceneKit.UiNode("AdImage", ads.transform, typeof(RawImage), typeof(Button)).GetComponent<RawImage>();
            Image adClose = SceneKit.UiNode("AdClose", ads.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
            // The close control gets a 40 by 40 box offset 140 by 140 from its parent, placing it
            // away from the ad image's centre.
            SceneKit.Place(adClose.gameObject, new Vector2(140f, 140f), new Vector2(40f, 40f));
            adClose.sprite = SceneKit.Art("AdClose");
            // Both ad visuals start disabled, so nothing of the ad shows at load.
            adImage.enabled = false;
            adClose.enabled = false;
            AdController adController = ads.GetComponent<AdController>();
            // A tap on the ad image calls AdController.Click and a tap on the close image calls
            // AdController.Exit, through the Button components added with them.
            SceneKit.Wire(adImage.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(adController.Click));
            SceneKit.Wire(adClose.GetComponent<Button>().onClick, new UnityEngine.Events.UnityAction(adController.Exit));

            TextFile textFile = Node("Text", null, typeof(TextFile)).GetComponent<TextFile>();
            // Six names each fill a TextFile field of the form name_ImgTxt_English; winUpTo sets
            // winUpTo_ImgTxt_English to winUpTo_ImgTxt art.
            foreach (string art in new[] { "winUpTo", "triggers", "bonusGame", "wayToWin", "bigWin", "done" })
                SceneKit.Set(textFile, art + "_ImgTxt_English", SceneKit.Art(art + "_ImgTxt"));

            // Camera, splash and the black fade
            Transform camHolder = Node("CamHolder", null).transform;
            // The holder, and so the camera under it, sits 50 units back on z from the objects
            // built at the origin.
            camHolder.position = new Vector3(0f, 0f, -50f);
            GameObject camera = Node("Main Camera", camHolder, typeof(Camera));
            // The tag makes this the camera that Camera.main returns.
            camera.tag = "MainCamera";
            Clips(camera, "Cam_Shake");
            GameObject confetti = Node("ConfettiParticles", camera.transform, typeof(ParticlesControl));
            // Three particle systems, Confetti_1 .. Confetti_3, sit under the ParticlesControl
            // that drives them with a wait of 100 and a fade speed of 0.05.
            for (int i = 1; i <= 3; i++) Node("Confetti_" + i, confetti.transform, typeof(ParticleSystem));
            SceneKit.Set(confetti.GetComponent<ParticlesControl>(), "waitTotal", 100);
            SceneKit.Set(confetti.GetComponent<ParticlesControl>(), "fadeSpd", 0.05f);

            GameObject enter = Node("EnterScreen_Hold", null, typeof(EnterScreen));
            Transform splash = Node("SplashScreen", enter.transform).transform;
            Picture("Splash", splash, "Splash");
            Node("CoverFlicker", splash, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            // The enter button starts hidden; only the splash art and the flicker cover show at
            // load.
            Press("Enter_Btn", splash, Buttons.ButtonType.EnterGame, true).gameObject.SetActive(false);
            Label("LoginStatus_Txt", Node("LoginStatusDisplay", enter.transform).transform, "");

            // The fade sprite sits under its own root holder and fades at 0.05.
            FadingSprite blackFade = Node("BlackFade", Node("BlackFade_Hold", null).transform, typeof(SpriteRenderer), typeof(FadingSprite)).GetComponent<FadingSprite>();
            blackFade.GetComponent<SpriteRenderer>().sprite = SceneKit.Art("BlackFade");
            blackFade.fadeSpd = 0.05f;

            GameObject logo = Picture("MainLogo", null, "MainLogo").gameObject;
            Clips(logo, "LogoFallIn");
            NetSignalIndi signal = Node("SignalIndi", null, typeof(NetSignalIndi)).GetComponent<NetSignalIndi>();
            // The indicator is set to its sprite mode, and the Signal child is the renderer whose
            // art swaps between the good, medium and bad sprites.
            signal.imgOrSprite = true;
            signal.netSigIndi_Sprite = Picture("Signal", signal.transform, "Signal_Good");
            signal.goodSig = SceneKit.Art("Signal_Good");
            signal.medSig = SceneKit.Art("Signal_Medium");
            signal.badSig = SceneKit.Art("Signal_Bad");
            GameObject loading = Picture("LoadingSym", null, "Loading").gameObject;
            // The loading symbol starts hidden; the same object is given to SlotOnlineCalls and to
            // the engine further down.
            loading.SetActive(false);

            // The reels: the scrolling strips behind, the cover reels (made by the engine) and the paylines
            Transform scrollReels = Node("Scroll_Reels", null).transform;
            // Five strips, the same count as slot_reels; the array goes to engine.scollReelArr, so
            // index i is reel i.
            ScrollTexture[] strips = new ScrollTexture[5];
            for (int i = 0; i < 5; i++)
            {
                // Each strip is a mesh with a Standard material for ScrollTexture to scroll at
                // speed 4, with drop and exit clips.
                GameObject strip = Node("Scroll_Reel_" + i, scrollReels, typeof(MeshRenderer), typeof(ScrollTexture));
                strip.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                Clips(strip, "ScrollReelDrop", "ScrollReelExit");
                strips[i] = strip.GetComponent<ScrollTexture>();
                strips[i].scrollSpeed = 4f;
            }
            // Left empty here; the cover reels are added under it when the engine starts.
            Node("Cover_Reels", null);
            PayLines_SetUp paylines = Node("Payline_SetUp", null, typeof(PayLines_SetUp)).GetComponent<PayLines_SetUp>();
            // The Payline picture becomes the prefab PayLines_SetUp clones, and Win_Txt is added
            // under the prefab, so each clone carries its own label.
            paylines.payline = SceneKit.Prefab(Picture("Payline", null, "Payline").gameObject);
            Label("Win_Txt", paylines.payline.transform, "");
            Transform fullPaylines = Node("FullPayline_Home", null).transform;
            // The dark overlay starts hidden under the full-payline holder.
            Picture("BlackOverSym", fullPaylines, "BlackOverSym").gameObject.SetActive(false);
            GameObject paylineWin = Picture("PaylineWinDis_Obj", null, "PaylineWinDis").gameObject;
            Label("PayDisplayTxt", paylineWin.transform, "");
            // The BoxCollider gives the drag area something to be hit by, since OnMouseDown and
            // OnMouseUp fire only on objects with colliders.
            Node("Reels_Drag", null, typeof(BoxCollider)).AddComponent<Buttons>().button_Type = Buttons.ButtonType.ReelsDrag;
            Press("QuickPass", null, Buttons.ButtonType.QuickPass, false);

            Transform display = Node("Display", null).transform;
            Node("ButtonsLock", display).SetActive(false);
            // The scatter build-up effect starts hidden; the bonus build-up below gets its clip,
            // an AudioSource and a particle child before it is hidden too.
            Node("ScatterBuildUp", display, typeof(ParticleSystem)).SetActive(false);
            GameObject buildUp = Picture("Bonus_BuildUp", display, "BonusBuildUp").gameObject;
            Clips(buildUp, "Bonus_BuildUp");
            buildUp.AddComponent<AudioSource>();
            Node("Particle Effects", buildUp.transform, typeof(ParticleSystem));
            buildUp.SetActive(false);
            Node("Rain", null, typeof(ParticleSystem));
            Node("Mist", null, typeof(ParticleSystem));
            // Kept so that Slot_Type_SetUp.grassParticles can receive it at the end of Build.
            GameObject grass = Node("GrassParticles", null, typeof(ParticleSystem));

            // The board: credits, win chest, level, bet and payline controls, spin and menu buttons
            Transform credits = Node("Credits_Obj", null, typeof(Credits_Obj)).transform;
            Label("Credits_Num_Txt", credits, "0");
            // The credits counter steps by 25 with a 0.01 wait per step.
            credits.GetComponent<Credits_Obj>().waitTime = 0.01f;
            credits.GetComponent<Credits_Obj>().addMinusAmm = 25;

            Win_Obj winObj = Node("Win_Obj", null, typeof(Win_Obj)).GetComponent<Win_Obj>();
            Numbers(winObj);
            Node("Sparkles", winObj.transform, typeof(ParticleSystem)).SetActive(false);
            GameObject chest = Picture("3D_Chest", winObj.transform, "WinChest").gameObject;
            Clips(chest, "Chest_Open", "Chest_Close");
            // The chest shows a win with four digit sprites and a comma; the big-win panel and the
            // bonus total use five, the free-spins counter four without a comma.
            Digits("Win_Num_Imgs", chest.transform, 4, true);
            Label("PreviousWin_Txt", Node("Previous_Win", winObj.transform).transform, "");

            Transform level = Node("Level_Obj", null, typeof(Level_Obj)).transform;
            Label("Level_Txt", level, "");
            Label("XP_Txt", level, "");
            Picture("Level_Bar", level, "LevelBar");

            Node("Player", null, typeof(Player));
            Transform betObj = Node("Bet_Obj", null, typeof(Bet_Obj)).transform;
            Label("Bet_Num_Txt", betObj, "");
            Transform betButtons = Node("Bet_Btns", null).transform;
            Label("Bet_Title", betButtons, "");
            Press("AddBet_Btn", betButtons, Buttons.ButtonType.AddBet, true);
            Press("MinusBet_Btn", betButtons, Buttons.ButtonType.MinusBet, true);
            // A top-level button the tutorial later finds by name, so its name must stay
            // BetHolderBtn.
            Press("BetHolderBtn", null, Buttons.ButtonType.betBtn, false);
            GameObject betChoices = Node("BetChoiceObj", null);
            Clips(betChoices, "BetChoiceUp", "BetChoiceDown");
            // The three choices sit under BetChoiceObj, whose up and down clips move them as a
            // group.
            Press("BetChoice_1", betChoices.transform, Buttons.ButtonType.betChoice_1, false);
            Press("BetChoice_2", betChoices.transform, Buttons.ButtonType.betChoice_2, false);
            Press("BetChoice_3", betChoices.transform, Buttons.ButtonType.betChoice_3, false);

            PayLine_Obj paylineObj = Node("Payline_Obj", null, typeof(PayLine_Obj)).GetComponent<PayLine_Obj>();
            // The PayLine_Obj text field points at the label made here, under the same object.
            paylineObj.payLineNum = Label("PayLine_Num_Txt", paylineObj.transform, "");
            Picture("Pay_Holder", null, "Pay_Holder");
            Buttons plus = Press("PlusIndi", null, Buttons.ButtonType.plusPayline, false);
            Buttons minus = Press("MinusIndi", null, Buttons.ButtonType.minusPayline, false);
            foreach (Buttons b in new[] { plus, minus })
            {
                // Both payline buttons swap their state art to the shared Pay_Holder set, while
                // the sprite Press put on each object keeps its own PlusIndi or MinusIndi art.
                b.btn_Up = SceneKit.Art("Pay_Holder");
                b.btn_Down = SceneKit.Art("Pay_Holder_Down");
                b.btn_Inactive = SceneKit.Art("Pay_Holder_Inactive");
            }

            GameObject spinObj = Node("Spin_Obj", null);
            Clips(spinObj, "SpinBtnIn");
            // The spin button has its art on a Btn_Img child, so its text, hold hint and sparkles
            // sit beside that image under Spin_Btn.
            Buttons spin = Press("Spin_Btn", spinObj.transform, Buttons.ButtonType.Spin, true);
            Label("Spin_Txt", spin.transform, "");
            Label("HoldForAuto_Txt", spin.transform, "");
            Node("Sparkles", spin.transform, typeof(ParticleSystem));
            // An x scale of 0 makes the auto-spin bar start empty; 1 on x shows it full.
            Picture("AutoSpin_Bar", spinObj.transform, "AutoSpinBar").transform.localScale = new Vector3(0f, 1f, 1f);
            Label("Btn_Txt", Press("Speed_Btn", null, Buttons.ButtonType.speed, true).transform, "");
            // Payouts_Btn and Settings_Btn are top-level and active, which the tutorial's
            // GameObject.Find calls below depend on.
            Label("Btn_Txt", Press("Payouts_Btn", null, Buttons.ButtonType.Payouts, true).transform, "");
            Buttons awardsBtn = Press("Awards_Btn", null, Buttons.ButtonType.Awards, true);
            // The new-mission marker sits on the awards button, under it in the hierarchy.
            Picture("NewMissionIndi", awardsBtn.transform, "NewMission");
            Press("Settings_Btn", null, Buttons.ButtonType.Settings, true);

            // Menus over the board: big-win chest and free-spins counter
            Transform menu = Node("Menu", null).transform;
            BigWin bigWin = Node("BigWin_Obj", menu, typeof(BigWin)).GetComponent<BigWin>();
            Numbers(bigWin);
            Clips(bigWin.gameObject, "BigWin_In", "BigWin_Out");
            // Digits are built under the BigWin object before it is hidden, so all of its children
            // exist when it is later shown.
            Digits("Win_Num_Imgs", bigWin.transform, 5, true);
            Node("CoinStart", bigWin.transform);
            Clips(Picture("BigWinTxt", bigWin.transform, null).gameObject, "BigWinTxtBounce");
            Node("BigWinParticles", bigWin.transform, typeof(ParticleSystem));
            Node("BigWin_Btn", bigWin.transform, typeof(BoxCollider)).AddComponent<Buttons>().button_Type = Buttons.ButtonType.BigWin;
            // Hidden only after its children are added; the free-spins counter below is built and
            // hidden the same way.
            bigWin.gameObject.SetActive(false);
            FreeSpins freeSpins = Node("FreeSpins_Obj", menu, typeof(FreeSpins)).GetComponent<FreeSpins>();
            Numbers(freeSpins);
            Clips(Digits("Numbers", freeSpins.transform, 4, false).gameObject, "FreeSpinsNumsBounce");
            // The free-spins component holds its particle object directly rather than finding it.
            freeSpins.particles = Node("Particles", freeSpins.transform, typeof(ParticleSystem));
            freeSpins.gameObject.SetActive(false);

            // The full menu: settings, payouts, awards, the mission pop-up and the free-spins total
            Full_Menu fullMenu = Node("Full_Menu", null, typeof(Full_Menu)).GetComponent<Full_Menu>();
            Transform full = fullMenu.transform;
            // The full menu is placed 20 units up and 10 units toward the camera, away from the
            // board around the origin.
            full.position = new Vector3(0f, 20f, -10f);
            fullMenu.activeNode = SceneKit.Art("Node_Active");
            fullMenu.inactiveNode = SceneKit.Art("Node_Inactive");
            // Four 4 by 4 textures named PayoutsPage_1 .. PayoutsPage_4 fill fields paysPG_1 ..
            // paysPG_4, in page order.
            for (int i = 1; i <= 4; i++) SceneKit.Set(fullMenu, "paysPG_" + i, new Texture2D(4, 4) { name = "PayoutsPage_" + i });
            Picture("Backdrop", full, "MenuBackdrop").gameObject.SetActive(false);
            Label("Btn_Txt", Press("Back_Btn", full, Buttons.ButtonType.FullMenuBack, true).transform, "");

            Transform settings = Node("Settings_Menu", full).transform;
            Label("SoundCreditsTxt", settings, "");
            // Each toggle's icon art comes from its enum value, so Music_Btn uses Music_On and
            // Music_Off.
            Toggle("Sound_Btn", settings, Buttons.ButtonType.Sound);
            Toggle("Music_Btn", settings, Buttons.ButtonType.Music);
            Toggle("Vibrate_Btn", settings, Buttons.ButtonType.Vibrate);
            Toggle("Effects_Btn", settings, Buttons.ButtonType.Effects);
            Press("Tutorial_Btn", settings, Buttons.ButtonType.Tutorial, true);
            settings.gameObject.SetActive(false);

            Transform pays = Node("PayOuts_Menu", full).transform;
            Label("PayOut_Desc", pays, "");
            Label("Wild_Desc", pays, "");
            Transform nodes = Node("Nodes", pays).transform;
            // Node_1 starts on the active art and Node_2 .. Node_4 on the inactive art, matching
            // the first payouts page.
            for (int i = 1; i <= 4; i++) Picture("Node_" + i, nodes, i == 1 ? "Node_Active" : "Node_Inactive");
            GameObject pages = Node("Pages", pays);
            Clips(pages, "PayoutsPage_R", "PayoutsPage_L");
            Node("Page_1", pages.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            Node("Page_2", pages.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            // Four empty image holders, WinUpTo_ImgTxt .. WayToWin_ImgTxt, under the pages; their
            // art is left null.
            foreach (string art in new[] { "WinUpTo", "Triggers", "BonusGame", "WayToWin" }) Picture(art + "_ImgTxt", pages.transform, null);
            Press("PaysMenu_L", pays, Buttons.ButtonType.PaysMenu_L, false);
            Press("PaysMenu_R", pays, Buttons.ButtonType.PaysMenu_R, false);
            // Like Reels_Drag, the collider is what lets the payouts drag area receive mouse
            // events.
            Node("PayOutsDrag", pays, typeof(BoxCollider)).AddComponent<Buttons>().button_Type = Buttons.ButtonType.PayOutsDrag;
            Press("BonusSym_Btn", pays, Buttons.ButtonType.bonusSym, true);
            pays.gameObject.SetActive(false);

            Transform awardsMenu = Node("Awards_Menu", full).transform;
            // Three columns of six labels each: Missions_TxtHold gets Mission_Txt_0 ..
            // Mission_Txt_5, and likewise Goal_Txt_ and WinXP_Txt_ under their holders.
            foreach (string[] column in new[] { new[] { "Missions_TxtHold", "Mission_Txt_" }, new[] { "GoalNeeded_TxtHold", "Goal_Txt_" }, new[] { "WinExp_TxtHold", "WinXP_Txt_" } })
            {
                Transform hold = Node(column[0], awardsMenu).transform;
                for (int i = 0; i < 6; i++) Label(column[1] + i, hold, "");
            }
            Transform levels = Node("Level_ImgHold", awardsMenu).transform;
            // Six level images, Level_Num_0 .. Level_Num_5, one per mission row, with no art yet.
            for (int i = 0; i < 6; i++) Picture("Level_Num_" + i, levels, null);
            Press("Reset_Btn", awardsMenu, Buttons.ButtonType.Reset, false);
            awardsMenu.gameObject.SetActive(false);

            // The mini mission pop-up carries its own AudioSource and open and close clips, and
            // starts hidden.
            GameObject miniMenu = Node("Awards_MiniMenu", full, typeof(AudioSource));
            Clips(miniMenu, "MiniMission_Open", "MiniMission_Close");
            Picture("Level_Num", miniMenu.transform, null);
            Picture("Done_ImgTxt", miniMenu.transform, null);
            Picture("Mission_Img", miniMenu.transform, null);
            Label("Mission_Txt", miniMenu.transform, "");
            Label("GetXP_Txt", miniMenu.transform, "");
            Node("Particle Effects", Node("Shine", miniMenu.transform).transform, typeof(ParticleSystem));
            Label("Btn_Txt", Press("Collect_Btn", miniMenu.transform, Buttons.ButtonType.Collect, true).transform, "");
            miniMenu.SetActive(false);

            BonusFreeSpinsTotAmm bonusTotal = Node("FreeSpinsTotalBonus", full, typeof(BonusFreeSpinsTotAmm)).GetComponent<BonusFreeSpinsTotAmm>();
            Numbers(bonusTotal);
            Label("FreeSpinsTitle", bonusTotal.transform, "");
            Label("Btn_Txt", Press("ContinueFreeSpins_Btn", bonusTotal.transform, Buttons.ButtonType.ContinueBonusShow, true).transform, "");
            // Built under the bonus total before it is hidden; its digits are five with a comma.
            Digits("Win_Num_Imgs", bonusTotal.transform, 5, true);
            bonusTotal.gameObject.SetActive(false);

            Awards awards = Node("Awards", null, typeof(Awards)).GetComponent<Awards>();
            // Field numbers start at 1 but the art at 0: miniMissionImg_1 gets Mission_0 and
            // miniMissionImg_6 gets Mission_5; num_1 .. num_5 get Level_1 .. Level_5.
            for (int i = 1; i <= 6; i++) SceneKit.Set(awards, "miniMissionImg_" + i, SceneKit.Art("Mission_" + (i - 1)));
            for (int i = 1; i <= 5; i++) SceneKit.Set(awards, "num_" + i, SceneKit.Art("Level_" + i));
            awards.crown = SceneKit.Art("Crown");

            // The notice, the tutorial and the sound sources
            GameObject notice = Node("NoticeMenu", null, typeof(NoticeMenu));
            Clips(notice, "NoticeMenuShow", "NoticeMenuHide");
            Label("Heading_Txt", notice.transform, "");
            Label("Info_Txt", notice.transform, "");
            Buttons noticeOk = Press("Notice_Btn", notice.transform, Buttons.ButtonType.Notice_OK, false);
            Label("Btn_Txt", noticeOk.transform, "");
            // The OK button starts hidden inside the notice; the heading and info labels stay
            // visible within it.
            noticeOk.gameObject.SetActive(false);

            ButtonTutDisplay tut = Node("VT_Obj", Node("Visual_Tut", null).transform, typeof(BoxCollider), typeof(ButtonTutDisplay)).GetComponent<ButtonTutDisplay>();
            // The tutorial receives its cover, hand, speech bubble and text labels as direct
            // references, so none of them are looked up by name.
            tut.tutCover = Picture("TutCover", tut.transform, "TutCover").gameObject;
            tut.handObject = Node("HandObj", tut.transform);
            Clips(tut.handObject, "HandAnimIndi", "HandAnimTap", "HandAnimTapHold");
            Node("TouchIndi", Picture("Hand", tut.handObject.transform, "Hand").transform);
            tut.speechBubble = Picture("SpeechBubble", tut.transform, "SpeechBubble").gameObject;
            Clips(tut.speechBubble, "SpeechBubbleBounce");
            tut.tut_Txt = Label("Tut_Txt", tut.speechBubble.transform, "");
            tut.tapContinue_Txt = Label("TapContinue_Txt", tut.speechBubble.transform, "");
            tut.totalSteps = 7;
            // GameObject.Find returns only active objects, so Payouts_Btn, Settings_Btn and
            // BetHolderBtn must be built and still active before this line; the other three come
            // from local variables.
            tut.objectPositions = new[] { credits.gameObject, GameObject.Find("Payouts_Btn"), GameObject.Find("Settings_Btn"), winObj.gameObject, GameObject.Find("BetHolderBtn"), spin.gameObject };
            // The highlighted objects are the transforms of the same six objects, in the same
            // order.
            tut.highlightedObjects = Array.ConvertAll(tut.objectPositions, o => o.transform);
            // The tutorial is hidden only after the Find calls above have run.
            tut.gameObject.SetActive(false);

            // Six effect sources, SoundEffects_1 .. SoundEffects_6, and two music sources, all at
            // the root with no clips set here.
            for (int i = 1; i <= 6; i++) Sound("SoundEffects_" + i, null);
            Sound("Music_1", null);
            Sound("Music_2", null);

            // Prefabs the engine clones: cover reel, symbol, animated wild and scatter, big-win coin
            GameObject coverReel = SceneKit.Prefab(Node("Cover_Reel", null, typeof(CoverReel)));
            GameObject coverReelObj = Node("Cover_Reel_Obj", coverReel.transform);
            Clips(coverReelObj, "Reel_Start_1", "Reel_End_1");
            Node("Cover_Reel_Img", coverReelObj.transform);
            GameObject symbol = SceneKit.Prefab(Node("Symbol", null, typeof(Symbol)));
            Clips(symbol, "SymbolBounce");
            Picture("Symbol_Img", symbol.transform, null);
            // The symbol prefab gets sprites sym_0 .. sym_15 from Symbol_0 .. Symbol_15, so a
            // symbol index i selects the art named Symbol_i.
            for (int i = 0; i < 16; i++) SceneKit.Set(symbol.GetComponent<Symbol>(), "sym_" + i, SceneKit.Art("Symbol_" + i));
            GameObject wild = SceneKit.Prefab(Picture("Wild_Animated", null, "Wild_Animated").gameObject);
            GameObject scatter = SceneKit.Prefab(Picture("Scatter_Animated", null, "Scatter_Animated").gameObject);
            // The coin prefab has a Rigidbody for its physics and an AudioSource next to Coin_Obj,
            // with its art on a child.
            GameObject coin = SceneKit.Prefab(Node("Coin", null, typeof(Rigidbody), typeof(AudioSource), typeof(Coin_Obj)));
            Picture("CoinArt", coin.transform, "Coin");

            // The engine's logic: online calls, set up and engine
            SlotOnlineCalls online = Node("SlotOnlineCalls", null, typeof(SlotOnlineCalls)).GetComponent<SlotOnlineCalls>();
            // SlotOnlineCalls shares the loading symbol hidden earlier.
            online.loadingSym = loading;
            Slot_Type_SetUp setUp = Node("Slot_Type_SetUp", null, typeof(Slot_Type_SetUp)).GetComponent<Slot_Type_SetUp>();
            // slotID takes the same constant parsed for StatTracker; statsID is set as given.
            setUp.slotID = GameId;
            setUp.statsID = "wk5R";
            setUp.Slot_Type = Slot_Type_SetUp.SlotType.FiveReel_MultPay;
            setUp.totNumOfSymbolItems = 15;
            // The reel layout is 5 reels of 3 symbols with 25 paylines, pausing 0.1 between reel
            // starts and 0.2 between reel ends.
            setUp.payLinesTot = 25;
            setUp.startReelPause = 0.1f;
            setUp.endReelPause = 0.2f;
            setUp.Slot_Spin_Type = Slot_Type_SetUp.SlotSpinType.SpinDown_SlideOut;
            setUp.slot_reels = 5;
            setUp.slot_SymbolsPerReel = 3;
            // The prefabs made above, and the grass particles from the effects block, are handed
            // over here by reference.
            setUp.cover_Reel = coverReel;
            setUp.symbol = symbol;
            setUp.coin = coin;
            setUp.wildAnimated = wild;
            setUp.scatterAnimated = scatter;
            setUp.grassParticles = grass;
            // Each of the 19 names fills the Slot_Type_SetUp field of the same name with
            // SceneKit.Sound(name, 1f), so renaming a clip here means renaming that field too.
            foreach (string clip in new[] { "btnPress", "woodenBtnPress", "menuAway", "pageFlip", "coinDrop", "largeCoinDrop", "coinDropChest", "trumpet",
                "applause", "chestOpen", "chestClose", "win", "loose", "dropReel", "reelHum", "hideDoorsOpen", "buildUp", "forest1", "bonusMusic" })
                SceneKit.Set(setUp, clip, SceneKit.Sound(clip, 1f));
            // The engine is made last, once every object it is handed exists.
            SlotGameEngine engine = Node("SlotGameEngine", null, typeof(SlotGameEngine)).GetComponent<SlotGameEngine>();
            engine.statusTxt = Label("Status_Txt", engine.transform, "");
            engine.loadingSym = loading;
            engine.scollReelArr = strips;
            engine.usingCoinSizes = true;
            // With usingCoinSizes on, the coin size list holds a single size, 0.5.
            engine.coinSizes = new[] { 0.5 };
            // Wired last because it needs the engine: AdController's AdReadyEvent calls
            // engine.ShowAd.
            SceneKit.Wire(adController.AdReadyEvent, new UnityEngine.Events.UnityAction(engine.ShowAd));
        }
    }
}
