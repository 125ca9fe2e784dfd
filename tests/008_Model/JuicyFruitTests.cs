/*
 * Drives the JuicyFruit slot end to end through a scripted program run. Before each spin the test
 * server is primed, so every reel result and every credit count is known in advance. The helpers
 * chain in a fixed order. Open picks free play or a registered login, Download searches the lobby
 * and leaves the info panel open, Play presses its play button, and Ready waits out the opening
 * and taps through the tutorial. Next must come before each spin click, because the server hands
 * the queued outcome to the game's next request. The last test skips the program and calls the
 * engine's private win-line method on hand-built scene objects.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// JuicyFruit (008_Model), the 3-reel fruit slot: each job from the program's start through the console, then
    /// the win rules of the client code. Balance 1000 at coin size 0.5 shows 2000 credits. Stops of the server
    /// stand-in's reels: [0,0,0] pays nothing, [1,12,7] three 1s (20 a coin), [3,14,9] three 2s (40),
    /// [12,7,2] three 8s (160), [0,3,0] a 6 on the middle reel's second row (2).
    /// </summary>
    public class JuicyFruitTests
    {
        /// <summary>
        /// Id under which outcomes are queued on the test server; stats uploads carry it as the
        /// string "108".
        /// </summary>
        const int GameId = 108;

        /// <summary>Starts the program, logs in (or plays for free) and plays JuicyFruit from the lobby.</summary>
        static ProgramRun Open(string user = null)
        {
            ProgramRun run = new ProgramRun();
            // A null user means free play with no server account; a named user is registered and
            // logged in with a fixed password, so the server holds a balance the test can read and
            // set.
            if (user == null)
                run.Do("click FreeplayBtn\nwait 1");
            else
            {
                run.RegisterAccount(user, "secret");
                run.Login(user, "secret");
            }
            // Download must run before Play, since the play button belongs to the info panel that
            // Download leaves open.
            return Play(Download(run));
        }

        /// <summary>Finds JuicyFruit among all games and downloads it, leaving its info panel open.</summary>
        static ProgramRun Download(ProgramRun run)
        {
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search JuicyFruit\nwait 1");
            // Show prints one node per line as its path followed by its value. First throws when
            // no title reads JuicyFruit, so the test fails at once instead of clicking another
            // game.
            string title = run.Show("AllGamesMain").Split('\n').First(l => l.Contains("/TitleBar/Title \"JuicyFruit\""));
            // The clicked path is the line up to "/TitleBar/Title", that is the game's own card; a
            // line "A/B/TitleBar/Title ..." clicks "A/B".
            run.Do("click " + title.Substring(0, title.IndexOf("/TitleBar/Title")) + "\nwait 1\nclick DownloadBtn\nwait 3");
            return run;
        }

        /// <summary>Plays the game from its open info panel.</summary>
        static ProgramRun Play(ProgramRun run)
        {
            run.Do("click GameInfoPanel/PlayBtn\nwait 2");
            return run;
        }

        /// <summary>Waits out the splash and the opening, then taps through the first-time tutorial.</summary>
        static ProgramRun Ready(ProgramRun run)
        {
            // Eight seconds cover the splash and the opening before the tutorial takes taps.
            run.Do("wait 8");
            // Nine taps match the tutorial's length: the tutorial test sees its first step, then
            // needs nine taps in all to make it disappear.
            run.Do(string.Join("\n", Enumerable.Repeat("click VT_Obj", 9)));
            return run;
        }

        static void Next(ProgramRun run, string outcome)
        {
            // Queues the JSON the server returns for the game's next request: either a spin result
            // ({"Stops":[...]}) or an error ({"Message":"title|text|code"}).
            run.Server.SetNext(GameId, outcome);
        }

        static string Credits(ProgramRun run)
        {
            // Returns the credits node as Show prints it, so callers match the quoted number, such
            // as "1999", instead of parsing it.
            return run.Show("CreditsNum_Txt");
        }

        [Fact]
        public void Open_RegistersShowsTheSplashPlaysTheOpening_AndTheQuickPassSkipsItNextTime()
        {
            using (ProgramRun run = Open())
            {
                // The first visit stops on the splash. Credits already read 2000, from the 1000
                // balance at coin size 0.5.
                Assert.Contains("Splash/PlayBtn/Txt \"PLAY\"", run.Show("Splash"));
                Assert.Contains("CreditsNum_Txt \"2000\"", Credits(run));

                run.Do("click Splash/PlayBtn\nwait 1");
                Assert.DoesNotContain("PlayBtn", run.Show("Splash"));
                run.Do("wait 8");
                Assert.Contains("CamBtns/PayTableBtn", run.Show("CamBtns"));
                Assert.Contains("Here are your", run.Show("VT_Obj"));

                // Played again, the opening offers the quick pass, which lets the machine spin at once
                run.Do("key Escape\nwait 2\nclick GameInfoPanel/PlayBtn\nwait 8");
                Assert.Contains("QuickPassExplainTxt \"(Tap to Continue)\"", run.Show("QuickPass"));
                run.Do("click QuickPass\nwait 1");
                Assert.DoesNotContain("QuickPassExplainTxt", run.Show("QuickPass"));
                Assert.Contains("CamBtns/SettingsBtn", run.Show("CamBtns"));
                Next(run, "{\"Stops\":[0,0,0]}");
                run.Do("click Spin_BtnObj\nwait 3");
                // The one-coin bet on a losing spin leaves 2000 - 1 = 1999 credits.
                Assert.Contains("\"1999\"", Credits(run));
                // An empty error log confirms nothing failed across the whole run, the opening and
                // the replay included.
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Spin_TheButtonAndTheLeverEachBetOneCoinOnTheServer()
        {
            using (ProgramRun run = Ready(Open("alice")))
            {
                // A named user lets the test read the server's balance as well as the shown
                // credits.
                Next(run, "{\"Stops\":[0,0,0]}");
                run.Do("click Spin_BtnObj\nwait 3");
                Assert.Contains("\"1999\"", Credits(run));
                // One coin at coin size 0.5 takes 0.5 from the server balance: 1000 - 0.5 = 999.5,
                // which matches the 1999 credits shown.
                Assert.Equal(999.5m, run.Server.GetBalance("alice"));

                // Pushed up, the lever does nothing; pulled down more than 50 pixels, it spins
                run.Do("drag Lever 0 100\nwait 3");
                // The upward drag spends nothing, so credits stay at 1999.
                Assert.Contains("\"1999\"", Credits(run));
                // Only now is an outcome queued, for the downward pull.
                Next(run, "{\"Stops\":[0,0,0]}");
                run.Do("drag Lever 0 -100\nwait 3");
                Assert.Contains("\"1998\"", Credits(run));
                // Two coins in all: 1000 - 2 × 0.5 = 999.
                Assert.Equal(999m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Bet_UpAndDownStayWithinOneToThree_BetOneAndBetMaxSpinAtOnce()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Do returns the nodes its commands changed, as "path = value". Since the bet
                // starts at 1, the first press of plus shows 2.
                Assert.Contains("Hud_Obj/BetAmm_Txt = \"2\"", run.Do("click Add_BtnObj\nwait 0.5"));
                Assert.Contains("BetAmm_Obj/BetAmm_Txt = \"3\"", run.Do("click Add_BtnObj\nwait 0.5"));
                // At 3 a further press changes no bet text, so the bet holds at its top.
                Assert.DoesNotContain("BetAmm_Txt", run.Do("click Add_BtnObj\nwait 0.5"));
                Assert.Contains("Hud_Obj/BetAmm_Txt = \"2\"", run.Do("click Minus_BtnObj\nwait 0.5"));

                Next(run, "{\"Stops\":[0,0,0]}");
                // BetOne sets the bet to 1 and spins in the same press, so an outcome must be
                // queued first.
                string shown = run.Do("click BetOne_BtnObj\nwait 3");
                Assert.Contains("Hud_Obj/BetAmm_Txt = \"1\"", shown);
                Assert.Contains("\"1999\"", Credits(run));
                Next(run, "{\"Stops\":[0,0,0]}");
                shown = run.Do("click BetMax_BtnObj\nwait 3");
                Assert.Contains("Hud_Obj/BetAmm_Txt = \"3\"", shown);
                // BetMax bets three coins: 1999 - 3 = 1996.
                Assert.Contains("\"1996\"", Credits(run));
                // Three presses of minus from 3, one more than it takes to reach 1, still leave a
                // change to 1 among the combined output.
                Assert.Contains("BetAmm_Txt = \"1\"", run.Do("click Minus_BtnObj\nwait 0.5\nclick Minus_BtnObj\nwait 0.5\nclick Minus_BtnObj\nwait 0.5"));
            }
        }

        [Fact]
        public void Win_ShowsTheBoardAndTheWinLine_ABigWinShowersCoins()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Three 8s: 160 coins, more than 50 a coin bet, so a big win with a coin shower
                Next(run, "{\"Stops\":[12,7,2]}");
                run.Do("click Spin_BtnObj\nwait 3");
                // A big win shows the BigWin sprite on the win board.
                Assert.Contains("WinBoard/WinTxt [sprite BigWin]", run.Show("WinBoard"));
                string lines = run.Show("WinFocus");
                // Three 8s on stops [12,7,2] light the first win line alone.
                Assert.Contains("WinFocus0", lines);
                Assert.DoesNotContain("WinFocus1", lines);
                // 2000 - 1 + 160 = 2159.
                Assert.Contains("\"2159\"", Credits(run));
                run.Do("wait 3");
                // Three seconds later more than twenty coin nodes are shown, so the shower is
                // running; the quick pass is on offer to end it.
                Assert.True(run.Show("CoinArt").Split('\n').Length > 20);
                Assert.Contains("QuickPassExplainTxt", run.Show("QuickPass"));

                // The quick pass ends the shower and the big win's advert shows; then a 6 on the middle reel
                // lights its own row
                run.Do("click QuickPass\nwait 2");
                Assert.Contains("CamBtns/PayTableBtn", run.Show("CamBtns"));
                // The win readout still holds the 160 just won.
                Assert.Contains("WinNum_Txt \"160\"", run.Show("WinNum_Txt"));
                // The server must log an advert request carrying this event string.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                // Closing the advert lets the next tap reach the machine.
                run.Do("click AdController/AdClose");
                Next(run, "{\"Stops\":[0,3,0]}");
                run.Do("click Spin_BtnObj\nwait 3");
                // Two coins at a one-coin bet is not over 50 a coin, so only the plain Win sprite
                // shows.
                Assert.Contains("WinBoard/WinTxt [sprite Win]", run.Show("WinBoard"));
                lines = run.Show("WinFocus");
                // The middle reel's second row lights the second win line alone.
                Assert.Contains("WinFocus1", lines);
                Assert.DoesNotContain("WinFocus0", lines);
                // 2159 - 1 + 2 = 2160.
                Assert.Contains("\"2160\"", Credits(run));
            }
        }

        [Fact]
        public void PayTable_MovesTheCameraThereAndBack()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // One and a half seconds let the camera move finish before the button is read.
                run.Do("click PayTableBtn\nwait 1.5");
                string shown = run.Show("PayTableBtn");
                // At the paytable the button shows only its bottom-arrow child and loses its own
                // sprite; the second click brings the camera back and restores that sprite.
                Assert.Contains("PayTableBtn/ArrowBot [sprite ArrowBot]", shown);
                Assert.DoesNotContain("PayTableBtn [sprite", shown);
                run.Do("click PayTableBtn\nwait 1.5");
                shown = run.Show("PayTableBtn");
                Assert.DoesNotContain("ArrowBot", shown);
                Assert.Contains("PayTableBtn [sprite PayTableBtn]", shown);
            }
        }

        [Fact]
        public void Settings_EachToggleFlipsItsIconAndIsCounted()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // The change list shows the settings panel opening with its labels.
                string shown = run.Do("click SettingsBtn\nwait 1");
                Assert.Contains("SoundTxt = \"Sound\"", shown);
                // One click on each of the five toggles turns all of them off, so every icon reads
                // its _Off sprite.
                run.Do("click SoundBtn\nclick MusicBtn\nclick VibrateBtn\nclick EffectsBtn\nclick MovementBtn");
                shown = run.Show("Icon");
                foreach (string toggle in new[] { "Sound", "Music", "Vibrate", "Effects", "Movement" })
                    Assert.Contains(toggle + "Btn/Icon [sprite " + toggle + "_Off]", shown);
                // A second click turns sound back on, which checks the toggle both ways.
                run.Do("click SoundBtn");
                Assert.Contains("SoundBtn/Icon [sprite Sound_On]", run.Show("SoundBtn"));
                run.Do("click ExitBtn\nwait 1");
                Assert.DoesNotContain("SoundBtn", run.Show("Settings"));

                // Leaving the machine sends the counted stats. The expected keys cover opening the
                // settings and each toggle change made above, with on and off counted under
                // separate keys.
                run.Do("key Escape\nwait 1");
                string[] keys = run.Server.StatUploads.SelectMany(u => u.Stats).Select(s => s.Key).ToArray();
                foreach (string key in new[] { "jf3R_sett", "jf3R_soundOff", "jf3R_soundOn", "jf3R_musicOff", "jf3R_vibOff", "jf3R_effectsOff", "jf3R_moveOff" })
                    Assert.Contains(key, keys);
            }
        }

        [Fact]
        public void Tutorial_ShowsItsStepsTheFirstTimeAndAgainFromTheSettings()
        {
            using (ProgramRun run = Open())
            {
                // Opened without Ready, so the tutorial is still at its first step after the
                // opening.
                run.Do("wait 8");
                Assert.Contains("TutTxt \"Here are your\\ntotal credits.\"", run.Show("VT_Obj"));
                // The first tap moves to the second step; with the eight that follow, nine taps in
                // all end the tutorial, the same count Ready uses.
                Assert.Contains("TutTxt = \"This will show\\nyour winnings.\"", run.Do("click VT_Obj"));
                run.Do(string.Join("\n", Enumerable.Repeat("click VT_Obj", 8)));
                Assert.DoesNotContain("VT_Obj", run.Show("VT_Obj"));

                // The settings' tutorial button restarts the tutorial from its first step and
                // closes the settings.
                run.Do("click SettingsBtn\nwait 1\nclick TutBtn\nwait 1");
                Assert.Contains("TutTxt \"Here are your\\ntotal credits.\"", run.Show("VT_Obj"));
                Assert.DoesNotContain("SoundBtn", run.Show("Settings"));
            }
        }

        [Fact]
        public void Notice_OkQuitsOnAFailedRegister_ClosesOnTooFewCredits_ReloadsOnOtherErrors_AndEscapeLeaves()
        {
            // Built by hand, not with Open, so the error can be queued between Download and Play.
            using (ProgramRun run = new ProgramRun())
            {
                // Type 1: register fails on the splash; OK goes back to the lobby
                run.RegisterAccount("bob", "secret");
                run.Login("bob", "secret");
                Download(run);
                // The message splits on '|' into title, text and code; the notice shows "title:"
                // and then the text and the code on lines of their own.
                Next(run, "{\"Message\":\"Login Failed|Your session has expired.|Error #1004\"}");
                // The game's register at start receives the queued error.
                Play(run);
                Assert.Contains("InfoTxt \"Login Failed:\\nYour session has expired.\\nError #1004\"", run.Show("Notice"));
                run.Do("click NoticeBtn\nwait 1");
                // The HUD is gone and the lobby panel shows, so OK has left the machine.
                Assert.DoesNotContain("Hud_Obj", run.Show("Hud_Obj"));
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));

                // Type 3: too few credits for the bet; OK closes the notice and the machine plays on
                run.Server.SetBalance("bob", 1m);
                Ready(Play(run));
                Assert.Contains("\"2\"", Credits(run));
                // BetMax asks for 3 coins with only 2 credits, so the notice reports too few
                // credits.
                run.Do("click BetMax_BtnObj\nwait 1");
                Assert.Contains("InfoTxt \"Not Enough Credits:", run.Show("Notice"));
                run.Do("click NoticeBtn\nwait 1");
                Assert.DoesNotContain("InfoTxt", run.Show("Notice"));
                Next(run, "{\"Stops\":[0,0,0]}");
                // One coin of the 2 credits leaves 1.
                run.Do("click BetOne_BtnObj\nwait 3");
                Assert.Contains("\"1\"", Credits(run));

                // Type 2: any other error reloads the machine, which registers again
                Next(run, "{\"Message\":\"Error|The game is not available.|Error #2000\"}");
                // This spin meets the queued error. The reloaded machine shows the splash again
                // and still reads 1 credit, the server's balance.
                run.Do("click Spin_BtnObj\nwait 2");
                Assert.Contains("InfoTxt \"Error:\\nThe game is not available.\\nError #2000\"", run.Show("Notice"));
                run.Do("click NoticeBtn\nwait 2");
                Assert.Contains("Splash/PlayBtn/Txt \"PLAY\"", run.Show("Splash"));
                Assert.Contains("\"1\"", Credits(run));

                // Escape leaves the machine for the lobby
                run.Do("wait 8\nkey Escape\nwait 1");
                Assert.DoesNotContain("Hud_Obj", run.Show("Hud_Obj"));
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Background_StatsAndAdvertsReachTheServer()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Stats go out on their own within the check interval, with the machine's game id
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "108" && u.Stats.Any(s => s.Key == "jf3R_play"));
                // Ten losing spins at one coin each: 2000 - 10 = 1990.
                for (int i = 0; i < 10; i++)
                {
                    Next(run, "{\"Stops\":[0,0,0]}");
                    run.Do("click Spin_BtnObj\nwait 3");
                }
                // The tenth spin asks for an advert, shown once the machine is idle; taps wait until it is closed
                Assert.Contains(run.Server.AdRequests, a => a.Event == "843AED0F-0223-49C0-BD8E-173D54EDD928");
                Assert.Contains("AdController/AdImage [button] [rawimage", run.Show("AdController"));
                // This tap comes while the advert is open, so it does not spin and credits stay at
                // 1990.
                run.Do("click Spin_BtnObj\nwait 3");
                Assert.Contains("\"1990\"", Credits(run));
                run.Do("click AdController/AdClose");
                Assert.DoesNotContain("rawimage", run.Show("AdController"));

                // Leaving sends the stats collected since
                run.Do("key Escape\nwait 1");
                // Spin counts may be split over several uploads, so their values are parsed and
                // summed.
                float spins = run.Server.StatUploads.SelectMany(u => u.Stats).Where(s => s.Key == "jf3R_spin").Sum(s => float.Parse(s.Value));
                Assert.Equal(10f, spins);
                Assert.Contains(run.Server.StatUploads, u => u.Stats.Any(s => s.Key == "jf3R_playtime"));
            }
        }
        [Fact]
        public void WinRules_ABigWinIsOverFiftyCoinsPerCoinBet_TheCoinShowerStartsAtThirtyCoins()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Three 2s at 3 coins: 120 coins, not over 150, so a plain win, but with a coin shower
                Next(run, "{\"Stops\":[3,14,9]}");
                run.Do("click BetMax_BtnObj\nwait 3");
                Assert.Contains("WinBoard/WinTxt [sprite Win]", run.Show("WinBoard"));
                // 2000 - 3 + 120 = 2117.
                Assert.Contains("\"2117\"", Credits(run));
                run.Do("wait 3");
                Assert.Contains("CoinArt", run.Show("CoinArt"));
                // Twelve more seconds let the shower run out before the next spin.
                run.Do("wait 12");

                // Three 1s at 1 coin: 20 coins, no shower; the last coins are cleared
                Next(run, "{\"Stops\":[1,12,7]}");
                run.Do("click BetOne_BtnObj\nwait 4");
                Assert.Contains("WinNum_Txt \"20\"", run.Show("WinNum_Txt"));
                // 2117 - 1 + 20 = 2136.
                Assert.Contains("\"2136\"", Credits(run));
                // No coins remain from the earlier shower and no quick pass is offered.
                Assert.DoesNotContain("CoinArt", run.Show("CoinArt"));
                Assert.DoesNotContain("QuickPassExplainTxt", run.Show("QuickPass"));
            }
        }

        [Fact]
        public void Spin_ThatCannotReachTheServerGivesTheCreditsBackAndAClosableConnectionNotice()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // With the server stopped the spin request fails.
                run.Server.Stop();
                run.Do("click Spin_BtnObj\nwait 3");
                Assert.Contains("InfoTxt \"Connection Error:", run.Show("Notice"));
                Assert.Contains("Signal [sprite Signal_Bad]", run.Show("Signal"));
                // The bet is given back, so credits return to 2000.
                Assert.Contains("\"2000\"", Credits(run));
                run.Do("click NoticeBtn\nwait 1");
                Assert.DoesNotContain("InfoTxt", run.Show("Notice"));
            }
        }

        [Fact]
        public void Spin_TheServerRefusesGivesTheCreditsBack_AndTheMachineSpinsAgain()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Here the server answers with a refusal rather than failing to answer.
                Next(run, "{\"Message\":\"Not Enough Credits|Too few credits.|Error #1001\"}");
                run.Do("click Spin_BtnObj\nwait 3");
                Assert.Contains("InfoTxt \"Not Enough Credits:", run.Show("Notice"));
                Assert.Contains("\"2000\"", Credits(run));
                run.Do("click NoticeBtn\nwait 1");
                Next(run, "{\"Stops\":[0,0,0]}");
                run.Do("click Spin_BtnObj\nwait 3");
                // 2000 - 1 = 1999 shows the refused spin took nothing and left the machine able to
                // spin.
                Assert.Contains("\"1999\"", Credits(run));
            }
        }

        [Fact]
        public void Spin_OnACommaDecimalDevice_CountsCoinsByTheServersCoinSize()
        {
            // Under de-DE, where decimals use a comma, credits must still count at coin size 0.5:
            // 2000 - 1 + 20 = 2019.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = Ready(Open()))
            {
                Next(run, "{\"Stops\":[1,12,7]}");
                run.Do("click Spin_BtnObj\nwait 4");
                Assert.Contains("WinNum_Txt \"20\"", run.Show("WinNum_Txt"));
                Assert.Contains("\"2019\"", Credits(run));
            }
        }

        [Fact]
        public void Play_OnTheSplashRunsTheOpeningOnce_ItsQuickPassStaysGone()
        {
            using (ProgramRun run = Open())
            {
                // The first visit's opening is waited out and then left, so the replay starts at
                // the splash.
                run.Do("wait 8\nkey Escape\nwait 2");
                // Play returns the run, so the splash commands chain on it; the quick pass is
                // clicked 1.5 seconds into the opening.
                Play(run).Do("click Splash/PlayBtn\nwait 1.5\nclick QuickPass\nwait 8");
                // After the quick pass and eight more seconds, the quick pass is not offered
                // again.
                Assert.DoesNotContain("QuickPassExplainTxt", run.Show("QuickPass"));
                Assert.Contains("CamBtns/PayTableBtn", run.Show("CamBtns"));
            }
        }

        [Theory]
        [InlineData(1, "WinFocus0 WinFocus1")]
        [InlineData(2, "WinFocus1")]
        [InlineData(3, "WinFocus0 WinFocus1 WinFocus2")]
        public void WinLines_FollowTheFirstPaytableIndex(int paytableIndex, string lit)
        {
            // Builds only what the win-line method reads: a WinFocusObj holding three sprites
            // named WinFocus0 to WinFocus2, all transparent so any lit line has alpha above 0.
            GameObject focus = new GameObject("WinFocusObj");
            SpriteRenderer[] lines = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                lines[i] = SceneKit.Node("WinFocus" + i, focus.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                lines[i].color = new Color(1f, 1f, 1f, 0f);
            }
            SlotsEngineControl engine = new GameObject("Slots_EngineControl").AddComponent<SlotsEngineControl>();
            // Sets the engine's winFocusObj field by name, since no scene wires it here.
            SceneKit.Set(engine, "winFocusObj", focus);
            // A 6 on the middle reel in rows 1 and 2: index 2 lights only the first of them
            SlotsEngineControl.result = Utility.SimpleJSON.JSON.Parse("{\"GameResult\":{\"Display\":[[\"1\",\"2\",\"3\"],[\"4\",\"6\",\"5\"],[\"7\",\"6\",\"8\"]]}}");
            try
            {
                // PlayWinFocus is private, so it is found by reflection and called with the
                // paytable index; it reads the static result set above.
                typeof(SlotsEngineControl).GetMethod("PlayWinFocus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engine, new object[] { paytableIndex });
                // Lit lines are the names with alpha above 0 in index order; index 2 gives
                // "WinFocus1".
                Assert.Equal(lit, string.Join(" ", lines.Where(l => l.color.a > 0f).Select(l => l.name)));
            }
            finally
            {
                // Both objects are destroyed even when the assert fails, so the next case finds no
                // leftover WinFocus objects.
                Object.DestroyImmediate(focus);
                Object.DestroyImmediate(engine.gameObject);
            }
        }
    }
}
