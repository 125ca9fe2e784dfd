/*
 * Build lays out the whole lobby in one pass: camera and event system, then the service objects,
 * then a canvas carrying UIController and LobbyController, then each panel in turn, and last the
 * links between controllers. Every UI object goes through the small helpers below, which wrap
 * SceneKit.UiNode and attach a Text, Image, Button or InputField. Each panel is filled while
 * active and then switched off, so only the top bar and the login panel start visible. One
 * LocalCache, ServerInteraction and GameDownloaderController are handed to many controllers, and
 * the icon and marker prefabs are shared by every game list. Row and Grid fill the fields common
 * to the sliders and the two grid screens, and Prefab.GameIcon builds the game tile.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.StandIn;
using ValnoTia;

namespace Casino
{
    /// <summary>
    /// The lobby scene, built in code in place of the editor's scene: the lobby's objects named as its code
    /// finds them, their inspector fields filled and their buttons wired to the handlers a player presses.
    /// </summary>
    public static class LobbyScene
    {
        /// <summary>
        /// The same text is written again as a literal for the advert's and the ServerInteraction's
        /// AppId; changing Name alone leaves those as they are.
        /// </summary>
        public const string Name = "ValnoTia";

        /// <summary>
        /// Every UI helper in this class goes through here, passing its component types on to
        /// SceneKit.UiNode.
        /// </summary>
        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            return SceneKit.UiNode(name, parent, components);
        }

        /// <summary>
        /// Returns the Text rather than its object, so callers can store it straight into a
        /// controller field.
        /// </summary>
        static Text Label(string name, Transform parent, string text)
        {
            Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// A null label adds no child Text, which lets LoginLogout add its own and keep it; a null
        /// click leaves onClick unwired.
        /// </summary>
        static GameObject Button(string name, Transform parent, string label, UnityAction click)
        {
            GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
            if (label != null) Label("Label", go.transform, label);
            if (click != null) SceneKit.Wire(go.GetComponent<Button>().onClick, click);
            return go;
        }

        /// <summary>
        /// The new Text child becomes the field's textComponent; the Password content type makes
        /// the field mask what is typed.
        /// </summary>
        static InputField Input(string name, Transform parent, bool password)
        {
            GameObject go = Ui(name, parent, typeof(Image), typeof(InputField));
            InputField field = go.GetComponent<InputField>();
            field.textComponent = Label("Text", go.transform, "");
            if (password) field.contentType = InputField.ContentType.Password;
            return field;
        }

        static Image Picture(string name, Transform parent)
        {
            return Ui(name, parent, typeof(Image)).GetComponent<Image>();
        }

        public static void Build()
        {
            // The MainCamera tag is what Camera.main looks for; the object is also handed to the
            // game player at the end of Build.
            GameObject camera = SceneKit.Node("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            // Kept in a local only so the game player can be given it at the end of Build.
            GameObject eventSystem = SceneKit.Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));

            // Services first: their Awake must run before the screens read the cache
            Server server = SceneKit.Node("Server", null, typeof(Server)).GetComponent<Server>();
            // No reference is kept; nothing in Build links to this object.
            SceneKit.Node("EnumeratorManager", null, typeof(EnumeratorManager));
            LocalCache cache = SceneKit.Node("LocalCache", null, typeof(LocalCache)).GetComponent<LocalCache>();
            // A fresh 8x8 texture, named so it can be told apart, set on the cache as its
            // LoadFailure.
            cache.LoadFailure = new Texture2D(8, 8) { name = "LoadFailure" };
            // An empty node that groups the lobby's logic objects as its children.
            GameObject logic = SceneKit.Node("Lobby", null);
            ServerInteraction interaction = SceneKit.Node("ServerInteraction", logic.transform, typeof(ServerInteraction)).GetComponent<ServerInteraction>();
            GameDownloaderController downloader = SceneKit.Node("Downloader", logic.transform, typeof(GameDownloaderController)).GetComponent<GameDownloaderController>();
            Autodownloader autodownloader = SceneKit.Node("Autodownloader", logic.transform, typeof(Autodownloader)).GetComponent<Autodownloader>();
            GamePlayerController player = SceneKit.Node("GamePlayerController", null, typeof(GamePlayerController)).GetComponent<GamePlayerController>();
            SceneKit.Node("DeviceChange", logic.transform, typeof(DeviceChange));
            // The cache gets the downloader here; the downloader's own links to the cache, UI and
            // server are set at the end.
            cache.Downloader = downloader;

            // Not named "Canvas": games played over the lobby find their own canvas by that name (GameObject.Find)
            GameObject canvas = SceneKit.Node("LobbyCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            // Both controllers sit on the canvas object itself rather than on children.
            UIController ui = canvas.AddComponent<UIController>();
            LobbyController lobby = canvas.AddComponent<LobbyController>();
            // Panels are added under root in order, and in Unity UI a later sibling draws over an
            // earlier one.
            Transform root = canvas.transform;

            // Top bar
            GameObject top = Ui("TopBar", root);
            // Each tab button's Image is kept in the UIController; their starting sprites are set
            // once the art is loaded below.
            ui.HomeImg = Button("Home", top.transform, "Home", ui.Home).GetComponent<Image>();
            ui.MyGamesImg = Button("MyGames", top.transform, "My games", ui.MyGames).GetComponent<Image>();
            ui.AllGamesImg = Button("AllGames", top.transform, "All games", ui.AllGames).GetComponent<Image>();
            // Created without a label so the Text added next can be stored as LoginLogoutTxt; its
            // "Login" matches the Login sprite set below.
            GameObject loginLogout = Button("LoginLogout", top.transform, null, ui.LoginLogout);
            ui.LoginLogoutImg = loginLogout.GetComponent<Image>();
            ui.LoginLogoutTxt = Label("Label", loginLogout.transform, "Login");
            Button("Settings", top.transform, "Settings", ui.Settings);
            ui.WelcomTxt = Label("Welcome", top.transform, "");
            // Balance is a plain container for BalanceTxt and starts hidden.
            ui.Balance = (RectTransform)Ui("Balance", top.transform).transform;
            ui.BalanceTxt = Label("BalanceTxt", ui.Balance, "");
            ui.Balance.gameObject.SetActive(false);
            ui.Debug = Label("Debug", root, "");
            ui.HomeActive = SceneKit.Art("HomeActive");
            ui.HomeInactive = SceneKit.Art("HomeInactive");
            ui.MyGamesActive = SceneKit.Art("MyGamesActive");
            ui.MyGamesInactive = SceneKit.Art("MyGamesInactive");
            ui.AllGamesActive = SceneKit.Art("AllGamesActive");
            ui.AllGamesInactive = SceneKit.Art("AllGamesInactive");
            ui.Login = SceneKit.Art("Login");
            ui.Logout = SceneKit.Art("Logout");
            // Starting look: Home active, the other two tabs inactive, and the Login sprite.
            ui.HomeImg.sprite = ui.HomeActive;
            ui.MyGamesImg.sprite = ui.MyGamesInactive;
            ui.AllGamesImg.sprite = ui.AllGamesInactive;
            ui.LoginLogoutImg.sprite = ui.Login;

            // Prefabs
            GameObject icon = Prefab.GameIcon();
            // Gets a null parent like the other prefabs; its Click is wired before it goes to
            // SceneKit.Prefab. Home and My games receive it, All games does not.
            GameObject addIcon = Ui("AddGameIcon", null, typeof(Image), typeof(Button), typeof(AddGameIcon));
            Label("Label", addIcon.transform, "+ Add games");
            SceneKit.Wire(addIcon.GetComponent<Button>().onClick, (UnityAction)addIcon.GetComponent<AddGameIcon>().Click);
            SceneKit.Prefab(addIcon);
            // One marker prefab, shared by both grid screens.
            GameObject marker = SceneKit.Prefab(Ui("PositionMarker", null, typeof(Image)));

            // Login
            LoginController login = Ui("LoginPanel", root, typeof(LoginController)).GetComponent<LoginController>();
            ui.LoginPanel = (RectTransform)login.transform;
            // The Server field takes the ServerInteraction component, not the Server component.
            login.Server = interaction;
            login.LocalCache = cache;
            login.Username = Input("Username", login.transform, false);
            login.Password = Input("Password", login.transform, true);
            login.StatusText = Label("Status", login.transform, "");
            Button("LoginBtn", login.transform, "Login", login.Login);
            Button("FreeplayBtn", login.transform, "Play for free", login.Freeplay);
            Button("RegisterBtn", login.transform, "Register", login.Register);

            // Register
            RegisterController register = Ui("RegisterPanel", root, typeof(RegisterController)).GetComponent<RegisterController>();
            ui.RegisterPanel = (RectTransform)register.transform;
            register.Server = interaction;
            register.Username = Input("Username", register.transform, false);
            register.Password = Input("Password", register.transform, true);
            register.PasswordRepeat = Input("PasswordRepeat", register.transform, true);
            Button("SignUpBtn", register.transform, "Sign up", register.SignUp);
            Button("BackBtn", register.transform, "Back", register.Back);
            // WarningImage is the Image on WarningPanel itself, and WarningText is its child; the
            // warning starts hidden inside a hidden panel.
            register.WarningPanel = Ui("Warning", register.transform, typeof(Image));
            register.WarningImage = register.WarningPanel.GetComponent<Image>();
            register.WarningText = Label("WarningText", register.WarningPanel.transform, "");
            register.WarningPanel.SetActive(false);
            register.gameObject.SetActive(false);

            // Thanks
            ThanksController thanks = Ui("ThanksPanel", root, typeof(ThanksController)).GetComponent<ThanksController>();
            ui.ThanksPanel = (RectTransform)thanks.transform;
            // The message is fixed here; the controller gets no field for it.
            Label("Message", thanks.transform, "Thanks for registering!");
            Button("LobbyBtn", thanks.transform, "Take me to the lobby", thanks.TakeMeToLobby);
            thanks.gameObject.SetActive(false);

            // Main: home, my games, all games
            GameObject main = Ui("MainPanel", root);
            ui.MainPanel = (RectTransform)main.transform;
            // HomeMain is left active inside MainPanel, while My games and All games are switched
            // off, and then MainPanel itself is switched off.
            HomeController home = Ui("HomeMain", main.transform, typeof(HomeController)).GetComponent<HomeController>();
            ui.HomeMain = (RectTransform)home.transform;
            ui.HomeController = home;
            home.LocalCache = cache;
            home.GameIconPrefab = icon;
            home.AddGameIconPrefab = addIcon;
            home.FavouritesMessage = Label("FavouritesMessage", home.transform, "Tap the heart of a game to add it to your favourites");
            // The out parameter writes each row's Icons container straight into the matching
            // placeholder field on HomeController.
            home.SuggestedSlider = Row("Suggested", home.transform, out home.SuggestedPlaceholder);
            home.RecentDownloadSlider = Row("Recent", home.transform, out home.RecentDownloadPlaceholder);
            home.FavouritesSlider = Row("Favourites", home.transform, out home.FavouritesPlaceholder);

            MyGamesController myGames = Ui("MyGamesMain", main.transform, typeof(MyGamesController)).GetComponent<MyGamesController>();
            // Both screens pass through Grid as a GridController; only the add-games prefab
            // differs between them.
            Grid(myGames, cache, icon, marker);
            myGames.AddGameIconPrefab = addIcon;
            ui.MyGamesMain = (RectTransform)myGames.transform;
            ui.MyGamesController = myGames;
            myGames.gameObject.SetActive(false);

            AllGamesController allGames = Ui("AllGamesMain", main.transform, typeof(AllGamesController)).GetComponent<AllGamesController>();
            Grid(allGames, cache, icon, marker);
            ui.AllGamesMain = (RectTransform)allGames.transform;
            ui.AllGamesController = allGames;
            allGames.gameObject.SetActive(false);
            main.SetActive(false);

            // Game info
            GameInfoController info = Ui("GameInfoPanel", root, typeof(GameInfoController)).GetComponent<GameInfoController>();
            ui.GameInfoPanel = (RectTransform)info.transform;
            ui.GameInfoController = info;
            info.UI = ui;
            info.Server = interaction;
            info.LocalCache = cache;
            info.Downloader = downloader;
            info.Player = player;
            info.TitleTxt = Label("Title", info.transform, "");
            info.DescriptionTxt = Label("Description", info.transform, "");
            info.SizeTxt = Label("Size", info.transform, "");
            info.StatusTxt = Label("Status", info.transform, "");
            info.IconImg = Picture("Icon", info.transform);
            // The Image and the ScreenshotCarousel share one object, and the carousel is given a
            // link back to the info controller.
            info.ScreenshotImg = Ui("Screenshot", info.transform, typeof(Image), typeof(ScreenshotCarousel)).GetComponent<Image>();
            info.ScreenshotImg.GetComponent<ScreenshotCarousel>().GameInfo = info;
            info.ScreenshotPositionTxt = Label("ScreenshotPosition", info.transform, "");
            // A button with no label whose click calls HideFullScreen; its Image is kept as
            // FullScreenImg.
            info.FullScreen = Button("FullScreen", info.transform, null, info.HideFullScreen);
            info.FullScreenImg = info.FullScreen.GetComponent<Image>();
            // Every action button is stored by its object, and all of them are created active.
            info.DownloadBtn = Button("DownloadBtn", info.transform, "Download", info.Download);
            info.PauseBtn = Button("PauseBtn", info.transform, "Pause", info.Pause);
            info.ResumeBtn = Button("ResumeBtn", info.transform, "Resume", info.Resume);
            info.DeleteBtn = Button("DeleteBtn", info.transform, "Delete", info.Delete);
            info.PlayBtn = Button("PlayBtn", info.transform, "Play", info.Play);
            info.FavouriteBtn = Button("FavouriteBtn", info.transform, "Favourite", info.Favourite);
            info.UnfavouriteBtn = Button("UnfavouriteBtn", info.transform, "Unfavourite", info.Unfavourite);
            Button("BackBtn", info.transform, "Back", info.Back);
            info.gameObject.SetActive(false);

            // Settings
            SettingsController settings = Ui("SettingsPanel", root, typeof(SettingsController)).GetComponent<SettingsController>();
            ui.SettingsPanel = (RectTransform)settings.transform;
            settings.UI = ui;
            settings.LocalCache = cache;
            // The Checked picture is a child of the AutoDownload button and uses the "Checked"
            // art.
            GameObject auto = Button("AutoDownload", settings.transform, "Download games automatically", settings.ChangeAutoDownload);
            settings.Checked = Picture("Checked", auto.transform).gameObject;
            settings.Checked.GetComponent<Image>().sprite = SceneKit.Art("Checked");
            settings.AutodownloadSize = Ui("ReserveSize", settings.transform, typeof(Slider)).GetComponent<Slider>();
            // The slider's new value is dropped, since AutodownloadSizeChange takes no arguments.
            SceneKit.Wire(settings.AutodownloadSize.onValueChanged, (UnityAction<float>)(value => settings.AutodownloadSizeChange()));
            settings.AutodownloadSizeTitle = Label("ReserveSizeTitle", settings.transform, "");
            Button("BackBtn", settings.transform, "Back", settings.Back);
            settings.gameObject.SetActive(false);

            // Loading fade and the advert on top
            GameLoadingController loading = Ui("LoadingGame", root, typeof(GameLoadingController)).GetComponent<GameLoadingController>();
            ui.LoadingGame = (RectTransform)loading.transform;
            // The Black image goes on the loading object itself and starts disabled, while the
            // object stays active.
            loading.Black = loading.gameObject.AddComponent<Image>();
            loading.Black.enabled = false;
            // Created after LoadingGame, so it draws above it under root.
            GameObject ad = Ui("Advert", root, typeof(ValnoTia.AdController));
            ValnoTia.AdController adController = ad.GetComponent<ValnoTia.AdController>();
            adController.AppId = "ValnoTia";
            RawImage adImage = Ui("AdImage", ad.transform, typeof(RawImage)).GetComponent<RawImage>();
            Button("AdClick", ad.transform, null, adController.Click);
            Button("AdClose", ad.transform, "X", adController.Exit);
            // The true argument reaches inactive children too; every graphic under the advert is
            // disabled while its object stays active.
            foreach (Graphic g in ad.GetComponentsInChildren<Graphic>(true)) g.enabled = false;

            // Controllers' links
            ui.LoginController = login;
            ui.Server = interaction;
            ui.LocalCache = cache;
            ui.CurrentPanel = Panels.Login;
            interaction.LocalCache = cache;
            interaction.LoginController = login;
            interaction.RegisterController = register;
            interaction.GameInfoController = info;
            interaction.UIController = ui;
            interaction.Downloader = downloader;
            // The same literal as the advert's AppId and Name.
            interaction.AppId = "ValnoTia";
            downloader.UI = ui;
            downloader.LocalCache = cache;
            downloader.Server = interaction;
            autodownloader.LocalCache = cache;
            autodownloader.Downloader = downloader;
            player.LocalCache = cache;
            player.Server = interaction;
            player.GameLoading = loading;
            player.MainCamera = camera;
            player.EventSystem = eventSystem;
            // The game player receives the lobby canvas, camera and event system.
            player.InGameUI = canvas;
            lobby.UIController = ui;
            lobby.GameInfoController = info;
            lobby.RegisterController = register;
            lobby.SettingsController = settings;
            lobby.ThanksController = thanks;
            lobby.Player = player;
        }

        /// <summary>
        /// The row object carries the GameIconSlider and serves as its Slider; a child named Icons
        /// becomes the Placeholder and is also returned through placeholder.
        /// </summary>
        static GameIconSlider Row(string name, Transform parent, out RectTransform placeholder)
        {
            GameObject row = Ui(name, parent, typeof(GameIconSlider));
            GameIconSlider slider = row.GetComponent<GameIconSlider>();
            slider.Slider = (RectTransform)row.transform;
            placeholder = (RectTransform)Ui("Icons", row.transform).transform;
            slider.Placeholder = placeholder;
            return slider;
        }

        /// <summary>
        /// Builds two GridLayoutGroups, a container for position markers and a search field. Ending
        /// an edit calls Search and ignores the text passed in.
        /// </summary>
        static void Grid(GridController grid, LocalCache cache, GameObject icon, GameObject marker)
        {
            grid.LocalCache = cache;
            grid.Me = (RectTransform)grid.transform;
            grid.Grid1 = Ui("Grid1", grid.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            grid.Grid2 = Ui("Grid2", grid.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            grid.Grid1Rect = (RectTransform)grid.Grid1.transform;
            grid.Grid2Rect = (RectTransform)grid.Grid2.transform;
            grid.PositionMarkerPlaceholder = (RectTransform)Ui("PositionMarkers", grid.transform).transform;
            grid.SearchField = Input("Search", grid.transform, false);
            SceneKit.Wire(grid.SearchField.onEndEdit, (UnityAction<string>)(text => grid.Search()));
            // EmptySearch runs before Search, so the search runs after the clear; the button
            // starts hidden.
            grid.ClearSearchBtn = Button("ClearSearch", grid.transform, "X", () => { grid.EmptySearch(); grid.Search(); });
            grid.ClearSearchBtn.SetActive(false);
            grid.GameIconPrefab = icon;
            grid.PositionMarkerPrefab = marker;
            grid.PositionMarkerOn = SceneKit.Art("MarkerOn");
            grid.PositionMarkerOff = SceneKit.Art("MarkerOff");
        }

        static class Prefab
        {
            /// <summary>The game tile: icon, title bar, download progress and the installed star.</summary>
            public static GameObject GameIcon()
            {
                // The title text is a child of TitleBar, and ProgressBar is a child of
                // DownloadBar.
                GameObject go = Ui("GameIcon", null, typeof(Button), typeof(ValnoTia.GameIcon));
                ValnoTia.GameIcon icon = go.GetComponent<ValnoTia.GameIcon>();
                icon.Me = (RectTransform)go.transform;
                icon.GameIconImg = Picture("Icon", go.transform);
                icon.TitleBar = Picture("TitleBar", go.transform);
                icon.TitleTxt = Label("Title", icon.TitleBar.transform, "");
                icon.GameIconDownloadCover = Picture("DownloadCover", go.transform);
                icon.GameIconUnplayable = Picture("Unplayable", go.transform);
                icon.DownloadBar = Picture("DownloadBar", go.transform);
                icon.ProgressBar = Picture("ProgressBar", icon.DownloadBar.transform);
                icon.ProgressTxt = Label("Progress", go.transform, "");
                icon.Installed = Picture("Installed", go.transform).gameObject;
                icon.Installed.SetActive(false);
                // The download parts are hidden by colour, while Installed is hidden by
                // deactivation.
                icon.DownloadBar.color = Common.Invisible;
                icon.ProgressBar.color = Common.Invisible;
                icon.GameIconDownloadCover.color = Common.Invisible;
                icon.ProgressTxt.color = Common.Invisible;
                // The click is wired before the object goes to SceneKit.Prefab, whose result is
                // returned.
                SceneKit.Wire(go.GetComponent<Button>().onClick, (UnityAction)icon.Click);
                return SceneKit.Prefab(go);
            }
        }
    }
}
