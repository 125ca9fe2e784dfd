/*
 * Drives the UI: it keeps one reachable instance, tracks which full-screen panel and which
 * main-screen tab are showing, and slides between them with EnumeratorManager moves. Login, logout
 * and settings actions switch panels, while the Home, MyGames and AllGames actions swap top-bar
 * sprites and slide tab contents. Download and install events are routed to the list controllers
 * and to GameInfoController, some only to the view on screen, and finished or failed installs and
 * updates make Autodownloader run again. CurrentPanel and CurrentScreen must name what is visible,
 * because each slide moves the panel they select away.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia {
	public class UIController : MonoBehaviour {
		/// <summary>Singleton</summary>
		public static UIController instance;

		/// <summary>
		/// Defaults to Home, the enum's zero value; it must match the tab visible at start, since
		/// the next switch slides that tab's panel away.
		/// </summary>
		public MainScreens CurrentScreen;
		/// <summary>
		/// Inside this class the name Debug refers to this Text, not UnityEngine.Debug, so logging
		/// calls here need the full type name.
		/// </summary>
		public Text Debug;
		/// <summary>
		/// Rolling buffer rendered into Debug; AddDebugLines keeps it at 20 entries.
		/// </summary>
		public List<string> DebugLines;
		public string Username;
		public string Password;

		[Header("Controllers")]
		public LoginController LoginController;
		public HomeController HomeController;
		public GameInfoController GameInfoController;
		public MyGamesController MyGamesController;
		public AllGamesController AllGamesController;
		public ServerInteraction Server;
		public LocalCache LocalCache;

		[Header("Top Bar Icons")]
		public Sprite HomeActive;
		public Sprite HomeInactive;
		public Sprite MyGamesActive;
		public Sprite MyGamesInactive;
		public Sprite AllGamesActive;
		public Sprite AllGamesInactive;
		public Sprite Login;
		public Sprite Logout;

		[Header("Top Bar Images")]
		public Image HomeImg;
		public Image MyGamesImg;
		public Image AllGamesImg;
		public Image LoginLogoutImg;

		[Header("Top Bar Text")]
		public Text LoginLogoutTxt;
		public Text WelcomTxt;

		[Header("Main Screen Panels")]
		public RectTransform HomeMain;
		public RectTransform MyGamesMain;
		public RectTransform AllGamesMain;

		[Header("Panels")]
		public RectTransform LoginPanel;
		public RectTransform RegisterPanel;
		public RectTransform ThanksPanel;
		public RectTransform MainPanel;
		public RectTransform GameInfoPanel;
		public RectTransform SettingsPanel;
		public RectTransform LoadingGame;

		[Header("Balance")]
		public Text BalanceTxt;
		public RectTransform Balance;

		/// <summary>
		/// Must match the panel visible at start, because SetPanel slides GetPanel(CurrentPanel)
		/// off screen.
		/// </summary>
		public Panels CurrentPanel = Panels.Main;

		[Header("Settigns")]
		public float SlideSpeed = 6f;

		void Awake() {
			instance = this;
		}

		/// <summary>
		/// Shows the balance box only while logged in; a balance of 12.5, for example, displays as
		/// 12.50 with the current culture's decimal separator.
		/// </summary>
		public void UpdateBalance() {
			if (Server.LoggedIn) {
				Balance.gameObject.SetActive(true);
				BalanceTxt.text = Server.Balance.ToString("0.00");
			} else {
				Balance.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The parameters shadow the fields, so the assignments need this.
		/// </summary>
		public void SetUsernamePassword(string Username, string Password) {
			this.Username = Username;
		 this.Password = Password;
		}

		/// <summary>
		/// Resets the ad override, refreshes balance and greeting, hides the login form and slides
		/// to Main, then sets the top-bar button to Logout or Login according to Server.LoggedIn
		/// before asking Autodownloader to run.
		/// </summary>
		public void LoginDone() {
			AdController.OverrideAd(AdEventsType.Default);
			UpdateBalance();
			WelcomTxt.text = "Welcome " + Username;
			LoginController.Hide();
			SetPanel(Panels.Main);
			if (Server.LoggedIn) {
				LoginLogoutImg.sprite = Logout;
				LoginLogoutTxt.text = "Logout";
			} else {
				LoginLogoutImg.sprite = Login;
				LoginLogoutTxt.text = "Login";
			}
			Autodownloader.Instance.AutoDownload();
		}

		/// <summary>
		/// Appends one line and trims the oldest once the count passes 20, so normally the last 20
		/// lines show, each followed by a newline.
		/// </summary>
		public void AddDebugLines(string debug) {
			DebugLines.Add(debug);

			// Only one entry goes per call, so a list that starts longer than 20 keeps its length
			// rather than shrinking.
			if (DebugLines.Count > 20) {
				DebugLines.RemoveAt(0);
			}

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < DebugLines.Count; i++) {
				sb.Append(DebugLines[i] + "\n");
			}

			Debug.text = sb.ToString();
		}

		/// <summary>
		/// Does nothing when Home already shows; otherwise the old tab's sprite goes inactive
		/// before SetMainScreen changes CurrentScreen and the new one goes active after, the same
		/// order MyGames and AllGames use.
		/// </summary>
		public void Home() {
			if (CurrentScreen != MainScreens.Home) {
				DisableButton(CurrentScreen);
				SetMainScreen(MainScreens.Home);
				EnableButton(CurrentScreen);
			}
		}

		public void MyGames() {
			if (CurrentScreen != MainScreens.MyGames) {
				DisableButton(CurrentScreen);
				SetMainScreen(MainScreens.MyGames);
				EnableButton(CurrentScreen);
			}
		}

		public void AllGames() {
			if (CurrentScreen != MainScreens.AllGames) {
				DisableButton(CurrentScreen);
				SetMainScreen(MainScreens.AllGames);
				EnableButton(CurrentScreen);
			}
		}

		/// <summary>
		/// Clears both login flags, slides to the Login panel and removes the cached login.
		/// </summary>
		public void LoginLogout() {
			Server.LoggedIn = false;
			Server.LoggedInFreeplay = false;
			SetPanel(Panels.Login);
			LocalCache.RemoveLoggedIn();
		}

		public void Settings() {
			SetPanel(Panels.Settings);
		}

		/// <summary>
		/// ValnoTia.LocalCache is qualified because the LocalCache field shadows the type here; the
		/// static instance, not the field, supplies the details.
		/// </summary>
		public void GameClick(int GameId) {
			GameInfoController.Initialize(ValnoTia.LocalCache.instance.GetLocalGameDetails(GameId));
			SetPanel(Panels.GameInfo);
		}

		/// <summary>
		/// Changes only the given tab's sprite; callers pair it with DisableButton on the previous
		/// tab.
		/// </summary>
		private void EnableButton(MainScreens Screen) {
			switch (Screen) {
				case MainScreens.Home:
					HomeImg.sprite = HomeActive;
					break;
				case MainScreens.MyGames:
					MyGamesImg.sprite = MyGamesActive;
					break;
				case MainScreens.AllGames:
					AllGamesImg.sprite = AllGamesActive;
					break;
			}
		}

		private void DisableButton(MainScreens Screen) {
			switch (Screen) {
				case MainScreens.Home:
					HomeImg.sprite = HomeInactive;
					break;
				case MainScreens.MyGames:
					MyGamesImg.sprite = MyGamesInactive;
					break;
				case MainScreens.AllGames:
					AllGamesImg.sprite = AllGamesInactive;
					break;
			}
		}

		/// <summary>
		/// Favourite changes go only to HomeController, whatever is on screen.
		/// </summary>
		public void Favourite(GameDetails Details) {
			HomeController.Favourite(Details);
		}

		public void Unfavourite(GameDetails Details) {
			HomeController.Unfavourite(Details);
		}

		/// <summary>
		/// Progress reaches only the view on screen: on the Main panel the controller for
		/// CurrentScreen, on the GameInfo panel GameInfoController; on any other panel it is
		/// dropped.
		/// </summary>
		public void DownloadProgress(GameDetails Details) {
			switch (CurrentPanel) {
				case Panels.Main:
					switch (CurrentScreen) {
						case MainScreens.Home:
							HomeController.DownloadProgress(Details);
							break;
						case MainScreens.AllGames:
							AllGamesController.DownloadProgress(Details);
							break;
						case MainScreens.MyGames:
							MyGamesController.DownloadProgress(Details);
							break;
					}
					break;
				case Panels.GameInfo:
					GameInfoController.DownloadProgress(Details);
					break;
			}
		}

		/// <summary>
		/// HomeController always hears of the start; GameInfoController only while its panel is
		/// shown.
		/// </summary>
		public void DownloadStarted(GameDetails Details) {
			HomeController.DownloadStarted(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.DownloadStarted(Details);
					break;
			}
		}

		/// <summary>
		/// All three list controllers are told whatever is visible, GameInfoController only while
		/// shown, then Autodownloader is asked to run again; the failure and update handlers below
		/// follow this order.
		/// </summary>
		public void InstallComplete(GameDetails Details) {
			HomeController.InstallComplete(Details);
			AllGamesController.InstallComplete(Details);
			MyGamesController.InstallComplete(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.InstallComplete(Details);
					break;
			}
			Autodownloader.Instance.AutoDownload();
		}

		public void InstallFailed(GameDetails Details) {
			HomeController.InstallFailed(Details);
			AllGamesController.InstallFailed(Details);
			MyGamesController.InstallFailed(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.InstallFailed(Details);
					break;
			}
			Autodownloader.Instance.AutoDownload();
		}

		public void UpdateComplete(GameDetails Details) {
			HomeController.UpdateComplete(Details);
			AllGamesController.UpdateComplete(Details);
			MyGamesController.UpdateComplete(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.UpdateComplete(Details);
					break;
			}
			Autodownloader.Instance.AutoDownload();
		}

		public void UpdateFailed(GameDetails Details) {
			HomeController.UpdateFailed(Details);
			AllGamesController.UpdateFailed(Details);
			MyGamesController.UpdateFailed(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.UpdateFailed(Details);
					break;
			}
			Autodownloader.Instance.AutoDownload();
		}

		/// <summary>
		/// Paused, resumed and soft-paused events use the same routing as DownloadProgress: only
		/// the visible view is told.
		/// </summary>
		public void InstallPaused(GameDetails Details) {
			switch (CurrentPanel) {
				case Panels.Main:
					switch (CurrentScreen) {
						case MainScreens.Home:
							HomeController.InstallPaused(Details);
							break;
						case MainScreens.AllGames:
							AllGamesController.InstallPaused(Details);
							break;
						case MainScreens.MyGames:
							MyGamesController.InstallPaused(Details);
							break;
					}
					break;
				case Panels.GameInfo:
					GameInfoController.InstallPaused(Details);
					break;
			}
		}

		public void InstallResumed(GameDetails Details) {
			switch (CurrentPanel) {
				case Panels.Main:
					switch (CurrentScreen) {
						case MainScreens.Home:
							HomeController.InstallResumed(Details);
							break;
						case MainScreens.AllGames:
							AllGamesController.InstallResumed(Details);
							break;
						case MainScreens.MyGames:
							MyGamesController.InstallResumed(Details);
							break;
					}
					break;
				case Panels.GameInfo:
					GameInfoController.InstallResumed(Details);
					break;
			}
		}

		public void InstallSoftPaused(GameDetails Details) {
			switch (CurrentPanel) {
				case Panels.Main:
					switch (CurrentScreen) {
						case MainScreens.Home:
							HomeController.InstallSoftPaused(Details);
							break;
						case MainScreens.AllGames:
							AllGamesController.InstallSoftPaused(Details);
							break;
						case MainScreens.MyGames:
							MyGamesController.InstallSoftPaused(Details);
							break;
					}
					break;
				case Panels.GameInfo:
					GameInfoController.InstallSoftPaused(Details);
					break;
			}
		}

		/// <summary>
		/// Same fan-out as InstallComplete, but Autodownloader is not asked to run.
		/// </summary>
		public void PackageDeleted(GameDetails Details) {
			HomeController.PackageDeleted(Details);
			AllGamesController.PackageDeleted(Details);
			MyGamesController.PackageDeleted(Details);
			switch (CurrentPanel) {
				case Panels.GameInfo:
					GameInfoController.PackageDeleted(Details);
					break;
			}
		}

		/// <summary>
		/// Slides the current panel out and the requested one in along x, with direction from enum
		/// order: if the current width is 800, going from Main to Settings sends Main to x = -800
		/// while Settings starts at 800 and moves to 0; going back flips both signs.
		/// </summary>
		public void SetPanel(Panels SetPanel) {
			RectTransform CurrentRecttransform = GetPanel(CurrentPanel);
			RectTransform SetRectTransform = GetPanel(SetPanel);

			bool goFoward = SetPanel > CurrentPanel;

			// All three targets use the outgoing panel's width and offsetMax.y, so the incoming
			// panel is positioned by the outgoing one's size.
			Vector2 AwayPosition = new Vector2(-CurrentRecttransform.rect.width, CurrentRecttransform.offsetMax.y);
			Vector2 LeftPosition = new Vector2(CurrentRecttransform.rect.width, CurrentRecttransform.offsetMax.y);
			Vector2 MiddlePosition = new Vector2(0, CurrentRecttransform.offsetMax.y);

			Vector2 AwayFromStart = goFoward ? AwayPosition : LeftPosition;
			Vector2 AwayFromEnd = goFoward ? LeftPosition : AwayPosition;

			EnumeratorManager.instance.AddMoveRectTransform(CurrentRecttransform, null, AwayFromStart, SlideSpeed, true, false, false);

			// The Vector2 converts to a Vector3 with z = 0; the panel is placed on the far side
			// before activation, so it enters from there.
			SetRectTransform.anchoredPosition3D = AwayFromEnd;
			SetRectTransform.gameObject.SetActive(true);

			EnumeratorManager.instance.AddMoveRectTransform(SetRectTransform, null, MiddlePosition, SlideSpeed, false, false, false, SetPanelDone);
			// Updated only after both moves are queued, because GetPanel(CurrentPanel) above
			// needed the old value.
			CurrentPanel = SetPanel;

			// Returning to Main refreshes the tab on screen: icons for Home, a full Initialize for
			// MyGames or AllGames.
			switch (SetPanel) {
				case Panels.Main:
					switch (CurrentScreen) {
						case MainScreens.Home:
							HomeController.UpdateIcons();
							break;
						case MainScreens.AllGames:
							AllGamesController.Initialize();
							break;
						case MainScreens.MyGames:
							MyGamesController.Initialize();
							break;
					}
					break;
			}

		}

		private void SetPanelDone(object obj) {
		}

		/// <summary>
		/// Same slide as SetPanel applied to the three tab panels, preceded by EmptySearch on the
		/// tab being opened; Home has no search to clear.
		/// </summary>
		private void SetMainScreen(MainScreens SetScreen) {
			switch (SetScreen) {
				case MainScreens.AllGames:
					AllGamesController.EmptySearch();
					break;
				case MainScreens.MyGames:
					MyGamesController.EmptySearch();
					break;
			}

			RectTransform CurrentRecttransform = GetMainScreenPanel(CurrentScreen);
			RectTransform SetRectTransform = GetMainScreenPanel(SetScreen);

			bool goFoward = SetScreen > CurrentScreen;

			Vector2 AwayPosition = new Vector2(-CurrentRecttransform.rect.width, CurrentRecttransform.offsetMax.y);
			Vector2 LeftPosition = new Vector2(CurrentRecttransform.rect.width, CurrentRecttransform.offsetMax.y);
			Vector2 MiddlePosition = new Vector2(0, CurrentRecttransform.offsetMax.y);

			Vector2 AwayFromStart = goFoward ? AwayPosition : LeftPosition;
			Vector2 AwayFromEnd = goFoward ? LeftPosition : AwayPosition;

			EnumeratorManager.instance.AddMoveRectTransform(CurrentRecttransform, null, AwayFromStart, SlideSpeed, true, false, false);

			SetRectTransform.anchoredPosition3D = AwayFromEnd;
			SetRectTransform.gameObject.SetActive(true);

			EnumeratorManager.instance.AddMoveRectTransform(SetRectTransform, null, MiddlePosition, SlideSpeed, false, false, false, SetMainScreenDone);

			// Set after the moves are queued, since GetMainScreenPanel(CurrentScreen) above needed
			// the old tab.
			CurrentScreen = SetScreen;

			// Refreshes the opened tab after the slide starts: icons for Home, a full Initialize
			// for the other two.
			switch (SetScreen) {
				case MainScreens.Home:
					HomeController.UpdateIcons();
					break;
				case MainScreens.AllGames:
					AllGamesController.Initialize();
					break;
				case MainScreens.MyGames:
					MyGamesController.Initialize();
					break;
			}
		}

		private void SetMainScreenDone(object obj) {
		}

		/// <summary>
		/// Gives null only for a value outside the three members; SetMainScreen reads rect from the
		/// result at once, so such a value throws there.
		/// </summary>
		private RectTransform GetMainScreenPanel(MainScreens Screen) {
			switch (Screen) {
				case MainScreens.Home:
					return HomeMain;
				case MainScreens.MyGames:
					return MyGamesMain;
				case MainScreens.AllGames:
					return AllGamesMain;
			}

			return null;
		}

		/// <summary>
		/// Covers all six Panels members; any other value gives null, which SetPanel dereferences
		/// immediately.
		/// </summary>
		private RectTransform GetPanel(Panels Panel) {
			switch (Panel) {
				case Panels.Login:
					return LoginPanel;
				case Panels.Register:
					return RegisterPanel;
				case Panels.Thanks:
					return ThanksPanel;
				case Panels.GameInfo:
					return GameInfoPanel;
				case Panels.Main:
					return MainPanel;
				case Panels.Settings:
					return SettingsPanel;
			}

			return null;
		}
	}
}
