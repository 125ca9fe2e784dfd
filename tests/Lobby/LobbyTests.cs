/*
 * Runs the lobby end to end through a scripted console and checks what it shows. Each test opens a
 * ProgramRun, drives it with Do scripts of clicks, typing, drags, keys and waits, and asserts on
 * the text that Do and Show return. The server behind the run is seeded or inspected directly
 * through Server. Restart starts a second run over the same saved data, which lets tests check
 * what survives a restart. SavedFileList polls the saved file list, because a background thread
 * writes it and the moment it lands is not fixed.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The lobby's jobs, each run from the program's start through the console.</summary>
    public class LobbyTests
    {
        /// <summary>The lobby's saved file list, once it holds 'expected' (it is written by a background thread).</summary>
        static string SavedFileList(ProgramRun run, string expected)
        {
            // The file is read from the run's own data folder, so each test sees only what its own
            // run saved.
            string path = Path.Combine(run.DataFolder, "filelist.json");
            // An empty start makes the loop run at least once unless 'expected' is empty, which
            // Contains always matches.
            string text = "";
            // This polls at most 50 times, 100 ms apart, so it waits about five seconds in total.
            // If the text never appears, the last read, possibly still "", is returned and the
            // caller's assertion fails.
            for (int i = 0; i < 50 && !text.Contains(expected); i++)
            {
                System.Threading.Thread.Sleep(100);
                // A read can fail while the file is missing or still being written.
                // FileNotFoundException and DirectoryNotFoundException both derive from
                // IOException, so they are swallowed and the next pass tries again.
                try { text = File.ReadAllText(path); } catch (IOException) { }
            }
            return text;
        }

        [Fact]
        public void Register_ShowsEachValidationErrorThenThanksLeadsToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click RegisterBtn");
                // Each attempt ends with 'wait 1', and the assertion reads the warning from that
                // attempt's output. Later attempts first wait six seconds before typing again.
                string shown = run.Do("type RegisterPanel/Username bob\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abd\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The provided passwords aren't the same\"", shown);
                shown = run.Do("wait 6\ntype RegisterPanel/Password ab\ntype RegisterPanel/PasswordRepeat ab\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The chosen password was not long enough\"", shown);
                shown = run.Do("wait 6\ntype RegisterPanel/Username bo\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The chosen username was not long enough\"", shown);
                // Empty fields are caught by the length checks first
                shown = run.Do("wait 6\ntype RegisterPanel/Username \"\"\ntype RegisterPanel/Password \"\"\ntype RegisterPanel/PasswordRepeat \"\"\nclick SignUpBtn\nwait 1");
                // Username "bo" with a valid password gave the username warning, but all-empty
                // fields give the password warning, so the password length check runs before the
                // username check.
                Assert.Contains("WarningText = \"The chosen password was not long enough\"", shown);

                shown = run.Do("wait 6\ntype RegisterPanel/Username bob\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                // Only this attempt passes every check, so the thanks panel appears.
                Assert.Contains("Thanks for registering!", run.Show("ThanksPanel"));
                // A new account registered through the lobby holds 1000 on the server.
                Assert.Equal(1000m, run.Server.GetBalance("bob"));

                shown = run.Do("click LobbyBtn\nwait 1");
                Assert.Contains("Welcome = \"Welcome bob\"", shown);
                // The balance is shown with two decimals, so 1000 appears as "1000.00".
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
            }
        }

        [Fact]
        public void Register_ShowsTheServersErrorForATakenName()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // Seeding the account directly on the server makes the lobby's sign-up for the
                // same name fail with the server's own message.
                run.RegisterAccount("alice", "secret");
                string shown = run.Do("click RegisterBtn\ntype RegisterPanel/Username alice\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The user name alice is taken\"", shown);
            }
        }

        [Fact]
        public void Login_WrongPasswordShowsTheServersError_ThenLoginFreeplayAndLogout()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                string shown = run.Login("alice", "nope");
                // A wrong password leaves the run on the login panel and shows the server's error
                // in its status.
                Assert.Contains("LoginPanel/Status = \"Wrong password\"", shown);

                shown = run.Login("alice", "secret");
                Assert.Contains("Welcome = \"Welcome alice\"", shown);
                Assert.Contains("LoginLogout/Label = \"Logout\"", shown);

                shown = run.Do("click LoginLogout\nwait 1");
                // Logging out returns to the login panel.
                Assert.Contains("LoginPanel/LoginBtn", run.Show("LoginPanel"));

                shown = run.Do("click FreeplayBtn\nwait 1");
                Assert.Contains("Welcome = \"Welcome Guest\"", shown);
                // As a guest, no balance text is shown.
                Assert.DoesNotContain("BalanceTxt", run.Show("Balance"));
            }
        }

        [Fact]
        public void Balance_IsShownAfterLoginAndFollowsTheServer_TheLoginIsKeptWithoutItsPassword()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                // The server's balance is set before logging in, so the lobby must fetch it;
                // 1234.5 is formatted as "1234.50".
                run.Server.SetBalance("alice", 1234.5m);
                string shown = run.Login("alice", "secret");
                Assert.Contains("BalanceTxt = \"1234.50\"", shown);

                // Started again, the login panel shows the user name; the password is neither shown nor saved
                using (ProgramRun again = run.Restart())
                {
                    shown = again.Show("LoginPanel");
                    Assert.Contains("LoginPanel/Username [input \"alice\"]", shown);
                    Assert.Contains("LoginPanel/Password [input \"\"]", shown);
                    // No file the run saved contains the password.
                    Assert.DoesNotContain(Directory.GetFiles(again.DataFolder), f => File.ReadAllText(f).Contains("secret"));
                }
            }
        }
        [Fact]
        public void Screens_SwitchPageTheGridsAndSearch()
        {
            // With 11 games, the first grid page ends at Game 09 (icon #9) and the second holds
            // Game 10 and Game 11, which is why the drag finds Game 11 as icon #2.
            using (ProgramRun run = new ProgramRun(11))
            {
                run.Do("click FreeplayBtn\nwait 1");
                string shown = run.Do("click AllGames\nwait 1");
                Assert.Contains("AllGamesMain/Grid1/GameIcon(Clone)#9/TitleBar/Title = \"Game 09\"", shown);
                // The page marker shows which page is current: marker 1 before the drag, marker 2
                // after it.
                Assert.Contains("PositionMarker(Clone)#1 [image MarkerOn]", run.Show("PositionMarker"));

                // A leftward drag of 700 moves the grid to its next page.
                shown = run.Do("drag AllGamesMain -700 0\nwait 1");
                Assert.Contains("Grid2/GameIcon(Clone)#2/TitleBar/Title = \"Game 11\"", shown);
                Assert.Contains("PositionMarker(Clone)#2 [image MarkerOn]", run.Show("PositionMarker"));

                shown = run.Do("type AllGamesMain/Search 1\nwait 1");
                // Searching "1" matches Game 01, Game 10 and Game 11, so three title lines are
                // counted.
                Assert.Equal(3, run.Show("AllGamesMain/Grid").Split('\n').Count(l => l.Contains("/Title ")));
                // No game matches: the grid stays on page 0, empty
                run.Do("type AllGamesMain/Search zzz\nwait 1");
                Assert.DoesNotContain("GameIcon", run.Show("AllGamesMain"));
                // Clearing the search brings back the full first page.
                shown = run.Do("click AllGamesMain/ClearSearch\nwait 1");
                Assert.Contains("Grid1/GameIcon(Clone)#9/TitleBar/Title = \"Game 09\"", shown);

                // Nothing installed: My games holds only the add-game tile, also when searching
                shown = run.Do("click MyGames\nwait 1\ntype MyGamesMain/Search zzz\nwait 1");
                Assert.DoesNotContain("/GameIcon(Clone)", run.Show("MyGamesMain"));
                shown = run.Do("click Home\nwait 1");
                Assert.Contains("Suggested/Icons/GameIcon(Clone)#1/TitleBar/Title = \"Game 01\"", shown);
                // Errors must stay empty across all these screen switches.
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void HomeRows_FavouriteAndUnfavouriteFromTheInfoPanel()
        {
            using (ProgramRun run = new ProgramRun(3))
            {
                run.Do("click FreeplayBtn\nwait 1");
                Assert.Contains("FavouritesMessage", run.Show("HomeMain"));
                // The game is favourited from its info panel, and Escape closes the panel before
                // the home rows are read.
                run.Do("click Suggested/Icons/GameIcon(Clone)#3\nwait 1\nclick FavouriteBtn\nkey Escape\nwait 1");
                string home = run.Show("HomeMain");
                Assert.Contains("Favourites/Icons/GameIcon(Clone)/TitleBar/Title \"Game 03\"", home);
                // Once a favourite exists, the empty-favourites message is gone.
                Assert.DoesNotContain("FavouritesMessage", home);

                run.Do("click Favourites/Icons/GameIcon(Clone)\nwait 1\nclick UnfavouriteBtn\nkey Escape\nwait 1");
                home = run.Show("HomeMain");
                Assert.DoesNotContain("Favourites/Icons/GameIcon", home);
                // Removing the last favourite brings the message back.
                Assert.Contains("FavouritesMessage", home);
            }
        }

        [Fact]
        public void GameInfo_ShowsTheGameAndPagesItsScreenshots()
        {
            using (ProgramRun run = new ProgramRun(2))
            {
                run.Do("click FreeplayBtn\nwait 1");
                string shown = run.Do("click Suggested/Icons/GameIcon(Clone)#2\nwait 1");
                Assert.Contains("GameInfoPanel/Title = \"Game 02\"", shown);
                Assert.Contains("GameInfoPanel/Description = \"About Game 02\"", shown);
                // The position reads "current / count", and this game has two screenshots.
                Assert.Contains("ScreenshotPosition = \"1 / 2\"", shown);
                Assert.Contains("GameInfoPanel/Screenshot [image 64x64]", run.Show("Screenshot"));

                // A leftward drag of 200 moves to the next screenshot.
                Assert.Contains("ScreenshotPosition = \"2 / 2\"", run.Do("drag GameInfoPanel/Screenshot -200 0"));
                // Dragging left from the last screenshot wraps to the first.
                Assert.Contains("ScreenshotPosition = \"1 / 2\"", run.Do("drag GameInfoPanel/Screenshot -200 0"));
                // Dragging right from the first wraps back to the last.
                Assert.Contains("ScreenshotPosition = \"2 / 2\"", run.Do("drag GameInfoPanel/Screenshot 200 0"));
                // A tap without a drag opens the screenshot full screen
                run.Do("click GameInfoPanel/Screenshot");
                Assert.Contains("GameInfoPanel/FullScreen [button] [image 64x64]", run.Show("FullScreen"));
            }
        }

        [Fact]
        public void Download_PauseResumeAndDelete()
        {
            using (ProgramRun run = new ProgramRun(1))
            {
                run.Do("click FreeplayBtn\nwait 1\nclick Suggested/Icons/GameIcon(Clone)\nwait 1");
                // Waiting only half a second catches the download while it is still running.
                string shown = run.Do("click DownloadBtn\nwait 0.5");
                Assert.Contains("Status = \"Downloading", shown);
                shown = run.Do("click PauseBtn\nwait 1");
                Assert.Contains("Status = \"Paused", shown);
                // Pausing must raise no error.
                Assert.Equal("", run.Errors);
                // Three seconds after resuming, the download has finished.
                shown = run.Do("click ResumeBtn\nwait 3");
                Assert.Contains("Status = \"Installed\"", shown);
                // The game's bundle and its settings bundle are kept
                string files = SavedFileList(run, "\"Key\":\"S_901\"");
                Assert.Contains("\"Key\":\"901\"", files);
                Assert.Contains("MyGamesMain", run.Do("key Escape\nwait 1\nclick MyGames\nwait 1"));
                Assert.Contains("Game 01", run.Show("MyGamesMain"));

                // Deleting works from the My games grid as well, through the same info panel.
                run.Do("click MyGamesMain/Grid1/GameIcon(Clone)\nwait 1");
                shown = run.Do("click DeleteBtn\nwait 1");
                // After deletion the button offers the download again.
                Assert.Contains("DownloadBtn/Label = \"Download\"", shown);
                run.Do("key Escape\nwait 1");
                Assert.DoesNotContain("Game 01", run.Show("MyGamesMain"));
            }
        }

        [Fact]
        public void Settings_AutoDownloadToggleAndReserveSize()
        {
            using (ProgramRun run = new ProgramRun(1))
            {
                run.Do("click FreeplayBtn\nwait 1\nclick Settings\nwait 1");
                // The reserve slider stays hidden until auto-download is switched on.
                Assert.DoesNotContain("ReserveSize ", run.Show("SettingsPanel"));
                string shown = run.Do("click AutoDownload\nwait 1");
                Assert.Contains("Checked", run.Show("SettingsPanel"));
                Assert.Contains("[slider", run.Show("ReserveSize"));
                shown = run.Do("type ReserveSize 0");
                // Setting the slider to 0 shows its lowest reserve, 100 MB.
                Assert.Contains("ReserveSizeTitle = \"Reserved Space: 100 MB\"", shown);
                // Switched on, the smallest uninstalled game is fetched within the reserve
                run.Do("key Escape\nwait 4\nclick MyGames\nwait 1");
                Assert.Contains("Game 01", run.Show("MyGamesMain"));
            }
        }

        [Fact]
        public void EscapeKey_OnEachPanel()
        {
            using (ProgramRun run = new ProgramRun(1))
            {
                run.Do("click RegisterBtn\nwait 1\nkey Escape\nwait 1");
                Assert.Contains("LoginPanel/LoginBtn", run.Show("LoginPanel"));
                // Escape on the register panel closes it and returns to login.
                Assert.DoesNotContain("SignUpBtn", run.Show("RegisterPanel"));

                run.Do("click RegisterBtn\nwait 1\ntype RegisterPanel/Username bob\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                // Escape on the thanks panel leads into the lobby as the new user.
                Assert.Contains("Welcome = \"Welcome bob\"", run.Do("key Escape\nwait 1"));

                run.Do("click Settings\nwait 1\nkey Escape\nwait 1");
                Assert.DoesNotContain("AutoDownload", run.Show("SettingsPanel"));
                run.Do("click Suggested/Icons/GameIcon(Clone)\nwait 1\nkey Escape\nwait 1");
                Assert.DoesNotContain("DownloadBtn", run.Show("GameInfoPanel"));
                // So far each Escape closed a panel without quitting.
                Assert.False(run.HasQuit);

                // On the main screen Escape quits
                run.Do("key Escape");
                Assert.True(run.HasQuit);
            }
        }

        [Fact]
        public void Background_IconsAreCachedAndTheDefaultAdvertShowsAfterLogin()
        {
            using (ProgramRun run = new ProgramRun(2))
            {
                run.Do("click FreeplayBtn\nwait 1");
                // Entering the lobby sends an advert request with this fixed event id to the
                // server.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "54A06085-9B44-4C72-957F-8CFF9205EC20");
                Assert.Contains("Advert/AdImage [rawimage", run.Show("Advert"));
                // Icons load in the background and are shown at 64x64.
                Assert.Contains("Suggested/Icons/GameIcon(Clone)#1/Icon [image 64x64]", run.Show("Icon"));
                // The cached icon must appear in the saved file list.
                Assert.Contains("\"Key\":\"I_902\"", SavedFileList(run, "\"Key\":\"I_902\""));

                // The advert's close button hides it
                run.Do("click AdClose");
                Assert.DoesNotContain("rawimage", run.Show("Advert"));

                // Started again, the icons show from the cache without being downloaded again
                int icons = run.Server.Downloads.Count(p => p.EndsWith("icon.png"));
                using (ProgramRun again = run.Restart())
                {
                    again.Do("click FreeplayBtn\nwait 1");
                    Assert.Contains("Suggested/Icons/GameIcon(Clone)#2/Icon [image 64x64]", again.Show("Icon"));
                    // An equal count on the restarted run's server means no further icon.png paths
                    // were requested; the icons came from the cache.
                    Assert.Equal(icons, again.Server.Downloads.Count(p => p.EndsWith("icon.png")));
                }
            }
        }
    }
}
