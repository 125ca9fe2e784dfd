/*
 * Drives the 5-reel slot end to end through ProgramRun. Open reaches the game from the lobby and
 * Ready clears its splash and first-time tutorial. Each spin first queues the server's reply for
 * game 113 with Next, then clicks and waits, and the test reads the credit text, the shown objects
 * or the server's balance, stats and advert requests. Credits on screen are coins, twice the
 * server balance at coin size 0.5, so a default 25-coin spin takes 12.5 from the server. Every
 * wait is long enough for the reels and the win show to finish before the next check.
 */
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// ButtonControlSlot (013_ButtonControl + 015_ButtonControl + 017_ButtonControl), the 5-reel slot with the big-win
    /// chest and free spins: each job from the program's start through the console, then the win, award and bonus
    /// rules of the engine. Balance 1000 at coin size 0.5 shows 2000 credits; a spin bets coins per line x lines
    /// (25 by default). Displays are [reel][row] (row 0 the top): NoWin pays nothing, Line1 four 7s on the middle
    /// row (24 coins), Sevens 7s on the first three reels (every line, 25 x 8 = 200), Thirteens 13s on the first four
    /// (25 x 42 = 1050), Scatters three scatters (75 coins and 10 free spins).
    /// </summary>
    public class ButtonControlSlotTests
    {
        /// <summary>
        /// Game number under which the test server queues this slot's replies.
        /// </summary>
        const int GameId = 113;
        /// <summary>
        /// Five reels of three rows. In the displays below, 14 is the scatter and 15 the wild; here
        /// no symbol on the second reel matches the first, so no line pays.
        /// </summary>
        const string NoWin = "[[0,1,2],[3,4,5],[6,7,8],[9,10,11],[12,13,0]]";
        const string Line1 = "[[1,7,2],[3,7,4],[5,7,6],[8,7,9],[10,11,12]]";
        /// <summary>
        /// The first three reels are all 7s, so each of the 25 lines has three 7s worth 8 coins.
        /// </summary>
        const string Sevens = "[[7,7,7],[7,7,7],[7,7,7],[1,2,3],[4,5,6]]";
        /// <summary>
        /// Each line has four 13s, worth 42 coins.
        /// </summary>
        const string Thirteens = "[[13,13,13],[13,13,13],[13,13,13],[13,13,13],[0,0,0]]";
        /// <summary>
        /// Scatters at the top of the first three reels.
        /// </summary>
        const string Scatters = "[[14,1,2],[14,3,4],[14,5,6],[7,8,9],[10,11,12]]";

        /// <summary>Starts the program, logs in (or plays for free) and plays the game from the lobby.</summary>
        static ProgramRun Open(string user = null)
        {
            // Plays for free when no user is given; a login lets tests read the account's server
            // balance with GetBalance.
            ProgramRun run = new ProgramRun();
            if (user == null)
                run.Do("click FreeplayBtn\nwait 1");
            else
            {
                run.RegisterAccount(user, "secret");
                run.Login(user, "secret");
            }
            // Waiting 3 seconds covers the download; the game's splash is still up when Open
            // returns.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search ButtonControl\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 3");
            run.Do("click GameInfoPanel/PlayBtn\nwait 2");
            return run;
        }

        /// <summary>Waits out the splash, then taps through the first-time tutorial (7 steps).</summary>
        static ProgramRun Ready(ProgramRun run)
        {
            // Waiting 8 seconds outlasts the splash, and the seven VT_Obj clicks page through and
            // close the tutorial that would otherwise cover the controls.
            run.Do("wait 8\n" + string.Join("\n", Enumerable.Repeat("click VT_Obj", 7)) + "\nwait 1");
            return run;
        }

        static void Next(ProgramRun run, string display, string freeSpins = null)
        {
            // Queues one reply for the next spin of game 113: its Display and, for a bonus, the
            // list of free-spin displays.
            run.Server.SetNext(GameId, "{\"Display\":" + display + (freeSpins == null ? "" : ",\"FreeSpins\":" + freeSpins) + "}");
        }

        /// <summary>Spins on the button with the given display and waits 'seconds'.</summary>
        static string Spin(ProgramRun run, string display, double seconds)
        {
            Next(run, display);
            // The invariant culture writes 6.5 as "6.5", even when a test has set a comma culture.
            return run.Do("click Spin_Btn\nwait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        static string Credits(ProgramRun run)
        {
            // Returns the credit text's line, which tests check with Contains on the quoted
            // number.
            return run.Show("Credits_Num_Txt");
        }

        static string FreeSpins(string win, int count)
        {
            return "[" + win + string.Concat(Enumerable.Repeat("," + NoWin, count - 1)) + "]";
        }

        [Fact]
        public void Open_RegistersBehindTheSplash_WhichFadesIntoTheGameAndItsTutorial()
        {
            // Open alone leaves the splash up; the game registers behind it, so the 2000 credits
            // are already set.
            using (ProgramRun run = Open())
            {
                Assert.Contains("EnterScreen_Hold/SplashScreen/Splash [sprite Splash]", run.Show("SplashScreen"));
                Assert.Contains("Credits_Num_Txt \"2000\"", Credits(run));
                // After 8 seconds the splash has gone, the first tutorial step shows and the reels
                // already hold symbols.
                run.Do("wait 8");
                Assert.Equal("", run.Show("EnterScreen_Hold"));
                Assert.Contains("Tut_Txt \"Here are your\\ntotal credits.\"", run.Show("VT_Obj"));
                Assert.Contains("Cover_Reels/Cover_Reel_4/Cover_Reel_Obj/Symbol_2/Symbol_Img [sprite Symbol_", run.Show("Cover_Reel_4"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Spin_ByTapByHoldForAutospinAndByDraggingTheReelsDown()
        {
            // One NoWin spin at 25 coins: 2000 - 25 = 1975 on screen and 1000 - 12.5 = 987.5 on
            // the server.
            using (ProgramRun run = Ready(Open("alice")))
            {
                Spin(run, NoWin, 7);
                Assert.Contains("\"1975\"", Credits(run));
                Assert.Equal(987.5m, run.Server.GetBalance("alice"));
                Assert.Contains("Cover_Reel_1/Cover_Reel_Obj/Symbol_2/Symbol_Img [sprite Symbol_5]", run.Show("Cover_Reel_1"));

                // Held, the spin button fills its bar and spins on its own until it is tapped again
                Next(run, NoWin);
                // Two replies are queued because autospin spins twice in the 7 seconds that
                // follow: 1975 - 50 = 1925.
                Next(run, NoWin);
                run.Do("press Spin_Btn\nwait 1\nrelease Spin_Btn");
                Assert.Contains("Spin_Txt \"AUTOSPIN!\"", run.Show("Spin_Txt"));
                run.Do("wait 7");
                Assert.Contains("\"1925\"", Credits(run));
                // The tap ends autospin without another spin, so the credits stay at 1925.
                Assert.Contains("HoldForAuto_Txt = \"Hold for Autospin\"", run.Do("click Spin_Btn\nwait 8"));
                Assert.Contains("\"1925\"", Credits(run));

                // Dragged up the reels do nothing; dragged down more than 50 pixels they spin
                run.Do("drag Reels_Drag 0 100\nwait 1");
                // The upward drag spends nothing, while the downward one below takes the next 25:
                // 1900 on screen and 950 on the server.
                Assert.Contains("\"1925\"", Credits(run));
                Next(run, NoWin);
                run.Do("drag Reels_Drag 0 -100\nwait 7");
                Assert.Contains("\"1900\"", Credits(run));
                Assert.Equal(950m, run.Server.GetBalance("alice"));
            }
        }

        [Fact]
        public void Spin_OnADeviceWithADecimalComma_CountsInCoinsOfTheServersSize()
        {
            // The German culture writes decimals with a comma, so the server's coin size has to be
            // read independently of the device culture.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = Ready(Open()))
            {
                // The coin size 0.5 read as 5 showed a tenth of the balance and of the win
                Spin(run, Line1, 7);
                // Line1 pays 24 on a 25 stake: 2000 - 25 + 24 = 1999.
                Assert.Contains("\"1999\"", Credits(run));
            }
        }

        [Fact]
        public void Bet_CoinsPerLineAndPaylinesMakeTheStake_SpeedCyclesThreeSteps()
        {
            using (ProgramRun run = Ready(Open("bob")))
            {
                // BetChoice_3 sets 3 coins a line, so 3 x 25 lines = 75; each minus takes one coin
                // a line off.
                Assert.Contains("Bet_Num_Txt = \"75\"", run.Do("click BetHolderBtn\nwait 1\nclick BetChoice_3\nwait 1"));
                Assert.Contains("Bet_Num_Txt = \"50\"", run.Do("click MinusBet_Btn"));
                Assert.Contains("Bet_Num_Txt = \"25\"", run.Do("click MinusBet_Btn"));
                // At one coin a line, minus changes nothing, so the bet text is not shown again.
                Assert.DoesNotContain("Bet_Num_Txt", run.Do("click MinusBet_Btn"));
                Assert.Contains("Bet_Num_Txt = \"50\"", run.Do("click AddBet_Btn"));

                // One line less: the lines in play are drawn over the reels for a while
                string shown = run.Do("click MinusIndi\nwait 0.5");
                // With 24 lines at 2 coins a line, the stake is 48.
                Assert.Contains("PayLine_Num_Txt = \"24\"", shown);
                Assert.Contains("Bet_Num_Txt = \"48\"", shown);
                // Only the 24 lines in play are drawn, and after 6 seconds they are gone.
                string lines = run.Show("Payline_SetUp/Payline_");
                Assert.Contains("Payline_SetUp/Payline_24 [sprite Payline]", lines);
                Assert.DoesNotContain("Payline_25", lines);
                run.Do("wait 6");
                Assert.Equal("", run.Show("Payline_SetUp/Payline_"));

                // A 48-coin spin: 2000 - 48 = 1952 on screen and 1000 - 24 = 976 on the server.
                Spin(run, NoWin, 7);
                Assert.Contains("\"1952\"", Credits(run));
                Assert.Equal(976m, run.Server.GetBalance("bob"));

                // Speed cycles through x1, x2 and x3, then back to x1.
                Assert.Contains("Speed_Btn/Btn_Txt = \"x2\"", run.Do("click Speed_Btn"));
                Assert.Contains("Speed_Btn/Btn_Txt = \"x3\"", run.Do("click Speed_Btn"));
                Assert.Contains("Speed_Btn/Btn_Txt = \"x1\"", run.Do("click Speed_Btn"));
            }
        }

        [Fact]
        public void Win_ShowsTheChestAndEachLine_QuickPassSkipsThem_ABigWinOpensTheBigWinChest()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Line1's 24 coins: the chest puts the units digit in Num_0 and the tens in Num_1,
                // and the credits end at 1999.
                Spin(run, Line1, 6.5);
                Assert.Contains("Payline_SetUp/Payline_1/Win_Txt \"24\"", run.Show("Payline_SetUp"));
                Assert.Contains("PayDisplayTxt \"1\"", run.Show("PayDisplayTxt"));
                string chest = run.Show("Win_Num_Imgs");
                Assert.Contains("Num_1 [sprite Digit_2]", chest);
                Assert.Contains("Num_0 [sprite Digit_4]", chest);
                Assert.Contains("\"1999\"", Credits(run));
                // After its show, the win moves to the previous-win text.
                run.Do("wait 4");
                Assert.Contains("PreviousWin_Txt \"24\"", run.Show("Previous_Win"));

                // Every line wins: the quick pass ends the lines at once
                Spin(run, Sevens, 6.5);
                // Each line pays 8 of the 200 total. QuickPass clears the line show and hides
                // itself, leaving 1999 - 25 + 200 = 2174.
                Assert.Contains("Payline_SetUp/Payline_1/Win_Txt \"8\"", run.Show("Payline_SetUp"));
                run.Do("click QuickPass\nwait 3");
                Assert.Equal("", run.Show("Payline_SetUp/Payline_"));
                Assert.Equal("", run.Show("QuickPass"));
                Assert.Contains("\"2174\"", Credits(run));

                // 1050 coins at 25 a spin: the big-win chest counts them up; its button closes it, then its advert shows
                Spin(run, Thirteens, 6.5);
                // Thirteens pays 1050, 42 times the 25 stake, which opens the big-win chest and
                // asks for an advert event.
                run.Do("click QuickPass\nwait 3");
                Assert.Contains("Menu/BigWin_Obj/BigWinTxt [sprite bigWin_ImgTxt]", run.Show("BigWin_Obj"));
                Assert.Contains(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                // Closing the chest adds the win, 2174 - 25 + 1050 = 3199, and the advert then
                // shows until AdClose.
                run.Do("click BigWin_Btn\nwait 6");
                Assert.Equal("", run.Show("BigWin_Obj"));
                Assert.Contains("\"3199\"", Credits(run));
                Assert.Contains("PreviousWin_Txt \"1050\"", run.Show("Previous_Win"));
                Assert.Contains("AdController/AdImage [button] [rawimage", run.Show("AdController"));
                run.Do("click AdController/AdClose");
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Bonus_ThreeScattersBuildUpToTenFreeSpins_WhoseTotalTheBigWinChestShows()
        {
            // Logging in lets the test read how the server pays the bonus.
            using (ProgramRun run = Ready(Open("carol")))
            {
                // The second free spin wins 3 lines of three 1s (2 coins each); the server pays them with the spin
                Next(run, Scatters, "[" + NoWin + ",[[1,1,1],[1,2,3],[1,4,5],[6,7,8],[9,10,11]]" + string.Concat(Enumerable.Repeat("," + NoWin, 8)) + "]");
                // Three scatters pay 75 coins: 2000 - 25 + 75 = 2050. The server already stands at
                // 1000 - 12.5 + 37.5 + 3 = 1028, holding the free spins' 6 coins as 3.
                run.Do("click Spin_Btn\nwait 13");
                Assert.Contains("Display/Bonus_BuildUp [sprite BonusBuildUp]", run.Show("Bonus_BuildUp"));
                Assert.Contains("\"2050\"", Credits(run));
                Assert.Equal(1028m, run.Server.GetBalance("carol"));

                // The free spins start after the build-up; once the first has run, 9 are left.
                run.Do("wait 8");
                Assert.Equal("", run.Show("Bonus_BuildUp"));
                Assert.Contains("Menu/FreeSpins_Obj/Numbers/Num_0 [sprite Digit_9]", run.Show("FreeSpins_Obj"));
                run.Do("wait 12");
                // The second free spin's 6 coins reach the screen: 2050 + 6 = 2056.
                Assert.Contains("\"2056\"", Credits(run));

                // After the tenth the chest shows the bonus total, then the game plays on
                run.Do("wait 46");
                // The chest's units digit 6 is the free spins' total of 6 coins.
                Assert.Contains("Menu/BigWin_Obj/Win_Num_Imgs/Num_0 [sprite Digit_6]", run.Show("BigWin_Obj"));
                run.Do("wait 12");
                Assert.Equal("", run.Show("FreeSpins_Obj"));
                Assert.Equal("", run.Show("BigWin_Obj"));
                run.Do("click AdController/AdClose");
                // After the bonus a normal spin takes 25 again: 2056 - 25 = 2031 on screen and
                // 1028 - 12.5 = 1015.5 on the server.
                Spin(run, NoWin, 7);
                Assert.Contains("\"2031\"", Credits(run));
                Assert.Equal(1015.5m, run.Server.GetBalance("carol"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Bonus_LeftMidwayShowsItsTotalAtTheNextStart_WhoseContinueAndEnterOpenTheGame()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // The first free spin wins 6 coins and the other nine win nothing.
                Next(run, Scatters, "[[[1,1,1],[1,2,3],[1,4,5],[6,7,8],[9,10,11]]" + string.Concat(Enumerable.Repeat("," + NoWin, 9)) + "]");
                // Escape during the free spins leaves the game; opening it again shows the bonus
                // total panel over the splash.
                run.Do("click Spin_Btn\nwait 25\nkey Escape\nwait 2\nclick GameInfoPanel/PlayBtn\nwait 10");
                string total = run.Show("FreeSpinsTotalBonus");
                Assert.Contains("FreeSpinsTitle \"FREE SPINS WIN\"", total);
                Assert.Contains("ContinueFreeSpins_Btn/Btn_Txt \"CONTINUE\"", total);
                Assert.Contains("Win_Num_Imgs/Num_0 [sprite Digit_6]", total);
                Assert.Contains("SplashScreen/Splash", run.Show("SplashScreen"));
                // Continue closes the total panel, and Enter closes the splash.
                run.Do("click ContinueFreeSpins_Btn\nwait 1\nclick Enter_Btn\nwait 4");
                Assert.Equal("", run.Show("EnterScreen_Hold"));
                Assert.Equal("", run.Show("FreeSpinsTotalBonus"));
            }
        }

        [Fact]
        public void Menus_PayoutPagesTurnByButtonAndSwipe_SettingsToggleSoundMusicVibrateAndEffects()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // The four payout pages wrap around. Right from page 1 reaches 2, two lefts go to
                // 1 and then 4, and the leftward drag goes on from 4 to 1.
                run.Do("click Payouts_Btn\nwait 2");
                Assert.Contains("PayOut_Desc \"All wins pay from left to right. Scatter pays in any position.\"", run.Show("PayOut_Desc"));
                Assert.Contains("Nodes/Node_1 [sprite Node_Active]", run.Show("Nodes"));
                run.Do("click PaysMenu_R\nwait 1");
                Assert.Contains("Nodes/Node_2 [sprite Node_Active]", run.Show("Nodes"));
                run.Do("click PaysMenu_L\nwait 1\nclick PaysMenu_L\nwait 1");
                Assert.Contains("Nodes/Node_4 [sprite Node_Active]", run.Show("Nodes"));
                run.Do("drag PayOutsDrag -100 0\nwait 1");
                Assert.Contains("Nodes/Node_1 [sprite Node_Active]", run.Show("Nodes"));

                // Back closes the payouts before the settings open.
                run.Do("click Back_Btn\nwait 2\nclick Settings_Btn\nwait 1");
                Assert.Equal("", run.Show("PayOuts_Menu"));
                // Each toggle flips only its own icon to Off; Sound, turned on again, flips back.
                run.Do("click Sound_Btn\nclick Music_Btn\nclick Vibrate_Btn\nclick Effects_Btn");
                string icons = run.Show("Btn_Icon");
                foreach (string toggle in new[] { "Sound", "Music", "Vibrate", "Effects" })
                    Assert.Contains(toggle + "_Btn/Btn_Icon [sprite " + toggle + "_Off]", icons);
                run.Do("click Sound_Btn\nclick Back_Btn\nwait 1");
                Assert.Contains("Sound_Btn/Btn_Icon [sprite Sound_On]", run.Show("Sound_Btn"));

                run.Do("key Escape\nwait 1");
                // Escape uploads the stats. The keys are gathered from every upload and name each
                // menu opened and each toggle turned.
                string[] keys = run.Server.StatUploads.SelectMany(u => u.Stats).Select(s => s.Key).ToArray();
                foreach (string key in new[] { "wk5R_payout", "wk5R_sett", "wk5R_soundOff", "wk5R_soundOn", "wk5R_musicOff", "wk5R_vibOff", "wk5R_effectOff" })
                    Assert.Contains(key, keys);
            }
        }

        [Fact]
        public void Awards_FiveSpinsCompleteTheFirstMission_ItsXPFillsTheLevelBar_ResetStartsOver()
        {
            using (ProgramRun run = Ready(Open()))
            {
                run.Do("click Awards_Btn\nwait 2");
                // The first mission counts spins toward 5, and no new-mission mark shows yet.
                Assert.Contains("Goal_Txt_0 \"0/5\"", run.Show("Goal_Txt_0"));
                Assert.Equal("", run.Show("NewMissionIndi"));
                run.Do("click Back_Btn\nwait 2");
                // Five spins complete the mission, and its mini menu offers 10 XP.
                for (int i = 0; i < 5; i++)
                    Spin(run, NoWin, 7);
                Assert.Contains("Awards_MiniMenu/Mission_Txt \"Spin the reels\"", run.Show("Awards_MiniMenu"));
                Assert.Contains("GetXP_Txt \"+10\"", run.Show("Awards_MiniMenu"));
                run.Do("click Collect_Btn\nwait 2");
                Assert.Equal("", run.Show("Awards_MiniMenu"));
                // Collecting the 10 XP shows as 10% of the level bar, and the next mission asks
                // for 10 spins at level 2.
                Assert.Contains("XP_Txt \"10% Complete!\"", run.Show("XP_Txt"));
                Assert.Contains("Awards_Btn/NewMissionIndi [sprite NewMission]", run.Show("NewMissionIndi"));
                run.Do("click Awards_Btn\nwait 2");
                Assert.Contains("Goal_Txt_0 \"0/10\"", run.Show("Goal_Txt_0"));
                Assert.Contains("Level_Num_0 [sprite Level_2]", run.Show("Level_Num_0"));

                // Reset clears the missions; the board shows it with the next spin
                run.Do("click Reset_Btn\nclick Back_Btn\nwait 2");
                // Reset shows only after a spin: the mission reads 1/5 again, at level 1.
                Spin(run, NoWin, 7);
                Assert.Contains("Goal_Txt_0 \"1/5\"", run.Show("Goal_Txt_0"));
                Assert.Contains("Level_Num_0 [sprite Level_1]", run.Show("Level_Num_0"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Tutorial_ShowsItsStepsTheFirstTimeAndAgainFromTheSettings()
        {
            using (ProgramRun run = Open())
            {
                // Without Ready the tutorial is still ahead; each VT_Obj click moves one step, and
                // the seventh closes it.
                run.Do("wait 8");
                Assert.Contains("Tut_Txt \"Here are your\\ntotal credits.\"", run.Show("VT_Obj"));
                Assert.Contains("Tut_Txt = \"Tap here to see the\\npay-out of this slot game.\"", run.Do("click VT_Obj"));
                run.Do(string.Join("\n", Enumerable.Repeat("click VT_Obj", 6)) + "\nwait 1");
                Assert.Equal("", run.Show("VT_Obj"));

                // Opened from the settings, the tutorial starts again at its first step, and five
                // clicks reach the spin step.
                run.Do("click Settings_Btn\nwait 1\nclick Tutorial_Btn\nwait 1");
                Assert.Contains("Tut_Txt \"Here are your\\ntotal credits.\"", run.Show("VT_Obj"));
                run.Do(string.Join("\n", Enumerable.Repeat("click VT_Obj", 5)));
                Assert.Contains("Tut_Txt \"Tap and release\\nto spin.\"", run.Show("VT_Obj"));
            }
        }

        [Fact]
        public void Notice_OkQuitsOnAFailedRegister_ClosesOnTooFewCredits_ReloadsOnOtherErrors()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // Type 1: register fails on the splash; OK goes back to the lobby
                run.RegisterAccount("dave", "secret");
                run.Login("dave", "secret");
                // A Message reply of header|content|code shows as the header and a colon, then the
                // content and the code, each on its own line.
                run.Server.SetNext(GameId, "{\"Message\":\"Login Failed|Your session has expired.|Error #1004\"}");
                run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search ButtonControl\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 3\nclick GameInfoPanel/PlayBtn\nwait 2");
                Assert.Contains("Info_Txt \"Login Failed:\\nYour session has expired.\\nError #1004\"", run.Show("NoticeMenu"));
                // After a failed register, OK goes back to the lobby.
                run.Do("click Notice_Btn\nwait 1");
                Assert.Equal("", run.Show("Credits_Obj"));
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));

                // Type 3: the server refuses a spin; the reels stop, and after OK the game plays on
                run.Do("click GameInfoPanel/PlayBtn\nwait 2");
                // Opening again registers normally, and Ready clears the splash and tutorial
                // again.
                Ready(run);
                // The refused spin stops the reels, and the spin button gets its normal image
                // back.
                run.Server.SetNext(GameId, "{\"Message\":\"Not Enough Credits|You do not have enough credits.|Error #1001\"}");
                run.Do("click Spin_Btn\nwait 7");
                Assert.Contains("Info_Txt \"Not Enough Credits:\\nYou do not have enough credits.\\nError #1001\"", run.Show("Info_Txt"));
                Assert.Contains("Spin_Btn/Btn_Img [sprite Spin_Btn]", run.Show("Spin_Btn/Btn_Img"));
                run.Do("click Notice_Btn\nwait 1");
                Spin(run, NoWin, 7);
                // The refused spin cost nothing: only this spin's 12.5 is taken, leaving 987.5.
                Assert.Equal(987.5m, run.Server.GetBalance("dave"));

                // Type 2: any other error reloads the game, which registers again (and reads the balance)
                run.Server.SetBalance("dave", 11m);
                // With the server at 11, the reloaded game shows 22 credits.
                run.Server.SetNext(GameId, "{\"Message\":\"Error|The game is not available.|Error #2000\"}");
                run.Do("click Spin_Btn\nwait 7\nclick Notice_Btn\nwait 2");
                Assert.Contains("EnterScreen_Hold/SplashScreen/Splash", run.Show("SplashScreen"));
                Assert.Contains("\"22\"", Credits(run));

                // Type 3 again: too few credits for 25 lines; OK closes, and 20 lines can be played
                run.Do("wait 8");
                // 22 credits are fewer than the 25-coin stake, so the spin is refused with this
                // longer message.
                run.Do("click Spin_Btn\nwait 1");
                Assert.Contains("Info_Txt \"Not Enough Credits:\\nYou do not have enough credits to initiate the transaction.\\nError #1001\"", run.Show("Info_Txt"));
                run.Do("click Notice_Btn\nwait 1");
                // So does a spin by dragging the reels down, which leaves the spin button pressable
                run.Do("drag Reels_Drag 0 -100\nwait 1\nclick Notice_Btn\nwait 1");
                // Five fewer lines make a 20-coin stake: 22 - 20 = 2 credits on screen and 11 - 10
                // = 1 on the server.
                for (int i = 0; i < 5; i++)
                    run.Do("click MinusIndi\nwait 0.5");
                Spin(run, NoWin, 7);
                Assert.Contains("\"2\"", Credits(run));
                Assert.Equal(1m, run.Server.GetBalance("dave"));

                // A spin (of one line) that cannot reach the server: the reels stop, the signal shows bad, OK closes the notice
                for (int i = 0; i < 19; i++)
                    run.Do("click MinusIndi\nwait 0.5");
                // From 20 lines, the 19 clicks leave one. With the server stopped, that spin
                // cannot connect.
                run.Server.Stop();
                run.Do("click Spin_Btn\nwait 7");
                Assert.Contains("Info_Txt \"Connection Error:", run.Show("Info_Txt"));
                // A failed connection also marks the signal as bad.
                Assert.Contains("SignalIndi/Signal [sprite Signal_Bad]", run.Show("SignalIndi"));
                Assert.Contains("Spin_Btn/Btn_Img [sprite Spin_Btn]", run.Do("click Notice_Btn\nwait 1\nshow Spin_Btn/Btn_Img"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Background_TheTenthSpinsAdvertBlocksTapsUntilClosed_EscapeLeavesWithThePlayTime()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Opening the game uploads a play stat for game 113.
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "113" && u.Stats.Any(s => s.Key == "si5R_play"));
                // Ten NoWin spins take 250 coins, 2000 - 250 = 1750; the fifth spin, i == 4, is
                // given 14 seconds.
                for (int i = 0; i < 10; i++)
                    Spin(run, NoWin, i == 4 ? 14 : 7);
                // After the tenth spin this advert is asked for and shown.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "843AED0F-0223-49C0-BD8E-173D54EDD928");
                Assert.Contains("AdController/AdImage [button] [rawimage", run.Show("AdController"));
                // A spin tap while the advert is up does nothing, so the credits stay at 1750.
                run.Do("click Spin_Btn\nwait 3");
                Assert.Contains("\"1750\"", Credits(run));
                run.Do("click AdController/AdClose");
                Assert.DoesNotContain("rawimage", run.Show("AdController"));

                // Escape uploads the stats: the per-spin values add up to 10, and the play time is
                // sent.
                run.Do("key Escape\nwait 1");
                Assert.Equal("", run.Show("Credits_Obj"));
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));
                float spins = run.Server.StatUploads.SelectMany(u => u.Stats).Where(s => s.Key == "wk5R_spin").Sum(s => float.Parse(s.Value));
                Assert.Equal(10f, spins);
                Assert.Contains(run.Server.StatUploads, u => u.Stats.Any(s => s.Key == "wk5R_playtime"));
            }
        }
        [Fact]
        public void WinRules_TheBigWinChestOpensFromTenTimesTheStake()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Three 8s on every line: 25 x 9 = 225 coins, 9 times the stake of 25: no chest
                Spin(run, "[[8,8,8],[8,8,8],[8,8,8],[1,2,3],[4,5,6]]", 6.5);
                // No chest, so the credits stand at 2000 - 25 + 225 = 2200.
                run.Do("click QuickPass\nwait 4");
                Assert.Equal("", run.Show("BigWin_Obj"));
                Assert.Contains("PreviousWin_Txt \"225\"", run.Show("Previous_Win"));

                // Three 9s: 25 x 10 = 250, 10 times the stake: the chest
                Spin(run, "[[9,9,9],[9,9,9],[9,9,9],[1,2,3],[4,5,6]]", 6.5);
                // At 10 times the stake the chest opens, and once it is closed the credits read
                // 2200 - 25 + 250 = 2425.
                run.Do("click QuickPass\nwait 3");
                Assert.Contains("Menu/BigWin_Obj/BigWinTxt [sprite bigWin_ImgTxt]", run.Show("BigWin_Obj"));
                Assert.Contains("\"2425\"", run.Do("click BigWin_Btn\nwait 6\nshow Credits_Num_Txt"));

                // Five wilds on every line at three coins a line: 25 x 480 = 12000, more digits than the win chest holds
                run.Do("click AdController/AdClose\nclick BetHolderBtn\nwait 1\nclick BetChoice_3\nwait 1");
                // At 3 coins a line the stake is 75: 2425 - 75 + 12000 = 14350.
                Spin(run, "[[15,15,15],[15,15,15],[15,15,15],[15,15,15],[15,15,15]]", 6.5);
                // The chest closes first, then the mini menu's Collect, and the long wait lets the
                // win reach the credits.
                run.Do("click QuickPass\nwait 3\nclick BigWin_Btn\nwait 6\nclick Collect_Btn\nwait 12");
                Assert.Contains("PreviousWin_Txt \"12000\"", run.Show("Previous_Win"));
                Assert.Contains("\"14350\"", Credits(run));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void AwardRules_AWildOnAWinningLineAndAFiveSymbolWinCountTowardTheirMissions()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // Five 7s on the middle row (80) and a wild with three 7s on line 12 (24): two lines, one with a wild
                Spin(run, "[[15,7,2],[3,7,4],[5,7,6],[8,7,9],[10,7,12]]", 12);
                Assert.Contains("Awards_MiniMenu/Mission_Txt \"Win on 5 symbols\"", run.Show("Awards_MiniMenu"));
                run.Do("click Collect_Btn\nwait 2\nclick Awards_Btn\nwait 2");
                // Goals 0, 1 and 3 each move to 1, goals 2 and 4 stay at 0, and the XP bar shows
                // 10% after collecting.
                string goals = run.Show("Goal_Txt_");
                Assert.Contains("Goal_Txt_0 \"1/5\"", goals);
                Assert.Contains("Goal_Txt_1 \"1/5\"", goals);
                Assert.Contains("Goal_Txt_2 \"0/3\"", goals);
                Assert.Contains("Goal_Txt_3 \"1/5\"", goals);
                Assert.Contains("Goal_Txt_4 \"0/5\"", goals);
                Assert.Contains("XP_Txt \"10% Complete!\"", run.Show("XP_Txt"));
                Assert.Contains("\"2079\"", Credits(run));
            }
        }

        [Fact]
        public void BonusRules_AFreeSpinWithThreeScattersAddsTenFreeSpins()
        {
            using (ProgramRun run = Ready(Open()))
            {
                // The first free spin shows three scatters again.
                Next(run, Scatters, "[" + Scatters + string.Concat(Enumerable.Repeat("," + NoWin, 9)) + "]");
                run.Do("click Spin_Btn\nwait 21");
                // The counter shows a single digit, 9, with no tens digit.
                string count = run.Show("FreeSpins_Obj/Numbers");
                Assert.Contains("Num_0 [sprite Digit_9]", count);
                Assert.DoesNotContain("Num_1", count);
                // Once the retriggering spin is counted, the counter reads 19: the nine left plus
                // ten more.
                run.Do("wait 8");
                count = run.Show("FreeSpins_Obj/Numbers");
                Assert.Contains("Num_1 [sprite Digit_1]", count);
                Assert.Contains("Num_0 [sprite Digit_9]", count);
            }
        }
    }
}
