/*
 * Drives the European roulette end to end through ProgramRun. Each test starts a fresh program,
 * reaches the table through the lobby with Open or Play, then sends console commands such as
 * click, press, drag, key and wait with Do. It checks the screen changes that Do returns or the
 * screen text that Show filters. Spin queues the server's landing number for game 104 before the
 * spin button is pressed, so every payout below follows from a known number. Chip places one
 * marker on the touch grid, and Lit reads which numbers and area indicators are lit. Balances
 * start from the guest's 1000.00 unless a test registers an account and sets its balance on the
 * server first.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The European roulette's jobs, each run from the program's start through the console, and the table rules they rest on.</summary>
    public class EuropeanRouletteTests
    {
        /// <summary>
        /// The game's id on the server: Spin queues replies under it, and both the stat upload and
        /// the prefs key AdBets104 carry it.
        /// </summary>
        const int GameId = 104;

        /// <summary>From the lobby (as a guest, or logged in already) to the game's splash.</summary>
        static string Open(ProgramRun run, bool guest = true)
        {
            // Only a guest picks free play first; a logged-in run is already past that lobby step.
            // The lobby's advert is then closed, and the game is found by searching All Games for
            // European.
            if (guest) run.Do("click FreeplayBtn\nwait 1");
            return run.Do("click Advert/AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search European\nwait 1\n" +
                "click AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 3\nclick PlayBtn\nwait 1");
        }

        /// <summary>Opens the game and waits past the splash; the first-run tutorial is closed.</summary>
        static void Play(ProgramRun run, bool guest = true)
        {
            Open(run, guest);
            // Six seconds carry the run past the splash, and Back_Btn then closes the tutorial
            // that the open test shows over the table.
            run.Do("wait 6\nclick Back_Btn\nwait 1");
        }

        /// <summary>Holds the pointer on a spot of the table until the marker rests there, then lets go.</summary>
        static string Chip(ProgramRun run, string spot)
        {
            // The 0.2 second hold lets the marker rest on the spot before release places the chip.
            // The last second lets the bet and credit texts update, and tests check the changes
            // returned here.
            return run.Do("press " + spot + "\nwait 0.2\nrelease\nwait 1");
        }

        /// <summary>Spins with the server's next landing number set; waits for the round to end.</summary>
        static string Spin(ProgramRun run, int landing)
        {
            // The reply is queued before the tap so that this round uses it; a landing of 17
            // queues the body {"Landing":17}. Twelve seconds cover the wheel and the payout.
            run.Server.SetNext(GameId, "{\"Landing\":" + landing + "}");
            return run.Do("click Spin_Btn\nwait 12");
        }

        /// <summary>The numbers lit on the table and the lit area indicators, as the screen shows them.</summary>
        static string Lit(ProgramRun run)
        {
            // The pattern strips the Num_Indis/Indi prefix of number indicators and a trailing
            // /Indi of area indicators, so Touch_Grid/Num_Indis/Indi17 gives 17 and
            // Touch_Grid/Lines/Line_4/Indi gives Lines/Line_4. The lazy match up to the space
            // keeps each name to one entry, and the names are joined in screen order.
            return string.Join(" ", Regex.Matches(run.Show("[sprite Lit]"), @"Touch_Grid/(?:Num_Indis/Indi)?(\S+?)(?:/Indi)? ").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void Open_FromTheLobby_SplashPlayOpensTheTableWithTheBalance()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Open(run);
                // The splash waits on its play button before the table opens.
                Assert.Contains("SplashScreen/Play_Btn [sprite Play_Up]", run.Show("SplashScreen"));

                // A guest starts with 1000.00 credits and a table maximum of 500.00.
                string shown = run.Do("click Play_Btn\nwait 1");
                Assert.DoesNotContain("Play_Btn", run.Show("SplashScreen"));
                Assert.Contains("Camera/TopBar/Credits_Num = \"1000.00\"", shown);
                Assert.Contains("MaxBet_Txt \"MAX    500.00\"", run.Show("MaxBet"));
                // The first-run tutorial opens over the table
                Assert.Contains("TutorialMenu/Tut_Txt \"1. Select the bet amount.\"", run.Show("TutorialMenu"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void ChipSize_AddAndMinusStepThroughTheCoinSizesBothWays()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Two steps up from the first size reach 5, and one step down returns to 2.
                Assert.Contains("BetChip_Obj/BetAmm = \"5\"", run.Do("click AddBet_Btn\nclick AddBet_Btn"));
                Assert.Contains("Bet_Obj/BetChip_Obj/BetChip_5 [sprite Chip_5]", run.Show("Bet_Obj"));
                Assert.Contains("BetChip_Obj/BetAmm = \"2\"", run.Do("click MinusBet_Btn"));
                // Two steps down from 2 give 20, so the sizes wrap at the small end.
                Assert.Contains("BetChip_Obj/BetAmm = \"20\"", run.Do("click MinusBet_Btn\nclick MinusBet_Btn"));
                // One step up from 20 wraps back to 1.
                Assert.Contains("BetChip_Obj/BetAmm = \"1\"", run.Do("click AddBet_Btn"));
                // The marker carries the chosen size
                run.Do("press Num_1\nwait 0.2");
                // Pressing without release shows the marker carrying the current size of 1.
                Assert.Contains("TouchBox/TouchBetchip/TouchBetChipAmm \"1\"", run.Show("TouchBetchip"));
            }
        }

        [Fact]
        public void Chips_DraggedMarkerPlacesWhereReleased_UndoAndClearGiveTheCreditsBack()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // One column to the right of 14 is 17 (a column is 129 pixels wide)
                run.Do("press Num_14\nwait 0.1\ndrag Num_14 129 0\nwait 0.2");
                // Before release, only the spot under the dragged marker is lit.
                Assert.Equal("17", Lit(run));
                // Releasing places one 1.00 chip on 17: the bet rises to 1.00, the credits fall to
                // 999.00 and the spin button appears.
                string shown = run.Do("release\nwait 1");
                Assert.Contains("Camera/TopBar/Bet_Num = \"1.00\"", shown);
                Assert.Contains("Camera/TopBar/Credits_Num = \"999.00\"", shown);
                Assert.Contains("Menu/Spin_Btn/Txt = \"SPIN\"", shown);

                // The size steps to 2, so 17 and Red each take 2, giving a bet of 1 + 2 + 2 =
                // 5.00.
                run.Do("click AddBet_Btn");
                Chip(run, "Num_17");
                shown = Chip(run, "Red");
                Assert.Contains("Camera/TopBar/Bet_Num = \"5.00\"", shown);
                // The second chip on 17 joins the first
                Assert.Contains("BetChips_Home/BetChip_Field#1/BetAmm \"3\"", run.Show("BetChips_Home"));

                // Undo takes back only the last chip, the 2 on Red: 995 + 2 = 997.00.
                shown = run.Do("click Undo_Btn\nwait 1");
                Assert.Contains("Camera/TopBar/Credits_Num = \"997.00\"", shown);
                // Clear returns every chip still down, which restores 1000.00 and removes the spin
                // button along with the chips.
                shown = run.Do("click Clear_Btn\nwait 1");
                Assert.Contains("Camera/TopBar/Credits_Num = \"1000.00\"", shown);
                Assert.DoesNotContain("BetAmm", run.Show("BetChips_Home"));
                Assert.DoesNotContain("Spin_Btn", run.Show("Menu"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Spin_TheServersNumberPaysTheBetsCoveringIt_RebetPlacesTheStakeAgain()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // Two steps up make the size 5, so Red and the 16-17 split take 5 each and the
                // credits stand at 990.
                run.Do("click AddBet_Btn\nclick AddBet_Btn");
                Chip(run, "Red");
                Chip(run, "Num_16_17");
                // 17 is black: the split pays 17 to 1 (90 back on 5), Red loses
                string shown = Spin(run, 17);
                Assert.Contains("WinAmmTxt = \"90.00\"", shown);
                // 990 + 90 = 1080.00.
                Assert.Contains("Camera/TopBar/Credits_Num = \"1080.00\"", shown);
                Assert.Contains("CamHolder/Main Camera/WinLooseTxt [sprite WinTxt]", run.Show("WinLooseTxt"));
                // The winning chip stays on the table, the losing one is taken
                Assert.Single(Regex.Matches(run.Show("BetChips_Home"), "BetAmm \"5\""));

                // Rebet takes the last round's full stake of 10 again (1080 − 10 = 1070.00), and
                // two 5 chips then stand on the table.
                shown = run.Do("click Rebet_Btn\nwait 2");
                Assert.Contains("Camera/TopBar/Credits_Num = \"1070.00\"", shown);
                Assert.Equal(2, Regex.Matches(run.Show("BetChips_Home"), "BetAmm \"5\"").Count);
                // 3 is red, so Red pays even money and returns 10 on 5: 1070 + 10 = 1080.00. The
                // split loses.
                shown = Spin(run, 3);
                Assert.Contains("WinAmmTxt = \"10.00\"", shown);
                Assert.Contains("Camera/TopBar/Credits_Num = \"1080.00\"", shown);
                // The spins are counted for the advert milestones where the next start reads them
                Assert.Contains("\"AdBets104\":\"i2\"", File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json")));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void Spin_OnADeviceWithADecimalComma_TheServersBalancesReadTheSame()
        {
            // DeviceCulture sets a German culture for the block, so the balance shows with a
            // decimal comma while the server's 1000.5 must still read as one thousand and a half.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                run.Server.SetBalance("alice", 1000.5m);
                run.Login("alice", "secret");
                Play(run, false);
                Assert.Contains("Camera/TopBar/Credits_Num \"1000,50\"", run.Show("Credits_Num"));
                Chip(run, "Num_17");
                // A 1 chip on 17 that lands on 17 pays 35 to 1 plus the stake: 999,50 + 36 =
                // 1035,50.
                Assert.Contains("Camera/TopBar/Credits_Num = \"1035,50\"", Spin(run, 17));
            }
        }

        [Fact]
        public void History_EachLandingNumberGetsAMarker_ALossShowsNoWin()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                Chip(run, "Num_17");
                // A landing of 0 misses 17, so the first history marker reads 0, the loss sprite
                // shows, no win amount appears and the chip is taken.
                string shown = Spin(run, 0);
                Assert.Contains("PreviousWinHolder/PreviousWin/Txt = \"0\"", shown);
                Assert.Contains("CamHolder/Main Camera/WinLooseTxt [sprite LooseTxt]", run.Show("WinLooseTxt"));
                Assert.DoesNotContain("WinAmmTxt", run.Show("WinAmmTxt"));
                Assert.DoesNotContain("BetAmm", run.Show("BetChips_Home"));

                Chip(run, "Num_17");
                Spin(run, 32);
                // Markers are numbered in landing order, with the earlier spin first.
                string history = run.Show("PreviousWin");
                Assert.Contains("PreviousWinHolder/PreviousWin#1/Txt \"0\"", history);
                Assert.Contains("PreviousWinHolder/PreviousWin#2/Txt \"32\"", history);
            }
        }

        [Fact]
        public void Settings_SoundMusicAndVibrateSwitchOffAndStaySoWhenTheGameIsOpenedAgain()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                run.Do("click Settings_Btn\nwait 1");
                Assert.Contains("SettingsMenu/Sound_Btn/Icon [sprite SoundOn]", run.Show("SettingsMenu"));
                // Each tap switches its setting off, and the icon sprite follows.
                run.Do("click Sound_Btn\nclick Music_Btn\nclick Vibrate_Btn");
                string settings = run.Show("SettingsMenu");
                Assert.Contains("Sound_Btn/Icon [sprite SoundOff]", settings);
                Assert.Contains("Music_Btn/Icon [sprite MusicOff]", settings);
                Assert.Contains("Vibrate_Btn/Icon [sprite VibrateOff]", settings);
                run.Do("click Back_Btn\nwait 1");
                Assert.DoesNotContain("SettingsMenu", run.Show("MiniMenu"));

                // Escape leaves for the lobby and PlayBtn reopens the game. Eight seconds pass the
                // splash, and Back_Btn closes the tutorial before the settings are read again from
                // what was kept.
                run.Do("key Escape\nwait 1\nclick PlayBtn\nwait 8\nclick Back_Btn\nwait 1\nclick Settings_Btn\nwait 1");
                settings = run.Show("SettingsMenu");
                Assert.Contains("Sound_Btn/Icon [sprite SoundOff]", settings);
                Assert.Contains("Music_Btn/Icon [sprite MusicOff]", settings);
                // A further tap turns music back on.
                run.Do("click Music_Btn");
                Assert.Contains("Music_Btn/Icon [sprite MusicOn]", run.Show("SettingsMenu"));
            }
        }

        [Fact]
        public void Tutorial_ArrowsAndSwipeTurnItsPages()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                // The tutorial reopens from the settings menu on its first page.
                run.Do("click Settings_Btn\nwait 1\nclick Tut_Btn\nwait 1");
                Assert.Contains("Tut_Img [sprite Tut_1]", run.Show("TutorialMenu"));
                Assert.Contains("Tut_Txt = \"2. Press and hold to select where to place bet.\"", run.Do("click RightArr"));
                // Two more arrows reach the fourth and last page, which carries the UNDO label and
                // no right arrow.
                string shown = run.Do("click RightArr\nclick RightArr");
                Assert.Contains("Tut_4Txt/TutUndo_Txt = \"UNDO\"", shown);
                Assert.DoesNotContain("RightArr", run.Show("TutorialMenu"));
                // A swipe to the right goes back a page
                Assert.Contains("Tut_Txt = \"3. Press Spin to start the Roulette spin.\"", run.Do("drag TutSwipe 100 0"));
                // Back closes only the tutorial; the settings menu stays open.
                run.Do("click Back_Btn\nwait 1");
                Assert.DoesNotContain("TutorialMenu", run.Show("MiniMenu"));
                Assert.Contains("SettingsMenu/Tut_Btn", run.Show("MiniMenu"));
            }
        }

        [Fact]
        public void Notices_AServerErrorShowsItsHeaderContentAndCodeWithContinue()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                run.Login("alice", "secret");
                Play(run, false);
                Chip(run, "Num_17");
                // The balance falls to zero on the server after the chip is placed, so the spin
                // itself is refused with error 1001.
                run.Server.SetBalance("alice", 0m);
                string shown = run.Do("click Spin_Btn\nwait 5");
                // The notice joins the header, the content and the code with line breaks.
                Assert.Contains("Notice_Info = \"Insufficient Credits:\\nYou do not have enough credits for this bet.\\nError #1001\"", shown);
                Assert.Contains("MiniMenu/Continue_Btn/Txt = \"Continue\"", shown);

                // Continue reloads the table beside the lobby, which the game then registers with again
                run.Server.SetBalance("alice", 50m);
                shown = run.Do("click Continue_Btn\nwait 8");
                Assert.Contains("Credits_Num = \"50.00\"", shown);
                Assert.DoesNotContain("Notice_Info", run.Show("Notice_Info"));
            }
        }

        [Fact]
        public void Notices_AConnectionErrorInTheSplash_ContinueLeadsBackToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // This follows the same path as Open but stops before PlayBtn, so the server can
                // be stopped before the game's first request.
                run.Do("click FreeplayBtn\nwait 1\nclick Advert/AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search European\nwait 1\n" +
                    "click AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 3");
                run.Server.Stop();
                string shown = run.Do("click PlayBtn\nwait 8");
                Assert.Contains("Notice_Info = \"Connection Error:\\nPlease ensure that you are connected to the internet.\\nError #0004\"", shown);
                run.Do("click Continue_Btn\nwait 1");
                // An empty Show of Camera/ means no part of the table remains on screen.
                Assert.Equal("", run.Show("Camera/"));
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void Escape_LeavesForTheLobbyAndUploadsThePlaytime()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                string shown = run.Do("key Escape\nwait 1");
                Assert.Contains("Camera/TopBar/Credits_Num (gone)", shown);
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
                // The upload is matched by the game id as text and by a cr_playtime stat.
                Assert.Contains(run.Server.StatUploads, u => u.GameId == "104" && u.Stats.Any(s => s.Key == "cr_playtime"));
            }
        }

        [Fact]
        public void Adverts_ABigWinShowsAnAdvertWhenTheRoundEnds_TheTableWaitsUntilItIsClosed()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                Chip(run, "Num_17");
                string shown = Spin(run, 17);
                // A 1 chip on 17 that lands on 17 wins 36.00, and this win shows the big-win
                // sprite.
                Assert.Contains("WinAmmTxt = \"36.00\"", shown);
                Assert.Contains("CamHolder/Main Camera/WinLooseTxt [sprite BigWinTxt]", run.Show("WinLooseTxt"));
                // The ad request is matched by its event string exactly as written.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "2451198E-F92A-4A82-9051-0BCB278ACE7D");
                Assert.Contains("AdController/AdImage [button] [rawimage", run.Show("AdController"));

                // While the advert is open, a chip on 5 changes no credits.
                Assert.DoesNotContain("Credits_Num", Chip(run, "Num_5"));
                run.Do("click AdController/AdClose");
                Assert.DoesNotContain("rawimage", run.Show("AdController"));
                // After the advert is closed, the same chip goes down: 999 + 36 − 1 = 1034.00.
                Assert.Contains("Camera/TopBar/Credits_Num = \"1034.00\"", Chip(run, "Num_5"));
            }
        }

        [Fact]
        public void BetAreas_LightTheNumbersTheyCover()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                string[][] areas =
                {
                    new[] { "Num_0", "0" },
                    new[] { "Num_16_17", "16 17" },
                    new[] { "Num_0_1_2", "0 1 2" },
                    new[] { "Num_1_4_2_5", "1 2 4 5" },
                    new[] { "Line_4", "10 11 12 Lines/Line_4" },
                    new[] { "Line_1_2", "1 2 3 4 5 6 Lines/Line_1 Lines/Line_2" },
                    new[] { "Line_0_1_2_3", "0 1 2 3 Lines/Line_1" },
                    new[] { "2nd12", "13 14 15 16 17 18 19 20 21 22 23 24 2nd12" },
                    new[] { "2To1_Top", "3 6 9 12 15 18 21 24 27 30 33 36 2To1_Top" },
                    new[] { "Red", "1 3 5 7 9 12 14 16 18 19 21 23 25 27 30 32 34 36 Red" },
                    new[] { "EVEN", "2 4 6 8 10 12 14 16 18 20 22 24 26 28 30 32 34 36 EVEN" },
                };
                // Each area is held so its lit numbers can be read, then released before the next
                // one. Areas wider than one number also light their own indicator, and the 0-1-2-3
                // area also lights Line_1.
                foreach (string[] area in areas)
                {
                    run.Do("press " + area[0] + "\nwait 0.2");
                    Assert.Equal(area[1], Lit(run));
                    run.Do("release\nwait 0.2");
                }
                // After the last release nothing stays lit.
                Assert.Equal("", Lit(run));
            }
        }

        [Fact]
        public void Credits_EveryChipAndSpinTheBalanceCoversIsTaken_AChipItDoesNotIsRefused()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                run.Server.SetBalance("alice", 40m);
                run.Login("alice", "secret");
                Play(run, false);
                // Three steps up make the size 10, so three chips on 1 take 30 of the 40 and leave
                // 10.00.
                run.Do("click AddBet_Btn\nclick AddBet_Btn\nclick AddBet_Btn");
                Chip(run, "Num_1");
                Chip(run, "Num_1");
                string shown = Chip(run, "Num_1");
                Assert.Contains("Camera/TopBar/Credits_Num = \"10.00\"", shown);
                Spin(run, 0);
                // The spin on 0 loses all 30, and the server's balance matches the 10 the table
                // showed.
                Assert.Equal(10m, run.Server.GetBalance("alice"));

                // A stake smaller than the last one spins though the credits left are below the last stake
                run.Do("click MinusBet_Btn");
                // One step down makes the size 5, which leaves 5.00.
                Assert.Contains("Camera/TopBar/Credits_Num = \"5.00\"", Chip(run, "Num_1"));
                // This spin puts the second history marker at 0.
                Assert.Contains("PreviousWin#2/Txt = \"0\"", Spin(run, 0));
                Assert.Equal(5m, run.Server.GetBalance("alice"));

                // Back at size 10, a chip larger than the 5 credits left is refused with error
                // 1001, and the credits text does not change.
                run.Do("click AddBet_Btn");
                shown = Chip(run, "Num_1");
                Assert.Contains("Notice_Txt = \"You do not have enough credits to initiate the transaction. Error #1001\"", shown);
                Assert.DoesNotContain("Credits_Num", shown);
            }
        }
    }
}
