/*
 * Runs the 3-D video poker through the program from lobby to table and checks what each press
 * shows. The test server is primed with the cards for each deal, draw or double-up. Open registers
 * or plays for free, Play searches the lobby and downloads and starts the game, and Open then
 * waits out the splash and by default taps the three tutorial steps away. Next must be called
 * before each Deal, Draw or Double, because the server answers the next request with the queued
 * cards. FullHouse chains a deal and a draw that leave a win of 9 a coin, which the double-up and
 * big-win tests build on.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// The 3-D video poker (009_SimpleJSON), each job from the program's start through the console; then the client's
    /// rules the jobs rest on. Cards are [suit, rank] with suits 0 hearts, 1 diamonds, 2 clubs, 3 spades and ranks
    /// 1 (ace) .. 13 (king). A card shows its face (Rank, Suit) or its Back, whichever side is turned to the camera;
    /// the paytable drum shows the rows turned to the camera, row k being PaytableIndex k - 1.
    /// </summary>
    public class VideoPoker3DTests
    {
        /// <summary>
        /// Id under which the cards are queued on the server.
        /// </summary>
        const int GameId = 109;
        /// <summary>
        /// Event string the server must log as an advert request after a big win.
        /// </summary>
        const string BigWinEvent = "2451198E-F92A-4A82-9051-0BCB278ACE7D";

        /// <summary>Logs in (as 'user' with 'balance', or for free), opens the game from the lobby and waits out the splash.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m, bool skipTutorial = true)
        {
            ProgramRun run = new ProgramRun();
            if (user != null)
            {
                run.RegisterAccount(user, "secret");
                // The balance is set before login, so the game registers with it; a balance of 0
                // makes the first deal refused.
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            else
                run.Do("click FreeplayBtn\nwait 1");
            // Play's output is not used here; the wait covers the splash.
            Play(run);
            run.Do("wait 4");
            if (skipTutorial)
                run.Do("click TutorialTap\nclick TutorialTap\nclick TutorialTap");
            return run;
        }

        static string Play(ProgramRun run)
        {
            // AdClose first closes any lobby advert; the search's first grid icon is taken as the
            // game.
            return run.Do("click AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search Video Poker 3D\nwait 1\n" +
                "click AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5\nclick PlayBtn\nwait 1");
        }

        static void Next(ProgramRun run, string cards)
        {
            // Wraps the card list as the reply's Cards array: five cards for a deal, only the
            // replacements for a draw.
            run.Server.SetNext(GameId, "{\"Cards\":" + cards + "}");
        }

        /// <summary>Deals K K K 5 9, holds the kings and draws 5 5: a full house, which pays 9 a coin.</summary>
        static string FullHouse(ProgramRun run)
        {
            // Kings of hearts, diamonds and clubs, the 5 of spades and the 9 of hearts.
            Next(run, "[[0,13],[1,13],[2,13],[3,5],[0,9]]");
            run.Do("click Deal\nwait 3\nclick Cards/Card0\nclick Cards/Card1\nclick Cards/Card2");
            // The unheld Card3 and Card4 become the 5 of diamonds and the 5 of clubs, giving K K K
            // 5 5.
            Next(run, "[[1,5],[2,5]]");
            return run.Do("click Draw\nwait 4");
        }

        /// <summary>The drum's rows turned to the camera, e.g. "4 5 6 7".</summary>
        static string Rows(ProgramRun run)
        {
            // Each hand line's third path segment is "RowN"; dropping its first three letters
            // leaves N, so "Row6" gives "6".
            return string.Join(" ", run.Show("Paytable/Row").Split('\n').Where(l => l.Contains("/Hand ")).Select(l => l.Split('/')[2].Substring(3)));
        }

        static string Prefs(ProgramRun run)
        {
            // Reads the preferences file the program writes into this run's data folder, so the
            // saved switches can be checked as text.
            return File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json"));
        }

        [Fact]
        public void Open_SplashThenTheTableWithTheBalance()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click FreeplayBtn\nwait 1");
                Play(run);
                Assert.Contains("VideoPoker3DSplash/Title \"Video Poker 3D\"", run.Show("Splash"));
                // While the splash shows, nothing on the table is shown.
                Assert.Equal("", run.Show("Table/"));
                string shown = run.Do("wait 3");
                Assert.Contains("VideoPoker3DSplash/Title (gone)", shown);
                Assert.Contains("Panel/Balance = \"1000\"", shown);
                Assert.Contains("Panel/BetText = \"1\"", shown);
                // All five cards show their back before the first deal.
                Assert.Equal(5, run.Show("Table/Cards/").Split('\n').Count(l => l.EndsWith("[sprite card back]")));
                Assert.Contains("DealBase/Deal/Glow [sprite deal glow]", run.Show("Glow"));
                // Only Deal glows, since Draw needs a dealt hand.
                Assert.DoesNotContain("Draw/Glow", run.Show("Glow"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void BetUpAndDown_ChangesTheDisplaySpriteAndPaytable_WithinItsLimits()
        {
            using (ProgramRun run = Open())
            {
                // At bet 1 minus has no glow, as the bet cannot go lower.
                Assert.DoesNotContain("BetMinus/Glow", run.Show("Glow"));
                string shown = run.Do("click BetPlus\nclick BetPlus\nwait 1");
                Assert.Contains("Panel/BetText = \"3\"", shown);
                // Row2 is PaytableIndex 1, which pays 2 a coin, so at bet 3 it shows 6.
                Assert.Contains("Paytable/Row2/Pays = \"6\"", shown);
                // The slab's sprite counts from 0: bet 3 shows bet2.
                Assert.Contains("BetSlab/Number [sprite bet2]", run.Show("BetSlab/Number"));

                // The top bet turns + off, a further + changes nothing
                run.Do("click BetPlus\nclick BetPlus\nclick BetPlus\nwait 1");
                Assert.Contains("BetText \"5\"", run.Show("BetText"));
                Assert.DoesNotContain("BetPlus/Glow", run.Show("Glow"));
                shown = run.Do("click BetMinus\nwait 1");
                Assert.Contains("Panel/BetText = \"4\"", shown);
                // Bet 4 shows bet3, and below the top the plus glows again.
                Assert.Contains("BetSlab/Number [sprite bet3]", run.Show("BetSlab/Number"));
                Assert.Contains("BetPlus/Glow", run.Show("Glow"));
            }
        }

        [Fact]
        public void Deal_HoldAndDraw_PaysByThePaytable_AndTheDrumTurnsToTheWonRow()
        {
            using (ProgramRun run = Open())
            {
                Next(run, "[[0,13],[1,13],[2,13],[3,5],[0,9]]");
                string shown = run.Do("click Deal\nwait 3");
                // The deal takes the bet of 1: 1000 - 1 = 999.
                Assert.Contains("Panel/Balance = \"999\"", shown);
                string cards = run.Show("Table/Cards/");
                Assert.Contains("Card0/Rank [sprite K]", cards);
                Assert.Contains("Card3/Rank [sprite 5]", cards);
                // Card [3,5] reads as rank 5 with suit 3, spades.
                Assert.Contains("Card3/Suit [sprite spades]", cards);
                Assert.Contains("DrawBase/Draw/Glow", run.Show("Glow"));
                Assert.DoesNotContain("Deal/Glow", run.Show("Glow"));

                // A tap holds a card, a second lets it go
                run.Do("click Cards/Card0\nclick Cards/Card1\nclick Cards/Card2\nclick Cards/Card4");
                Assert.Contains("Card4/Held [sprite held]", run.Show("Held"));
                run.Do("click Cards/Card4");
                // Card4 was held and let go, which leaves three cards held.
                Assert.Equal(3, run.Show("Held").Split('\n').Count(l => l.Contains("[sprite held]")));

                // Before the draw the drum does not show row 6.
                Assert.DoesNotContain("6", Rows(run));
                Next(run, "[[1,5],[2,5]]");
                shown = run.Do("click Draw\nwait 4");
                // A full house pays 9 a coin, and the bet is 1.
                Assert.Contains("Panel/Win = \"9\"", shown);
                cards = run.Show("Table/Cards/");
                Assert.Contains("Card0/Rank [sprite K]", cards);
                // The held kings stay, and the draw puts [1,5] in Card3, a diamond.
                Assert.Contains("Card3/Suit [sprite diamonds]", cards);
                Assert.Contains("Card4/Rank [sprite 5]", cards);
                Assert.Equal("", run.Show("Held"));
                // The drum turns to the won hand's row. A full house is row 6 (PaytableIndex 5),
                // and row 1 leaves view.
                Assert.Contains("6", Rows(run));
                Assert.DoesNotContain("1", Rows(run));
                Assert.Contains("Row6/Hand \"Full House\"", run.Show("Row6/Hand"));
                Assert.Contains("CollectBase/Collect/Glow", run.Show("Glow"));
                // A win offers either collect or double.
                Assert.Contains("DoubleBase/Double/Glow", run.Show("Glow"));
            }
        }

        [Fact]
        public void DoubleUp_PickAHigherCard_ThenCollect_IsABigWin()
        {
            using (ProgramRun run = Open("amy"))
            {
                FullHouse(run);
                // The dealer's 4 shows; the player's four cards lie face down
                Next(run, "[[0,4],[1,9],[2,2],[3,7],[0,12]]");
                run.Do("click Double\nwait 3");
                string cards = run.Show("Table/Cards/");
                Assert.Contains("Card0/Rank [sprite 4]", cards);
                Assert.Equal(4, cards.Split('\n').Count(l => l.EndsWith("[sprite card back]")));

                // Card1 is the 9 of diamonds, higher than 4, so the win of 9 doubles to 18 and
                // every card turns face up.
                string shown = run.Do("click Cards/Card1\nwait 3");
                Assert.Contains("Panel/Win = \"18\"", shown);
                Assert.Contains("Card1/Rank [sprite 9]", run.Show("Card1/Rank"));
                Assert.DoesNotContain("[sprite card back]", run.Show("Table/Cards/"));

                // 18 is ten times the bet or more: the big win shows as it is collected
                shown = run.Do("click Collect\nwait 1");
                // Collect pays the 18 into the balance, 999 + 18 = 1017, on the server as well.
                Assert.Contains("Panel/Balance = \"1017\"", shown);
                Assert.Contains("Panel/BigWin [image big win]", run.Show("BigWin"));
                Assert.Equal(1017m, run.Server.GetBalance("amy"));
                run.Do("wait 3");
                // Three seconds later the big-win image is gone.
                Assert.Equal("", run.Show("BigWin"));
                Assert.Contains(run.Server.AdRequests, a => a.Event == BigWinEvent);
                // The round is over and Deal glows again.
                Assert.Contains("Deal/Glow", run.Show("Glow"));
            }
        }

        [Fact]
        public void DoubleUp_ALowerCardLosesTheWin_AndTheRoundEnds()
        {
            using (ProgramRun run = Open("bob"))
            {
                FullHouse(run);
                // The dealer shows a queen (12), and the picked Card3 is the 7 of spades.
                Next(run, "[[0,12],[1,9],[2,2],[3,7],[0,1]]");
                run.Do("click Double\nwait 3");
                string shown = run.Do("click Cards/Card3\nwait 3");
                // 7 is lower than 12, so the 9 is lost, the win drops to 0 and the round ends with
                // no collect.
                Assert.Contains("Panel/Win = \"0\"", shown);
                Assert.Contains("Deal/Glow", run.Show("Glow"));
                Assert.DoesNotContain("Collect/Glow", run.Show("Glow"));
                // Nothing is paid, so only the 1-coin bet is gone.
                Assert.Equal(999m, run.Server.GetBalance("bob"));
            }
        }

        [Fact]
        public void DraggingTheDrum_TurnsItsRows()
        {
            using (ProgramRun run = Open())
            {
                // At rest the drum shows row 1.
                Assert.Contains("1", Rows(run));
                // 500 pixels up turn the drum by 180 degrees: five rows on
                run.Do("drag Paytable 0 500\nwait 1");
                Assert.Contains("6", Rows(run));
                Assert.DoesNotContain("1", Rows(run));
                // Dragging back the same distance returns to row 1.
                run.Do("drag Paytable 0 -500\nwait 1");
                Assert.Contains("1", Rows(run));
                Assert.DoesNotContain("6", Rows(run));
            }
        }

        [Fact]
        public void Options_SoundAndMusicSwitches_AndTheHelpPages()
        {
            using (ProgramRun run = Open())
            {
                // Opening the options shows the first help page and hides the options button's
                // label.
                string shown = run.Do("click OptionsButton");
                Assert.Contains("Help/Page1 = \"Choose your bet", shown);
                Assert.Contains("OptionsButton/Label (gone)", shown);

                run.Do("click SoundSwitch\nclick MusicSwitch");
                Assert.Contains("SoundSwitch [button] [image sound off]", run.Show("SoundSwitch"));
                Assert.Contains("MusicSwitch [button] [image music off]", run.Show("MusicSwitch"));
                // Each switch is saved to the preferences at once, as the string "sFalse" or
                // "sTrue".
                Assert.Contains("\"SoundOn\":\"sFalse\"", Prefs(run));
                Assert.Contains("\"MusicOn\":\"sFalse\"", Prefs(run));
                run.Do("click SoundSwitch");
                Assert.Contains("SoundSwitch [button] [image sound on]", run.Show("SoundSwitch"));
                Assert.Contains("\"SoundOn\":\"sTrue\"", Prefs(run));

                // Three forward presses end on page 3, whose dot is marked current; one press back
                // returns to page 2.
                shown = run.Do("click NextPage\nclick NextPage\nclick NextPage");
                Assert.Contains("Help/Page3 = \"After a win, COLLECT it or DOUBLE", shown);
                Assert.Contains("Help/Dot3 [image page current]", run.Show("Dot3"));
                shown = run.Do("click PreviousPage");
                Assert.Contains("Help/Page2 = \"Tap the cards to hold", shown);

                // While the options are open the table takes no press
                Assert.DoesNotContain("Balance", run.Do("click Deal\nwait 3"));
                shown = run.Do("click OptionsBack");
                Assert.Contains("Help/Page2 (gone)", shown);
                // Once the options close, the deal goes through and takes the bet: 999.
                Assert.Contains("Panel/Balance = \"999\"", run.Do("click Deal\nwait 3"));
            }
        }

        [Fact]
        public void Tutorial_OnTheFirstRunOnly_SteppedByTaps()
        {
            using (ProgramRun run = Open(skipTutorial: false))
            {
                // Opened without the taps, so the tutorial waits at step 1.
                Assert.Contains("VideoPoker3DTutorial/Step1 \"Press DEAL to deal five cards\"", run.Show("Tutorial"));
                Assert.Contains("Step2 = \"Tap the cards you want to keep", run.Do("click TutorialTap"));
                Assert.Contains("Step3 = \"Drag the paytable drum", run.Do("click TutorialTap"));
                // The third tap ends the tutorial.
                Assert.Contains("Step3 (gone)", run.Do("click TutorialTap"));
                Assert.Equal("", run.Show("VideoPoker3DTutorial"));

                // How to play shows it again
                Assert.Contains("Step1 = \"Press DEAL", run.Do("click HowToPlay"));

                // The restarted run must not show the tutorial again, so its completion has to be
                // remembered between runs.
                using (ProgramRun again = run.Restart())
                {
                    again.Do("click FreeplayBtn\nwait 1");
                    Play(again);
                    again.Do("wait 4");
                    // Free play starts again at 1000.
                    Assert.Contains("Panel/Balance \"1000\"", again.Show("Balance"));
                    Assert.Equal("", again.Show("VideoPoker3DTutorial"));
                }
            }
        }

        [Fact]
        public void ARefusedDeal_ShowsTheErrorDialog_WhoseButtonReloadsTheGame()
        {
            // A balance of 0 makes the server refuse the first deal's bet.
            using (ProgramRun run = Open("cy", 0m))
            {
                string shown = run.Do("click Deal\nwait 3");
                // The refusal's header and code fill the error dialog.
                Assert.Contains("ErrorHeader = \"Insufficient Balance\"", shown);
                Assert.Contains("ErrorCode = \"Error #1001\"", shown);
                // The button reloads the game's own scene, which registers again beside the lobby
                run.Server.SetBalance("cy", 1000m);
                // The balance is raised first, so the reloaded game registers with 1000.
                run.Do("click ErrorButton\nwait 8");
                Assert.Contains("Panel/Balance \"1000\"", run.Show("Balance"));
                // No login button shows, so the reload stays in the game and does not go back to
                // the lobby's login.
                Assert.Equal("", run.Show("LoginBtn"));
            }
        }

        [Fact]
        public void AFailedRegister_ShowsTheConnectionErrorOnTheSplash_WhoseButtonExits()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // The same path as Play but stopping before PlayBtn, so the server can be stopped
                // before the game registers.
                run.Do("click FreeplayBtn\nwait 1\nclick AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search Video Poker 3D\nwait 1\n" +
                    "click AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\nclick DownloadBtn\nwait 5");
                run.Server.Stop();
                // Ten seconds give the failed register time to show its error.
                string shown = run.Do("click PlayBtn\nwait 10");
                Assert.Contains("ErrorHeader = \"Connection Error\"", shown);
                Assert.Contains("VideoPoker3DSplash/Title", run.Show("Splash"));
                // The failure must surface as the dialog, with no exception logged.
                Assert.DoesNotContain("Exception", run.Errors);
                run.Do("click ErrorButton\nwait 2");
                // The button exits the game back to the lobby's panel.
                Assert.Equal("", run.Show("VideoPoker3D"));
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void ALostConnection_ShowsTheConnectionError_InPlaceOfAHungDeal()
        {
            using (ProgramRun run = Open())
            {
                run.Server.Stop();
                // The deal's request fails instead of hanging, and ten seconds allow the error to
                // show.
                string shown = run.Do("click Deal\nwait 10");
                Assert.Contains("ErrorHeader = \"Connection Error\"", shown);
                Assert.DoesNotContain("Exception", run.Errors);
            }
        }

        [Fact]
        public void Escape_ReturnsToTheLobby()
        {
            using (ProgramRun run = Open())
            {
                // Escape ends the game and the lobby's panel shows.
                run.Do("key Escape\nwait 2");
                Assert.Equal("", run.Show("VideoPoker3D"));
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void AnAdvert_ShowsAfterTwoMinutes_AndItsCloseButtonHidesIt()
        {
            using (ProgramRun run = Open())
            {
                // 125 seconds pass the two-minute mark with some margin.
                run.Do("wait 125");
                Assert.Contains(run.Server.AdRequests, a => a.Event == "83819E7A-0087-4E56-B7C1-7EA3BD286C7E");
                Assert.Contains("GameAd/GameAdImage [button] [rawimage", run.Show("GameAd"));
                run.Do("click GameAdClose");
                Assert.Equal("", run.Show("GameAd"));
            }
        }

        [Fact]
        public void Rules_RanksShowAsTheCardsRead_AndOnlyDealtCardsCanBeHeld()
        {
            using (ProgramRun run = Open())
            {
                // Face down before the deal: a tap holds nothing
                run.Do("click Cards/Card0");
                Assert.Equal("", run.Show("Held"));
                // Ranks 1, 10, 11, 12 and 2.
                Next(run, "[[0,1],[1,10],[2,11],[3,12],[0,2]]");
                run.Do("click Deal\nwait 3");
                string cards = run.Show("Rank");
                // 1 reads as A, 11 as J and 12 as Q.
                Assert.Contains("Card0/Rank [sprite A]", cards);
                Assert.Contains("Card1/Rank [sprite 10]", cards);
                Assert.Contains("Card2/Rank [sprite J]", cards);
                Assert.Contains("Card3/Rank [sprite Q]", cards);
                Assert.Contains("Card4/Rank [sprite 2]", cards);
                // After the draw the hand is over: no hold
                Next(run, "[[1,3],[2,4],[3,6],[0,8],[1,9]]");
                // No card is held, so all five are replaced by the five queued cards.
                run.Do("click Draw\nwait 4\nclick Cards/Card0");
                Assert.Equal("", run.Show("Held"));
                Assert.Contains("Deal/Glow", run.Show("Glow"));
            }
        }

        [Fact]
        public void Rules_ABigWinNeedsTenTimesTheBet_AndACollect()
        {
            using (ProgramRun run = Open())
            {
                // Bet 2: a full house pays 18, under 20
                run.Do("click BetPlus");
                // 9 × 2 = 18, which is under 10 × 2 = 20.
                Assert.Contains("Panel/Win = \"18\"", FullHouse(run));
                run.Do("click Collect\nwait 1");
                Assert.DoesNotContain("[image big win]", run.Show("BigWin"));
                // 1000 - 2 + 18 = 1016, with no big-win image.
                Assert.Contains("Panel/Balance \"1016\"", run.Show("Balance"));
            }
        }
    }
}
