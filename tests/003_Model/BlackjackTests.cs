/*
 * Drives the blackjack game end to end through ProgramRun. Each test starts the program and
 * reaches the table with Open or OpenFromLobby. It then queues the server's next reply for game 4
 * with Cards or SetNext, sends click, key and wait commands, and checks the shown objects and the
 * server balance. Deal always bets the 25 chip before dealing, so most balances below are 1000
 * minus 25 plus what the round pays back. Cards has to be called before the action that should use
 * those cards.
 */
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The blackjack's jobs (003_Model), each run from the program's start through the console, and the hand rules they rest on.</summary>
    public class BlackjackTests
    {
        /// <summary>
        /// Game number under which the test server queues this table's scripted replies; every
        /// SetNext here uses it.
        /// </summary>
        const int GameId = 4;
        /// <summary>The advert events the shared AdController asks for.</summary>
        const string CreditsX2 = "8CEA34EF-0177-4BAC-90A6-7A18F61A03ED", Time2MinPlay = "83819E7A-0087-4E56-B7C1-7EA3BD286C7E";

        /// <summary>Starts the program, plays for free (or logs in as a new user with this balance) and opens the blackjack past its splash.</summary>
        static ProgramRun Open(string user = null, decimal balance = 1000m)
        {
            // The caller owns the returned run and disposes it with using.
            ProgramRun run = new ProgramRun();
            // Without a user the run plays for free and the balance argument goes unused. With a
            // user, the account is registered, its server balance is set and it logs in, so the
            // table opens with that balance.
            if (user == null)
                run.Do("click FreeplayBtn\nwait 1");
            else
            {
                run.RegisterAccount(user, "secret");
                run.Server.SetBalance(user, balance);
                run.Login(user, "secret");
            }
            OpenFromLobby(run);
            // Waiting 2 seconds lets the splash pass, so callers can bet at once; the first test
            // calls OpenFromLobby itself so it can still see the splash.
            run.Do("wait 2");
            return run;
        }

        /// <summary>All games, the blackjack's icon, download (unless installed) and Play.</summary>
        static string OpenFromLobby(ProgramRun run)
        {
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search Blackjack\nwait 1");
            // The search leaves the blackjack's icon somewhere in the grid, and the line whose
            // title text is "Blackjack" gives its path. First throws if no such line is shown, so
            // the test stops here.
            string title = run.Show().Split('\n').First(l => l.EndsWith("/TitleBar/Title \"Blackjack\""));
            // Cutting at /TitleBar/ leaves the icon's own path to click, e.g.
            // "Grid1/GameIcon(Clone)/TitleBar/Title …" gives "Grid1/GameIcon(Clone)". Waiting 5
            // seconds covers the download.
            run.Do("click " + title.Substring(0, title.IndexOf("/TitleBar/")) + "\nwait 1\nclick DownloadBtn\nwait 5");
            // Returns what the Play click shows, so callers can check the first screen, such as
            // the balance.
            return run.Do("click GameInfoPanel/PlayBtn\nwait 1");
        }

        /// <summary>Puts cards on top of the deck for the next game call, e.g. "10c 6h" (ranks 1-13, suits c d h s).</summary>
        static void Cards(ProgramRun run, string cards)
        {
            // Each card becomes [rank,suit], where the suit is its place in "cdhs": "10c 6h" gives
            // [10,0],[6,2]. A card has to end in c, d, h or s, else IndexOf gives -1.
            string pairs = string.Join(",", cards.Split(' ').Select(c => "[" + c.Substring(0, c.Length - 1) + "," + "cdhs".IndexOf(c[c.Length - 1]) + "]"));
            // Queues {"Cards":[...]} as the reply to the next call for game 4.
            run.Server.SetNext(GameId, "{\"Cards\":[" + pairs + "]}");
        }

        /// <summary>Bets the 25 chip and deals these cards: player, dealer, player, dealer's hole card, then the draws.</summary>
        static string Deal(ProgramRun run, string cards)
        {
            // The cards are queued before the deal click so that the deal itself uses them.
            Cards(run, cards);
            // Chip4 is the 25 chip; waiting 4 seconds lets the deal finish before the caller reads
            // the table.
            return run.Do("click Chip4\nwait 1\nclick DealButton\nwait 4");
        }

        [Fact]
        public void Open_SplashThenPlay_AndAnOpenHandIsResumedAtLogin()
        {
            // Logging in rather than calling Open leaves the splash up after OpenFromLobby.
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("ann", "secret");
                run.Login("ann", "secret");
                string shown = OpenFromLobby(run);
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("Splash/PlayBtn [button]", run.Show("Splash"));
                run.Do("click Splash/PlayBtn\nwait 1");
                // An empty Show means nothing matches the path; here the splash has gone.
                Assert.Equal("", run.Show("Splash"));

                // Player 10 + 6 = 16 against the dealer's 9, with a 7 in the hole; leaving with
                // Escape in the middle of the hand must not settle it.
                Deal(run, "10c 9s 6h 7d");
                run.Do("key Escape\nwait 2");
                Assert.Equal("", run.Show("Player/Hand"));
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("GameInfoPanel"));

                // Opening the game again resumes the open hand: the cards, the 25 bet and the 975
                // balance return and the splash is skipped.
                run.Do("click GameInfoPanel/PlayBtn\nwait 3");
                shown = run.Show();
                Assert.Contains("Player/Hand/Card(Clone)#1 [image card_clubs_10]", shown);
                Assert.Contains("Player/Hand/Card(Clone)#2 [image card_hearts_6]", shown);
                Assert.Contains("Dealer/DealerHand/Card(Clone) [image card_spades_9]", shown);
                Assert.Contains("BetTxt \"25.00\"", shown);
                Assert.Contains("BalanceTxt \"975.00\"", shown);
                Assert.Contains("HitButton [button]", shown);
                Assert.DoesNotContain("Splash", shown);

                // The dealer's 9 + 7 = 16 draws the 10 and busts at 26; the 25 bet pays 50 back,
                // so 975 + 50 = 1025 both on screen and on the server.
                Cards(run, "10d");
                shown = run.Do("click StandButton\nwait 4");
                Assert.Contains("HandResult/Text = \"WIN\"", shown);
                Assert.Contains("BalanceTxt = \"1025.00\"", shown);
                Assert.Equal(1025m, run.Server.GetBalance("ann"));
            }
        }

        [Fact]
        public void Bet_ChipsAddUpToTheMaximumThenClearGivesThemBack()
        {
            using (ProgramRun run = Open())
            {
                // Chip4 (25) plus Chip3 (10) make 35, taken from the 1000; each chip lays its own
                // image on the table.
                string shown = run.Do("click Chip4\nwait 1\nclick Chip3\nwait 1");
                Assert.Contains("BetTxt = \"35.00\"", shown);
                Assert.Contains("BalanceTxt = \"965.00\"", shown);
                Assert.Equal(2, run.Show("BetChips/Chip(Clone)").Split('\n').Count(l => l.Contains("[image")));

                // Clear gives the whole bet back and hides the chips and the Deal button.
                shown = run.Do("click ClearButton\nwait 1");
                Assert.Contains("BetTxt = \"0.00\"", shown);
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
                Assert.Equal("", run.Show("BetChips"));
                Assert.Equal("", run.Show("DealButton"));

                // The table's maximum (500): a chip past it is refused and the limit is shown
                run.Do("click Chip5\nclick Chip5\nclick Chip5\nclick Chip5\nclick Chip5\nwait 1");
                // Five Chip5 clicks reach exactly 500, so Chip5 counts 100 here; the Chip2 click
                // is read without a wait so its notice is caught.
                shown = run.Do("click Chip2");
                Assert.Contains("MaxBet_Txt = \"Maximum bet reached\"", shown);
                Assert.Contains("BetTxt \"500.00\"", run.Show("BetTxt"));
            }
        }

        [Fact]
        public void Deal_HitThenStand_DealerDrawsAndTheWinIsPaid()
        {
            using (ProgramRun run = Open())
            {
                // Player 5 + 6 = 11 against the dealer's 9 up and 7 in the hole, and the dealer's
                // shown total counts only the up card. There is no pair and no ace up, so neither
                // Split nor Insurance is offered.
                string shown = Deal(run, "5c 9s 6h 7d");
                Assert.Contains("Player/Hand/Total/Text = \"11\"", shown);
                Assert.Contains("Dealer/DealerHand/Total/Text = \"9\"", shown);
                shown = run.Show();
                Assert.Contains("Dealer/DealerHand/BlankCard [image card_back]", shown);
                Assert.Contains("DoubleButton [button]", shown);
                Assert.DoesNotContain("SplitButton", shown);
                Assert.DoesNotContain("InsuranceButton", shown);

                Cards(run, "4d");
                // Hitting the 4 makes 15, and after a hit the Double button is gone.
                shown = run.Do("click HitButton\nwait 2");
                Assert.Contains("Player/Hand/Total/Text = \"15\"", shown);
                Assert.Contains("Player/Hand/Card(Clone)#3 [image card_diamonds_4]", run.Show("Player/Hand"));
                Assert.Contains("StandButton [button]", run.Show("StandButton"));
                Assert.Equal("", run.Show("DoubleButton"));

                Cards(run, "10c");
                // The dealer's 9 + 7 + 10 = 26 busts. WinTxt's 50 is the stake plus the win, so
                // 975 + 50 = 1025.
                shown = run.Do("click StandButton\nwait 4");
                Assert.Contains("Dealer/DealerHand/Total/Text = \"26\"", shown);
                Assert.Contains("HandResult/Text = \"WIN\"", shown);
                Assert.Contains("WinTxt = \"50.00\"", shown);
                Assert.Contains("BalanceTxt = \"1025.00\"", shown);
                Assert.Contains("Dealer/DealerHand/Card(Clone)#3 [image card_clubs_10]", run.Show("DealerHand"));
                Assert.Contains("ReBetButton [button]", run.Show("ReBetButton"));
            }
        }

        [Fact]
        public void DoubleDown_TakesOneBetMoreOnceAndOneCard()
        {
            using (ProgramRun run = Open())
            {
                // Player 11 again. Of the two queued cards, 10d goes to the player and 10c to the
                // dealer.
                Deal(run, "5c 9s 6h 7d");
                Cards(run, "10d 10c");
                // Doubling adds a second 25, making a bet of 50. The single card gives the player
                // 21, and the dealer busts at 26.
                string shown = run.Do("click DoubleButton");
                Assert.Contains("BetTxt = \"50.00\"", shown);
                // While the dealer plays, the reply's balance (the round is over) shows as it stands, no second bet taken off
                run.Do("wait 1");
                // The server's reply already counts the whole round: 1000 - 50 + 100 = 1050.
                Assert.Contains("BalanceTxt \"1050.00\"", run.Show("BalanceTxt"));
                Assert.Equal("", run.Show("HandResult"));
                // Once the dealer has played, the result and 100 (twice the 50 bet) show, the
                // balance stays at 1050 and no more hits are offered.
                shown = run.Do("wait 4");
                Assert.Contains("HandResult/Text = \"WIN\"", shown);
                Assert.Contains("WinTxt = \"100.00\"", shown);
                Assert.Contains("Player/Hand/Total/Text \"21\"", run.Show("Player/Hand/Total"));
                Assert.Contains("BalanceTxt \"1050.00\"", run.Show("BalanceTxt"));
                Assert.Equal("", run.Show("HitButton"));
            }
        }

        [Fact]
        public void Split_EachHandIsPlayedInTurnAndASecondHandBlackjackEndsTheRound()
        {
            using (ProgramRun run = Open())
            {
                // Two aces against the dealer's 9, with a 7 hidden, offer the split.
                string shown = Deal(run, "1c 9s 1h 7d");
                Assert.Contains("SplitButton [button]", run.Show("SplitButton"));

                Cards(run, "5d");
                // The split puts the 1c with the drawn 5d in SplitHand and leaves the 1h in the
                // main hand. A second 25 makes the bet 50, leaving 950.
                shown = run.Do("click SplitButton\nwait 2");
                Assert.Contains("BetTxt = \"50.00\"", shown);
                Assert.Contains("BalanceTxt = \"950.00\"", shown);
                shown = run.Show("Canvas/Player");
                Assert.Contains("SplitHand/Card(Clone)#1 [image card_clubs_1]", shown);
                Assert.Contains("SplitHand/Card(Clone)#2 [image card_diamonds_5]", shown);
                Assert.Contains("Player/Hand/Card(Clone) [image card_hearts_1]", shown);

                // Standing on the first hand deals the second its card: a blackjack, so the dealer plays at once
                Cards(run, "13c 10d");
                // Ace and king make 21 in two cards, and the dealer's 16 draws the 10 and busts.
                // The split hand pays 50 and the blackjack 25 x 2.5 = 62.50, so 950 + 50 + 62.50 =
                // 1062.50.
                shown = run.Do("click StandButton\nwait 5");
                Assert.Contains("Player/Hand/Card(Clone)#2 [image card_clubs_13]", run.Show("Player/Hand/"));
                Assert.Contains("SplitHandResult/Text = \"WIN\"", shown);
                Assert.Contains("HandResult/Text = \"BLACK JACK\"", shown);
                Assert.Contains("BalanceTxt = \"1062.50\"", shown);
                Assert.Equal("", run.Show("HitButton"));
            }
        }

        [Fact]
        public void Insurance_TakenPaysOnADealerBlackjack_DeclinedPlaysOn()
        {
            using (ProgramRun run = Open())
            {
                // Player 19 against an ace up and a king in the hole, a dealer blackjack.
                Deal(run, "10c 1s 9h 13d");
                // Insurance costs half the 25 bet: 12.50, making 37.50 on the table and leaving
                // 962.50.
                string shown = run.Do("click InsuranceButton\nwait 1");
                Assert.Contains("InsuranceIndi = \"Insured\"", shown);
                Assert.Contains("BetTxt = \"37.50\"", shown);
                Assert.Contains("BalanceTxt = \"962.50\"", shown);
                Assert.Equal("", run.Show("InsuranceButton"));
                // The main bet loses, while the insurance pays 2 to 1 and comes back with its
                // stake. That is 12.50 x 3 = 37.50, so the balance is back at 1000.
                shown = run.Do("click StandButton\nwait 4");
                Assert.Contains("HandResult/Text = \"LOSE\"", shown);
                Assert.Contains("WinTxt = \"37.50\"", shown);
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);

                // Declined: the player just plays on; the dealer's aces count 11 only while the total stays at 21 or under
                run.Do("click RestartButton\nwait 1");
                // Player 19 against an ace and a 5; the ace up still offers insurance, which is
                // left untaken.
                Deal(run, "10c 1d 9h 5s");
                Assert.Contains("InsuranceButton [button]", run.Show("InsuranceButton"));
                // The dealer's second ace counts 1, because 11 + 5 + 11 = 27 is over 21, which
                // gives 11 + 5 + 1 = 17. That is under the player's 19, so 975 + 50 = 1025.
                Cards(run, "1h");
                shown = run.Do("click StandButton\nwait 4");
                Assert.Contains("Dealer/DealerHand/Total/Text = \"17\"", shown);
                Assert.Contains("HandResult/Text = \"WIN\"", shown);
                Assert.Contains("BalanceTxt = \"1025.00\"", shown);
            }
        }

        [Fact]
        public void Result_NewRoundClearsTheTableAndRebetDealsTheLastBetAgain()
        {
            using (ProgramRun run = Open())
            {
                // Player 20 against the dealer's 17, which stands: a win to 1025.
                Deal(run, "10c 9s 10h 8d");
                string shown = run.Do("click StandButton\nwait 4");
                Assert.Contains("HandResult/Text = \"WIN\"", shown);
                Assert.Contains("BalanceTxt = \"1025.00\"", shown);

                // Restart clears both hands and the win text, but ReBet still knows the last bet.
                shown = run.Do("click RestartButton\nwait 1");
                Assert.Contains("WinTxt = \"0\"", shown);
                Assert.Equal("", run.Show("Player/Hand/Card"));
                Assert.Equal("", run.Show("DealerHand/Card"));

                Cards(run, "2c 3s 4h 5d");
                // ReBet bets 25 again and deals at once: 1025 - 25 = 1000, with the player holding
                // 2 + 4 = 6.
                shown = run.Do("click ReBetButton\nwait 4");
                Assert.Contains("BetTxt = \"25.00\"", shown);
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("Player/Hand/Total/Text = \"6\"", shown);
            }
        }

        [Fact]
        public void ErrorDialogs_QuitBeforeRegister_InsufficientBalanceClosesAndRestart()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("bob", "secret");
                // 20 is less than the 25 chip, which sets up the insufficient-balance case below.
                run.Server.SetBalance("bob", 20m);
                run.Login("bob", "secret");
                // A refusal in the form header|content|code takes its title from the header, puts
                // the code on a line under the content and labels the button Retry.
                run.Server.SetNext(GameId, "{\"Fail\":\"Login Error|Your session is not valid|Error #1005\"}");
                OpenFromLobby(run);
                string shown = run.Show("ErrorDialog");
                Assert.Contains("Title \"Login Error\"", shown);
                Assert.Contains("Description \"Your session is not valid\\nError #1005\"", shown);
                Assert.Contains("Button/Text \"Retry\"", shown);
                // Retry after a failed register leaves the game for the lobby.
                run.Do("click ErrorDialog(Clone)/Button\nwait 2");
                Assert.Equal("", run.Show("InGame/Chips"));
                Assert.Contains("GameInfoPanel/PlayBtn [button]", run.Show("GameInfoPanel"));

                // A refusal without the header|content|code form shows the connection error; Retry registers again
                run.Server.SetNext(GameId, "{\"Fail\":\"Service unavailable\"}");
                run.Do("click GameInfoPanel/PlayBtn\nwait 3");
                Assert.Contains("Title \"Connection Error\"", run.Show("ErrorDialog"));
                // Retry here registers again, and the table opens, as the chip click below shows.
                run.Do("click ErrorDialog(Clone)/Button\nwait 3");
                // 25 is more than the 20 balance, so the chip is refused with a dialog whose OK
                // only closes it.
                shown = run.Do("click Chip4\nwait 1");
                Assert.Contains("Title = \"Insufficient Balance\"", shown);
                Assert.Contains("Description = \"You do not have enough credits to place this bet.\"", shown);
                Assert.Contains("Button/Text = \"OK\"", shown);
                shown = run.Do("click ErrorDialog(Clone)/Button\nwait 1");
                Assert.Equal("", run.Show("ErrorDialog"));
                // The 10 chip fits within the 20.
                shown = run.Do("click Chip3\nwait 1");
                Assert.Contains("BetTxt = \"10.00\"", shown);

                run.Server.SetNext(GameId, "{\"Fail\":\"Game Error|The table is closed|Error #1002\"}");
                // A refused deal shows its content and code in the same way.
                shown = run.Do("click DealButton\nwait 1");
                Assert.Contains("Description = \"The table is closed\\nError #1002\"", shown);
                // Restart reloads the game's own scene beside the lobby; the table registers again
                run.Server.SetBalance("bob", 30m);
                shown = run.Do("click ErrorDialog(Clone)/Button\nwait 4");
                Assert.Equal("", run.Show("ErrorDialog"));
                Assert.Contains("BalanceTxt = \"30.00\"", shown);
            }
        }

        [Fact]
        public void DuplicateSession_RegisterRefusedThenUpdateSessionReloadsTheGame()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("dan", "secret");
                run.Login("dan", "secret");
                // A Session Error header shows as Duplicate Session, with an Update Session
                // button.
                run.Server.SetNext(GameId, "{\"Fail\":\"Session Error|Another game session open|Error #1006\"}");
                OpenFromLobby(run);
                string shown = run.Show("ErrorDialog");
                Assert.Contains("Title \"Duplicate Session\"", shown);
                Assert.Contains("Button/Text \"Update Session\"", shown);
                // Update Session reloads the game, which registers again and shows the account's
                // 1000.00 and its chips.
                shown = run.Do("click ErrorDialog(Clone)/Button\nwait 4");
                Assert.Equal("", run.Show("ErrorDialog"));
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("Chip4 [button]", run.Show("Chip4"));
            }
        }

        [Fact]
        public void TutorialPagesThroughItsSlides_SettingsToggleSoundAndMusicAndKeepThem()
        {
            using (ProgramRun run = Open())
            {
                // Each arrow moves one slide: two rights from slide 0 reach Text2, and two lefts
                // return to Text0.
                string shown = run.Do("click TutorialButton\nwait 1");
                Assert.Contains("TutorialCanvas/Text1 = \"Hit, stand", shown);
                Assert.Contains("Indicator1 [image slide_active]", run.Show("Indicator1"));
                shown = run.Do("click RightButton\nclick RightButton");
                Assert.Contains("TutorialCanvas/Text2 = \"Insure", shown);
                shown = run.Do("click LeftButton\nclick LeftButton");
                Assert.Contains("TutorialCanvas/Text0 = \"Bet with the chips, then deal.\"", shown);
                run.Do("click TutorialCanvas/BackButton");
                Assert.Equal("", run.Show("TutorialCanvas"));

                run.Do("click SettingsButton\nwait 1");
                // Sound starts on, and each button flips only its own icon.
                Assert.Contains("SoundButton [button] [image sound_on]", run.Show("SoundButton"));
                run.Do("click SoundButton\nclick MusicButton");
                shown = run.Show("SettingsCanvas");
                Assert.Contains("SoundButton [button] [image sound_off]", shown);
                Assert.Contains("MusicButton [button] [image music_off]", shown);
                run.Do("click SettingsCanvas/BackButton");
                Assert.Equal("", run.Show("SettingsCanvas"));

                // Kept: the game opened again starts with both off
                run.Do("key Escape\nwait 2\nclick GameInfoPanel/PlayBtn\nwait 3\nclick SettingsButton\nwait 1");
                shown = run.Show("SettingsCanvas");
                Assert.Contains("SoundButton [button] [image sound_off]", shown);
                Assert.Contains("MusicButton [button] [image music_off]", shown);
            }
        }

        [Fact]
        public void Escape_BackToTheLobby_AdvertsAtMilestonesShowWhenTheRoundIsOver()
        {
            // Logging in lets the server balance be changed between rounds; the account starts
            // with 1000.
            using (ProgramRun run = Open("cid"))
            {
                // A win that does not double the starting balance asks for no advert
                Deal(run, "10c 9s 10h 8d");
                run.Do("click StandButton\nwait 4");
                // The first win leaves 1025, less than twice the starting 1000, so no CreditsX2
                // advert is asked for.
                Assert.DoesNotContain(run.Server.AdRequests, a => a.Event == CreditsX2);

                // At 2500 the next round ends at 2475 + 50 = 2525, over twice the start, so the
                // CreditsX2 advert is asked for and shows until it is closed.
                run.Server.SetBalance("cid", 2500m);
                Deal(run, "10c 9s 10h 8d");
                string shown = run.Do("click StandButton\nwait 4");
                Assert.Contains(run.Server.AdRequests, a => a.Event == CreditsX2);
                Assert.Contains("AdController/AdImage [rawimage", run.Show("AdController"));
                run.Do("click AdController/AdClose");
                Assert.Equal("", run.Show("AdController"));

                // Two minutes after register
                run.Do("wait 120");
                Assert.Contains(run.Server.AdRequests, a => a.Event == Time2MinPlay);
                Assert.Contains("AdController/AdImage [rawimage", run.Show("AdController"));
                run.Do("click AdController/AdClose");

                // Escape leaves the table, and the lobby shows the 2525.00 the last round ended
                // on.
                shown = run.Do("key Escape\nwait 2");
                Assert.Equal("", run.Show("InGame/Chips"));
                Assert.Contains("Balance/BalanceTxt = \"2525.00\"", shown);
            }
        }
    }
}
