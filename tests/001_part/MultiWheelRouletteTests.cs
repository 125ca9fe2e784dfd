/*
 * Drives the multi-wheel roulette end to end through a ProgramRun. Each test starts a fresh
 * program, reaches the table through the lobby with Open or Play, sends console commands with Do
 * and checks the printed element lines, while Show reads the current tree. Spin outcomes are fixed
 * beforehand with Server.SetNext for this game's id, or forced with SetBalance and Stop. The
 * assertions fix the chip values used throughout: Chip1 is 1, Chip2 is 5, Chip3 is 25, Chip4 is 50
 * and Chip5 is 100, and the default chip is 1. Saved settings are checked by reading
 * playerprefs.json in the run's data folder, and again after Restart.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The multi-wheel roulette's jobs, each run from the program's start through the console, and the board's rules.</summary>
    public class MultiWheelRouletteTests
    {
        /// <summary>
        /// Passed to Server.SetNext so that each queued result is tied to this game.
        /// </summary>
        const int GameId = 101;

        /// <summary>Opens the game from the lobby (logged in or as a guest) and returns what the console printed after Play.</summary>
        static string Open(ProgramRun run)
        {
            // A fresh run starts at the login panel, and freeplay enters as a guest. The click is
            // skipped when the button is absent, for example after Login.
            if (run.Show("LoginPanel").Contains("FreeplayBtn"))
                run.Do("click FreeplayBtn\nwait 1");
            // The search narrows the all-games list, so the matching title line is among the lines
            // Show prints.
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search Multi-Wheel\nwait 1");
            // First throws when no line carries the exact quoted title, so a missing game fails
            // the test here rather than later.
            string title = run.Show("AllGamesMain").Split('\n').First(l => l.Contains("/TitleBar/Title \"Multi-Wheel Roulette\""));
            // The element path in front of "/TitleBar/Title" is the game's tile, so a line
            // "X/TitleBar/Title \"Multi-Wheel Roulette\"" makes the helper click X.
            run.Do("click " + title.Substring(0, title.IndexOf("/TitleBar/Title")) + "\nwait 1");
            // Download is pressed only when its label is shown, so the helper works whether or not
            // the button offers a download.
            if (run.Show("DownloadBtn").Contains("DownloadBtn/Label"))
                run.Do("click DownloadBtn\nwait 5");
            // Tests read the splash and limits from this return value, because the splash text is
            // printed when Play opens the game.
            return run.Do("click PlayBtn\nwait 4\nwait 4");
        }

        /// <summary>Opens the game and passes the features screen and the first run's tutorial prompt.</summary>
        static void Play(ProgramRun run)
        {
            Open(run);
            // The features screen must be passed before the tutorial prompt appears, as the first
            // test shows. Answering no leaves the board free for chips.
            run.Do("click FeaturesContinueBtn\nwait 2\nclick TutNoBtn\nwait 1");
        }

        static string Prefs(ProgramRun run)
        {
            // Returns the whole file text. The tests look for entries such as "Sound":"i1", which
            // is the stored form of the switches.
            return File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json"));
        }

        [Fact]
        public void Open_RegistersThenSplashFeaturesAndTutorial_EscapeGoesBackToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // The register result and the 1 to 500 limits are checked in Play's output, not in
                // the current tree.
                string shown = Open(run);
                Assert.Contains("GameCanvas/Splash/RegisterTxt = \"Success!\"", shown);
                Assert.Contains("GameCanvas/MinMaxTxt = \"MIN 1.00\\nMAX 500.00\"", shown);
                Assert.Contains("GameCanvas/Features/FeaturesContinueBtn", run.Show("Features"));

                shown = run.Do("click FeaturesContinueBtn\nwait 2");
                Assert.Contains("GameCanvas/Tutorial/TutorialTxt = \"Would you like to see how to play?\"", shown);
                // Answering yes shows the 1000 balance and the first page, and each arrow steps
                // one page.
                shown = run.Do("click TutYesBtn\nwait 1");
                Assert.Contains("GameCanvas/BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("TutorialMenu/TutPage1 = \"Choose a chip", shown);
                Assert.Contains("TutorialMenu/TutPage2 = ", run.Do("click ArrowRBtn"));
                Assert.Contains("TutorialMenu/TutPage1 = ", run.Do("click ArrowLBtn"));
                Assert.Contains("TutorialMenu/TutPage1 (gone)", run.Do("click TutExitBtn"));

                // Escape leaves the game: its canvas is gone from the tree and the lobby's info
                // panel with Play is back.
                shown = run.Do("key Escape\nwait 2");
                Assert.Contains("GameCanvas/BalanceTxt (gone)", shown);
                Assert.DoesNotContain("GameCanvas", run.Show());
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));
                // An empty Errors means the program reported nothing during the whole run.
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void ChooseChip_TheHighlightMovesAndTheNextChipHasThatValue()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                run.Do("click Chip4");
                // After Chip4 is chosen, the highlight image sits under it.
                Assert.Contains("Chips/Chip4/ChipHighlight [image ChipHighlight]", run.Show("ChipHighlight"));
                // Chip4 is worth 50: one click on 17 makes the bet 50.00 and the placed chip uses
                // the ChipValue50 sprite.
                string shown = run.Do("click 17\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"50.00\"", shown);
                Assert.Contains("GameBoard/Areas/17/ChipObj(Clone) [sprite ChipValue50]", run.Show("ChipObj"));
            }
        }

        [Fact]
        public void PlaceChips_OnEachKindOfArea_UpdatesTheBetAndTotal()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // One area per kind: straight, vertical and horizontal splits, corner, street, six
                // line, column, dozen, colour, parity and the 0+00 split.
                string[] areas = { "17", "17+20", "17+18", "16+17+19+20", "Line16+17+18", "Line13+14+15+16+17+18", "2to1Mid", "2nd12", "Red", "Odd", "0+00" };
                // All eleven clicks go in one Do. With the default chip of 1 they make 11.00 on
                // both the bet and the table total.
                string shown = run.Do(string.Join("\n", areas.Select(a => "click " + a)) + "\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"11.00\"", shown);
                Assert.Contains("GameCanvas/TotOnTableTxt = \"On Table 11.00\"", shown);
                string chips = run.Show("ChipObj");
                // Each chip is a clone under its own area, so the path names the area it was
                // placed on.
                foreach (string area in areas)
                    Assert.Contains("GameBoard/Areas/" + area + "/ChipObj(Clone) [sprite ChipValue1]", chips);
            }
        }

        [Fact]
        public void UndoClearAndRebet()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Stakes: 1 on 5 with the default chip, 5 on Red with Chip2 and 25 on 2to1Top with
                // Chip3, 31 in all.
                run.Do("click 5\nclick Chip2\nclick Red\nclick Chip3\nclick 2to1Top\nwait 0.5");
                // Undo takes back only the last chip: 31 - 25 = 6.
                string shown = run.Do("click UndoBtn\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"6.00\"", shown);
                Assert.DoesNotContain("2to1Top/ChipObj", run.Show("ChipObj"));

                // Clear empties the board and shows REBET.
                shown = run.Do("click ClearBetBtn\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"0.00\"", shown);
                Assert.Contains("GameCanvas/RebetBtn/Label = \"REBET\"", shown);
                Assert.Equal("", run.Show("ChipObj"));

                // Rebet restores the bet as it stood just before Clear, after the undo, so 2to1Top
                // stays empty.
                shown = run.Do("click RebetBtn\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"6.00\"", shown);
                string chips = run.Show("ChipObj");
                Assert.Contains("Areas/5/ChipObj(Clone) [sprite ChipValue1]", chips);
                Assert.Contains("Areas/Red/ChipObj(Clone) [sprite ChipValue5]", chips);
                Assert.DoesNotContain("2to1Top", chips);
            }
        }

        [Fact]
        public void ThreeWheels_TheStakePlaysOnEachWheel()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                run.Do("click Chip2\nclick Red\nwait 0.5");
                // The wheel count multiplies the bet (5 x 3 = 15), while the table total stays at
                // the 5 on the board.
                string shown = run.Do("click Wheel3Btn");
                Assert.Contains("GameCanvas/WheelsBtn/CircleHolder/WheelsNumTxt = \"3\"", shown);
                Assert.Contains("GameCanvas/BetTxt = \"15.00\"", shown);
                Assert.Contains("On Table 5.00", run.Show("TotOnTableTxt"));

                // One result per wheel, listed in wheel order.
                run.Server.SetNext(GameId, "{\"Numbers\":[\"1\",\"2\",\"00\"]}");
                shown = run.Do("click SpinBtn\nwait 13");
                // 5 on red taken three times; red 1 pays 10, black 2 and 00 nothing
                Assert.Contains("GameCanvas/BalanceTxt = \"985.00\"", shown);
                Assert.Contains("GameCanvas/BalanceTxt = \"995.00\"", shown);
                Assert.Contains("GameCanvas/WinTxt = \"10.00\"", shown);
                // History lists the latest number first, so the third wheel's 00 is HistoryNum1
                // and the first wheel's 1 is HistoryNum3.
                string history = run.Show("History/HistoryNum");
                Assert.Contains("HistoryNum1 \"00\"", history);
                Assert.Contains("HistoryNum2 \"2\"", history);
                Assert.Contains("HistoryNum3 \"1\"", history);
            }
        }

        [Fact]
        public void Spin_PaysTheWinningAreas_ClearsLosingChipsAndUpdatesHistoryAndHotNumbers()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Stakes: 25 on 17, 5 on the corner, 5 on the second dozen, 1 on Red and 1 on 0,
                // 37 in all, so the balance drops to 1000 - 37 = 963.
                run.Do("click Chip3\nclick 17\nclick Chip2\nclick 16+17+19+20\nclick 2nd12\nclick Chip1\nclick Red\nclick 0\nwait 0.5");
                // 17 is not in the red list the board test uses, so Red loses, and so does 0.
                run.Server.SetNext(GameId, "{\"Numbers\":[\"17\"]}");
                string shown = run.Do("click SpinBtn\nwait 6.5");
                Assert.Contains("GameCanvas/BalanceTxt = \"963.00\"", shown);

                // The win counts up; the chips that won stay while it shows, the others are gone (none on 0)
                string chips = run.Show("ChipObj");
                Assert.Contains("Areas/17/ChipObj", chips);
                Assert.Contains("Areas/16+17+19+20/ChipObj", chips);
                Assert.Contains("Areas/2nd12/ChipObj", chips);
                Assert.DoesNotContain("Areas/Red/", chips);
                Assert.DoesNotContain("Areas/0/", chips);
                Assert.Contains("GameBoard/Highlights/Lit17 [sprite Highlight]", run.Show("Highlights"));

                // 25 x 36 on 17, 5 x 9 on the corner, 5 x 3 on the second dozen
                shown = run.Do("wait 2");
                Assert.Contains("GameCanvas/WinTxt = \"960.00\"", shown);
                Assert.Contains("WinOnBoard/BigWinImg [image BigWin", run.Show("BigWinImg"));
                shown = run.Do("wait 3.5");
                // The win is added once the count-up ends: 963 + 960 = 1923.
                Assert.Contains("GameCanvas/BalanceTxt = \"1923.00\"", shown);
                // When the round ends, the winning chips are cleared too and REBET is offered. 17
                // becomes both the latest history entry and the hottest number.
                Assert.Contains("GameCanvas/History/HistoryNum1 \"17\"", run.Show("HistoryNum1"));
                Assert.Contains("GameCanvas/HotCold/Hot1 = \"17\"", shown);
                Assert.Contains("GameCanvas/RebetBtn/Label = \"REBET\"", shown);
                Assert.Equal("", run.Show("ChipObj"));
            }
        }

        [Fact]
        public void Spin_OnADeviceWithCommaDecimals_TheServersBalanceReadsTheSame()
        {
            // The culture is set before the program starts and lasts until the run is disposed,
            // because the using blocks close in reverse order.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                run.Do("click Chip2\nclick Red\nwait 0.5");
                run.Server.SetNext(GameId, "{\"Numbers\":[\"1\"]}");
                // 5 on red, which pays 10; the server sends the balance as "1005.00"
                Assert.Contains("GameCanvas/BalanceTxt = \"1005,00\"", run.Do("click SpinBtn\nwait 12"));
            }
        }

        [Fact]
        public void Settings_SoundMusicAndVibrationSwitchesAreKept()
        {
            using (ProgramRun first = new ProgramRun())
            {
                Play(first);
                // While the settings panel is open, the button shows the close icon.
                Assert.Contains("SettBtn/Icon [image SettCloseIcon]", first.Do("click SettBtn\nwait 1\nshow SettBtn"));
                // One press on each switch writes "i1" for Sound, Music and Vibrate, and the file
                // is read right after.
                first.Do("click SoundSwitchBtn\nclick MusicSwitchBtn\nclick VibrateSwitchBtn");
                string prefs = Prefs(first);
                Assert.Contains("\"Sound\":\"i1\"", prefs);
                Assert.Contains("\"Music\":\"i1\"", prefs);
                Assert.Contains("\"Vibrate\":\"i1\"", prefs);
                Assert.Contains("SettBtn/Icon [image SettIcon]", first.Do("click SettBtn\nwait 1\nshow SettBtn"));

                // The i0 results below hold only if the restarted run starts from the prefs the
                // first run saved.
                using (ProgramRun again = first.Restart())
                {
                    Play(again);
                    // The switches start as saved, so one press turns each back on
                    again.Do("click SoundSwitchBtn\nclick MusicSwitchBtn\nclick VibrateSwitchBtn");
                    prefs = Prefs(again);
                    Assert.Contains("\"Sound\":\"i0\"", prefs);
                    Assert.Contains("\"Music\":\"i0\"", prefs);
                    Assert.Contains("\"Vibrate\":\"i0\"", prefs);
                }
            }
        }

        [Fact]
        public void Credits_AndTheNoticeOfAServerError_WithItsButton()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // A registered account is needed so its server balance can be set. Once logged in,
                // Open skips the guest button.
                run.RegisterAccount("alice", "secret");
                run.Login("alice", "secret");
                Play(run);
                string shown = run.Do("click MusicAndSoundCredBtn");
                Assert.Contains("CreditsMenu/CreditsTitle = \"Music and sound credits\"", shown);
                Assert.Contains("CreditsMenu/CreditsTitle (gone)", run.Do("click ExitCredBtn"));

                // The server refuses the spin: its message shows and the table comes back with the stake
                run.Do("click Chip3\nclick 17\nwait 0.5");
                // The server balance of 10 is below the 25 staked on 17, so the spin is refused.
                run.Server.SetBalance("alice", 10m);
                shown = run.Do("click SpinBtn\nwait 2");
                Assert.Contains("Notice/NoticeTitleTxt = \"Insufficient Funds\"", shown);
                Assert.Contains("Notice/NoticeCodeTxt = \"#2001\"", shown);
                // The shown balance is back at 1000 because no spin was charged.
                Assert.Contains("GameCanvas/BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("Notice/NoticeTitleTxt (gone)", run.Do("click NoticeActionBtn"));
                // The 25 on 17 survived the refusal, and 25 more on 18 makes the bet 50.
                Assert.Contains("GameCanvas/BetTxt = \"50.00\"", run.Do("click 18\nwait 0.5"));
            }
        }

        [Fact]
        public void ConnectionLostDuringASpin_NoticeAndTheTableComesBack()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                run.Do("click Chip2\nclick 17\nwait 0.5");
                // With the server stopped, the spin request fails outright, so the connection
                // notice appears rather than a refusal.
                run.Server.Stop();
                string shown = run.Do("click SpinBtn\nwait 3");
                Assert.Contains("Notice/NoticeTitleTxt = \"Connection Error\"", shown);
                Assert.Contains("Notice/NoticeCodeTxt = \"Error #0004\"", shown);
                // The stake goes back to the shown balance and the spin button reads SPIN again.
                Assert.Contains("GameCanvas/BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("GameCanvas/SpinBtn/Label \"SPIN\"", run.Show("SpinBtn"));
                run.Do("click NoticeActionBtn");
                // The 5 on 17 was kept, and 5 more on 18 makes the bet 10.
                Assert.Contains("GameCanvas/BetTxt = \"10.00\"", run.Do("click 18\nwait 0.5"));
            }
        }

        [Fact]
        public void TableLimits_ChipsStopAt500_ASpinPastTheBalanceIsRefusedAndTheTableStaysUsable()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Five clicks with Chip5 reach the 500 maximum, so Chip5 is 100. The sixth click,
                // on 18, is refused and leaves no chip there.
                string shown = run.Do("click Chip5\nclick 17\nclick 17\nclick 17\nclick 17\nclick 17\nclick 18\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"500.00\"", shown);
                Assert.DoesNotContain("Areas/18/", run.Show("ChipObj"));

                // 500 on each of three wheels is more than the balance: nothing is sent and chips can still be placed
                shown = run.Do("click Wheel3Btn\nclick SpinBtn\nwait 1");
                // No BalanceTxt line is printed because nothing is charged when no spin is sent.
                Assert.DoesNotContain("BalanceTxt", shown);
                // Undo takes one 100 off 17, leaving 400, and 1 on 18 makes 401. With three wheels
                // still chosen, the bet is 401 x 3 = 1203.
                shown = run.Do("click UndoBtn\nclick Chip1\nclick 18\nwait 0.5");
                Assert.Contains("GameCanvas/BetTxt = \"1203.00\"", shown);
                Assert.Contains("Areas/18/ChipObj", run.Show("ChipObj"));
            }
        }

        [Fact]
        public void Board_EachKindOfAreaLightsItsNumbersAndShowsItsOdds()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Each case gives the area pressed, the odds it shows while held and every
                // highlight name expected to light. Outside bets also light their own area name.
                var cases = new[]
                {
                    new { Area = "17", Odds = "(35 to 1)", Lit = new[] { "17" } },
                    new { Area = "00", Odds = "(35 to 1)", Lit = new[] { "00" } },
                    new { Area = "17+20", Odds = "(17 to 1)", Lit = new[] { "17", "20" } },
                    new { Area = "00+2", Odds = "(17 to 1)", Lit = new[] { "00", "2" } },
                    new { Area = "0+00+2", Odds = "(11 to 1)", Lit = new[] { "0", "00", "2" } },
                    new { Area = "Line16+17+18", Odds = "(11 to 1)", Lit = new[] { "16", "17", "18" } },
                    new { Area = "16+17+19+20", Odds = "(8 to 1)", Lit = new[] { "16", "17", "19", "20" } },
                    new { Area = "Line0+00+1+2+3", Odds = "(6 to 1)", Lit = new[] { "0", "00", "1", "2", "3" } },
                    new { Area = "Line13+14+15+16+17+18", Odds = "(5 to 1)", Lit = new[] { "13", "14", "15", "16", "17", "18" } },
                    new { Area = "2to1Mid", Odds = "(2 to 1)", Lit = new[] { "2to1Mid", "2", "5", "8", "11", "14", "17", "20", "23", "26", "29", "32", "35" } },
                    new { Area = "3rd12", Odds = "(2 to 1)", Lit = new[] { "3rd12", "25", "26", "27", "28", "29", "30", "31", "32", "33", "34", "35", "36" } },
                    new { Area = "Red", Odds = "(1 to 1)", Lit = new[] { "Red", "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" } },
                };
                foreach (var c in cases)
                {
                    // Press holds the touch down, so the odds and highlights show before any chip
                    // is placed.
                    run.Do("press " + c.Area + "\nwait 0.1");
                    string board = run.Show("GameBoard");
                    Assert.Contains("BetAreaAmmHold/OddsTxt \"" + c.Odds + "\"", board);
                    // Keeps the highlight lines and takes the name after "/Lit" up to the first
                    // space. For example, "GameBoard/Highlights/Lit17 [sprite Highlight]" gives
                    // 17.
                    string[] lit = board.Split('\n').Where(l => l.Contains("/Highlights/Lit")).Select(l => l.Substring(l.IndexOf("/Lit") + 4).Split(' ')[0]).ToArray();
                    // Both sides are sorted, so the listing order is ignored, but any missing or
                    // extra light fails the case.
                    Assert.Equal(c.Lit.OrderBy(s => s), lit.OrderBy(s => s));
                    // Releasing over the pressed area places a chip of 1 there.
                    run.Do("release\nwait 0.3");
                }
                // Each release placed a chip of 1; the stake shown is the one on the area under the finger
                Assert.Contains("GameCanvas/BetTxt = \"17.00\"", run.Do("click Chip2\nclick 17\nwait 0.3"));
                run.Do("press 17\nwait 0.1");
                // Held on 17, the panel shows that area's own stake: 1 from its case plus the 5
                // just placed, 6.
                Assert.Contains("BetAreaAmmHold/BetAreaTxt \"6.00\"", run.Show("BetAreaTxt"));
                // Dragged to where the touch rests ("Release"), letting go places nothing
                run.Do("release\nwait 0.3");
                // Dragging off the area and letting go leaves the bet unchanged, so no BetTxt line
                // is printed.
                Assert.DoesNotContain("BetTxt", run.Do("drag 17 54 648\nwait 0.3"));
            }
        }
    }
}
