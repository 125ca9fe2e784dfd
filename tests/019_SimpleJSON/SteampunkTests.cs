/*
 * Drives Steampunk end to end through a ProgramRun. Each test builds a fresh run, reaches the
 * machine through Open, queues the server's next reels with SetNext, plays by scripted console
 * commands, and checks both the screen text and the server's balance. Tubes turns the tube images
 * into a number. WaitFor polls the screen in half-second steps. Timing rests on game time advanced
 * by "wait" commands, not on real time. Each run is disposed when its test ends.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// Steampunk's jobs, each from the program's start: the lobby opens the game and the console plays it. The coin
    /// is 0.25, so the start balance of 1000 shows as 4000 on the tubes; a spin of 20 lines costs 20.
    /// </summary>
    public class SteampunkTests
    {
        /// <summary>
        /// Game id under which SetNext queues Steampunk's reels; the stats test expects the same
        /// value as the string "119".
        /// </summary>
        const int GameId = 119;
        /// <summary>Reels that pay no line and show no scatter.</summary>
        const string Lose = "{\"Display\":[[0,1,2],[3,4,5],[6,7,8],[9,10,12],[0,1,2]]}";
        /// <summary>Five 5s on the middle row: line 1 pays (5 + 1) x 3 = 18 coins.</summary>
        const string FiveFives = "{\"Display\":[[0,5,1],[2,5,3],[4,5,6],[7,5,8],[9,5,10]]}";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens Steampunk from the lobby and waits out the splash.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool skipTutorial = true)
        {
            ProgramRun run = new ProgramRun();
            // With a user, the account is registered and its server balance is set before login,
            // so the client starts from it. Without one, Freeplay is used, which the tests find
            // starting at 4000 on the tubes.
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            // Finds the game by searching "STEAM" in All games, downloads it and plays it; the
            // first-run test finds the splash gone after the final 5-second wait.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search STEAM\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 5");
            // Three taps step through the tutorial to its end: the first-run test sees Step3 after
            // two taps and its removal after the third.
            if (skipTutorial)
                run.Do("click TutorialTap\nclick TutorialTap\nclick TutorialTap");
            return run;
        }

        /// <summary>The number a row of tubes shows (e.g. "Machine/Win/Tube", "WinEffect/Amount/Tube").</summary>
        static string Tubes(ProgramRun run, string tubes)
        {
            // Takes the single character after each "[image tube " in screen order; for example,
            // tubes showing +, 0, 1, 8 give "+018".
            string digits = string.Concat(Regex.Matches(run.Show(tubes), @"\[image tube (\S)").Cast<Match>().Select(m => m.Groups[1].Value));
            // Keeps a leading plus, then drops leading zeros, so "+018" becomes "+18" and "0000"
            // becomes "0" rather than empty.
            string sign = digits.StartsWith("+") ? "+" : "";
            return sign + (digits.TrimStart('+').TrimStart('0') == "" ? "0" : digits.TrimStart('+').TrimStart('0'));
        }

        /// <summary>Runs frames until 'filter' shows 'text', or shows nothing when 'text' is null (at most 'seconds' of game time).</summary>
        static bool WaitFor(ProgramRun run, string filter, string text, float seconds = 40f)
        {
            // Polls every 0.5 s of game time, so the default 40 s gives up to 80 looks at the
            // screen; each failed look advances the game by half a second.
            for (float t = 0f; t < seconds; t += 0.5f)
            {
                string shown = run.Show(filter);
                // A null text waits for the filter to match nothing, which is how a test waits for
                // an overlay such as the bonus to close.
                if (text == null ? shown == "" : shown.Contains(text)) return true;
                run.Do("wait 0.5");
            }
            return false;
        }

        [Fact]
        public void Open_SplashThenTheMachineWithTheBalance_AndTheTutorialOnTheFirstRun()
        {
            // The tutorial is left in place so its steps can be tapped through here.
            using (ProgramRun run = Open(skipTutorial: false))
            {
                Assert.DoesNotContain("Steampunk/Splash", run.Show("Steampunk/"));
                // 1000 at a coin of 0.25 is 4000 coins; the lines counter starts at 20, seen by
                // its first digit 2.
                Assert.Equal("4000", Tubes(run, "Machine/Balance/Tube"));
                Assert.Contains("Steampunk/Machine/Lines/Digit1 [image tube 2]", run.Show("Digit"));
                // Two taps bring up Step3; the third removes it, and with it the whole tutorial.
                string shown = run.Do("click TutorialTap\nclick TutorialTap");
                Assert.Contains("Step3 = \"Touch a line's marker to see the line\"", shown);
                Assert.Contains("Step3 (gone)", run.Do("click TutorialTap"));
                Assert.Equal("", run.Show("SteampunkTutorial"));
            }
        }

        [Fact]
        public void Tap_SpinsOnce_TakingTheStake_AndTheReelsStopOnTheServersSymbols()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Queued before the tap so the spin's request receives these reels.
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinLever\nwait 0.5");
                // Half a second in, the tubes already show 4000 minus the 20-coin stake, before
                // the reels stop.
                Assert.Equal("3980", Tubes(run, "Machine/Balance/Tube"));
                run.Do("wait 12");
                // Reels and rows count from 0 into the display arrays: Reel3/Row2 is the fourth
                // column's third value, 12, and Reel1/Row0 is the second column's first value, 3.
                Assert.Contains("Reels/Reel3/Row2 [image symbol12]", run.Show("Reels/"));
                Assert.Contains("Reels/Reel1/Row0 [image symbol3]", run.Show("Reels/"));
                // 20 coins of 0.25 is 5.00 taken from 1000 on the server.
                Assert.Equal(995m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Hold_StartsAutoSpin_UntilTheNextTap()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Five results are queued in order and auto-spin takes one per spin, so the fourth
                // spin gets the winning FiveFives.
                for (int i = 0; i < 3; i++) run.Server.SetNext(GameId, Lose);
                run.Server.SetNext(GameId, FiveFives);
                run.Server.SetNext(GameId, Lose);
                // Holding the lever for 2.3 s starts auto-spin rather than a single spin.
                run.Do("press SpinLever\nsleep 2.3\nrelease");
                Assert.True(WaitFor(run, "WinEffect/Amount/Tube", "tube +"));
                // Four spins at 5.00 each and one win of 18 coins (4.50): 1000 − 20 + 4.5 = 984.5.
                Assert.Equal(984.5m, run.Server.GetBalance("alice"));
                // A new tap, here while the fourth spin's win shows, stops it and spins no more
                run.Do("click SpinLever\nwait 20");
                // Unchanged: the fifth queued result is never used.
                Assert.Equal(984.5m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void LinesAndCoins_SetTheStake_WithinTheirLimits()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Lines start at 20 and coins at 1, both at a limit, so LinesUp and CoinsDown
                // change nothing and the stake ends at 19 lines of 2 coins.
                run.Do("click LinesUp\nclick LinesDown\nclick CoinsDown\nclick CoinsUp");
                Assert.Contains("Lines/Digit1 [image tube 1]", run.Show("Digit"));
                Assert.Contains("Lines/Digit2 [image tube 9]", run.Show("Digit"));
                Assert.Contains("Coins/Digit2 [image tube 2]", run.Show("Digit"));
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinLever\nwait 0.5");
                // 19 × 2 = 38 coins, and 4000 − 38 = 3962.
                Assert.Equal("3962", Tubes(run, "Machine/Balance/Tube"));
                run.Do("wait 12");
                // 38 coins of 0.25 is 9.50 taken off the server's 1000.
                Assert.Equal(990.5m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void TouchingALineMarker_LightsThatLine_UntilTheTouchLifts()
        {
            using (ProgramRun run = Open())
            {
                // A press without a release keeps the marker touched, so the lit line can be read
                // while it is held.
                run.Do("press Line4");
                string lit = run.Show("Lights/Light");
                Assert.Equal(new[] { "Light0", "Light4", "Light8", "Light10", "Light12" }, Regex.Matches(lit, @"Light\d+").Cast<Match>().Select(m => m.Value));
                Assert.Contains("LineMarkers/Touched [image marker glow]", run.Show("Touched"));
                run.Do("release");
                Assert.Equal("", run.Show("Lights/Light"));
                Assert.Equal("", run.Show("Touched"));
            }
        }

        [Fact]
        public void LineWins_FlyToTheWinTubes_AndABigWinShowsTheTotal()
        {
            using (ProgramRun run = Open())
            {
                run.Server.SetNext(GameId, FiveFives);
                run.Do("click SpinLever");
                Assert.True(WaitFor(run, "WinEffect/Amount/Tube", "tube +"));
                Assert.Equal("+18", Tubes(run, "WinEffect/Amount/Tube"));
                // After 3 s the win has landed: 4000 − 20 + 18 = 3998. 18 is under the big win's
                // 10 × 20 = 200, so no big win shows.
                run.Do("wait 3");
                Assert.Equal("18", Tubes(run, "Machine/Win/Tube"));
                Assert.Equal("3998", Tubes(run, "Machine/Balance/Tube"));
                Assert.Equal("", run.Show("BigWinAmount"));

                // Every line of 12s: 20 x 39 coins, past the big win's 10 x the bet
                run.Server.SetNext(GameId, "{\"Display\":[[12,12,12],[12,12,12],[12,12,12],[12,12,12],[12,12,12]]}");
                run.Do("click SpinLever");
                // The big win's count-up takes longer, hence the 60 s limit.
                Assert.True(WaitFor(run, "BigWinAmount/Amount/Tube", "tube +", 60f));
                Assert.Equal("+780", Tubes(run, "BigWinAmount/Amount/Tube"));
                Assert.Equal("780", Tubes(run, "Machine/Win/Tube"));
                // 3998 − 20 + 780 = 4758.
                Assert.Equal("4758", Tubes(run, "Machine/Balance/Tube"));
            }
        }

        [Fact]
        public void ThreeScatters_TurnTheWheel_AndTheScatterAndWheelWinsJoinTheWinTubes()
        {
            using (ProgramRun run = Open())
            {
                // Three 11s stand in the first three reels; the "Wheel" entry carries the server's
                // wheel result for the bonus.
                run.Server.SetNext(GameId, "{\"Display\":[[11,5,1],[11,5,3],[11,2,6],[7,3,8],[9,4,10]],\"Wheel\":[4]}");
                run.Do("click SpinLever");
                Assert.True(WaitFor(run, "SteampunkBonus/Wheel", "[image wheel]"));
                // While the wheel shows, the win tubes already hold 20, before the wheel's win is
                // added.
                Assert.Equal("20", Tubes(run, "Machine/Win/Tube"));
                Assert.True(WaitFor(run, "WheelWin/Amount/Tube", "tube +"));
                Assert.Equal("+100", Tubes(run, "WheelWin/Amount/Tube"));
                // A null text waits up to 20 s for the bonus screen to close.
                Assert.True(WaitFor(run, "SteampunkBonus", null, 20f));
                run.Do("wait 2");
                // 20 + 100 = 120 won, and 4000 − 20 + 120 = 4100.
                Assert.Equal("120", Tubes(run, "Machine/Win/Tube"));
                Assert.Equal("4100", Tubes(run, "Machine/Balance/Tube"));
            }
        }

        [Fact]
        public void Options_PageByButtonsAndSwipes_SwitchSoundAndMusic_AndOpenTheTutorial()
        {
            using (ProgramRun run = Open())
            {
                // Options open on the Sound page; NextPage or a leftward drag of 300 moves through
                // Sound, Paytable and Help, and their opposites move back.
                Assert.Contains("SteampunkOptions/Header = \"Sound\"", run.Do("click OptionsButton"));
                Assert.Contains("Header = \"Paytable\"", run.Do("click NextPage"));
                Assert.Contains("Header = \"Help\"", run.Do("drag Pages -300 0"));
                Assert.Contains("Header = \"Paytable\"", run.Do("drag Pages 300 0"));
                Assert.Contains("Header = \"Sound\"", run.Do("click PreviousPage"));
                // Sound is toggled once and Music twice, so only Sound ends off.
                run.Do("click SoundSwitch\nclick MusicSwitch\nclick MusicSwitch");
                Assert.Contains("SoundSwitch [button] [image switch off]", run.Show("Switch"));
                Assert.Contains("MusicSwitch [button] [image switch on]", run.Show("Switch"));
                run.Do("click OptionsBack");
                Assert.Equal("", run.Show("SteampunkOptions"));
                // Two NextPage taps reach the Help page with the tutorial button; opening the
                // tutorial also closes the options.
                run.Do("click OptionsButton\nclick NextPage\nclick NextPage");
                Assert.Contains("Step1 = \"Tap the lever to spin", run.Do("click TutorialButton"));
                Assert.Equal("", run.Show("SteampunkOptions"));
            }
        }

        [Fact]
        public void ARefusedSpin_ShowsTheServersErrorDialog_WhoseButtonReloadsTheGame()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Set after the game opened, so the client still shows 4000 and sends the spin,
                // and the server's refusal comes back as its error dialog.
                run.Server.SetBalance("alice", 1m);
                string shown = run.Do("click SpinLever\nwait 3");
                Assert.Contains("ErrorHeader = \"Insufficient funds\"", shown);
                Assert.Contains("ErrorDescription = \"Your balance is too low for this bet.\"", shown);
                Assert.Contains("ErrorCode = \"#1011\"", shown);
                // The button reloads the game's own scene beside the lobby
                run.Do("wait 12\nclick ErrorOk\nwait 8");
                // The game shows again and the login button does not, so the reload keeps the
                // player in the game.
                Assert.NotEqual("", run.Show("Steampunk/"));
                Assert.Equal("", run.Show("LoginBtn"));
            }
        }

        [Fact]
        public void Escape_ReturnsToTheLobby()
        {
            using (ProgramRun run = Open())
            {
                // Escape closes the game's scene and brings back the lobby's game panel.
                run.Do("key Escape\nwait 2");
                Assert.Equal("", run.Show("Steampunk/"));
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void TurningTheDevice_IsCountedInTheStats()
        {
            using (ProgramRun run = Open())
            {
                // After 70 s of game time the stats have been uploaded, with the turn recorded
                // under the key MM_LandscapeLeft.
                run.Do("orient landscape\nwait 70");
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "119" && u.Stats.Any(s => s.Key == "MM_LandscapeLeft"));
            }
        }

        [Fact]
        public void AnAdvert_ShowsBetweenSpins_AndItsCloseButtonHidesIt()
        {
            using (ProgramRun run = Open())
            {
                // 125 s of game time with no spin passes before the advert request and its
                // clickable image are checked.
                run.Do("wait 125");
                Assert.Contains(run.Server.AdRequests, a => a.Event == "83819E7A-0087-4E56-B7C1-7EA3BD286C7E");
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));
            }
        }

        [Fact]
        public void TheStake_IsInWholeCoins_AndASpinTheBalanceCannotCoverIsNotSent()
        {
            using (ProgramRun run = Open("alice", 1m))
            {
                // 1.00 is 4 coins: 20 or 5 lines are refused here, 4 are sent
                run.Server.SetNext(GameId, Lose);
                // The 20-line stake of 20 coins exceeds the 4 coins, so it is not sent and the
                // queued Lose stays waiting.
                run.Do("click SpinLever\nwait 12");
                // 15 taps bring 20 lines down to 5, still one coin too many.
                for (int i = 0; i < 15; i++) run.Do("click LinesDown");
                run.Do("click SpinLever\nwait 12");
                // Neither refused spin reached the server, and no error dialog was shown for them.
                Assert.Equal(1m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Show("ErrorBase"));
                // One more tap gives 4 lines, exactly 4 coins, which is sent; the tubes drop to 0
                // at once.
                run.Do("click LinesDown\nclick SpinLever\nwait 0.5");
                Assert.Equal("0", Tubes(run, "Machine/Balance/Tube"));
                run.Do("wait 12");
                Assert.Equal(0m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void ALostConnection_ShowsTheConnectionError_AndTheReelsStop()
        {
            using (ProgramRun run = Open())
            {
                // A first spin succeeds, so the reels rest on Lose's symbols before the server
                // stops.
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinLever\nwait 12");
                run.Server.Stop();
                // With the server stopped, the spin's request fails and the connection error shows
                // within 15 s.
                string shown = run.Do("click SpinLever\nwait 15");
                Assert.Contains("ErrorHeader = \"Connection Error\"", shown);
                // The reels stopped: a spin would start again (and fail again)
                Assert.Contains("Reels/Reel1/Row0 [image symbol3]", run.Show("Reels/"));
            }
        }

        [Fact]
        public void AFailedRegister_ShowsTheConnectionErrorOnTheSplash_WhoseButtonLeavesTheGame()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // Same path as Open up to the download, stopping before PlayBtn so the server can
                // be stopped first.
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search STEAM\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                run.Server.Stop();
                string shown = run.Do("click PlayBtn\nwait 10");
                Assert.Contains("ErrorHeader = \"Connection Error\"", shown);
                Assert.Contains("Steampunk/Splash/Title \"Steampunk\"", run.Show("Splash"));
                // The failure must show as a dialog, not as an exception in the run's error
                // output.
                Assert.DoesNotContain("Exception", run.Errors);
                run.Do("click ErrorOk\nwait 2");
                // OK on the splash's error closes the game's scene altogether.
                Assert.Equal("", run.Show("Steampunk/"));
            }
        }
    }
}
