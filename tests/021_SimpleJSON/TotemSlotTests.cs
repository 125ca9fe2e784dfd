using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// TotemSlot's jobs, each from the program's start: the lobby opens the game and the console plays it. The coin is
    /// 0.25, so the start balance of 1000 shows as 4000 on the HUD; a spin of 20 lines at bet 1 costs 20 coins. A
    /// display lists the block rows from the top; symbol 12 is the scatter; a line of 3, 4 or 5 of a symbol pays the
    /// symbol's number times 1, 2 or 3 coins a coin bet.
    /// </summary>
    public class TotemSlotTests
    {
        /// <summary>
        /// The fake server keys the queued displays by this id.
        /// </summary>
        const int GameId = 15;
        /// <summary>Blocks that pay no line and show no scatter.</summary>
        const string Lose = "{\"Display\":[[1,2,3,4,6],[5,6,7,8,9],[9,10,11,1,2]]}";
        /// <summary>Line 1 (the middle row) pays three 5s: 5 coins; line 2 (the top row) four 4s: 8 coins.</summary>
        const string TwoLines = "{\"Display\":[[4,4,4,4,6],[5,5,5,7,8],[9,10,11,1,2]]}";
        /// <summary>Every line pays five 11s: 20 x 33 = 660 coins a coin bet.</summary>
        const string AllElevens = "{\"Display\":[[11,11,11,11,11],[11,11,11,11,11],[11,11,11,11,11]]}";
        /// <summary>Three scatters (the bet once more) and the clouds' picks: 10, 20, 5, 15 and 50 coins.</summary>
        const string Scatters = "{\"Display\":[[12,2,12,4,12],[5,6,7,8,9],[1,3,11,1,2]],\"Picks\":[10,20,5,15,50]}";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens TotemSlot from the lobby and waits for the HUD.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool skipTutorial = true)
        {
            // The balance is set before the login so the game registers with it.
            ProgramRun run = new ProgramRun();
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            return Play(run, skipTutorial);
        }

        static ProgramRun Play(ProgramRun run, bool skipTutorial)
        {
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search Totem\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1");
            // Show returns "" when nothing matches, so the download is skipped once the game is
            // installed.
            if (run.Show("DownloadBtn") != "")
                run.Do("click DownloadBtn\nwait 5");
            // 7 s covers the "Registering Player..." status, which the first test sees gone by
            // then.
            run.Do("click PlayBtn\nwait 7");
            // The tutorial has five steps.
            if (skipTutorial)
                run.Do(string.Join("\n", Enumerable.Repeat("click TutorialNext", 5)) + "\nwait 1");
            return run;
        }

        /// <summary>A HUD text: Balance, Bet or Win.</summary>
        static string Hud(ProgramRun run, string text)
        {
            // The first quoted text on the line; "" when the text isn't shown.
            Match m = Regex.Match(run.Show("HudTextPortrait/" + text), "\"(.*)\"");
            return m.Success ? m.Groups[1].Value : "";
        }

        /// <summary>The amount digit sprites under 'filter' show (e.g. "Totems/Numbers"), with its plus.</summary>
        static string Amount(ProgramRun run, string filter)
        {
            // Digits and the plus come in dump order, sign first, e.g. "+13".
            return string.Concat(Regex.Matches(run.Show(filter), @"\[sprite (?:digit )?(\d|plus)\]").Cast<Match>()
                .Select(m => m.Groups[1].Value == "plus" ? "+" : m.Groups[1].Value));
        }

        /// <summary>The symbol on totem 'column' (1 at the left), block 'row' (1 at the bottom).</summary>
        static string Block(ProgramRun run, int column, int row)
        {
            // Rows count from the bottom, so the server's first (top) row lands on Block3.
            Match m = Regex.Match(run.Show("Totems/Portrait/Column" + column + "/Block" + row + "/"), @"\[sprite (symbol\d+)\]");
            return m.Groups[1].Value;
        }

        /// <summary>Runs frames until 'filter' shows 'text', or shows nothing when 'text' is null (at most 'seconds' of game time).</summary>
        static bool WaitFor(ProgramRun run, string filter, string text, float seconds = 30f)
        {
            // Steps in 0.25 s of game time. A false result after 'seconds' lets a test prove
            // something never showed.
            for (float t = 0f; t < seconds; t += 0.25f)
            {
                string shown = run.Show(filter);
                if (text == null ? shown == "" : shown.Contains(text)) return true;
                run.Do("wait 0.25");
            }
            return false;
        }

        /// <summary>Taps the first cloud that drifts by.</summary>
        static void PopCloud(ProgramRun run)
        {
            Assert.True(WaitFor(run, "SmokePoint/SmokeCloud", "[sprite cloud]"));
            // The cloud's path is the text before the first " [" on its line.
            string cloud = run.Show("SmokePoint/SmokeCloud").Split('\n')[0];
            run.Do("click " + cloud.Substring(0, cloud.IndexOf(" [")) + "\nwait 0.5");
        }

        [Fact]
        public void Open_RegistersAtTheSplash_ThenTheTutorialOfTheFirstRunWalksThroughTheHud()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search Totem\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                string shown = run.Do("click PlayBtn\nwait 2");
                Assert.Contains("TotemHud/Status = \"Registering Player...\"", shown);
                shown = run.Do("wait 5");
                Assert.Contains("TotemHud/Status (gone)", shown);
                // 1000 / 0.25 = 4000 coins; 20 lines at bet 1 = 20.
                Assert.Equal("4000", Hud(run, "Balance"));
                Assert.Equal("20", Hud(run, "Bet"));
                Assert.Contains("Instructions \"Tap the spin button to spin\"", run.Show("Instructions"));
                run.Do("click TutorialNext\nclick TutorialNext\nclick TutorialNext");
                Assert.Contains("Tutorial/Portrait/Texts/Balance \"4000\"", run.Show("Tutorial/"));
                Assert.Contains("Instructions = \"This bar will reveal your winning paylines\"", run.Do("click TutorialNext"));
                run.Do("click TutorialNext\nwait 1");
                Assert.Equal("", run.Show("TotemMenu"));

                // The tutorial came once: the next time the game opens, it does not
                using (ProgramRun again = run.Restart())
                {
                    again.Do("click FreeplayBtn\nwait 1");
                    // skipTutorial is false, so any tutorial would still be open; TotemMenu empty
                    // proves it did not come back.
                    Play(again, false);
                    Assert.Equal("4000", Hud(again, "Balance"));
                    Assert.Equal("", again.Show("TotemMenu"));
                }
            }
        }

        [Fact]
        public void ATap_SpinsOnce_TakingTheStake_AndTheBlocksDropOnTheServersRowsFromTheTop()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, Lose);
                run.Do("click ArrowPortrait\nwait 0.5");
                // The stake leaves the HUD at once, before the blocks land: 4000 - 20.
                Assert.Equal("3980", Hud(run, "Balance"));
                run.Do("wait 4");
                // Top row is Block 3: [1,2,3,4,6] puts 1 at column 1 and 6 at column 5.
                Assert.Equal("symbol1", Block(run, 1, 3));
                Assert.Equal("symbol6", Block(run, 5, 3));
                Assert.Equal("symbol7", Block(run, 3, 2));
                Assert.Equal("symbol9", Block(run, 1, 1));
                Assert.Equal("symbol2", Block(run, 5, 1));
                // 20 coins x 0.25 = 5.00 off the server's 1000.
                Assert.Equal(995m, run.Server.GetBalance("alice"));
                Assert.Equal("0", Hud(run, "Win"));
            }
        }

        [Fact]
        public void AHold_StartsAutospin_ThatSkipsTheLineWins_UntilATapStopsIt()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, TwoLines);
                // One two-line win, then losing spins for the rest.
                for (int i = 0; i < 20; i++) run.Server.SetNext(GameId, Lose);
                run.Do("press ArrowPortrait\nsleep 1.4\nrelease");
                Assert.False(WaitFor(run, "PaylinesPortrait", "[sprite payline", 6f));
                run.Do("wait 15");
                // Each spin costs 5.00. The first paid back 13 coins = 3.25, so adding that back
                // and dividing by 5 gives the count of spins.
                decimal spun = (1000m - run.Server.GetBalance("alice") + 3.25m) / 5m;
                Assert.True(spun >= 3, spun + " spins");
                run.Do("click ArrowPortrait\nwait 6");
                decimal stopped = run.Server.GetBalance("alice");
                run.Do("wait 15");
                // No spin after the stop, so the balance holds.
                Assert.Equal(stopped, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void LineWins_AreDrawnOneByOneByTheirPaylines_AndATapSkipsTheLinesLeft()
        {
            using (ProgramRun run = Open())
            {
                run.Server.SetNext(GameId, TwoLines);
                run.Do("click ArrowPortrait");
                Assert.True(WaitFor(run, "Totems/Numbers", "[sprite digit 3]"));
                // 5 + 8 = 13, both lines counted together before the paylines are drawn.
                Assert.Equal("+13", Amount(run, "Totems/Numbers"));
                Assert.True(WaitFor(run, "PaylinesPortrait", "Payline1 [sprite payline 1]"));
                Assert.DoesNotContain("Payline2", run.Show("PaylinesPortrait"));
                Assert.True(WaitFor(run, "PaylinesPortrait", "Payline2 [sprite payline 2]"));
                Assert.True(WaitFor(run, "PaylineViewerPortrait", "Values/2 \"2\"", 1f));
                Assert.True(WaitFor(run, "PaylinesPortrait", null));
                run.Do("wait 2");
                Assert.Equal("13", Hud(run, "Win"));
                // 4000 - 20 + 13 = 3993.
                Assert.Equal("3993", Hud(run, "Balance"));

                // A tap while the first line shows cuts the presentation short (the second line is not drawn) and
                // spins again
                run.Server.SetNext(GameId, TwoLines);
                run.Server.SetNext(GameId, Lose);
                run.Do("click ArrowPortrait");
                Assert.True(WaitFor(run, "PaylinesPortrait", "Payline1 [sprite payline 1]"));
                run.Do("click ArrowPortrait");
                Assert.Equal("", run.Show("PaylinesPortrait"));
                Assert.False(WaitFor(run, "PaylinesPortrait", "Payline2", 6f));
                Assert.Equal("3966", Hud(run, "Balance"));
                Assert.Equal("0", Hud(run, "Win"));
            }
        }

        [Fact]
        public void ABigWin_CountsThroughTheBigHugeAndMegaSigns_AndATapClosesIt()
        {
            using (ProgramRun run = Open())
            {
                // Bet 2 a line: 1320 coins, past the mega threshold (100 + 40 x 30)
                run.Do("click SettingsPortrait\nwait 1\ndrag Settings/Bet -100 0\nclick ExitButtonPortrait\nwait 2");
                run.Server.SetNext(GameId, AllElevens);
                run.Do("click ArrowPortrait");
                Assert.True(WaitFor(run, "WinSign", "[sprite big win]", 90f));
                Assert.True(WaitFor(run, "WinSign", "[sprite huge win]"));
                Assert.True(WaitFor(run, "WinSign", "[sprite mega win]"));
                Assert.True(WaitFor(run, "WinBanner/WinNumber", "[sprite digit 2]", 10f));
                Assert.Equal("+1320", Amount(run, "WinBanner/WinNumber"));
                Assert.Contains(run.Server.AdRequests, a => a.Event == "41E6CC3E-C9C9-4332-8ED8-342727761DC8");
                run.Do("wait 3\nclick WinClose\nwait 3");
                Assert.Equal("", run.Show("WinClose"));
                Assert.Equal("", Amount(run, "WinBanner/WinNumber"));
                // 4000 - 40 + 1320 = 5280.
                Assert.Equal("5280", Hud(run, "Balance"));
                Assert.Equal("1320", Hud(run, "Win"));
            }
        }

        [Fact]
        public void ThreeScatters_OpenTheCloudBonus_WhosePopsPayThePicksInTurn()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, Scatters);
                run.Do("click ArrowPortrait\nwait 3\nclick ArrowPortrait");
                Assert.True(WaitFor(run, "BonusGame/PicksLeft", "[sprite picks left 3]"));
                // Three scatters pay the bet once more: 20.
                Assert.Equal("20", Hud(run, "Win"));
                PopCloud(run);
                Assert.True(WaitFor(run, "MoneyBag(Clone)/WinNumber", "[sprite digit 0]", 2f));
                Assert.Equal("+10", Amount(run, "MoneyBag(Clone)/WinNumber"));
                PopCloud(run);
                PopCloud(run);
                Assert.Contains("[sprite picks left 2]", run.Show("BonusGame/PicksLeft"));
                PopCloud(run);
                PopCloud(run);
                Assert.Contains("[sprite picks left 0]", run.Show("BonusGame/PicksLeft"));
                Assert.Contains("[sprite jon cheers", run.Show("BonusGame/Jon"));
                run.Do("wait 2");
                // 20 + 10 + 20 + 5 + 15 + 50 = 120.
                Assert.Equal("120", Hud(run, "Win"));
                run.Do("wait 8");
                // 4000 - 20 + 120 = 4100 coins; 4100 x 0.25 = 1025 on the server.
                Assert.Equal("4100", Hud(run, "Balance"));
                Assert.Equal(1025m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Settings_SetTheBetAndPaylines_AndSwitchMusicSoundAndVibrate()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Do("click SettingsPortrait\nwait 1");
                Assert.Contains("Settings/Music [button] [image music on]", run.Show("Settings/"));
                run.Do("drag Settings/Bet -100 0\ndrag Settings/Paylines 100 0\nclick Settings/Music\nclick Settings/Sound\nclick Settings/Vibrate");
                string shown = run.Show("Settings/");
                Assert.Contains("Settings/Music [button] [image music off]", shown);
                Assert.Contains("Settings/Sound [button] [image sound off]", shown);
                Assert.Contains("Settings/Vibrate [button] [image vibrate off]", shown);
                run.Do("click ExitButtonPortrait\nwait 2");
                Assert.Equal("", run.Show("Banner/Settings/"));
                Assert.Equal("30", Hud(run, "Bet"));
                run.Server.SetNext(GameId, Lose);
                run.Do("click ArrowPortrait\nwait 5");
                // 30 coins a spin x 0.25 = 7.50 off 1000.
                Assert.Equal(992.5m, run.Server.GetBalance("alice"));

                // The switches are kept for the next time
                using (ProgramRun again = run.Restart())
                {
                    again.Login("alice", "secret");
                    Play(again, false);
                    again.Do("click SettingsPortrait\nwait 1");
                    Assert.Contains("Settings/Music [button] [image music off]", again.Show("Settings/"));
                    Assert.Contains("Settings/Vibrate [button] [image vibrate off]", again.Show("Settings/"));
                }
            }
        }

        [Fact]
        public void TheTutorialAndThePayoutPages_OpenFromTheSettings_AndThePaylineViewerShowsItsLine()
        {
            using (ProgramRun run = Open())
            {
                run.Do("click SettingsPortrait\nwait 1");
                Assert.Contains("Instructions = \"Tap the spin button to spin\"", run.Do("click TutorialButton\nwait 2"));
                run.Do(string.Join("\n", Enumerable.Repeat("click TutorialNext", 5)) + "\nwait 1");
                Assert.Equal("", run.Show("TotemMenu"));

                run.Do("click SettingsPortrait\nwait 1\nclick PayoutsButton\nwait 2");
                Assert.Contains("Payouts/Page [image payouts page 0]", run.Show("Payouts/"));
                run.Do("drag Payouts -200 0\nwait 2");
                Assert.Contains("Payouts/Page [image payouts page 1]", run.Show("Payouts/"));
                Assert.Contains("Payouts/Dot1 [image dot lit]", run.Show("Payouts/"));
                run.Do("click Payouts\nwait 2\nclick Payouts\nwait 2");
                Assert.Contains("Payouts/Page [image payouts page 3]", run.Show("Payouts/"));
                run.Do("click ExitButtonPortrait\nwait 2");
                Assert.Equal("", run.Show("TotemMenu"));

                run.Do("press PaylineViewerPortrait");
                Assert.Contains("PaylinesPortrait/Payline1 [sprite payline 1]", run.Show("PaylinesPortrait"));
                run.Do("release");
                Assert.Equal("", run.Show("PaylinesPortrait"));
            }
        }

        [Fact]
        public void Errors_TooFewCreditsStaysInTheGame_AServersRefusalGoesBackToTheSplashAndRegisters()
        {
            using (ProgramRun run = Open("alice", 4m))
            {
                // 16 coins: 20 lines at bet 1 are refused here, with no call
                string shown = run.Do("click ArrowPortrait\nwait 2");
                Assert.Contains("Header = \"Not Enough Credits\"", shown);
                Assert.Contains("Content = \"You do not have enough credits to initiate the transaction. Error #3\"", shown);
                run.Do("click ExitButtonPortrait\nwait 2");
                Assert.Equal("", run.Show("TotemMenu"));
                Assert.Equal("16", Hud(run, "Balance"));
                Assert.Equal(4m, run.Server.GetBalance("alice"));

                // The paylines drag lets the client pass the spin, so the refusal now comes from
                // the server at 0.
                run.Do("click SettingsPortrait\nwait 1\ndrag Settings/Paylines 400 0\nclick ExitButtonPortrait\nwait 2");
                run.Server.SetBalance("alice", 0m);
                shown = run.Do("click ArrowPortrait\nwait 3");
                Assert.Contains("Header = \"Insufficient funds\"", shown);
                Assert.Contains("Content = \"Your balance is too low for this bet. #1011\"", shown);
                shown = run.Do("click ExitButtonPortrait\nwait 2");
                // Exit after the server's refusal registers again, reading the new 0 balance.
                Assert.Contains("TotemHud/Status = \"Registering Player...\"", shown);
                run.Do("wait 6");
                Assert.Equal("0", Hud(run, "Balance"));
            }
        }

        [Fact]
        public void ALostConnection_ShowsTheConnectionError_WhoseExitQuitsWhenTheRegisterFailed()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search Totem\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                // Stopped before Play, so the register itself fails.
                run.Server.Stop();
                string shown = run.Do("click PlayBtn\nwait 10");
                Assert.Contains("Header = \"Connection Error\"", shown);
                Assert.Contains("Content = \"Please ensure that you are connected to the internet. Error #4\"", shown);
                Assert.Contains("[image signal bad]", run.Show("Signal"));
                // The notice waits for its exit; only the exit quits.
                Assert.False(run.HasQuit);
                run.Do("click ExitButtonPortrait\nwait 2");
                Assert.True(run.HasQuit);
            }
        }

        [Fact]
        public void Escape_QuitsTheProgram_AndUploadsTheStats()
        {
            using (ProgramRun run = Open())
            {
                run.Server.SetNext(GameId, Lose);
                run.Do("click ArrowPortrait\nwait 5\nkey Escape");
                Assert.True(run.HasQuit);
                // Uploads after the quit may arrive later, so this polls for up to 5 s of real
                // time.
                for (int i = 0; i < 50 && !run.Server.StatUploads.Any(u => u.GameId == "15"); i++) System.Threading.Thread.Sleep(100);
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "15" && u.Stats.Any(s => s.Key == "tt_spin"));
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "15" && u.Stats.Any(s => s.Key == "tt_play"));
            }
        }

        [Fact]
        public void AnAdvert_ShowsWhenTheTotemsAreIdle_AndItsCloseButtonHidesIt()
        {
            using (ProgramRun run = Open())
            {
                // Over 120 s with the totems idle brings the advert.
                run.Do("wait 125");
                Assert.Contains(run.Server.AdRequests, a => a.Event == "83819E7A-0087-4E56-B7C1-7EA3BD286C7E");
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));
            }
        }
    }
}
