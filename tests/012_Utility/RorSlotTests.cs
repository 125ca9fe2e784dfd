/*
 * Drives the RorSlot game through ProgramRun's scripted console, then checks its screen and the
 * server's records. Open logs in or chooses freeplay, opens the game from the lobby and taps
 * through the tutorial. Spin queues the server's next outcome with SetNext before pressing spin.
 * Each reel has three strips that take turns in view, so Shows accepts a result on any strip,
 * while Count tallies text in Show's output, such as lit win cells. Money is checked on screen and
 * on the server, at 2.50 a spin unless the bet menu or a new login changes it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// RorSlot (012_Utility), the strip-reel slot: each job from the program's start through the console, then the
    /// win controller's and the bonus's rules. The first bet is 25 lines of one coin at 0.10 (2.50). Outcomes set on
    /// the server list each reel's rows from the top; a reel's three strips take turns in view, so a result shows on
    /// one of them (Reel1/StripA ...).
    /// </summary>
    public class RorSlotTests
    {
        /// <summary>
        /// Game id for SetNext; each spin request takes the next queued outcome.
        /// </summary>
        const int GameId = 112;
        /// <summary>
        /// This outcome pays nothing, so a spin costs only the bet: one spin takes 1000.00 to
        /// 997.50.
        /// </summary>
        const string Lose = "{\"Display\":[[0,1,2],[3,4,5],[6,0,1],[2,3,4],[5,6,0]]}";
        /// <summary>Three 3s on the middle row (line 1): 4 coins, 0.40.</summary>
        const string ThreeThrees = "{\"Display\":[[0,3,1],[2,3,4],[5,3,6],[0,1,2],[4,5,6]]}";
        /// <summary>Three scatters (2 coins a line, 5.00) and four picks of 2, 0, 5 and 1 coins a line (5.00, 0, 12.50, 2.50).</summary>
        const string Scatters = "{\"Display\":[[8,3,1],[2,8,4],[5,3,8],[0,1,2],[4,5,6]],\"Picks\":[2,0,5,1]}";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens RorSlot from the lobby, waits out the splash and taps through the first-run tutorial.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool skipTutorial = true)
        {
            // The account is registered and funded on the server before login.
            ProgramRun run = new ProgramRun();
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            // The eight seconds after PlayBtn cover the splash, which goes once the game has
            // registered.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search RORSLOT\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 8");
            if (skipTutorial)
                run.Do("click TutorialTap\nclick TutorialTap\nclick TutorialTap\nwait 2");
            return run;
        }

        static string Text(ProgramRun run, string path)
        {
            // The path is looked up under RorSlot/, so it must be given from the game's root, for
            // example BonusPanel/Cards/Card2/Prize. Returns null when no node matches.
            Match m = Regex.Match(run.Show(path), "RorSlot/" + path + " \"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        static void Spin(ProgramRun run, string outcome, float seconds = 10f)
        {
            // The outcome must be queued before the click sends the spin request.
            run.Server.SetNext(GameId, outcome);
            run.Do("click SpinButton\nwait " + seconds);
        }

        /// <summary>True when one of the reel's strips shows these three symbols, top row first.</summary>
        static bool Shows(ProgramRun run, int reel, params int[] rows)
        {
            // A reel matches when any one strip, A, B or C, holds all three rows. The optional win
            // suffix lets lit cells match, so reel 1 of ThreeThrees reads 0, 3, 1 whether or not
            // the 3 is lit.
            string shown = run.Show("Reel" + reel + "/");
            return "ABC".Any(strip => Enumerable.Range(0, 3).All(row =>
                Regex.IsMatch(shown, "Reel" + reel + "/Strip" + strip + "/Row" + (row + 1) + @" \[image symbol" + rows[row] + @"( win)?\]")));
        }

        static int Count(ProgramRun run, string filter, string text)
        {
            // The text is escaped so that brackets such as [image card] match literally.
            return Regex.Matches(run.Show(filter), Regex.Escape(text)).Count;
        }

        [Fact]
        public void Open_TheSplashGoesOnceRegistered_ThenTheTutorialOnTheFirstRun()
        {
            using (ProgramRun run = Open(skipTutorial: false))
            {
                // Show returns "" for a panel that is not on screen, so here the splash has gone
                // once registering is done.
                Assert.Equal("", run.Show("Splash"));
                Assert.Equal("1000.00", Text(run, "Balance"));
                // 25 lines of one coin at 0.10 make 2.50.
                Assert.Equal("2.50", Text(run, "Bet"));
                Assert.Contains("Step1 \"Press the spin button to spin, hold it to spin automatically\"", run.Show("TutorialPanel"));
                // Do returns the screen text, and the third step appears in it after two taps.
                Assert.Contains("Step3 = \"Touch a line's number to see the line\"", run.Do("click TutorialTap\nclick TutorialTap"));
                run.Do("click TutorialTap\nwait 2");
                Assert.Equal("", run.Show("TutorialPanel"));
            }
        }

        [Fact]
        public void Spin_PressAndRelease_TheReelsStopOnTheServersSymbols_AndTheLineIsPaid()
        {
            using (ProgramRun run = Open("alice"))
            {
                Spin(run, ThreeThrees);
                // Reels 1, 3 and 5 show their result rows on some strip.
                Assert.True(Shows(run, 1, 0, 3, 1) && Shows(run, 3, 5, 3, 6) && Shows(run, 5, 4, 5, 6), run.Show("Reels/"));
                Assert.Equal(3, Count(run, "Reels/", "symbol3 win"));
                Assert.Equal("0.40", Text(run, "Win"));
                // 1000.00 less 2.50, plus 0.40, is 997.90, both on screen and on the server.
                Assert.Equal("997.90", Text(run, "Balance"));
                Assert.Equal(997.90m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Hold_EngagesAutospin_UntilThePressAfter()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Thirty losing outcomes are queued so that every autospin spin is answered.
                for (int i = 0; i < 30; i++) run.Server.SetNext(GameId, Lose);
                // Held for 2.5 seconds before release, the press starts autospin; the 40 seconds
                // leave room for several spins.
                run.Do("press SpinButton\nwait 2.5\nrelease\nwait 40");
                // Each spin costs 2.50, so a server balance of 992.50 counts 3 spins.
                decimal spun = (1000m - run.Server.GetBalance("alice")) / 2.5m;
                Assert.True(spun >= 3, spun + " spins");
                // A click stops autospin, and the 15 seconds let a spin that was already sent
                // finish.
                run.Do("click SpinButton\nwait 15");
                decimal stopped = run.Server.GetBalance("alice");
                // No charge over the next 20 seconds shows that no spin followed.
                run.Do("wait 20");
                Assert.Equal(stopped, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Autospin_APressHeldBrieflyToStopIt_StartsNoSpinOnRelease()
        {
            using (ProgramRun run = Open("alice"))
            {
                for (int i = 0; i < 3; i++) run.Server.SetNext(GameId, Lose);
                // Pressed once the first spin's reels have stopped, released 0.3 s later
                run.Do("press SpinButton\nwait 2.5\nrelease\nwait 2.25\npress SpinButton\nwait 0.3\nrelease\nwait 10");
                // Only that first spin is charged, 1000.00 less 2.50, so the short press's release
                // spun nothing.
                Assert.Equal(997.50m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void BetMenu_SlidersSetTheLinesCoinsAndCoinSize()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Raising the lines and lowering the coins and coin size move the bet from 2.50 to
                // 9.20.
                run.Do("click BetButton\nwait 2\ndrag BetMenu/Lines 120 0\ndrag BetMenu/Coins -60 0\ndrag BetMenu/CoinSize -60 0\nwait 1");
                Assert.Equal("9.20", Text(run, "Bet"));
                run.Do("click BetClose\nwait 2");
                Assert.Equal("", run.Show("BetMenu"));
                Spin(run, Lose);
                // The spin charges the 9.20 that was set: 1000.00 less 9.20 is 990.80.
                Assert.Equal(990.80m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void PaylineMarker_LightsItsLineWhileTouched()
        {
            using (ProgramRun run = Open())
            {
                Spin(run, ThreeThrees);
                // Line 4 runs top, middle, bottom, middle, top: 0, 3, 6, 1, 4
                run.Do("wait 3\npress Line4\nwait 0.3");
                Assert.Contains("Line4 [image line 4 lit]", run.Show("Line4"));
                string lit = run.Show("touch");
                foreach (string symbol in new[] { "Reel1/Strip.?/Row1 \\[image symbol0 touch", "Reel2/Strip.?/Row2 \\[image symbol3 touch", "Reel3/Strip.?/Row3 \\[image symbol6 touch", "Reel4/Strip.?/Row2 \\[image symbol1 touch", "Reel5/Strip.?/Row1 \\[image symbol4 touch" })
                    Assert.Matches(symbol, lit);
                // Once released, the marker and the touched symbols go back to normal.
                run.Do("release\nwait 2");
                Assert.Contains("Line4 [image line 4]", run.Show("Line4"));
                Assert.Equal("", run.Show("touch"));
            }
        }

        [Fact]
        public void ReversedReels_SpinTheOtherWay_AndStillStopOnTheResult()
        {
            using (ProgramRun run = Open())
            {
                // FlipButton turns the reels' direction, and the result must still land.
                run.Do("click FlipButton");
                Spin(run, ThreeThrees);
                // Reels 1, 2 and 4 show ThreeThrees' columns: 0 3 1, 2 3 4 and 0 1 2.
                Assert.True(Shows(run, 1, 0, 3, 1) && Shows(run, 2, 2, 3, 4) && Shows(run, 4, 0, 1, 2), run.Show("Reels/"));
                Assert.Equal("0.40", Text(run, "Win"));
                // A second click turns the reels back, after which reel 2 shows Lose's 3 4 5.
                run.Do("click FlipButton");
                Spin(run, Lose);
                Assert.True(Shows(run, 2, 3, 4, 5), run.Show("Reels/"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void WinPresentation_ScattersLightUp_BigWinAndJackpotShowTheirBanners()
        {
            using (ProgramRun run = Open())
            {
                // 5s fill the top two rows of every reel.
                Spin(run, "{\"Display\":[[5,5,0],[5,5,1],[5,5,2],[5,5,3],[5,5,4]]}", 7f);
                // 12.00 is over four bets of 2.50 and over 10, so the big-win banner shows.
                Assert.Equal("12.00", Text(run, "Win"));
                Assert.Contains("BigWin/BigWinBanner [image big win]", run.Show("Banner"));
                // Six seconds later the banner has gone and the big-win advert has been asked for.
                run.Do("wait 6");
                Assert.Equal("", run.Show("Banner"));
                Assert.Contains(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                // The advert's cross closes it before the next spin.
                run.Do("click GameAdClose");

                // All 9s pay 125.00 and count as a jackpot.
                Spin(run, "{\"Display\":[[9,9,9],[9,9,9],[9,9,9],[9,9,9],[9,9,9]]}", 7f);
                Assert.Equal("125.00", Text(run, "Win"));
                Assert.Contains("JackpotWin/JackpotBanner [image jackpot]", run.Show("Banner"));
                // The jackpot banner takes the big win's place, so only one banner shows.
                Assert.DoesNotContain("BigWinBanner", run.Show("Banner"));
                run.Do("wait 8");
                // Eight seconds on, an advert event distinct from the big win's has been asked
                // for.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "41E6CC3E-C9C9-4332-8ED8-342727761DC8");
                run.Do("click GameAdClose");

                Spin(run, Scatters, 6f);
                // The three scatter 8s are lit as a win.
                Assert.Equal(3, Count(run, "Reels/", "symbol8 win"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void BonusGame_CardsAreDealt_PicksRevealedInTurn_AndTheTotalWinShown()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Twelve seconds let the scatter win show and the bonus deal its cards.
                Spin(run, Scatters, 12f);
                // Five cards are dealt face down for four picks.
                Assert.Equal(5, Count(run, "BonusPanel/Cards", "[image card]"));
                run.Do("click Card2\nwait 2");
                // Amounts are revealed in click order, not by card. Card2, picked first, shows the
                // first amount: 2 coins a line over 25 lines at 0.10, which is 5.00.
                Assert.Equal("You win \\n5.00!", Text(run, "BonusPanel/Cards/Card2/Prize"));
                run.Do("click Card4\nwait 2\nclick Card1\nwait 2\nclick Card5\nwait 2");
                // Card4 got 0 coins, Card1 got 5 a line or 12.50, and Card5 got 1 a line or 2.50.
                Assert.Equal("Try again!", Text(run, "BonusPanel/Cards/Card4/Prize"));
                Assert.Equal("You win \\n12.50!", Text(run, "BonusPanel/Cards/Card1/Prize"));
                // The picks total 5.00 + 0 + 12.50 + 2.50 = 20.00. The balance is 1000.00 less
                // 2.50, plus the scatters' 5.00 and the 20.00, which is 1022.50.
                Assert.Equal("20.00", Text(run, "BonusPanel/TotalWinBoard/TotalWin"));
                Assert.Equal("1022.50", Text(run, "Balance"));
                // Eight seconds after the last pick the bonus panel closes, and the server holds
                // the same balance.
                run.Do("wait 8");
                Assert.Equal("", run.Show("BonusPanel"));
                Assert.Equal(1022.50m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void OptionsMenu_SoundAndMusicSwitches_AndThePaysPagedForTheBet()
        {
            using (ProgramRun run = Open())
            {
                run.Do("click OptionsButton\nwait 2");
                // The sound and music switches start on.
                Assert.Contains("SoundButton [button] [image sound on]", run.Show("SoundButton"));
                Assert.Contains("MusicButton/MusicOn [image music on]", run.Show("MusicButton"));
                // One click on each turns both off.
                run.Do("click SoundButton\nclick MusicButton\nwait 1");
                Assert.Contains("SoundButton [button] [image sound off]", run.Show("SoundButton"));
                Assert.Contains("MusicButton/MusicOff [image music off]", run.Show("MusicButton"));
                run.Do("click NextPage\nwait 1");
                // Page 2 holds the pay table, and these two cells read 3 and 25 at the opening
                // bet.
                Assert.Equal("3", Text(run, "OptionsPanel/Page2/Pay9x5"));
                Assert.Equal("25", Text(run, "OptionsPanel/Page2/Scatter4"));
                // Two more pages forward reach the rules page.
                run.Do("click NextPage\nclick NextPage\nwait 1");
                Assert.Contains("Page3/Rules", run.Show("OptionsPanel"));
                // Three pages back return to page 1, which holds the sound switch.
                run.Do("click PreviousPage\nclick PreviousPage\nclick PreviousPage\nwait 1");
                Assert.Contains("Page1/SoundButton", run.Show("OptionsPanel"));
                // Quitting sends the stats at once
                run.Do("click OptionsClose\nwait 2\nkey Escape");
                // The upload records the switch and the page turns made in this test.
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "112" && u.Stats.Any(s => s.Key == "ROR_sound_off"));
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "112" && u.Stats.Any(s => s.Key == "ROR_options_next"));
            }
        }

        [Fact]
        public void ErrorDialog_ARefusedSpinStopsTheReels_OkLogsInAgain_AndAPlainMessageIsShownWhole()
        {
            using (ProgramRun run = Open("alice"))
            {
                // The message fields are split on '|': the header, then content and code joined by
                // a space.
                Spin(run, "{\"Message\":\"Spin refused|The table is closed.|#42\"}", 6f);
                Assert.Equal("Spin refused", Text(run, "Error/ErrorPanel/ErrorHeader"));
                Assert.Equal("The table is closed. #42", Text(run, "Error/ErrorPanel/ErrorContent"));
                // Ok sends the game back to its splash to log in again.
                run.Do("click ErrorOk\nwait 1");
                Assert.Contains("Splash/Logo", run.Show("Splash"));
                // Eight seconds let the new login finish.
                run.Do("wait 8");
                Assert.Equal("", run.Show("Splash"));
                // Logged in again, the bet menu is back at its defaults: coin size 1.00
                Spin(run, ThreeThrees);
                // With the coin size back at 1.00, ThreeThrees' 4 coins pay 4.00.
                Assert.Equal("4.00", Text(run, "Win"));

                // A message without '|' keeps its whole text as content, under the header Error.
                Spin(run, "{\"Message\":\"The table is closed.\"}", 6f);
                Assert.Equal("Error", Text(run, "Error/ErrorPanel/ErrorHeader"));
                Assert.Equal("The table is closed.", Text(run, "Error/ErrorPanel/ErrorContent"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void ErrorDialog_ASpinRefusedAfterABigWin_ShowsNoWin_AndTheNextSpinPlays()
        {
            using (ProgramRun run = Open())
            {
                // A big win of 12.00, with 13 seconds for its banner and advert.
                Spin(run, "{\"Display\":[[5,5,0],[5,5,1],[5,5,2],[5,5,3],[5,5,4]]}", 13f);
                // The advert is closed before counting.
                run.Do("click GameAdClose");
                // The big win's last frames stay on a strip turned out of view; no cell plays a win again
                int winFrames = Count(run, "Reels/", " win]");
                Spin(run, "{\"Message\":\"Insufficient funds|Your balance is too low.|#1011\"}", 6f);
                Assert.Equal("Insufficient funds", Text(run, "Error/ErrorPanel/ErrorHeader"));
                // The refused spin shows a win of 0.00, with no newly lit cells, no banner and no
                // second big-win advert.
                Assert.Equal("0.00", Text(run, "Win"));
                Assert.Equal(winFrames, Count(run, "Reels/", " win]"));
                Assert.Equal("", run.Show("Banner"));
                Assert.Single(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                // Ok and eight seconds cover the new login, after which ThreeThrees pays 4.00 at
                // the reset coin size of 1.00.
                run.Do("click ErrorOk\nwait 8");
                Spin(run, ThreeThrees);
                Assert.Equal("4.00", Text(run, "Win"));
            }
        }

        [Fact]
        public void Adverts_TheTenthPressAsksForOne_ItsCrossClosesIt_AndEscapeQuitsWithThePlaytime()
        {
            using (ProgramRun run = Open("alice"))
            {
                // Nine losing spins of 7 seconds each cost 22.50 and ask for no advert.
                for (int i = 0; i < 9; i++) Spin(run, Lose, 7f);
                Assert.Equal(1000m - 9 * 2.5m, run.Server.GetBalance("alice"));
                // The tenth press asks for an advert within three seconds.
                run.Do("click SpinButton\nwait 3");
                Assert.Contains(run.Server.AdRequests, a => a.Event == "843AED0F-0223-49C0-BD8E-173D54EDD928");
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                // The balance is still 977.50, so that press charged nothing in those three
                // seconds.
                Assert.Equal(1000m - 9 * 2.5m, run.Server.GetBalance("alice"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));

                // Escape quits the game.
                run.Do("key Escape");
                Assert.True(run.HasQuit);
                // A second passes before the uploads are searched for the playtime stat.
                run.Do("sleep 1");
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "112" && u.Stats.Any(s => s.Key == "ror_playtime"));
            }
        }

        [Fact]
        public void WinRules_ABigWinIsOverFourBetsAndTheMinimum_AJackpotTakesItsPlace()
        {
            using (ProgramRun run = Open())
            {
                // 10.00 is four bets of 2.50 and the minimum of 10: not over either
                Spin(run, "{\"Display\":[[4,4,0],[4,4,1],[4,4,2],[4,4,3],[4,4,0]]}", 7f);
                // 10.00 is not over the threshold, so a second later there is no banner.
                Assert.Equal("10.00", Text(run, "Win"));
                run.Do("wait 1");
                Assert.Equal("", run.Show("Banner"));
                run.Do("wait 8");
                // Nine seconds on there is no big-win advert, and quitting uploads no ROR_BigWin
                // stat.
                Assert.DoesNotContain(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                run.Do("key Escape\nsleep 1");
                Assert.DoesNotContain(run.Server.StatUploads, u => u.Stats.Any(s => s.Key == "ROR_BigWin"));
            }
        }

        [Fact]
        public void BonusRules_APickPastTheLastOnlyLocksItsCard_AndTheBalanceTakesTheBonusOnlyAtTheEnd()
        {
            using (ProgramRun run = Open())
            {
                // The scatters' 5.00 reaches the balance at once: 1000.00 less 2.50, plus 5.00, is
                // 1002.50.
                Spin(run, Scatters, 12f);
                Assert.Equal("1002.50", Text(run, "Balance"));
                // Card5, picked first, shows the first amount, 5.00, but the balance does not move
                // yet.
                run.Do("click Card5\nwait 2\nclick Card4\nwait 2\nclick Card3\nwait 2");
                Assert.Equal("You win \\n5.00!", Text(run, "BonusPanel/Cards/Card5/Prize"));
                Assert.Equal("1002.50", Text(run, "Balance"));
                // Card2 is the fourth and last pick, so Card1, a fifth click, stays disabled with
                // no prize.
                run.Do("click Card2\nwait 2\nclick Card1\nwait 1");
                Assert.Contains("Cards/Card1 [button, disabled] [image card]", run.Show("Card1"));
                Assert.Null(Text(run, "BonusPanel/Cards/Card1/Prize"));
                // Only when the picks run out is the 20.00 added: 1002.50 plus 20.00 is 1022.50.
                Assert.Equal("1022.50", Text(run, "Balance"));
                Assert.Equal("", run.Errors);
            }
        }
    }
}
