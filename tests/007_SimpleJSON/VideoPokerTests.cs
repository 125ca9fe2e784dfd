/*
 * Drives the video poker game end to end through a scripted console run and checks the text that
 * the run's Do and Show calls return. Each fact builds a ProgramRun, reaches the table through
 * Open or Play, and issues click, wait, type and key commands. Server replies are queued
 * beforehand with Server.SetNext or the Cards helper. Open logs in and downloads the game, and
 * Play adds pressing PlayBtn and waiting out the splash login. A reply must be queued before the
 * command that sends the matching request, so the next deal, draw or error is fixed in advance.
 * Balances and wins are checked as the exact strings the screen shows.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The video poker's jobs (007_SimpleJSON), each run from the program's start through the console.</summary>
    public class VideoPokerTests
    {
        /// <summary>
        /// Shared with the scene so SetNext queues replies for the same game the client asks about.
        /// </summary>
        const int GameId = VideoPokerScene.GameId;

        /// <summary>Starts the program, logs in (Freeplay, or a new account with 'balance') and downloads the game.</summary>
        static ProgramRun Open(string user = null, decimal balance = 0m)
        {
            // Both login paths leave the run in the lobby, where the same search and download
            // steps follow.
            ProgramRun run = new ProgramRun();
            if (user == null)
                run.Do("click FreeplayBtn\nwait 1");
            else
            {
                // A named account starts at the balance set on the server, which lets a fact begin
                // with too few credits for the opening bet.
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            // The ad is closed first, and the search narrows the all-games list so the title
            // lookup below finds the Video Poker entry.
            run.Do("click AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search \"Video Poker\"\nwait 1");
            // Show lists every matching element as a path line, and the entry whose title reads
            // "Video Poker" is chosen. Stripping the title suffix leaves the path of its icon,
            // which the next click uses.
            string icon = run.Show("TitleBar/Title").Split('\n').First(l => l.EndsWith("/TitleBar/Title \"Video Poker\"")).Replace("/TitleBar/Title \"Video Poker\"", "");
            run.Do("click " + icon + "\nwait 1\nclick DownloadBtn");
            // Polls for at most 30 one-second waits until PlayBtn shows as a button, which marks
            // the download as finished. If it never appears, the loop ends quietly and the
            // caller's first PlayBtn click shows the failure.
            for (int i = 0; i < 30 && !run.Show("PlayBtn").Contains("PlayBtn [button]"); i++)
                run.Do("wait 1");
            return run;
        }

        /// <summary>
        /// Returns a run already at the table with its default 0.50 bet.
        /// </summary>
        static ProgramRun Play(string user = null, decimal balance = 0m)
        {
            ProgramRun run = Open(user, balance);
            // Five seconds covers the splash login, which is still on screen one second after the
            // click (see the first fact).
            run.Do("click PlayBtn\nwait 5");
            return run;
        }

        /// <summary>Sets the next cards the server deals (suit, rank pairs), then presses a button and waits for the cards.</summary>
        static string Cards(ProgramRun run, string button, params int[] suitRank)
        {
            // Arguments come in pairs: even positions are suits and odd positions are ranks. For
            // example, 0, 11, 1, 11 gives suits "0,1" and ranks "11,11". Going by the image names
            // the facts check, suit 0 shows as hearts, 1 as diamonds and 2 as clubs.
            string suits = string.Join(",", suitRank.Where((v, i) => i % 2 == 0));
            string ranks = string.Join(",", suitRank.Where((v, i) => i % 2 == 1));
            // Queued before the click, so the server answers the request that the button sends
            // with exactly these cards.
            run.Server.SetNext(GameId, "{\"HandSuits\":[" + suits + "],\"HandRanks\":[" + ranks + "]}");
            // The 1.5 second wait lets the dealt cards appear before the output is returned.
            return run.Do("click " + button + "\nwait 1.5");
        }

        [Fact]
        public void Open_FromTheLobbyLogsInOnTheSplashThenShowsTheTable()
        {
            // Uses Open rather than Play so the splash can be watched while the login is still
            // running.
            using (ProgramRun run = Open())
            {
                string shown = run.Do("click PlayBtn\nwait 1");
                Assert.Contains("SplashCanvas/ProgressPanel/ProgressText = \"Logging in...\"", shown);
                Assert.DoesNotContain("MainCanvas", shown);
                // Together with the first wait, this adds up to the five seconds Play allows.
                shown = run.Do("wait 4");
                Assert.Contains("SplashCanvas/Title (gone)", shown);
                Assert.Contains("MainCanvas/Balance = \"1000\"", shown);
                Assert.Contains("MainCanvas/Bet = \"0.50\"", shown);
                Assert.Contains("MainCanvas/DealButton [button]", run.Show("DealButton"));
            }
        }

        [Fact]
        public void Bet_UpAndDownWithinTheCoinSizes_DealTakesTheBet()
        {
            using (ProgramRun run = Play())
            {
                // Two presses take the bet from 0.50 to 2.00.
                Assert.Contains("MainCanvas/Bet = \"2.00\"", run.Do("click BetUp\nclick BetUp"));
                run.Do("click BetUp\nclick BetUp\nclick BetUp");
                // After three more presses the bet reads 10.00, and it is shown as an input field
                // rather than as text.
                Assert.Contains("[input \"10.00\"]", run.Show("MainCanvas/Bet"));
                Assert.Contains("MainCanvas/Bet = \"5.00\"", run.Do("click BetDown"));
                // The deal takes the 5.00 bet, so 1000 - 5 = 995.
                Assert.Contains("MainCanvas/Balance = \"995\"", run.Do("click DealButton\nwait 1.5"));
            }
        }

        [Fact]
        public void Deal_HoldAndUnhold_Draw_PaysTheCellOfThePaytableShown()
        {
            using (ProgramRun run = Play())
            {
                // Deals J♥, J♦, 4 of clubs, a 7 of suit 3 and 9♥, so the two jacks make a pair.
                string shown = Cards(run, "DealButton", 0, 11, 1, 11, 2, 4, 3, 7, 0, 9);
                Assert.Contains("Card1 [image hearts_11]", run.Show("Cards"));
                Assert.Contains("Card5 [image hearts_9]", run.Show("Cards"));
                // Clicking Card3 twice holds and then releases it, so only Card1 and Card2 stay
                // held.
                shown = run.Do("click Card1\nclick Card2\nclick Card3\nclick Card3");
                Assert.Contains("Card1/Held/Label = \"HELD\"", shown);
                Assert.Contains("Card2/Held/Label = \"HELD\"", shown);
                Assert.DoesNotContain("Card3/Held", run.Show("Held"));

                // Three cards replace the three unheld ones: J of clubs, 2♦ and a 5, giving three
                // jacks.
                shown = Cards(run, "DrawButton", 2, 11, 1, 2, 3, 5);
                string cards = run.Show("Cards");
                Assert.Contains("Card1 [image hearts_11]", cards);
                Assert.Contains("Card3 [image clubs_11]", cards);
                // Only the cards that form the winning hand carry the win marker, so the 2 in
                // Card4 has none.
                Assert.Contains("Card1/WinMarker", cards);
                Assert.Contains("Card3/WinMarker", cards);
                Assert.DoesNotContain("Card4/WinMarker", cards);
                // "3 of a kind" is row 2 of the paytable, the 0.50 column is column 1: cell 1 * 9 + 2 + 1
                Assert.Contains("Cell(Clone)#3 \"3 of a kind\"", run.Show("Cell(Clone)#3 "));
                // At 0.50 three of a kind pays 1.5, which is 3 per coin.
                Assert.Contains("Cell(Clone)#12 \"1.5\"", run.Show("Cell(Clone)#12 "));
                // The win matches the highlighted paytable cell.
                Assert.Contains("MainCanvas/Win = \"1.5\"", shown);
                Assert.Contains("Paytable/WinBar [image win_bar]", run.Show("WinBar"));
                Assert.Contains("CollectButton [button]", run.Show("CollectButton"));
            }
        }

        [Fact]
        public void DoubleUp_PickAHigherCard_CollectShowsTheBigWin()
        {
            using (ProgramRun run = Play())
            {
                // Raises the bet to 2.00.
                run.Do("click BetUp\nclick BetUp");
                // Deals 2, 5, 7, 9 and J of hearts, which is a flush.
                Cards(run, "DealButton", 0, 2, 0, 5, 0, 7, 0, 9, 0, 11);
                // All five cards are held, so the draw replaces none and the flush pays 12 at
                // 2.00.
                string shown = run.Do("click Card1\nclick Card2\nclick Card3\nclick Card4\nclick Card5\nclick DrawButton\nwait 1.5");
                Assert.Contains("MainCanvas/Win = \"12\"", shown);

                // In double-up, only the first card, the 5♦, is shown face up, and the other four
                // stay face down until one is picked.
                Cards(run, "DoubleButton", 1, 5, 2, 9, 3, 3, 0, 12, 1, 2);
                string cards = run.Show("Cards");
                Assert.Contains("Card1 [image diamonds_5]", cards);
                Assert.Contains("Card4 [image card_back]", cards);
                // The picked card is Q♥, which beats the 5, so the 12 doubles to 24.
                shown = run.Do("click Card4\nwait 1.5");
                Assert.Contains("Card4 [image hearts_12]", run.Show("Cards"));
                Assert.Contains("MainCanvas/Win = \"24\"", shown);

                // Collecting credits the win: 1000 - 2 + 24 = 1022.
                Assert.Contains("MainCanvas/Balance = \"1022\"", run.Do("click CollectButton\nwait 1.5"));
                string bigWin = run.Show("BigWin");
                // The big-win display shows the amount as one digit image per place.
                Assert.Contains("BigWin/Tens [image digit_2]", bigWin);
                Assert.Contains("BigWin/Ones [image digit_4]", bigWin);
            }
        }

        [Fact]
        public void HelpPages_AndOptionsSoundAndMusic()
        {
            using (ProgramRun run = Play())
            {
                string shown = run.Do("click HelpButton");
                Assert.Contains("HelpCanvas/Page1 = ", shown);
                // While the help screen is open, the table's labels are hidden.
                Assert.Contains("MainCanvas/DealButton/Label (gone)", shown);
                Assert.Contains("PreviousPage [button, disabled]", run.Show("PreviousPage"));
                // Only two pages follow Page1, so the third NextPage press has no effect and
                // leaves Page3 on screen.
                shown = run.Do("click NextPage\nclick NextPage\nclick NextPage");
                Assert.Contains("HelpCanvas/Page3 = ", shown);
                Assert.Contains("NextPage [button, disabled]", run.Show("NextPage"));
                Assert.Contains("HelpCanvas/Page2 = ", run.Do("click PreviousPage"));
                Assert.Contains("MainCanvas/DealButton/Label = \"DEAL\"", run.Do("click HelpBack"));

                // The sound and music buttons show their state through their image names, which
                // change from on to off.
                Assert.Contains("OptionsCanvas/SoundButton [button] [image sound_on]", run.Do("click OptionsButton\nshow OptionsCanvas"));
                string options = run.Do("click SoundButton\nclick MusicButton\nshow OptionsCanvas");
                Assert.Contains("SoundButton [button] [image sound_off]", options);
                Assert.Contains("MusicButton [button] [image music_off]", options);
                Assert.Contains("MainCanvas/DealButton/Label = \"DEAL\"", run.Do("click OptionsBack"));
            }
        }

        [Fact]
        public void ErrorScreen_NotEnoughCredits_RestartLogsInAgain_OkReloadsTheGame()
        {
            // Starts with 0.3 credits, which is below the 0.50 opening bet.
            using (ProgramRun run = Play("alice", 0.3m))
            {
                string shown = run.Do("click DealButton\nwait 0.5");
                Assert.Contains("ErrorBase/Header = \"Not Enough Credits\"", shown);
                Assert.Contains("ErrorBase/Code = \"Error #0003\"", shown);
                Assert.Contains("ErrorButton/Label = \"Restart\"", shown);

                // Restart logs in again without leaving the game, and the balance stays at 0.3.
                shown = run.Do("click ErrorButton\nwait 5");
                Assert.Contains("ErrorBase/Header (gone)", shown);
                Assert.Contains("MainCanvas/Balance [input \"0.3\"]", run.Show("Balance"));

                Assert.Contains("ErrorBase/Header = \"Not Enough Credits\"", run.Do("click DealButton\nwait 0.5"));
                // OK reloads the game's own scene beside the lobby, which logs in again
                Assert.Contains("MainCanvas/Balance = \"0.3\"", run.Do("click ErrorAction\nwait 5"));
                // The lobby still shows no login button, so the session survives the reload.
                Assert.Equal("", run.Show("LoginBtn"));
            }
        }

        [Fact]
        public void ErrorScreen_ADrawTheServerRefuses_ShowsItsMessage_RestartLogsInAgain()
        {
            using (ProgramRun run = Play())
            {
                run.Do("click DealButton\nwait 1.5");
                // The message field splits on '|' into header, text and code, and only the header
                // is checked here.
                run.Server.SetNext(GameId, "{\"Message\":\"Invalid Token|The player token is not known.|#1004\"}");
                string shown = run.Do("click DrawButton\nwait 3");
                Assert.Contains("ErrorBase/Header = \"Invalid Token\"", shown);
                // The refused draw shows as an error screen and adds nothing to the run's error
                // output.
                Assert.Equal("", run.Errors);

                shown = run.Do("click ErrorButton\nwait 5");
                Assert.Contains("ErrorBase/Header (gone)", shown);
                Assert.Contains("DealButton", run.Show("DealButton"));
            }
        }

        [Fact]
        public void ErrorScreen_AnotherSessionAtLogin_UpdateRetries_OkLeavesTheGame()
        {
            using (ProgramRun run = Open())
            {
                // The login reply carries the session error, so the error screen appears before
                // the table does.
                run.Server.SetNext(GameId, "{\"Message\":\"another game session open\"}");
                string shown = run.Do("click PlayBtn\nwait 4");
                Assert.Contains("ErrorBase/Header = \"another game session open\"", shown);
                Assert.Contains("ErrorButton/Label = \"Update\"", shown);

                // The same error is queued again so that Update's second login attempt fails as
                // well and the error screen stays.
                run.Server.SetNext(GameId, "{\"Message\":\"another game session open\"}");
                shown = run.Do("click ErrorButton\nwait 4");
                Assert.Contains("ErrorBase/Header", run.Show("ErrorBase"));
                // OK closes the game entirely and returns to the lobby's game panel.
                shown = run.Do("click ErrorAction\nwait 1");
                Assert.DoesNotContain("ErrorBase", run.Show());
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("PlayBtn"));
            }
        }

        [Fact]
        public void Escape_MidHandLeavesTheGameForTheLobby_PlayAgainDeals()
        {
            using (ProgramRun run = Play())
            {
                run.Do("click DealButton\nwait 1.5");
                // Escape leaves the game while a hand is still waiting to be drawn.
                string shown = run.Do("key Escape\nwait 1");
                Assert.Contains("MainCanvas/DealButton/Label (gone)", shown);
                Assert.DoesNotContain("MainCanvas", run.Show());
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("PlayBtn"));
                Assert.Equal("", run.Errors);

                run.Do("click PlayBtn\nwait 5");
                Assert.Contains("MainCanvas/DealButton [button]", run.Show("DealButton"));
                // After the new deal the balance reads 999.5, only one 0.50 bet below 1000. The
                // abandoned hand and the new deal together take a single bet.
                Assert.Contains("MainCanvas/Balance = \"999.5\"", run.Do("click DealButton\nwait 1.5"));
            }
        }

        [Fact]
        public void ConnectionLost_ShowsTheConnectionErrorAndEndsTheCall()
        {
            using (ProgramRun run = Play())
            {
                // With the server stopped, the deal request cannot be answered.
                run.Server.Stop();
                string shown = run.Do("click DealButton\nwait 5");
                Assert.Contains("ErrorBase/Header = \"Connection Error\"", shown);
                // The loading overlay is removed once the error is shown, so the call does not
                // stay pending.
                Assert.DoesNotContain("OverlayCanvas/Loading", run.Show("Loading"));
            }
        }

        [Fact]
        public void Language_EnglishSetsTheLabelsFromTheStore()
        {
            using (ProgramRun run = Play())
            {
                // Choosing English replaces the upper-case default labels, such as "DEAL", with
                // the store's strings, such as "Deal".
                string shown = run.Do("click OptionsButton\nclick English\nclick OptionsBack");
                Assert.Contains("MainCanvas/DealButton/Label = \"Deal\"", shown);
                Assert.Contains("MainCanvas/CreditsLabel = \"Credits\"", shown);
                Assert.Contains("MainCanvas/OptionsButton/Label = \"Options\"", shown);
            }
        }

        [Fact]
        public void Advert_ShownAtTheTenthDeal_CloseHidesIt()
        {
            using (ProgramRun run = Play())
            {
                // Holds the number of ad requests made before the tenth deal.
                int requests = 0;
                for (int deal = 1; deal <= 10; deal++)
                {
                    if (deal == 10)
                        requests = run.Server.AdRequests.Count;
                    // Every hand loses: nothing is held, and the draw gives 3♦, 4 of clubs, an 8,
                    // 10♥ and K♦, with no pair. This keeps each round to one deal and one draw.
                    Cards(run, "DealButton", 0, 2, 1, 5, 2, 7, 3, 9, 0, 11);
                    Cards(run, "DrawButton", 1, 3, 2, 4, 3, 8, 0, 10, 1, 13);
                    // No advert after nine rounds, so the tenth deal is the one that brings it.
                    if (deal == 9)
                        Assert.Equal("", run.Show("OverlayCanvas/Advert"));
                }
                // Exactly one advert request is made during the tenth round.
                Assert.Equal(requests + 1, run.Server.AdRequests.Count);
                Assert.Equal("ValnoTia", run.Server.AdRequests.Last().App);
                Assert.Contains("OverlayCanvas/Advert/AdImage [rawimage", run.Show("Advert"));
                run.Do("click OverlayCanvas/Advert/AdClose");
                Assert.Equal("", run.Show("OverlayCanvas/Advert"));
            }
        }

        [Fact]
        public void Paytable_ShowsTheServersPaysForEachCoinSize()
        {
            using (ProgramRun run = Play())
            {
                string[] cells = run.Show("Paytable/Cell(Clone)").Split('\n').Where(l => l.Length > 0).ToArray();
                // The 54 cells are 9 hand names followed by 5 coin columns of 9 pays each, laid
                // out column by column.
                Assert.Equal(54, cells.Length);
                Assert.EndsWith("\"Jacks or better\"", cells[0]);
                Assert.EndsWith("\"Royal Flush\"", cells[8]);
                for (int column = 0; column < 5; column++)
                    for (int row = 0; row < 9; row++)
                    {
                        decimal pay = GameServer.VideoPoker.Pays[row] * GameServer.VideoPoker.CoinSizes[column];
                        // A pay is printed as a double in the invariant culture, which drops
                        // trailing zeros. For example, 3 × 0.50 shows as "1.5", which matches the
                        // cell checked in the draw fact.
                        Assert.EndsWith("\"" + ((double)pay).ToString(CultureInfo.InvariantCulture) + "\"", cells[9 + column * 9 + row]);
                    }
            }
        }

        [Fact]
        public void DoubleUp_PickALowerCard_LosesTheWinAndDealsAgain()
        {
            using (ProgramRun run = Play())
            {
                // Deals Q♥ and Q♦ among three odd cards.
                Cards(run, "DealButton", 0, 12, 1, 12, 2, 4, 3, 7, 0, 9);
                run.Do("click Card1\nclick Card2");
                // The held queens pay 0.5 at a 0.50 bet, which is 1 per coin.
                Assert.Contains("MainCanvas/Win = \"0.5\"", Cards(run, "DrawButton", 2, 2, 3, 5, 1, 8));
                Cards(run, "DoubleButton", 1, 10, 2, 9, 3, 3, 0, 12, 1, 2);
                // The dealer's card is the 10♦ and the picked card is the 9 of clubs. The lower
                // card loses the whole win.
                string shown = run.Do("click Card2\nwait 1.5");
                Assert.Contains("MainCanvas/Win = \"0\"", shown);
                Assert.Contains("DealButton [button]", run.Show("DealButton"));
                // After a lost double, double-up is disabled and the next move is a new deal.
                Assert.Contains("DoubleButton [button, disabled]", run.Show("DoubleButton"));
                // Two bets and no credit: 1000 - 0.5 - 0.5 = 999.
                Assert.Contains("MainCanvas/Balance = \"999\"", run.Do("click DealButton\nwait 1.5"));
            }
        }

        [Fact]
        public void BigWin_OfAFractionalAmountShowsItsWholeDigitsThenPlayGoesOn()
        {
            using (ProgramRun run = Play())
            {
                // Deals four jacks and 9♥, and all five are held.
                Cards(run, "DealButton", 0, 11, 1, 11, 2, 11, 3, 11, 0, 9);
                string shown = run.Do("click Card1\nclick Card2\nclick Card3\nclick Card4\nclick Card5\nclick DrawButton\nwait 1.5");
                // Four jacks pay 12.5 at 0.50, which is 25 per coin.
                Assert.Contains("MainCanvas/Win = \"12.5\"", shown);
                // 1000 - 0.5 + 12.5 = 1012. The big-win digits show the whole part 12, as digit 1
                // and digit 2.
                Assert.Contains("MainCanvas/Balance = \"1012\"", run.Do("click CollectButton\nwait 1.5"));
                string bigWin = run.Show("BigWin");
                Assert.Contains("BigWin/Tens [image digit_1]", bigWin);
                Assert.Contains("BigWin/Ones [image digit_2]", bigWin);
                // The big-win display clears within six seconds and the game accepts the next
                // deal.
                run.Do("wait 6");
                Assert.DoesNotContain("BigWin", run.Show("BigWin"));
                Assert.Contains("MainCanvas/Balance = \"1011.5\"", run.Do("click DealButton\nwait 1.5"));
                Assert.DoesNotContain("NullReference", run.Errors);
            }
        }

        [Fact]
        public void BigWin_OfSixFiguresAfterDoublingCountsUpThenPlayGoesOn()
        {
            using (ProgramRun run = Play())
            {
                // Raises the bet to 2.00, so four jacks pay 50.
                run.Do("click BetUp\nclick BetUp");
                Cards(run, "DealButton", 0, 11, 1, 11, 2, 11, 3, 11, 0, 9);
                run.Do("click Card1\nclick Card2\nclick Card3\nclick Card4\nclick Card5\nclick DrawButton\nwait 1.5");
                string shown = "";
                // Eleven won doubles, each picking the Q♥ against the 5♦, give 50 × 2^11 = 102400.
                for (int i = 0; i < 11; i++)
                {
                    Cards(run, "DoubleButton", 1, 5, 2, 9, 3, 3, 0, 12, 1, 2);
                    shown = run.Do("click Card4\nwait 1.5");
                }
                Assert.Contains("MainCanvas/Win = \"102400\"", shown);
                // 1000 - 2 + 102400 = 103398. The long wait lets the six-figure count-up finish
                // before the balance is read.
                Assert.Contains("MainCanvas/Balance = \"103398\"", run.Do("click CollectButton\nwait 700"));
                Assert.DoesNotContain("BigWin", run.Show("BigWin"));
                // The next 2.00 bet leaves 103396, so play goes on normally after the count-up.
                Assert.Contains("MainCanvas/Balance = \"103396\"", run.Do("click DealButton\nwait 1.5"));
                Assert.DoesNotContain("NullReference", run.Errors);
            }
        }
    }
}
