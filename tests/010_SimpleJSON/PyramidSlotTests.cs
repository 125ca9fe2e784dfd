/*
 * Drives the whole program through ProgramRun, a scripted session that takes text commands (click,
 * wait, press, drag, orient, key) and returns what the screen shows, while its Server holds
 * balances, queued spin results and recorded uploads. Each test builds its own run, mostly through
 * Open, and queues the server's next result for this game with SetNext before it spins. It then
 * reads the screen back through Show and the helpers Block, Column and Text, which each pull one
 * symbol or quoted string out of the shown text. Game time moves only through wait commands, so
 * timed effects are polled with WaitFor instead of being asserted right after a click. Balances
 * are checked twice: as the screen shows them in coins, and on the server in money.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// The pyramid slot's jobs, each from the program's start: the lobby opens the game and the console plays it.
    /// The coin is 1, so the start balance of 1000 shows as 1000; a spin of 10 lines at 1 a line costs 10. Displays
    /// are the server's: five columns (3, 4, 5, 4, 3 blocks), each from the top; Pyramid/Column{c}/Row{r} counts
    /// rows from the bottom.
    /// </summary>
    public class PyramidSlotTests
    {
        /// <summary>
        /// The pyramid's id on the server: SetNext keys queued spin results by it, and the
        /// play-time upload reports it as the string "11".
        /// </summary>
        const int GameId = 11;
        /// <summary>Blocks that pay no line and show no scatter.</summary>
        const string Lose = "{\"Display\":[[2,1,0],[6,3,4,5],[4,3,2,1,0],[3,2,1,0],[0,1,2]]}";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens the pyramid from the lobby and waits out the splash and the mummy's entrance.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool skipTutorial = true)
        {
            // The run is handed back undisposed, so each caller wraps it in using or, where
            // Restart replaces it, disposes it in a finally block.
            ProgramRun run = new ProgramRun();
            // With a user, the server gets the balance before the login, so the game starts from
            // that balance; without one, free play is used, which the tests show starting at 1000.
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            // After PlayBtn, twelve seconds cover the splash's player registration and the mummy's
            // entrance, as the opening test checks at two seconds and then ten more.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search PYRAMID\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 12");
            // Eight clicks step through every tutorial page; the tutorial test reaches the last
            // page after seven and closes it with the eighth.
            if (skipTutorial)
                run.Do(string.Concat(Enumerable.Repeat("click Tutorial\n", 8)) + "wait 1");
            return run;
        }

        /// <summary>The symbol the block on column c, row r shows ("" when none is seen).</summary>
        static string Block(ProgramRun run, int column, int row)
        {
            // Show prints the block with "[sprite symbolN]" and only the digits are kept, so
            // symbol3 gives "3"; a block with no symbol seen gives an empty string, which shortens
            // a Column result.
            Match m = Regex.Match(run.Show("Pyramid/Column" + column + "/Row" + row + "/Block"), @"\[sprite symbol(\d+)\]");
            return m.Success ? m.Groups[1].Value : "";
        }

        /// <summary>The symbols of a column from the bottom, joined.</summary>
        static string Column(ProgramRun run, int column, int height)
        {
            // Rows run from 0 at the bottom upward, so a display column given top first as [2,1,0]
            // reads "012".
            return string.Concat(Enumerable.Range(0, height).Select(r => Block(run, column, r)));
        }

        static string Text(ProgramRun run, string path)
        {
            // Returns the quoted text shown on the element, or an empty string when it is not
            // shown; the path is escaped because it can hold regex characters such as parentheses.
            Match m = Regex.Match(run.Show(path), Regex.Escape(path) + " \"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : "";
        }

        /// <summary>Runs frames until 'filter' shows 'text' (at most 'seconds' of game time).</summary>
        static bool WaitFor(ProgramRun run, string filter, string text, float seconds = 40f)
        {
            // The check comes before each half-second wait, so text already shown returns at once
            // without moving time on; the default 40 seconds gives 80 tries, and a miss returns
            // false and leaves the failure to the caller's assertion.
            for (float t = 0f; t < seconds; t += 0.5f)
            {
                if (run.Show(filter).Contains(text)) return true;
                run.Do("wait 0.5");
            }
            return false;
        }

        [Fact]
        public void Open_RegistersAtTheSplash_ThenShowsThePyramidWithTheBalanceAndTheStake()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search PYRAMID\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                // Opening step by step instead of through Open lets the splash be seen
                // mid-registration, two seconds after PlayBtn.
                run.Do("click PlayBtn\nwait 2");
                Assert.Equal("Registering Player...", Text(run, "Splash/Status"));
                run.Do("wait 10");
                // An empty show means the splash has left the scene.
                Assert.Equal("", run.Show("PyramidSplash/"));
                Assert.Equal("1000", Text(run, "InfoText/Balance"));
                Assert.Equal("10", Text(run, "InfoText/Bet"));
                Assert.Contains("Hud/SpinVertical [image spin button]", run.Show("Spin"));
                // Every block of the five columns, 3+4+5+4+3.
                Assert.Equal(19, Regex.Matches(run.Show("Pyramid/"), @"\[sprite symbol").Count);
            }
        }

        [Fact]
        public void Tap_SpinsOnce_TakingTheStake_AndTheServersBlocksDropIn()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Queued before the click so that the spin request is answered with the Lose
                // display.
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinVertical\nwait 3");
                Assert.Equal("990", Text(run, "InfoText/Balance"));
                // Column 0 is [2,1,0] top first, read bottom up as "012"; column 1 is [6,3,4,5],
                // read as "5436".
                Assert.Equal("012", Column(run, 0, 3));
                Assert.Equal("5436", Column(run, 1, 4));
                // The server agrees with the screen because the coin is 1.
                Assert.Equal(990m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Hold_StartsAutospin_UntilAPressStopsIt()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Twenty results keep the server answering through the whole autospin; each spin
                // costs 10.
                for (int i = 0; i < 20; i++) run.Server.SetNext(GameId, Lose);
                // The press is held 1.2 seconds before release, which the test treats as the hold
                // that starts autospin.
                run.Do("press SpinVertical\nsleep 1.2\nrelease\nwait 10");
                // At least three spins must have been taken, 1000 less 3 times 10; on failure the
                // message shows the balance left.
                Assert.True(run.Server.GetBalance("alice") <= 970m, run.Server.GetBalance("alice") + " left");
                // A click during autospin stops it, and the five seconds let the spin already
                // under way settle before the balance is sampled.
                run.Do("click SpinVertical\nwait 5");
                decimal stopped = run.Server.GetBalance("alice");
                run.Do("wait 10");
                // Ten more seconds with no further charge show that no spin started after the
                // stop.
                Assert.Equal(stopped, run.Server.GetBalance("alice"));
            }
        }

        /// <summary>
        /// Three drops: line 2 pays three 4s (5), the blocks above them fall a row and line 8 then pays three 2s (3),
        /// and the third display pays nothing. The last state rests; the balance follows once at the end.
        /// </summary>
        [Fact]
        public void Cascade_WonBlocksExplode_TheOnesAboveFall_AndEachDropsWinsArePlayedBack()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, "{\"Display\":[[0,4,2],[6,5,4,2],[6,5,2,4,3],[5,3,1,0],[0,3,1]],\"Fill\":[[1,2],[4,3],[0,1]]}");
                run.Do("click SpinVertical");
                Assert.True(WaitFor(run, "Paylines/Payline2/Letters", "Letter1 [sprite win 5]"));
                Assert.Contains("Paylines/Payline2/Piece1/Middle [sprite payline 2]", run.Show("Paylines/"));
                // Column 2 lost its second block: the three above fall one row, the bottom one stays
                Assert.True(WaitFor(run, "Pyramid/Column2/Row4/Block", "symbol0"));
                // Column 2 read bottom up was 34256; the 4 on row 1 goes, 256 falls onto the 3,
                // and Fill's first entry for column 2, 0, lands on top.
                Assert.Equal("32560", Column(run, 2, 5));
                // Column 0 was 240 bottom up; the 4 goes, the 0 falls onto the 2, and Fill's 1
                // tops it.
                Assert.Equal("201", Column(run, 0, 3));
                Assert.True(WaitFor(run, "Paylines/Payline8/Letters", "Letter1 [sprite win 3]"));
                Assert.True(WaitFor(run, "Pyramid/Column2/Row4/Block", "symbol1"));
                // Each column then takes its second Fill entry: 201 loses its 2 and gets 2, 2564
                // loses its 2 and gets 3, and 32560 loses its 2 and gets 1.
                Assert.Equal("012", Column(run, 0, 3));
                Assert.Equal("5643", Column(run, 1, 4));
                Assert.Equal("35601", Column(run, 2, 5));
                // The balance moves only after the last drop: 1000 less 10 plus 5 and 3 is 998.
                Assert.True(WaitFor(run, "InfoText/Balance", "998", 10f));
                Assert.Equal("8", Text(run, "InfoText/Win"));
                // No win banner is shown for this win.
                Assert.Equal("", run.Show("WinBanner/Win"));
                Assert.Equal(998m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void PressingAPaylineMarker_PreviewsItsLine_DraggingMovesThePreview_AndLiftingHidesIt()
        {
            using (ProgramRun run = Open())
            {
                // Only Payline4 appears while its marker is held.
                run.Do("press Line4\nwait 0.5");
                Assert.Equal(new[] { "Payline4" }, Regex.Matches(run.Show("Paylines/"), @"Payline\d+").Cast<Match>().Select(m => m.Value).Distinct());
                // The drag moves the pointer off Line4, and the preview switches to Payline5 while
                // the press is still held.
                run.Do("drag Line4 0 -120\nwait 0.5");
                Assert.Equal(new[] { "Payline5" }, Regex.Matches(run.Show("Paylines/"), @"Payline\d+").Cast<Match>().Select(m => m.Value).Distinct());
                run.Do("release\nwait 0.5");
                // Releasing clears every preview.
                Assert.Equal("", run.Show("Paylines/"));
            }
        }

        /// <summary>Rows 0 and 1 all 6s: lines 1, 2, 8 and 10 pay 70 each, 280 in all, past the mega win's 150.</summary>
        [Fact]
        public void ABigWin_ClimbsThroughBigAndHugeToMega_ThenTheBalanceFollows()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Read bottom up, every column starts with two 6s, so rows 0 and 1 are all 6s.
                run.Server.SetNext(GameId, "{\"Display\":[[0,6,6],[2,1,6,6],[3,2,1,6,6],[1,0,6,6],[2,6,6]],\"Fill\":[[3,4],[5,0],[4,5],[2,3],[0,1]]}");
                run.Do("click SpinVertical");
                // Sixty seconds are allowed because the banner comes only after the win has been
                // played back.
                Assert.True(WaitFor(run, "WinBanner/Win", "[image big win]", 60f));
                Assert.True(WaitFor(run, "WinBanner/Win", "[image huge win]"));
                Assert.True(WaitFor(run, "WinBanner/Win", "[image mega win]"));
                // 1000 less 10 plus 280.
                Assert.True(WaitFor(run, "InfoText/Balance", "1270", 10f));
                Assert.Equal("280", Text(run, "WinBanner/WinAmount"));
                Assert.Equal(1270m, run.Server.GetBalance("alice"));
            }
        }

        /// <summary>
        /// The same mega win twice, the device turning while the banner opens and then while the big stage counts:
        /// each climbs to mega, and the balance follows only once the count has reached the whole win.
        /// </summary>
        [Fact]
        public void TurningTheDeviceDuringABigWin_NeitherStallsNorHurriesItsStages()
        {
            using (ProgramRun run = Open("alice"))
            {
                const string mega = "{\"Display\":[[0,6,6],[2,1,6,6],[3,2,1,6,6],[1,0,6,6],[2,6,6]],\"Fill\":[[3,4],[5,0],[4,5],[2,3],[0,1]]}";
                run.Server.SetNext(GameId, mega);
                run.Do("click SpinVertical");
                // The markers are gone once the bar has grown; the banner is still opening
                for (int i = 0; i < 600 && run.Show("PaylinesLeft/Line1").Length > 0; i++) run.Do("wait 0.1");
                // The turn falls while the banner is still opening.
                run.Do("orient landscape");
                Assert.True(WaitFor(run, "WinBanner/Win", "[image mega win]", 10f));
                Assert.True(WaitFor(run, "InfoText/Balance", "1270", 10f));

                run.Server.SetNext(GameId, mega);
                // In landscape the spin button is SpinHorizontal.
                run.Do("click SpinHorizontal");
                Assert.True(WaitFor(run, "WinBanner/Win", "[image big win]", 60f));
                run.Do("orient portrait");
                // 1260 is 1270 less the second stake; the loop waits up to ten seconds while the
                // big stage counts, and the WinAmount check below shows the count reached the
                // whole win before the balance moved.
                for (int i = 0; i < 100 && Text(run, "InfoText/Balance") == "1260"; i++) run.Do("wait 0.1");
                Assert.Equal("280", Text(run, "WinBanner/WinAmount"));
                // 1270 less 10 plus 280.
                Assert.True(WaitFor(run, "InfoText/Balance", "1540", 10f));
            }
        }

        /// <summary>Three eyes on top of the first three columns: the scatter pays the stake (10), the wheel's slice 2 pays 5.</summary>
        [Fact]
        public void ThreeScatters_TurnTheBonusWheel_WhoseSlicePays_ThenThePyramidDrops()
        {
            using (ProgramRun run = Open("alice"))
            {
                // The eyes are the 7s at the top of the first three columns; each of these columns
                // gets one Fill block, and Wheel chooses slice 2.
                run.Server.SetNext(GameId, "{\"Display\":[[7,1,0],[7,3,4,5],[7,3,2,1,0],[3,2,1,0],[0,1,2]],\"Fill\":[[3],[2],[6]],\"Wheel\":2}");
                run.Do("click SpinVertical");
                Assert.True(WaitFor(run, "Scatter/Letters", "Letter1 [sprite win 1]"));
                Assert.True(WaitFor(run, "PyramidBonus/SpinWheel", "[button]"));
                Assert.Contains("BonusWheel/Wheel/Slice2 \"5\"", run.Show("Slice2"));
                run.Do("click SpinWheel");
                Assert.True(WaitFor(run, "BonusWin", "\"+5\""));
                // 10 from the scatter plus the wheel's 5.
                Assert.True(WaitFor(run, "InfoText/Win", "\"15\"", 2f));
                // Column 0 takes its Fill entry 3 on the top row the eye left.
                Assert.True(WaitFor(run, "Pyramid/Column0/Row2/Block", "symbol3"));
                Assert.Equal("", run.Show("PyramidBonus/"));
                // Column 1, 5437 bottom up, loses its eye to Fill's 2, giving 5432, and column 2's
                // top row takes its Fill entry 6.
                Assert.Equal("54326", string.Concat(Column(run, 1, 4), Block(run, 2, 4)));
                // 1000 less 10 plus 15.
                Assert.True(WaitFor(run, "InfoText/Balance", "1005", 10f));
                Assert.Equal(1005m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void TheTutorialShowsOnTheFirstRunOnly_AndTheMummyReactsToTapsAndLosses()
        {
            // The tutorial is kept, and the run stays outside using because Restart hands back a
            // new run that the finally block must dispose.
            ProgramRun run = Open(skipTutorial: false);
            try
            {
                // The \\n is a backslash and an n as Show prints them, not a line break.
                Assert.Equal("Here are your\\ntotal credits.", Text(run, "TutText"));
                // Do returns what changed while the clicks ran, so the last page's text is looked
                // for in its output.
                string shown = run.Do(string.Concat(Enumerable.Repeat("click Tutorial\n", 7)));
                Assert.Contains("TutText = \"Tap and hold...\\nto auto-spin.\"", shown);
                Assert.Contains("TutText (gone)", run.Do("click Tutorial\nwait 1"));
                Assert.Equal("", run.Show("Tutorial/"));

                run.Do("click Mummy");
                Assert.Contains("Scenery/Mummy [sprite mummy giggle]", run.Show("Mummy"));
                run.Server.SetNext(GameId, Lose);
                run.Do("wait 2\nclick SpinVertical");
                // A losing spin turns the mummy angry within five seconds.
                Assert.True(WaitFor(run, "Scenery/Mummy", "[sprite mummy angry]", 5f));

                // From here run is the restarted program, and it is what the finally block
                // disposes.
                run = run.Restart();
                // The second opening goes from the icon straight to PlayBtn, with no DownloadBtn
                // step.
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search PYRAMID\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick PlayBtn\nwait 12");
                Assert.Equal("1000", Text(run, "InfoText/Balance"));
                // The tutorial stays hidden on this run, though nothing clicked through it.
                Assert.Equal("", run.Show("Tutorial/"));
            }
            finally
            {
                run.Dispose();
            }
        }

        [Fact]
        public void Settings_SetTheLinesTheBetAndTheCoinSize_AndSwitchTheSound()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Each control moves one step: lines from 10 to 9, bet per line from 1 to 2, coin
                // size from 1 to 2.
                run.Do("click SettingsButton\nclick LinesDown\nclick BetUp\nclick CoinSizeUp\nclick SoundSwitch");
                Assert.Equal("9", Text(run, "SettingsPanel/Lines"));
                Assert.Equal("2", Text(run, "SettingsPanel/BetPerLine"));
                Assert.Equal("2", Text(run, "SettingsPanel/CoinSize"));
                Assert.Contains("SoundSwitch [toggle off]", run.Show("SoundSwitch"));
                // 18 coins of 2 a spin; the balance is counted in coins of 2
                Assert.Equal("18", Text(run, "InfoText/Bet"));
                // The 1000 balance in coins of 2 shows as 500.
                Assert.Equal("500", Text(run, "InfoText/Balance"));
                run.Server.SetNext(GameId, Lose);
                run.Do("click SettingsClose\nclick SpinVertical\nwait 3");
                Assert.Equal("", run.Show("SettingsPanel"));
                // 500 less the 18-coin bet is 482, which on the server is 964, 1000 less 36.
                Assert.Equal("482", Text(run, "InfoText/Balance"));
                Assert.Equal(964m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void ARefusedSpin_ShowsTheServersError_AndOkLogsTheSamePlayerInAgain()
        {
            using (ProgramRun run = Open("alice"))
            {
                // At a coin size of 2; logging in again starts at the first coin size
                run.Do("click SettingsButton\nclick CoinSizeUp\nclick SettingsClose");
                // Set on the server after opening, so the game still sends the spin and the server
                // refuses it.
                run.Server.SetBalance("alice", 5m);
                run.Do("click SpinVertical\nwait 2");
                Assert.Equal("Insufficient funds", Text(run, "ErrorHeader"));
                Assert.Equal("Your balance is too low for this bet. #1011", Text(run, "ErrorDescription"));
                run.Do("click ErrorOk\nwait 2");
                // OK starts registration again with the same player.
                Assert.Equal("Registering Player...", Text(run, "Splash/Status"));
                run.Do("wait 10");
                Assert.Equal("", run.Show("ErrorHeader"));
                // After logging in again the coin size is back to 1, so the server's 5 shows as 5.
                Assert.Equal("5", Text(run, "InfoText/Balance"));
            }
        }

        [Fact]
        public void ARefusalWithoutItsParts_ShowsWholeUnderAPlainHeader()
        {
            using (ProgramRun run = Open())
            {
                // A refusal that carries only a Message, with no header or code.
                run.Server.SetNext(GameId, "{\"Message\":\"Down for maintenance\"}");
                run.Do("click SpinVertical\nwait 2");
                // The header falls back to plain Error, and the message is shown whole as the
                // description.
                Assert.Equal("Error", Text(run, "ErrorHeader"));
                Assert.Equal("Down for maintenance", Text(run, "ErrorDescription"));
            }
        }

        [Fact]
        public void ASpinTheBalanceCannotCover_IsNotSent()
        {
            // Starts with 5 against a stake of 10.
            using (ProgramRun run = Open("alice", 5m))
            {
                run.Do("click SpinVertical\nwait 3");
                // Nothing is charged and no error appears, so the spin never reached the server.
                Assert.Equal("5", Text(run, "InfoText/Balance"));
                Assert.Equal(5m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Show("ErrorHeader"));
            }
        }

        [Fact]
        public void Escape_ReturnsToTheLobby_WithThePlayTimeCounted()
        {
            using (ProgramRun run = Open())
            {
                run.Do("key Escape\nwait 2");
                Assert.Equal("", run.Show("PyramidHud/"));
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("PlayBtn"));
                // Leaving uploads stats for game "11" that include a play-time entry.
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "11" && u.Stats.Any(s => s.Key == "mf_playtime"));
            }
        }

        [Fact]
        public void AnAdvert_ShowsWhileNothingPlays_AndItsCloseButtonHidesIt()
        {
            using (ProgramRun run = Open())
            {
                // 121 seconds with nothing played bring the advert on.
                run.Do("wait 121");
                // The server must have recorded an advert request with this event.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "83819E7A-0087-4E56-B7C1-7EA3BD286C7E");
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));
            }
        }

        [Fact]
        public void TurningToLandscape_SwitchesTheSceneryTheSpinButtonAndTheMarkers()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Do("orient landscape\nwait 1");
                string shown = run.Show("Pyramid");
                Assert.Contains("Hud/SpinHorizontal [image spin button]", shown);
                // The portrait spin button and left-hand markers must no longer be shown.
                Assert.DoesNotContain("SpinVertical", shown);
                Assert.Contains("Hud/PaylinesLandscape/Line10", shown);
                Assert.DoesNotContain("PaylinesLeft", shown);
                Assert.Contains("Scenery/SceneryLandscape/Desert", run.Show("Scenery/"));
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinHorizontal\nwait 3");
                // The landscape button spins like the portrait one, charging 10.
                Assert.Equal(990m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void OpenedASecondTime_TurningToLandscape_StillSwitchesTheLayout()
        {
            using (ProgramRun run = Open())
            {
                // Leaving and reopening from the lobby before turning checks that the layout
                // switch still works on a second opening.
                run.Do("key Escape\nwait 2\nclick PlayBtn\nwait 12\norient landscape\nwait 1");
                Assert.Contains("Hud/SpinHorizontal [image spin button]", run.Show("Spin"));
                Assert.Contains("Hud/PaylinesLandscape/Line10", run.Show("Pyramid"));
                Assert.Contains("Scenery/SceneryLandscape/Desert", run.Show("Scenery/"));
            }
        }
    }
}
