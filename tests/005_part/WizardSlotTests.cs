/*
 * Drives the wizard slot end to end. Open registers an account, sets its server balance, logs in
 * and opens the game through the lobby with Play, and by default clicks past the feature panel;
 * the caller disposes the run it returns. Tests queue the server's replies for game 105 with
 * SetNext, one per spin in order, so a spin that grants a free spin needs a second reply queued
 * behind it. Reels, WaitFor and WaitForReels read the screen while game time advances in quarter
 * seconds. Prefs reads the saved player preferences, and Engine reads a static UnityEngine field
 * from the program's own load context.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// The wizard slot's jobs (005_part with 016_part), each from the program's start through the console, and the
    /// rules of the game's scripts they rest on. A spin bets 20 lines x coins per line x coin value (2.00 at first).
    /// </summary>
    public class WizardSlotTests
    {
        /// <summary>
        /// The game's id: replies are queued under it, and the prefs key AdInstallDate105 carries
        /// it.
        /// </summary>
        const int Game = 105;
        /// <summary>No line, scatter or wild.</summary>
        const string Lose = "{\"Display\":[[0,1,2],[3,4,5],[6,7,8],[0,1,2],[3,4,5]]}";
        /// <summary>Three 5s start every line: 20 lines x 20 coins x 0.10 = 40.00.</summary>
        const string Fives = "{\"Display\":[[5,5,5],[5,5,5],[5,5,5],[1,2,3],[1,2,3]]}";
        /// <summary>Two scatters on the first three reels (build-up, no bonus); an ice wild on reel 1 makes line 1 pay three 4s (1.40).</summary>
        const string ScatterIce = "{\"Display\":[[9,4,0],[2,13,3],[9,4,1],[5,2,3],[0,1,2]]}";

        /// <summary>
        /// The balance is set and the account logged in before the game opens, so the game
        /// registers with this balance. With continuePanel false the run stays on the feature
        /// panel, and the caller owns and disposes the returned run.
        /// </summary>
        static ProgramRun Open(decimal balance = 1000m, bool continuePanel = true)
        {
            ProgramRun run = new ProgramRun();
            run.RegisterAccount("alice", "secret");
            run.Server.SetBalance("alice", balance);
            run.Login("alice", "secret");
            Play(run);
            // The game comes in and the wizard walks in to his idle
            if (continuePanel) run.Do("click ContinueExplainBtn\nwait 3");
            return run;
        }

        static void Play(ProgramRun run)
        {
            // Reaches the game through the All Games search. Five seconds cover the download and
            // twelve the start, after which the panel or the idle wizard is expected on screen.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search Wizard\nwait 1\nclick GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 12");
        }

        /// <summary>The symbol on each row of each reel, e.g. "5 5 5|5 5 5|5 5 5|1 2 3|1 2 3".</summary>
        static string Reels(ProgramRun run)
        {
            // One Show of the reels is read cell by cell, and a cell with no SymbolN sprite gives
            // an empty string. The match keeps only the digits, so a win sprite such as Symbol5Win
            // still reads as 5.
            string screen = run.Show("ReelsHold/Reel_");
            return string.Join("|", Enumerable.Range(0, 5).Select(reel => string.Join(" ", Enumerable.Range(0, 3).Select(row =>
                Regex.Match(screen, "Reel_" + reel + "/Symbol_" + row + "/Symbol_Tex \\[sprite Symbol(\\d+)").Groups[1].Value))));
        }

        /// <summary>Runs frames until 'filter' shows 'text' (at most 'seconds' of game time).</summary>
        static bool WaitFor(ProgramRun run, string filter, string text, float seconds = 20f)
        {
            // The screen is checked before each wait, so a match already present costs no game
            // time. Twenty seconds at 0.25 give at most 80 checks, and false means the text never
            // showed.
            for (float t = 0f; t < seconds; t += 0.25f)
            {
                if (run.Show(filter).Contains(text)) return true;
                run.Do("wait 0.25");
            }
            return false;
        }

        static bool WaitForReels(ProgramRun run, string reels)
        {
            // Polls like WaitFor but compares the whole reel string, for at most 20 seconds.
            for (float t = 0f; t < 20f; t += 0.25f)
            {
                if (Reels(run) == reels) return true;
                run.Do("wait 0.25");
            }
            return false;
        }

        static string Prefs(ProgramRun run)
        {
            return File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json"));
        }

        /// <summary>A static member of the engine stand-in in the program's own load context (e.g. Application.OpenedUrls).</summary>
        static object Engine(ProgramRun run, string type, string member)
        {
            // The program runs in an AssemblyLoadContext held in ProgramRun's private field
            // context. A type loaded there is distinct from any same-named type in the test's own
            // context, so the static field is read through that context's UnityEngine assembly.
            AssemblyLoadContext context = (AssemblyLoadContext)typeof(ProgramRun).GetField("context", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run);
            System.Type t = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine." + type);
            return t.GetField(member, BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void Open_RegistersWithTheBalance_TheFeaturePanelShowsUntilDontShowAgain()
        {
            // continuePanel false leaves the first run on the feature panel so the panel can be
            // checked.
            using (ProgramRun first = Open(continuePanel: false))
            {
                string screen = first.Show();
                // The starting bet is 20 lines × 1 coin × 0.10 = 2.00.
                Assert.Contains("TopBar/BalanceTxt \"1000.00\"", screen);
                Assert.Contains("TopBar/BetTxt \"2.00\"", screen);
                Assert.Contains("BetPanel/CoinValueTxt \"0.10\"", screen);
                Assert.DoesNotContain("Main Camera/StartLogo", screen);
                // A first run waits on the panel; "continue" brings the game in and the wizard walks in, then idles
                Assert.Contains("FeaturesExplain/ContinueExplainBtn", screen);
                Assert.Contains("Wizard [sprite Wizard]", screen);
                // Tapping DontShow before continue saves SkipFeature as i1.
                first.Do("click DontShowBtn\nclick ContinueExplainBtn\nwait 1.5");
                Assert.Equal("", first.Show("FeaturesExplain"));
                Assert.Contains("Wizard [sprite WizardWalk", first.Show("Wizard"));
                Assert.Contains("Wizard [sprite WizardIdle", first.Do("wait 1\nshow Wizard"));
                Assert.Contains("\"SkipFeature\":\"i1\"", Prefs(first));
                Assert.Equal("", first.Errors);

                // The restarted program logs in and opens the game again; with SkipFeature saved,
                // it shows no panel and the wizard is already idle.
                using (ProgramRun again = first.Restart())
                {
                    again.Login("alice", "secret");
                    Play(again);
                    Assert.Equal("", again.Show("FeaturesExplain"));
                    Assert.Contains("TopBar/BalanceTxt \"1000.00\"", again.Show("TopBar"));
                    Assert.Contains("Wizard [sprite WizardIdle", again.Show("Wizard"));
                }
            }
        }

        [Fact]
        public void Spin_ReelsBalanceAndWinFromTheReply_HoldingAutoSpinsUntilTheNextTap()
        {
            using (ProgramRun run = Open())
            {
                run.Server.SetNext(Game, Fives);
                // The bet leaves at once: 1000 − 2 = 998.00 half a second after the tap.
                Assert.Contains("TopBar/BalanceTxt = \"998.00\"", run.Do("click SpinBtn\nwait 0.5"));
                string shown = run.Do("wait 8");
                // All 20 lines pay on three 5s: 20 × 20 coins × 0.10 = 40.00, so 998 + 40 =
                // 1038.00 on both the screen and the server.
                Assert.Contains("ScrollText/WinTxt = \"40.00\"", shown);
                Assert.Contains("TopBar/BalanceTxt = \"1038.00\"", shown);
                Assert.Equal("5 5 5|5 5 5|5 5 5|1 2 3|1 2 3", Reels(run));
                Assert.Equal(1038m, run.Server.GetBalance("alice"));

                // Held past the bar's two seconds the button spins by itself until it is tapped again
                for (int i = 0; i < 10; i++) run.Server.SetNext(Game, Lose);
                run.Do("press SpinBtn\nwait 1");
                // One second into the hold, no spin has taken a bet yet.
                Assert.Equal(1038m, run.Server.GetBalance("alice"));
                run.Do("wait 1.5\nrelease\nwait 20");
                // Each auto spin takes 2.00, so the balance drop divided by 2 counts the spins; at
                // least three must run within the 20 seconds.
                decimal spun = (1038m - run.Server.GetBalance("alice")) / 2m;
                Assert.True(spun >= 3, spun + " spins");
                // A tap stops the auto spins. After the round in progress ends, the balance must
                // hold for eight more seconds and match the top bar in invariant two-decimal form.
                run.Do("click SpinBtn\nwait 8");
                decimal stopped = run.Server.GetBalance("alice");
                run.Do("wait 8");
                Assert.Equal(stopped, run.Server.GetBalance("alice"));
                Assert.Contains("TopBar/BalanceTxt \"" + stopped.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "\"", run.Show("TopBar"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Reels_ScatterBuildUp_AnIceWildFreezesItsReelForAFreeSpin_WinsAnimateOverTheBanner()
        {
            using (ProgramRun run = Open())
            {
                string banner = run.Show("ScrollText [sprite");
                // The banner's sprite changes within five seconds while no win shows.
                Assert.NotEqual(banner, run.Do("wait 5\nshow \"ScrollText [sprite\""));

                run.Server.SetNext(Game, Fives);
                run.Do("click SpinBtn\nwait 8");
                // Winning symbols switch to their Win sprite, and the banner is hidden while the
                // 40.00 win shows.
                Assert.Contains("Reel_0/Symbol_1/Symbol_Tex [sprite Symbol5Win", run.Show("Reel_0"));
                Assert.Equal("", run.Show("ScrollText [sprite"));
                Assert.Contains("ScrollText/WinTxt \"40.00\"", run.Show("ScrollText"));

                // Two scatters on reels 0-2 build up reels 3 and 4; the ice wild's reel stays for a free spin
                run.Server.SetNext(Game, ScatterIce);
                // The second reply serves the free spin that the ice wild grants.
                run.Server.SetNext(Game, Lose);
                run.Do("click SpinBtn");
                Assert.True(WaitFor(run, "ScatterBuildUp", "Reel_4/ScatterBuildUp [sprite ScatterBuildUp]"));
                Assert.True(WaitFor(run, "WinTxt", "\"1.40\""));
                Assert.Contains("Reel_1/Symbol_1/Symbol_Tex [sprite Symbol13Win", run.Show("Reel_1"));
                Assert.Equal("9 4 0|2 13 3|9 4 1|5 2 3|0 1 2", Reels(run));
                run.Do("wait 10");
                // After the free spin, reel 1 keeps 2 13 3 while the other reels show the losing
                // reply.
                Assert.Equal("0 1 2|2 13 3|6 7 8|0 1 2|3 4 5", Reels(run));
                // The free spin took no bet
                Assert.Equal(1037.40m, run.Server.GetBalance("alice"));
                // 1038 − 2 + 1.40 = 1037.40, with the free spin taking nothing.
                Assert.Contains("TopBar/BalanceTxt \"1037.40\"", run.Show("TopBar"));
                Assert.Contains("ScrollText [sprite", run.Show("ScrollText"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Bet_CoinValueAndCoinsPerLineStepWithinTheirLimits_TheSpinBetsWhatTheBetTextShows()
        {
            using (ProgramRun run = Open())
            {
                // Two steps up take the coin value from 0.10 to 0.20 to 0.30, so the bet is 20 × 1
                // × 0.30 = 6.00.
                string shown = run.Do("click CoinValueUp_Btn\nclick CoinValueUp_Btn");
                Assert.Contains("BetPanel/CoinValueTxt = \"0.30\"", shown);
                Assert.Contains("TopBar/BetTxt = \"6.00\"", shown);
                run.Do("click CoinValueUp_Btn\nclick CoinValueUp_Btn\nclick CoinValueUp_Btn");
                Assert.Contains("BetPanel/CoinValueTxt \"1.00\"", run.Show("CoinValueTxt"));
                // At 1.00 the coin value's up button greys out.
                Assert.Contains("CoinValueUp_Btn/Hit [sprite CoinValueUp_BtnGrey]", run.Show("CoinValueUp_Btn"));
                run.Do("click CoinPerLineUp_Btn\nclick CoinPerLineUp_Btn\nclick CoinPerLineUp_Btn\nclick CoinPerLineUp_Btn\nclick CoinPerLineUp_Btn");
                Assert.Contains("BetPanel/CoinPerLineTxt \"5\"", run.Show("CoinPerLineTxt"));
                // Five coins at 1.00 bet 20 × 5 × 1.00 = 100.00.
                Assert.Contains("TopBar/BetTxt \"100.00\"", run.Show("BetTxt"));

                shown = run.Do("click CoinValueDown_Btn\nclick CoinValueDown_Btn\nclick CoinValueDown_Btn\nclick CoinPerLineDown_Btn\nclick CoinPerLineDown_Btn\nclick CoinPerLineDown_Btn");
                // Three steps down give 0.20 and 2 coins: 20 × 2 × 0.20 = 8.00.
                Assert.Contains("BetPanel/CoinValueTxt = \"0.20\"", shown);
                Assert.Contains("BetPanel/CoinPerLineTxt = \"2\"", shown);
                Assert.Contains("TopBar/BetTxt = \"8.00\"", shown);
                run.Do("click CoinValueDown_Btn\nclick CoinValueDown_Btn\nclick CoinPerLineDown_Btn\nclick CoinPerLineDown_Btn");
                Assert.Contains("BetPanel/CoinValueTxt \"0.10\"", run.Show("CoinValueTxt"));
                // At the lowest value of 0.10 and 1 coin, the coins-down button greys out.
                Assert.Contains("CoinPerLineDown_Btn/Hit [sprite CoinPerLineDown_BtnGrey]", run.Show("CoinPerLineDown_Btn"));

                run.Do("click CoinValueUp_Btn\nclick CoinValueUp_Btn\nclick CoinPerLineUp_Btn");
                // 20 × 2 × 0.30 = 12.00, and the spin takes exactly that: 1000 − 12 = 988.
                Assert.Contains("TopBar/BetTxt \"12.00\"", run.Show("BetTxt"));
                run.Server.SetNext(Game, Lose);
                run.Do("click SpinBtn\nwait 8");
                Assert.Equal(988m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Wizard_ChucklesThreeTapsThenGrumbles_AndIgnoresTapsWhileTheReelsSpin()
        {
            using (ProgramRun run = Open())
            {
                run.Do("click Wizard");
                // One tap shows the win sprite for about a second, then the wizard returns to
                // idle.
                Assert.Contains("Wizard [sprite WizardWin", run.Show("Wizard"));
                Assert.Contains("Wizard [sprite WizardIdle", run.Do("wait 1\nshow Wizard"));
                run.Do("click Wizard\nwait 1\nclick Wizard\nwait 1\nclick Wizard");
                // The fourth tap in all shows the sad sprite.
                Assert.Contains("Wizard [sprite WizardSad", run.Show("Wizard"));

                run.Server.SetNext(Game, Lose);
                run.Do("wait 1\nclick SpinBtn\nwait 1\nclick Wizard");
                // A tap one second into a spin does not bring up the win sprite.
                Assert.DoesNotContain("WizardWin", run.Show("Wizard"));
            }
        }

        [Fact]
        public void Info_PaytablePagesFromTheBet_SwipesAndCredits_AndAHeldSymbolShowsItsPayouts()
        {
            using (ProgramRun run = Open())
            {
                string shown = run.Do("click CoinPerLineUp_Btn\nclick InfoBtn\nwait 1.5");
                // With 2 coins per line, the paytable's first page shows the current coin value
                // and coins.
                Assert.Contains("Page1/CoinValueAndPerLine = \"(Coin value 0.10)  (Coins per line 2)\"", shown);
                Assert.Contains("PaytablePages/PageTxt = \"1/4\"", shown);
                shown = run.Do("click MenuScrollR_Btn\nclick MenuScrollR_Btn");
                // The Hat payouts follow the bet: 60.00, 40.00 and 20.00 at 2 coins of 0.10.
                Assert.Contains("Page3/Hat/SymbolPayout_Txt = \"60.00\\n40.00\\n20.00\"", shown);
                // A swipe to the left turns to the next page, up to 4
                shown = run.Do("drag SwipeArea -100 0\ndrag SwipeArea -100 0");
                Assert.Contains("Page4/Jack/SymbolPayout_Txt = \"1.20\\n0.80\\n0.40\"", shown);
                Assert.Contains("Page4/Scatter/ScatterAmms_Txt = \"3.00\\n2.00\\n1.00\"", shown);
                // The second swipe finds page 4 already the last one, and there the right arrow
                // greys out.
                Assert.Contains("PaytablePages/PageTxt \"4/4\"", run.Show("PageTxt"));
                Assert.Contains("MenuScrollR_Btn/Hit [sprite MenuScrollR_BtnGrey]", run.Show("MenuScrollR_Btn"));
                // A right swipe goes back one page.
                Assert.Contains("PaytablePages/PageTxt = \"3/4\"", run.Do("drag SwipeArea 100 0"));

                shown = run.Do("click CreditsBtn\nclick CreditLink");
                Assert.Contains("Menu/Credits/CreditLink = \"https://credits.example/\"", shown);
                // The link opens through the engine, which records it in Application.OpenedUrls.
                Assert.Contains("https://credits.example/", ((IEnumerable)Engine(run, "Application", "OpenedUrls")).Cast<string>());
                // Returning from the credits restores the page that was open.
                Assert.Contains("PaytablePages/PageTxt = \"3/4\"", run.Do("click ReturnToMenuBtn"));
                run.Do("click ReturnBtn\nwait 1.5");
                // ReturnBtn closes the whole menu.
                Assert.Equal("", run.Show("Menu/"));

                run.Server.SetNext(Game, Lose);
                run.Do("click SpinBtn\nwait 8");
                // After the losing spin, row 1 of reel 2 holds symbol 7. Pressing it shows its
                // payouts at the current bet, and release removes them.
                shown = run.Do("press ReelsHold/Reel_2/Symbol_1/Symbol_Tex");
                Assert.Contains("PayoutHolder/AmmHold/PayoutAmm_Txt = \"30.00\\n20.00\\n10.00\"", shown);
                Assert.Contains("PayoutHolder/PayoutSym [sprite Symbol7]", run.Show("PayoutSym"));
                Assert.Contains("PayoutAmm_Txt (gone)", run.Do("release"));
            }
        }

        [Fact]
        public void MiniPayout_ScatterAndEachWildKind_AFireWildFillsItsReel()
        {
            using (ProgramRun run = Open())
            {
                // One reply puts the scatter 9 on reel 0 and the wilds 10 to 13 on reels 1 to 4.
                // The ice wild 13 needs a second reply for its free spin.
                run.Server.SetNext(Game, "{\"Display\":[[9,0,1],[10,2,3],[1,11,5],[12,6,7],[13,8,0]]}");
                run.Server.SetNext(Game, Lose);
                run.Do("click SpinBtn");
                // The reels stop on the reply, and then the fire wild fills its reel
                Assert.True(WaitForReels(run, "9 0 1|10 2 3|11 11 11|12 6 7|13 8 0"));
                // The ice wild's free spin keeps reel 4
                run.Do("wait 10");
                // Only reel 4 keeps 13 8 0 from the first reply.
                Assert.Equal("0 1 2|3 4 5|6 7 8|0 1 2|13 8 0", Reels(run));
                // Row 1 of reel 4 is symbol 8 and shows plain payouts; row 0 is the ice wild and
                // shows its rule text.
                Assert.Contains("PayoutAmm_Txt = \"30.00\\n20.00\\n10.00\"", run.Do("press ReelsHold/Reel_4/Symbol_1/Symbol_Tex\nrelease"));
                Assert.Contains("WildScat_Txt = \"Freezes reel.\\nAwards additional\\nspin\"", run.Do("press ReelsHold/Reel_4/Symbol_0/Symbol_Tex\nrelease"));

                // The same layout with a 4 in place of the ice wild, so no free spin follows and
                // one reply is enough.
                run.Server.SetNext(Game, "{\"Display\":[[9,0,1],[10,2,3],[1,11,5],[12,6,7],[4,8,0]]}");
                run.Do("click SpinBtn\nwait 8");
                string shown = run.Do("press ReelsHold/Reel_0/Symbol_0/Symbol_Tex");
                // At 1 coin per line the scatter shows 1.50, 1.00 and 0.50, with no wild text.
                Assert.Contains("PayoutAmm_Txt = \"1.50\\n1.00\\n0.50\"", shown);
                Assert.DoesNotContain("WildScat_Txt", shown);
                // Each of the wild kinds 10, 11 and 12 shows its own rule text.
                Assert.Contains("WildScat_Txt = \"Wilds payout\\nin any position\"", run.Do("release\npress ReelsHold/Reel_1/Symbol_0/Symbol_Tex\nrelease"));
                Assert.Contains("WildScat_Txt = \"Expands over\\nentire reel\"", run.Do("press ReelsHold/Reel_2/Symbol_0/Symbol_Tex\nrelease"));
                Assert.Contains("WildScat_Txt = \"Multiplies win\\nby 2\"", run.Do("press ReelsHold/Reel_3/Symbol_0/Symbol_Tex\nrelease"));
            }
        }

        [Fact]
        public void Adverts_AGameOpenedAgainKeepsTheKeysOfItsInstallDate()
        {
            using (ProgramRun run = Open())
            {
                // The install-date key for game 105 is written on the first open.
                string installed = Regex.Match(Prefs(run), "\"AdInstallDate105\":\"[^\"]*\"").Value;
                Assert.NotEqual("", installed);
                // Escape and PlayBtn reopen the same game. The saved value must stay as it was,
                // and no key with the id appended twice may appear.
                run.Do("key Escape\nwait 2\nclick PlayBtn\nwait 12");
                Assert.Contains(installed, Prefs(run));
                Assert.DoesNotContain("AdInstallDate105105", Prefs(run));
            }
        }

        [Fact]
        public void Settings_SoundMusicAndVibrateSwitchOffAndOn()
        {
            using (ProgramRun run = Open())
            {
                // After one tap each setting is stored as i1, after a second tap as i0; Music,
                // tapped only once, stays at i1.
                run.Do("click SoundBtn\nclick MusicBtn\nclick VibrateBtn");
                string prefs = Prefs(run);
                Assert.Contains("\"Sound\":\"i1\"", prefs);
                Assert.Contains("\"Music\":\"i1\"", prefs);
                Assert.Contains("\"Vibrate\":\"i1\"", prefs);
                run.Do("click SoundBtn\nclick VibrateBtn");
                prefs = Prefs(run);
                Assert.Contains("\"Sound\":\"i0\"", prefs);
                Assert.Contains("\"Music\":\"i1\"", prefs);
                Assert.Contains("\"Vibrate\":\"i0\"", prefs);
            }
        }

        [Fact]
        public void ChestBonus_FourScattersOpenThreeRounds_TheirPicksAddUpToTheBonusWin()
        {
            using (ProgramRun run = Open())
            {
                // Reels 0 to 3 each carry a scatter 9, four in all, which opens the chest bonus.
                // Bonus in the reply is the total that the three picks must reach.
                run.Server.SetNext(Game, "{\"Display\":[[9,0,1],[2,9,3],[9,0,1],[9,2,3],[0,1,2]],\"Bonus\":55.5}");
                run.Do("click SpinBtn");
                Assert.True(WaitFor(run, "ChestHolder/PickAChestTxt", "[sprite PickAChestTxt]"));
                // Tapped while the chests drop, a chest does not open
                run.Do("click Chest_0");
                // Two seconds later the chests accept taps: Chest_1 shows 4.5, and the chests then
                // grow to medium.
                run.Do("wait 2\nclick Chest_1");
                Assert.True(WaitFor(run, "Chest_1/ChestAmmHold/ChestAmm_Txt", "\"4.5\""));
                // The next picks count up on a device with a decimal comma: the digits still show the point
                using (new DeviceCulture("de-DE"))
                {
                    Assert.True(WaitFor(run, "ChestHolder/Chest_0", "[sprite ChestMedium]"));
                    Assert.True(WaitFor(run, "ChestHolder/PickAChestTxt", "[sprite PickAChestTxt]"));
                    run.Do("wait 1\nclick Chest_0");
                    Assert.True(WaitFor(run, "Chest_0/ChestAmmHold/ChestAmm_Txt", "\"18\""));
                    Assert.True(WaitFor(run, "ChestHolder/Chest_0", "[sprite ChestLarge]"));
                    Assert.True(WaitFor(run, "ChestHolder/PickAChestTxt", "[sprite PickAChestTxt]"));
                    run.Do("wait 1\nclick Chest_2");
                    // The picks add up to the reply's bonus: 4.5 + 18 + 33 = 55.5.
                    Assert.True(WaitFor(run, "Chest_2/ChestAmmHold/ChestAmm_Txt", "\"33\""));
                    // The sprite digits count up to the three picks' total
                    bool total = false;
                    // The digit sprite names are joined in screen order, with Point read as the
                    // decimal point, until they read 55.50. Forty polls of 0.25 seconds allow ten
                    // seconds.
                    for (int i = 0; i < 40 && !total; i++)
                        total = string.Concat(Regex.Matches(run.Do("wait 0.25\nshow WinNums"), @"\[sprite Digit(\w+)\]").Cast<Match>().Select(m => m.Groups[1].Value == "Point" ? "." : m.Groups[1].Value)) == "55.50";
                    Assert.True(total);
                }

                // Back in the game the bonus joins the scatter's 1.00
                Assert.True(WaitFor(run, "WinTxt", "\"56.50\""));
                Assert.Equal("", run.Show("Bonus/ChestHolder"));
                // 1000 − 2 + 56.50 = 1054.50.
                Assert.Contains("TopBar/BalanceTxt \"1054.50\"", run.Show("TopBar"));
                Assert.Equal(1054.50m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void ChestBonus_FromAnIceWildsFreeSpin_ATapBeforeTheChestsComeStartsNoSpin()
        {
            using (ProgramRun run = Open())
            {
                run.Server.SetNext(Game, ScatterIce);
                // Replies in order: the first spin, then the ice wild's free spin with four
                // scatters and the ice wild again on reel 1, then a losing reply.
                run.Server.SetNext(Game, "{\"Display\":[[9,0,1],[2,13,3],[9,0,1],[9,2,3],[9,1,2]],\"Bonus\":20}");
                run.Server.SetNext(Game, Lose);
                run.Do("click SpinBtn");
                Assert.True(WaitForReels(run, "9 0 1|2 13 3|9 0 1|9 2 3|9 1 2"));
                decimal afterFreeSpin = run.Server.GetBalance("alice");
                // A tap just after the free spin's reels stop takes no bet, and the chests still
                // come.
                run.Do("wait 0.5\nclick SpinBtn");
                Assert.True(WaitFor(run, "ChestHolder/PickAChestTxt", "[sprite PickAChestTxt]"));
                Assert.Equal(afterFreeSpin, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void DoorBonus_ThreeScattersOpenThreeDoors_ThePickedOnePaysTheBonusWin()
        {
            using (ProgramRun run = Open())
            {
                // Three scatters on reels 0 to 2 open the door bonus, and Bonus 10 is what the
                // picked door pays.
                run.Server.SetNext(Game, "{\"Display\":[[9,0,1],[2,9,3],[9,0,1],[3,2,3],[0,1,2]],\"Bonus\":10}");
                run.Do("click SpinBtn");
                Assert.True(WaitFor(run, "FreePickBonus", "FreePickBonus/ExplainTxt \"PICK A DOOR\""));
                Assert.Contains("FreePickBonus/Door_1 [sprite DoorClosed]", run.Show("Door_1"));
                string shown = run.Do("click Door_2\nwait 1");
                Assert.Contains("FreePickBonus/ExplainTxt = \"BONUS WIN\"", shown);
                Assert.Contains("Door_2/DoorWin = \"10.00\"", shown);
                // The other doors show what might have been: x2 and x1.5, /2 and x2.5, or /1.5 and /2.5
                string others = Regex.Match(shown, "Door_0/DoorWin = \"([^\"]+)\"").Groups[1].Value + " " + Regex.Match(shown, "Door_1/DoorWin = \"([^\"]+)\"").Groups[1].Value;
                Assert.Contains(others, new[] { "20.00 15.00", "5.00 25.00", "6.67 4.00" });
                Assert.Contains("FreePickBonus/Door_0 [sprite DoorOpen]", run.Show("Door_0"));

                // The win adds the three scatters' 0.50: 10 + 0.50 = 10.50, and 1000 − 2 + 10.50 =
                // 1008.50.
                Assert.True(WaitFor(run, "WinTxt", "\"10.50\""));
                Assert.Equal("", run.Show("FreePickBonus"));
                Assert.Contains("TopBar/BalanceTxt \"1008.50\"", run.Show("TopBar"));
                Assert.Equal(1008.50m, run.Server.GetBalance("alice"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Notice_AShortBalanceGoesBackToTheGame_AnotherErrorRestartsTheGame()
        {
            using (ProgramRun run = Open(1m))
            {
                // A balance of 1.00 cannot cover the 2.00 bet, so the spin raises error 1001,
                // whose action leads back to the game. The bet panel hides while the notice is
                // open, and the balance is unchanged.
                string shown = run.Do("click SpinBtn\nwait 3");
                Assert.Contains("NoticeMenu/Notice/NoticeTxt = \"Insufficient Funds:\\n\\nYour balance is too low for this bet.\\n\\nError #1001   Action: 'Back to game'\"", shown);
                Assert.Contains("BetPanel/CoinValueTxt (gone)", shown);
                Assert.Contains("TopBar/BalanceTxt \"1.00\"", run.Do("wait 3\nshow TopBar"));
                shown = run.Do("click NoticeOkBtn\nwait 2");
                Assert.Contains("NoticeMenu/Notice/NoticeTxt (gone)", shown);
                Assert.Contains("BetPanel/CoinValueTxt = \"0.10\"", shown);

                run.Server.SetBalance("alice", 100m);
                // An Error reply carries the header, the content and the code separated by |, and
                // code 1003 takes the Restart action.
                run.Server.SetNext(Game, "{\"Error\":\"Game Closed|The game is being updated.|Error #1003\"}");
                Assert.Contains("Error #1003   Action: 'Restart'", run.Do("click SpinBtn\nwait 3"));
                // The game's scene is loaded again beside the lobby: from its logo it registers again
                shown = run.Do("click NoticeOkBtn\nwait 2");
                Assert.Contains("TopBar/BalanceTxt (gone)", shown);
                Assert.Contains("Main Camera/StartLogo [sprite StartLogo]", run.Show("StartLogo"));
                // Ten seconds from the logo the game registers again with the server's new 100.00,
                // while the lobby stays loaded beside it.
                Assert.Contains("TopBar/BalanceTxt = \"100.00\"", run.Do("wait 10"));
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Notice_AFailedRegisterOnTheLogoQuitsToTheLobby_WithThePlaytimeCounted()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // Stops short of PlayBtn so the server is down before the logo's register request.
                run.Do("click FreeplayBtn\nwait 1\nclick AllGames\nwait 1\ntype AllGamesMain/Search Wizard\nwait 1\nclick GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                run.Server.Stop();
                string shown = run.Do("click PlayBtn\nwait 12");
                Assert.Contains("Connection Error:\\n\\nPlease ensure that you are connected to the internet.\\n\\nError #0004   Action: 'Quit'", shown);
                // The signal indicator shows bad while the notice is up.
                Assert.Contains("Main Camera/NetSignalIndi [sprite SignalBad]", run.Show("NetSignalIndi"));
                // Quit takes the run back to the lobby.
                shown = run.Do("click NoticeOkBtn\nwait 2");
                Assert.Contains("NoticeMenu/Notice/NoticeTxt (gone)", shown);
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void ALostConnection_StopsTheReels_TheBalanceShowsNoBetTaken()
        {
            using (ProgramRun run = Open())
            {
                run.Server.Stop();
                // With the server stopped, the spin fails with 0004, and the shown balance stays
                // 1000.00 because no bet was taken.
                string shown = run.Do("click SpinBtn\nwait 6");
                Assert.Contains("Error #0004   Action: 'Back to game'", shown);
                Assert.Contains("TopBar/BalanceTxt \"1000.00\"", run.Do("wait 4\nshow TopBar"));
                Assert.Contains("BetPanel/CoinValueTxt = \"0.10\"", run.Do("click NoticeOkBtn\nwait 2"));
            }
        }

        [Fact]
        public void Advert_AfterTwoMinutesTapsWaitUntilItsCloseButton()
        {
            using (ProgramRun run = Open())
            {
                run.Do("wait 125");
                // After 125 seconds an advert with its close button is up.
                Assert.Contains("AdCanvas/AdController/AdClose [button]", run.Show("AdController"));
                // A spin tap under the advert takes no bet.
                run.Do("click SpinBtn\nwait 2");
                Assert.Equal(1000m, run.Server.GetBalance("alice"));
                run.Do("click AdController/AdClose");
                Assert.Equal("", run.Show("AdController"));
                run.Server.SetNext(Game, Lose);
                // Once the advert is closed, a spin takes the 2.00 bet.
                run.Do("click SpinBtn\nwait 2");
                Assert.Equal(998m, run.Server.GetBalance("alice"));
            }
        }
    }
}
