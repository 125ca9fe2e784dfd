/*
 * Drives the SlotTemplate game end to end through ProgramRun's scripted console, then checks what
 * it shows and what the server records. Each test opens the game with Open, which logs in or picks
 * freeplay and then calls Play to reach the game from the lobby. Spin queues the server's next
 * outcome with SetNext before pressing spin, so that press is answered with that outcome. Text and
 * Digits read a label's quoted value, or a win number's digit sprites, back out of Show's text,
 * and WinNumbers polls Digits over time. Balances are compared on screen and on the server, so a
 * payout has to reach both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// SlotTemplate (011_SimpleJSON + 014_Extensions + 018_part), the uGUI slot: each job from the program's start
    /// through the console, then the win queue's rules. The first bet is one line of one coin at 0.10; the reels
    /// take some ten seconds to stop. Outcomes set on the server list each reel's rows from the top; the strips
    /// carry no scatter (12) or wild (13), so those show only where a result put them.
    /// </summary>
    public class SlotTemplateTests
    {
        /// <summary>
        /// Game id for SetNext. A queued outcome answers the next server call for this game, and
        /// the error test shows that the register made when PlayBtn opens the game takes one too.
        /// </summary>
        const int GameId = 111;
        /// <summary>
        /// Five reels of three rows with no paying line and no three scatters, so a spin of it
        /// costs only the bet: at 7.50 a spin, 1000.00 falls to 992.50.
        /// </summary>
        const string Lose = "{\"Display\":[[0,1,2],[3,4,5],[6,7,8],[9,10,11],[0,1,2]]}";
        /// <summary>Four 5s on the middle line (line 1): (5 + 1) x 2 coins; wilds on top of reels 1 and 2, and on reel 3's bottom row.</summary>
        const string FourFives = "{\"Display\":[[13,5,0],[13,5,1],[2,5,13],[3,5,4],[5,6,7]]}";
        /// <summary>Three scatters: 5 coins, and three picks of 5, 10 and 20 coins.</summary>
        const string Scatters = "{\"Display\":[[12,1,2],[3,4,5],[6,12,7],[8,9,10],[11,0,12]],\"Picks\":[5,10,20]}";
        /// <summary>
        /// Event ids matched against the server's advert requests: the first after a big win, the
        /// second once the game has run for two minutes.
        /// </summary>
        const string BigWinAdvert = "2451198E-F92A-4A82-9051-0BCB278ACE7D";
        const string TwoMinuteAdvert = "83819E7A-0087-4E56-B7C1-7EA3BD286C7E";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens SlotTemplate from the lobby and closes the first-run tutorial.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool closeTutorial = true)
        {
            // The account is registered and funded on the server before login, so the game reads
            // the given balance when it opens.
            ProgramRun run = new ProgramRun();
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            Play(run);
            // Only the opening test leaves this false, because it steps through the tutorial
            // itself.
            if (closeTutorial)
                run.Do("click TutorialExitBtn\nwait 1");
            return run;
        }

        static void Play(ProgramRun run)
        {
            // Finds the game by typing its name into the lobby search, then downloads and starts
            // it; each five-second wait lets a step finish before the next click.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search SLOTTEMPLATE\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 5");
        }

        static string Text(ProgramRun run, string name)
        {
            // Show lists nodes as path "value". The pattern takes the quoted value of the node
            // whose path ends in /name, so an empty label gives "" and an absent node gives null.
            Match m = Regex.Match(run.Show(name), "/" + name + " \"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The amount a win number under 'path' shows, read from its digit sprites ("" when none shows).</summary>
        static string Digits(ProgramRun run, string path)
        {
            // Digit clones are listed in display order, with repeated ones carrying #n, and the
            // sprite named point becomes a dot. Digit 1, point, 2, 0 reads "1.20", while a win
            // counted in coins has no point, as in "12".
            return string.Concat(Regex.Matches(run.Show(path), @"WinNumber\(Clone\)/Number/Digit\(Clone\)(?:#\d+)? \[image digit (\S+)\]")
                .Cast<Match>().Select(m => m.Groups[1].Value == "point" ? "." : m.Groups[1].Value));
        }

        static void Spin(ProgramRun run, string outcome, float seconds = 14f)
        {
            // The outcome must be queued before the click, because the press sends the spin
            // request. The default 14 seconds covers the ten-second reel stop plus the win display
            // after it.
            run.Server.SetNext(GameId, outcome);
            run.Do("click SpinBtn\nwait " + seconds);
        }

        [Fact]
        public void Open_RegistersBehindTheSplash_ThenShowsTheBalanceAndTheFirstRunTutorial()
        {
            // The tutorial is left open so that its steps can be read.
            using (ProgramRun run = Open(closeTutorial: false))
            {
                // Show returns "" for a panel that is not on screen, so here the splash has closed
                // once registering is done.
                Assert.Equal("", run.Show("SplashPanel"));
                Assert.Equal("1000.00", Text(run, "BalanceValue"));
                Assert.Equal("Tap the spin button to spin", Text(run, "Instructions"));
                // Do returns the screen text, and the balance-bar hint appears in it after four
                // taps on the overlay.
                string shown = run.Do("click TutorialOverlay\nclick TutorialOverlay\nclick TutorialOverlay\nclick TutorialOverlay");
                Assert.Contains("Instructions = \"You can toggle between displaying currency balance and coin values by clicking on the balance bar.\"", shown);
                // A fifth tap ends the tutorial.
                run.Do("click TutorialOverlay\nwait 1");
                Assert.Equal("", run.Show("TutorialPanel"));
            }
        }

        [Fact]
        public void Tap_SpinsOnce_TheReelsStopOnTheServersSymbols_AndTheLineIsPaid()
        {
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, FourFives);
                // One second in, the reels are still turning but the bet has already been taken:
                // 1000.00 less 0.10 is 999.90.
                run.Do("click SpinBtn\nwait 1");
                Assert.Equal("999.90", Text(run, "BalanceValue"));
                run.Do("wait 12");
                // The three wilds come from the outcome alone, since the strips carry none.
                Assert.Equal(3, Regex.Matches(run.Show("ReelContainer/"), @"\[image symbol13\]").Count);
                Assert.Equal(4, Regex.Matches(run.Show("/Overlay"), "payline overlay").Count);
                // 12 coins of 0.10 make 1.20, and 999.90 plus 1.20 is 1001.10, both on screen and
                // on the server.
                Assert.Equal("1.20", Text(run, "WinValue"));
                Assert.Equal("1001.10", Text(run, "BalanceValue"));
                Assert.Equal(1001.10m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Tap_OnACommaDecimalDevice_TheBalanceCountsFromTheShownBalance()
        {
            // The German culture writes decimals with a comma, yet the balance is expected with a
            // point. StartsWith accepts 999.9 followed by any further digit at the half-second
            // mark.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = Open("alice"))
            {
                run.Server.SetNext(GameId, Lose);
                run.Do("click SpinBtn\nwait 0.5");
                Assert.StartsWith("999.9", Text(run, "BalanceValue"));
            }
        }

        [Fact]
        public void Hold_StartsAutospin_UntilTheNextPress()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Eight losing outcomes are queued so that each spin of the autospin run has an
                // answer.
                for (int i = 0; i < 8; i++) run.Server.SetNext(GameId, Lose);
                // The press is held for a second before release, which starts autospin; the 50
                // seconds leave time for several spins.
                run.Do("press SpinBtn\nsleep 1\nrelease\nwait 50");
                // Each spin costs 0.10, so a server balance of 999.60 counts 4 spins.
                decimal spun = (1000m - run.Server.GetBalance("alice")) / 0.1m;
                Assert.True(spun >= 3, spun + " spins");
                // A click stops autospin, and the 20 seconds let a spin that was already sent
                // finish.
                run.Do("click SpinBtn\nwait 20");
                decimal stopped = run.Server.GetBalance("alice");
                // Nothing more is charged over the next 30 seconds, so no spin followed the stop.
                run.Do("wait 30");
                Assert.Equal(stopped, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void BetWheelAndSettingsSliders_SetCoinsLinesAndCoinSize()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Dragging the bet wheel's slider to the right raises the bet from 0.10 to 0.20.
                run.Do("click BetBar\nwait 1\ndrag BetSlider 100 0\nwait 1");
                Assert.Equal("0.20", Text(run, "BetValue"));
                run.Do("click BetOverlay\nwait 1");
                Assert.Equal("", run.Show("BetPanel"));

                // The paylines slider starts at its last value, 20 lines
                run.Do("click SettingsButton\nwait 1");
                // 20 lines at 0.20 a line make 4.00.
                Assert.Equal("4.00", Text(run, "BetValue"));
                run.Do("drag PaylineSlider 60 0\ndrag CoinsizeSlider -60 0\nwait 1");
                Assert.Equal("7.50", Text(run, "BetValue"));
                run.Do("click SettingsExitBtn\nwait 1");
                Spin(run, Lose);
                // The spin charges exactly the bet the sliders set: 1000.00 less 7.50.
                Assert.Equal(992.50m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void BalanceBar_SwitchesBetweenCurrencyAndCoins()
        {
            using (ProgramRun run = Open())
            {
                // In coins, 1000.00 at 0.10 a coin shows as 10000, and the bet shows as 1.0.
                run.Do("click BalanceBar\nwait 1");
                Assert.Equal("Coins", Text(run, "BalanceHeader"));
                Assert.Equal("10000", Text(run, "BalanceValue"));
                Assert.Equal("1.0", Text(run, "BetValue"));
                Spin(run, FourFives);
                // FourFives pays 12 coins, shown without a point.
                Assert.Equal("12", Digits(run, "WinNumbers/"));
                Assert.Equal("12", Text(run, "WinValue"));
                run.Do("click BalanceBar");
                // The win number switches to currency at the click, while the balance header is
                // checked only after a further second.
                Assert.Equal("1.20", Digits(run, "WinNumbers/"));
                run.Do("wait 1");
                Assert.Equal("Balance", Text(run, "BalanceHeader"));
                Assert.Equal("1001.10", Text(run, "BalanceValue"));
            }
        }

        [Fact]
        public void BigWin_ShowsItsBanner_AsksForAnAdvert_ThenPaysOut()
        {
            using (ProgramRun run = Open())
            {
                // 20 lines of five wilds, each paid as five 11s: 20 x 12 x 3 coins of 0.10 = 72.00, over the big win's 50
                run.Do("click SettingsButton\nwait 1\nclick SettingsExitBtn\nwait 1");
                Spin(run, "{\"Display\":[[13,13,13],[13,13,13],[13,13,13],[13,13,13],[13,13,13]]}");
                // 72.00 is won against a 2.00 bet (20 lines at 0.10), and that is what brings up
                // the banner.
                Assert.Equal("72.00", Text(run, "WinValue"));
                Assert.Contains("Game/BigWin [image big win]", run.Show("BigWin"));
                // The big-win advert is requested within six seconds of the banner.
                run.Do("wait 6");
                Assert.Contains(run.Server.AdRequests, a => a.Event == BigWinAdvert);
                run.Do("wait 60");
                Assert.Equal("", run.Show("Game/BigWin"));
                // 1000.00 less the 2.00 bet, plus 72.00, is 1070.00.
                Assert.Equal("1070.00", Text(run, "BalanceValue"));
            }
        }

        [Fact]
        public void BonusPick_EachTileShowsTheNextAmount_ThenTheBonusIsPaid()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Three scatters pay 5 coins, 0.50, and then open the pick game; 12 seconds is
                // enough for this spin.
                Spin(run, Scatters, 12f);
                Assert.Equal("0.50", Digits(run, "WinNumbers/"));
                Assert.Equal("0.50", Text(run, "WinValue"));
                run.Do("wait 5");
                Assert.Equal("3 Picks Left!", Text(run, "PicksLeft"));
                // The first tile picked shows the first listed amount, 5 coins or 0.50, whichever
                // tile it is.
                run.Do("click BonusGamePanel/Picks/Row(Clone)#2/Pick(Clone)#3\nwait 1");
                Assert.Equal("0.50", Digits(run, "Row(Clone)#2/Pick(Clone)#3/"));
                // Clicking a revealed tile again uses no pick, so after this second distinct tile
                // one pick is left.
                run.Do("click BonusGamePanel/Picks/Row(Clone)#2/Pick(Clone)#3\nclick BonusGamePanel/Picks/Row(Clone)#1/Pick(Clone)#1\nwait 1");
                Assert.Equal("1 Picks Left!", Text(run, "PicksLeft"));
                // The second amount, 10 coins, is 1.00.
                Assert.Equal("1.00", Digits(run, "Row(Clone)#1/Pick(Clone)#1/"));
                run.Do("click BonusGamePanel/Picks/Row(Clone)#1/Pick(Clone)#2\nwait 1");
                // The third amount, 20 coins, is 2.00, and no picks remain.
                Assert.Equal("2.00", Digits(run, "Row(Clone)#1/Pick(Clone)#2/"));
                run.Do("wait 8");
                Assert.Equal("", run.Show("BonusGamePanel"));
                // Scatter and picks add up: 0.50 + 0.50 + 1.00 + 2.00 is 4.00, and 1000.00 less
                // 0.10 plus 4.00 is 1003.90.
                Assert.Equal("4.00", Text(run, "WinValue"));
                Assert.Equal("1003.90", Text(run, "BalanceValue"));
                Assert.Equal(1003.90m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Settings_ShowTheVersions_AndTheSoundSwitchIsKeptForTheNextRun()
        {
            using (ProgramRun first = Open())
            {
                first.Do("click SettingsButton\nwait 1");
                // Two version strings are shown, separated by a slash.
                Assert.Equal("v1.0 / v1.0", Text(first, "Versioning"));
                Assert.Contains("SoundBtn [button] [image sound on]", first.Show("SoundBtn"));
                first.Do("click SoundBtn\nwait 1");
                Assert.Contains("SoundBtn [button] [image sound off]", first.Show("SoundBtn"));
                first.Do("click SettingsExitBtn\nwait 1");
                // Restart begins a new run whose saved settings come from the first, so the sound
                // switch and the finished tutorial carry over.
                using (ProgramRun run = first.Restart())
                {
                    run.Do("click FreeplayBtn\nwait 1");
                    Play(run);
                    // The tutorial was closed in the first run and does not come back.
                    Assert.Equal("", run.Show("TutorialPanel"));
                    run.Do("click SettingsButton\nwait 1");
                    Assert.Contains("SoundBtn [button] [image sound off]", run.Show("SoundBtn"));
                }
            }
        }

        [Fact]
        public void Paytable_PagesByArrowsAndSwipes_WithPaysForTheBet_AndTheTutorialFromTheSettings()
        {
            using (ProgramRun run = Open())
            {
                run.Do("click SettingsButton\nwait 1\nclick PayoutBtn\nwait 1");
                // The wild and the scatter, then twelve symbols four a page: four pages
                Assert.Contains("InitialPage/Wild [image symbol13]", run.Show("Wild"));
                // At one coin of 0.10, the scatter's three pays are 5, 20 and 100 coins.
                Assert.Equal(new[] { "0.50", "2.00", "10.00" }, Regex.Matches(run.Show("Scatter/Amounts"), "\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
                // There is one page dot for each of the four pages.
                Assert.Equal(4, Regex.Matches(run.Show("Positions/"), "image page").Count);
                run.Do("click PaytableRight\nwait 1");
                // The first arrow leads to the first symbol page, where the fourth entry's third
                // amount is 1.20 at this bet.
                Assert.Contains("Payment1/Symbol [image symbol0]", run.Show("Payment1/Symbol"));
                Assert.Contains("Payment4/Amounts/Amount(Clone)#3 \"1.20\"", run.Show("Payment4/Amounts"));
                // A 300-unit swipe to the left turns forward one page, to the page that starts at
                // symbol4.
                run.Do("drag PaytablePanel/Panel -300 0\nwait 1");
                Assert.Contains("Payment1/Symbol [image symbol4]", run.Show("Payment1/Symbol"));
                // Right, right and left from the symbol4 page end on the symbol8 page, which the
                // fourth dot marks.
                run.Do("click PaytableRight\nwait 1\nclick PaytableRight\nwait 1\nclick PaytableLeft\nwait 1");
                Assert.Contains("Payment1/Symbol [image symbol8]", run.Show("Payment1/Symbol"));
                Assert.Contains("Positions/Position(Clone)#4 [image page on]", run.Show("Positions/"));
                run.Do("click PaytableExitBtn\nwait 1");
                Assert.Equal("", run.Show("PaytablePanel"));

                // Opened from the settings, the tutorial starts again at its first step.
                run.Do("click TutorialBtn\nwait 1");
                Assert.Equal("Tap the spin button to spin", Text(run, "Instructions"));
                run.Do("click TutorialOverlay");
                Assert.Equal("Hold the spin button to auto spin", Text(run, "Instructions"));
            }
        }

        [Fact]
        public void Background_AnAdvertAfterTwoMinutes_ClosedByItsCross_AndStatsUploaded()
        {
            using (ProgramRun run = Open())
            {
                // One spin is enough to upload stats holding ss_spin, with the game id given as
                // text.
                Spin(run, Lose);
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "111" && u.Stats.Any(s => s.Key == "ss_spin"));
                // The two-minute advert is not asked for straight after the spin.
                Assert.DoesNotContain(run.Server.AdRequests, a => a.Event == TwoMinuteAdvert);
                // 110 more seconds, added to the time spent opening and spinning, pass two
                // minutes.
                run.Do("wait 110");
                Assert.Contains(run.Server.AdRequests, a => a.Event == TwoMinuteAdvert);
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));
            }
        }

        [Fact]
        public void Errors_ARefusedSpinStopsTheReels_TooFewCreditsStayLocal_AFailedRegisterLeavesForTheLobby()
        {
            // A 0.05 balance is under the 0.10 bet, so the first press brings up the error panel.
            using (ProgramRun run = Open("bob", 0.05m))
            {
                run.Do("click SpinBtn\nwait 1");
                Assert.Equal("Not Enough Credits", Text(run, "ErrorHeader"));
                run.Do("click ErrorOk\nwait 1");
                Assert.Equal("", run.Show("ErrorPanel"));

                // The server balance is refilled so that later spins can be paid.
                run.Server.SetBalance("bob", 1000m);
                // Escape leaves the game for the lobby's game panel.
                run.Do("key Escape\nwait 2");
                // This message answers the register sent when PlayBtn reopens the game. It is
                // split on '|' into header, content and code, and content and code are shown
                // joined by a space.
                run.Server.SetNext(GameId, "{\"Message\":\"Login Failed|Your session has expired.|#1004\"}");
                run.Do("click PlayBtn\nwait 5");
                Assert.Equal("Your session has expired. #1004", Text(run, "ErrorContent"));
                run.Do("click ErrorOk\nwait 2");
                // Ok on a failed register goes back to the lobby's game panel, where PlayBtn shows
                // again.
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("PlayBtn"));

                run.Do("click PlayBtn\nwait 5");
                // The server refuses this spin, and the result is checked one second after the
                // press.
                Spin(run, "{\"Message\":\"Spin refused|The table is closed.|#42\"}", 1f);
                Assert.Equal("Spin refused", Text(run, "ErrorHeader"));
                // Fourteen seconds let the reels stop before Ok is pressed.
                run.Do("wait 14\nclick ErrorOk\nwait 1");
                // The refused spin keeps no bet, so the shown balance is 1000.00.
                Assert.Equal("1000.00", Text(run, "BalanceValue"));
                Spin(run, FourFives);
                // The next spin plays normally: 1000.00 less 0.10, plus 1.20.
                Assert.Equal(1001.10m, run.Server.GetBalance("bob"));
            }
        }

        /// <summary>The win numbers shown in turn over 'seconds' (each once; the queue shows one at a time).</summary>
        static List<string> WinNumbers(ProgramRun run, float seconds)
        {
            // Polls every quarter second, 80 times for 20 seconds, and keeps each distinct
            // non-empty number in the order first seen; an amount shown twice is kept once.
            List<string> seen = new List<string>();
            for (float t = 0f; t < seconds; t += 0.25f)
            {
                string shown = Digits(run, "WinNumbers/");
                if (shown != "" && !seen.Contains(shown)) seen.Add(shown);
                // Each poll moves the run on by a quarter second.
                run.Do("wait 0.25");
            }
            return seen;
        }

        [Fact]
        public void WinQueue_EachLineInTurnThenTheScatter_ANewSpinDropsWhatIsLeft()
        {
            using (ProgramRun run = Open())
            {
                // 20 lines: three 3s on line 1 (4 coins), four 2s on line 2 (6 coins), three scatters (5 coins)
                run.Do("click SettingsButton\nwait 1\nclick SettingsExitBtn\nwait 1");
                // Eight seconds stop the reels before polling starts.
                Spin(run, "{\"Display\":[[2,3,12],[2,3,0],[2,3,12],[2,4,12],[5,6,7]],\"Picks\":[5,5,5]}", 8f);
                Assert.Equal(new[] { "0.40", "0.60", "0.50" }, WinNumbers(run, 20f));

                // Lines 1, 2 and 3 win (4, 6 and 1 coins); a press while line 1's number shows spins again, and the rest is not shown
                run.Do("click BonusGamePanel/Picks/Row(Clone)#1/Pick(Clone)#1\nclick BonusGamePanel/Picks/Row(Clone)#1/Pick(Clone)#2\nclick BonusGamePanel/Picks/Row(Clone)#1/Pick(Clone)#3\nwait 10");
                Spin(run, "{\"Display\":[[2,3,0],[2,3,0],[2,3,0],[2,4,5],[5,6,7]]}", 8f);
                // Polls at most 40 times, ten seconds in all, for the first number to appear.
                for (int i = 0; i < 40 && Digits(run, "WinNumbers/") == ""; i++) run.Do("wait 0.25");
                Assert.Equal("0.40", Digits(run, "WinNumbers/"));
                run.Server.SetNext(GameId, Lose);
                // Pressed while 0.40 is showing, with a losing outcome queued.
                run.Do("click SpinBtn");
                Assert.Empty(WinNumbers(run, 20f).Where(n => n != "0.40"));
                Assert.Equal("", run.Errors);
            }
        }
    }
}
