/*
 * Tests the 3-D blackjack end to end through ProgramRun, and also calls its rule code directly.
 * The console tests reach a table through the lobby with Open or SitAndBet, queue the deal with
 * NextCards before pressing Deal or Rebet, then check the printed bets, balances, cards and
 * results. The Blackjack3D extern alias reaches this game's assembly, so its Hand, Card,
 * CardObject, Common and UIController are named through it. The rule tests build their inputs
 * without the console: NewHand sets a hand's total directly, HandValue builds Unity card objects
 * for Common.GetHandValue, and Result asks UIController.GetResult for the outcome.
 */
extern alias Blackjack3D;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Hand = Blackjack3D::Assets.Scripts.Model.Hand;
using ModelCard = Blackjack3D::Assets.Scripts.Model.Card;

namespace Casino.Tests
{
    /// <summary>The 3-D blackjack's jobs, each run from the program's start through the console, and its hand and result rules.</summary>
    public class Blackjack3DTests
    {
        /// <summary>
        /// NextCards queues each draw under this id.
        /// </summary>
        const int GameId = 102;

        /// <summary>Opens a game of this title from the lobby (as a guest unless logged in) and returns what the console printed after Play.</summary>
        static string Open(ProgramRun run, string title = "Blackjack 3D")
        {
            // Without a login, freeplay enters as a guest. The click is skipped once the login
            // panel is gone.
            if (run.Show("LoginPanel").Contains("FreeplayBtn"))
                run.Do("click FreeplayBtn\nwait 1");
            // Leaving a game returns to its info panel, so Back goes to the list before searching
            // again.
            if (run.Show("GameInfoPanel").Contains("BackBtn"))
                run.Do("click BackBtn\nwait 1");
            run.Do("click AllGames\nwait 1\ntype AllGamesMain/Search Blackjack\nwait 1");
            // The closing quote after the title makes the match exact, so "Blackjack 3D" does not
            // pick the "Blackjack 3D Multiplayer" line. First throws if neither matches.
            string line = run.Show("AllGamesMain").Split('\n').First(l => l.Contains("/TitleBar/Title \"" + title + "\""));
            // The element path in front of "/TitleBar/Title" is the tile that gets clicked.
            run.Do("click " + line.Substring(0, line.IndexOf("/TitleBar/Title")) + "\nwait 1");
            if (run.Show("DownloadBtn").Contains("DownloadBtn/Label"))
                run.Do("click DownloadBtn\nwait 5");
            // The seat picker and balance are checked in this returned output.
            return run.Do("click PlayBtn\nwait 4\nwait 4");
        }

        /// <summary>Opens the single-player table, passes the first run's tutorial and sits in seat 1 with a bet of 10 (two 5 chips).</summary>
        static void SitAndBet(ProgramRun run)
        {
            Open(run);
            // The -300 swipe moves the slider to the 5 chip, and each BetPoint1 click adds one 5.
            run.Do("click TutExitBtn\nclick Seat1\nwait 1\ndrag SliderChip -300 0\nwait 0.5\nclick BetPoint1\nclick BetPoint1\nwait 1");
        }

        /// <summary>The next cards the server draws, e.g. "10C", "AS", "QH" (at the start: seat 0, 1, 2, the dealer, then seat 0, 1, 2 again).</summary>
        static void NextCards(ProgramRun run, params string[] cards)
        {
            // Each card becomes a rank and suit pair. For example, "10C" gives
            // {"rank":10,"suit":0} and "QH" gives {"rank":12,"suit":2}.
            string json = string.Join(",", cards.Select(c =>
            {
                // The rank is everything before the last character, which is the suit letter, so
                // "10" stays whole.
                string rank = c.Substring(0, c.Length - 1);
                // A is 1, J is 11, Q is 12 and K is 13, and any other rank is parsed as a number.
                // int.Parse throws on a rank that is not numeric.
                int r = rank == "A" ? 1 : rank == "J" ? 11 : rank == "Q" ? 12 : rank == "K" ? 13 : int.Parse(rank);
                // The suit is the letter's index in "CDHS": C 0, D 1, H 2, S 3. A letter outside
                // these gives -1.
                return "{\"rank\":" + r + ",\"suit\":" + "CDHS".IndexOf(c[c.Length - 1]) + "}";
            }));
            // All cards go in one array, in draw order. After the opening deal, later entries
            // serve hits, doubles, splits and the dealer's draws.
            run.Server.SetNext(GameId, "{\"Cards\":[" + json + "]}");
        }

        static string Prefs(ProgramRun run)
        {
            // Keys such as IsFirstRun and IsMuteSound are stored as "i0" or "i1".
            return File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json"));
        }

        [Fact]
        public void Open_LogsInToTheSinglePlayerTable_AndTheMultiplayerTablesList()
        {
            using (ProgramRun run = new ProgramRun())
            {
                string shown = Open(run);
                // Play opens on the seat picker with the guest's balance of 1000.
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1000.00\"", shown);
                Assert.Contains("GameCanvas/SeatPick/ChooseASeatTxt = \"CHOOSE A SEAT\"", shown);
                run.Do("click TutExitBtn");
                // Before a seat is chosen, all three seats, 0 to 2, glow.
                string table = run.Show("Table/Seat");
                for (int seat = 0; seat < 3; seat++)
                    Assert.Contains("Table/Seat" + seat + "/Glow [sprite SeatGlow]", table);
                // The single-player table offers no tables list.
                Assert.DoesNotContain("ViewLobbiesBtn", run.Show("GameCanvas"));

                run.Do("key Escape\nwait 2");
                Assert.DoesNotContain("GameCanvas", run.Show());
                // The multiplayer title shows VIEW TABLES on its seat picker.
                shown = Open(run, "Blackjack 3D Multiplayer");
                Assert.Contains("GameCanvas/SeatPick/ViewLobbiesBtn/Label = \"VIEW TABLES\"", shown);
                shown = run.Do("click ViewLobbiesBtn\nwait 2");
                Assert.Contains("GameCanvas/Lobbies/ChooseALobbyTxt = \"CHOOSE A TABLE\"", shown);
                string lobbies = run.Show("Lobbies/Rows");
                // In the tables list, taken seats are disabled with the taken image and open seats
                // stay buttons.
                Assert.Contains("Rows/Table 1/Seat0 [button, disabled] [image SeatTaken]", lobbies);
                Assert.Contains("Rows/Table 1/Seat1 [button] [image SeatOpen]", lobbies);
                Assert.Contains("Rows/Table 2/Seat2 [button, disabled] [image SeatTaken]", lobbies);
                Assert.Contains("Rows/Table 3/Seat2 [button] [image SeatOpen]", lobbies);
                Assert.Equal("", run.Errors);

                // Left from the tables list, the game opened again still takes a seat
                run.Do("key Escape\nwait 2");
                Open(run);
                // TutExitBtn is pressed only if Show finds it, as the tutorial may not appear on
                // this opening.
                if (run.Show("TutExitBtn").Contains("TutExitBtn"))
                    run.Do("click TutExitBtn");
                Assert.Contains("GameCanvas/Betting/DealBtn/Label = \"DEAL\"", run.Do("click Seat1\nwait 1"));
            }
        }

        [Fact]
        public void PickASeat_OnlyThatSeatGlowsAndBettingOpensThere()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Open(run);
                // Choosing seat 2 hides the picker and opens betting with limits of 1 to 500.
                string shown = run.Do("click TutExitBtn\nclick Seat2\nwait 1");
                Assert.Contains("GameCanvas/SeatPick/ChooseASeatTxt (gone)", shown);
                Assert.Contains("GameCanvas/Betting/DealBtn/Label = \"DEAL\"", shown);
                Assert.Contains("GameCanvas/Betting/LimitsTxt = \"MIN 1  MAX 500\"", shown);
                string table = run.Show("Table/");
                // The glow stays on seat 2 and leaves seats 0 and 1.
                Assert.Contains("Table/Seat2/Glow [sprite SeatGlow]", table);
                Assert.DoesNotContain("Seat0/Glow", table);
                Assert.DoesNotContain("Seat1/Glow", table);
                // Betting starts with the slider on the Chip1 sprite.
                Assert.Contains("Table/ChipSlider/SliderChip [sprite Chip1]", table);
            }
        }

        [Fact]
        public void ChipSwipeBetDealAndRebet()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Open(run);
                run.Do("click TutExitBtn\nclick Seat1\nwait 1");
                // Each swipe left steps the slider to the next chip, 5 then 25. Swiping right
                // steps back to 5.
                Assert.Contains("SliderChip/Value = \"5\"", run.Do("drag SliderChip -300 0\nwait 0.5"));
                Assert.Contains("SliderChip/Value = \"25\"", run.Do("drag SliderChip -300 0\nwait 0.5"));
                Assert.Contains("SliderChip/Value = \"5\"", run.Do("drag SliderChip 300 0\nwait 0.5"));
                // A click on BetPoint1 places one 5 chip.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"5.00\"", run.Do("click BetPoint1\nwait 1"));
                // Swiping the slider chip upward also places it, making 10 from two Chip2-sprite
                // chips.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"10.00\"", run.Do("drag SliderChip 0 300\nwait 1"));
                Assert.Equal(2, run.Show("Bets/Chip(Clone)").Split('\n').Count(l => l.Contains("[sprite Chip2]")));

                // The player's blackjack against the dealer's 17 pays 25
                NextCards(run, "10C", "AH", "10D", "9S", "KC", "KH", "QD", "8S");
                // The 10 is taken at the deal: 1000 - 10 = 990.
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"990.00\"", run.Do("click DealBtn\nwait 1"));
                string shown = run.Do("wait 10");
                Assert.Contains("GameCanvas/Result/ResultTxt = \"BLACKJACK\"", shown);
                Assert.Contains("GameCanvas/TopBar/WinTxt = \"25.00\"", shown);
                // The 25 comes back: 990 + 25 = 1015.
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1015.00\"", shown);

                NextCards(run, "10C", "AH", "10D", "9S", "KC", "KH", "QD", "8S");
                // Rebet places the last 10 again and deals at once, so 1015 drops to 1005. The
                // same cards then bring it to 1030, and the bet still reads 10.
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1005.00\"", run.Do("click RebetBtn\nwait 1"));
                shown = run.Do("wait 10");
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1030.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BetTxt \"10.00\"", run.Show("BetTxt"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void InsureSplitDoubleHitStand_WithCardsTotalsBetAndBalance()
        {
            using (ProgramRun run = new ProgramRun())
            {
                SitAndBet(run);
                // Seat 1 draws 8H and 8S, a pair of 16, while the dealer shows AS, so all five
                // actions are offered. Later draws: 3C and 5H complete the split hands, 9S is the
                // double, 2C the hit, and 6C makes the dealer's A + 6 = 17.
                NextCards(run, "10C", "8H", "10D", "AS", "KC", "8S", "QD", "3C", "5H", "9S", "2C", "6C");
                run.Do("click DealBtn\nwait 8");
                string actions = run.Show("GameCanvas/Actions");
                foreach (string button in new[] { "HitBtn", "StandBtn", "DoubleBtn", "SplitBtn", "InsureBtn" })
                    Assert.Contains("Actions/" + button + " [button]", actions);
                // The #1 display is seat 1's, and its two eights total 16.
                Assert.Contains("NumberDisplay(Clone)#1/Total \"16\"", run.Show("NumberDisplay"));

                string shown = run.Do("click InsureBtn\nwait 2");
                // Insurance costs half the 10 bet: the bet becomes 15 and the balance 1000 - 15 =
                // 985.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"15.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"985.00\"", shown);
                Assert.Contains("NumberDisplay(Clone)#2/Insurance = \"INSURED\"", shown);
                Assert.Contains("GameCanvas/Actions/InsureBtn/Label (gone)", shown);

                shown = run.Do("click SplitBtn\nwait 3");
                // The split adds another 10, making the bet 25 and the balance 975. Hand 1 becomes
                // 8 + 3 = 11 and hand 2 becomes 8 + 5 = 13.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"25.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"975.00\"", shown);
                Assert.Contains("GameCanvas/Actions/HandTxt = \"HAND 1\"", shown);
                string totals = run.Show("NumberDisplay");
                Assert.Contains("Total \"11\"", totals);
                Assert.Contains("Total \"13\"", totals);

                shown = run.Do("click DoubleBtn\nwait 3");
                // Doubling hand 1 adds 10 more (bet 35, balance 965) and deals it the 9S: 11 + 9 =
                // 20.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"35.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"965.00\"", shown);
                Assert.Contains("Total = \"20\"", shown);
                Assert.Contains("[sprite Spades9]", run.Show("CardTray"));

                shown = run.Do("click HitBtn\nwait 2");
                // Hitting hand 2 adds the 2C: 13 + 2 = 15.
                Assert.Contains("Total = \"15\"", shown);
                Assert.Contains("GameCanvas/Actions/HandTxt = \"HAND 2\"", shown);
                shown = run.Do("click StandBtn\nwait 8");
                // Against the dealer's 17, hand 1's 20 wins and hand 2's 15 loses, and the
                // insurance is lost. The doubled 20 stake returns 40: 965 + 40 = 1005.
                Assert.Contains("GameCanvas/Result/ResultTxt = \"HAND 1 WIN\\nHAND 2 LOSE\"", shown);
                Assert.Contains("GameCanvas/TopBar/WinTxt = \"40.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1005.00\"", shown);
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void RoundResultAndWin_ThenTheNextRound()
        {
            using (ProgramRun run = new ProgramRun())
            {
                SitAndBet(run);
                // Seat 1 draws 10H and 9H for 19, and the dealer's 7S and 10S make 17.
                NextCards(run, "10C", "10H", "10D", "7S", "KC", "9H", "QD", "10S");
                run.Do("click DealBtn\nwait 8");
                string shown = run.Do("click StandBtn\nwait 8");
                Assert.Contains("GameCanvas/Result/ResultTxt = \"WIN\"", shown);
                // The 10 stake returns 20: 990 + 20 = 1010.
                Assert.Contains("GameCanvas/TopBar/WinTxt = \"20.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1010.00\"", shown);

                // Reset clears the result, bet, win, cards and chips, and reopens betting.
                shown = run.Do("click ResetBtn\nwait 3");
                Assert.Contains("GameCanvas/Result/ResultTxt (gone)", shown);
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"0.00\"", shown);
                Assert.Contains("GameCanvas/TopBar/WinTxt = \"0.00\"", shown);
                Assert.Contains("GameCanvas/Betting/DealBtn/Label = \"DEAL\"", shown);
                Assert.Equal("", run.Show("CardTray/"));
                Assert.Equal("", run.Show("Bets/"));

                NextCards(run, "10C", "10H", "10D", "7S", "KC", "9H", "QD", "10S");
                // The slider still holds 5 from SitAndBet, so one click bets 5: 1010 - 5 = 1005.
                shown = run.Do("click BetPoint1\nclick DealBtn\nwait 8");
                Assert.Contains("GameCanvas/TopBar/BalanceTxt = \"1005.00\"", shown);
                Assert.Contains("GameCanvas/Actions/StandBtn/Label = \"STAND\"", shown);
            }
        }

        [Fact]
        public void TutorialPages_AndTheSoundMusicAndVibrationSettings()
        {
            using (ProgramRun run = new ProgramRun())
            {
                string shown = Open(run);
                Assert.Contains("GameCanvas/Tutorial/TutPage1 = \"Tap a seat to sit at the table.\"", shown);
                // Swiping the tutorial left moves a page on, and swiping right moves back.
                Assert.Contains("GameCanvas/Tutorial/TutPage2 = ", run.Do("drag GameCanvas/Tutorial -300 0"));
                Assert.Contains("GameCanvas/Tutorial/TutPage3 = ", run.Do("drag GameCanvas/Tutorial -300 0"));
                Assert.Contains("GameCanvas/Tutorial/TutPage2 = ", run.Do("drag GameCanvas/Tutorial 300 0"));
                Assert.Contains("GameCanvas/Tutorial/TutPage2 (gone)", run.Do("click TutExitBtn"));
                // Closing the tutorial writes IsFirstRun as i0, and the tutorial button still
                // reopens it at page 1.
                Assert.Contains("\"IsFirstRun\":\"i0\"", Prefs(run));
                Assert.Contains("GameCanvas/Tutorial/TutPage1 = ", run.Do("click TutorialBtn"));
                run.Do("click TutExitBtn");

                Assert.Contains("GameCanvas/Settings/SoundSwitch [toggle on]", run.Do("click SettingsBtn\nshow SoundSwitch"));
                // With all three switches turned off, the mute keys store i1 and the vibrate key
                // stores i0, because their values run in opposite senses.
                run.Do("click SoundSwitch\nclick MusicSwitch\nclick VibrateSwitch");
                string prefs = Prefs(run);
                Assert.Contains("\"IsMuteSound\":\"i1\"", prefs);
                Assert.Contains("\"IsMuteMusic\":\"i1\"", prefs);
                Assert.Contains("\"IsVibrate\":\"i0\"", prefs);
                // A second press on the settings button closes the panel. Reopening it shows all
                // three switches off, as saved.
                Assert.Contains("GameCanvas/Settings/SoundSwitch/Label (gone)", run.Do("click SettingsBtn"));
                string settings = run.Do("click SettingsBtn\nshow Switch");
                Assert.Contains("SoundSwitch [toggle off]", settings);
                Assert.Contains("MusicSwitch [toggle off]", settings);
                Assert.Contains("VibrateSwitch [toggle off]", settings);
            }
        }

        [Fact]
        public void AFailedDealShowsTheError_AndEscapeGoesBackToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                // An account is needed so its server balance can be set. At 3, that balance is
                // below the 10 bet.
                run.RegisterAccount("alice", "secret");
                run.Login("alice", "secret");
                SitAndBet(run);
                run.Server.SetBalance("alice", 3m);
                string shown = run.Do("click DealBtn\nwait 3");
                Assert.Contains("GameCanvas/Error/ErrorHeader = \"Not Enough Credits\"", shown);
                Assert.Contains("GameCanvas/Error/ErrorContent = \"Your balance is too low for this bet.\"", shown);
                Assert.Contains("GameCanvas/Error/ErrorCode = \"#2001\"", shown);
                // OK clears the error and returns to the seat picker with no chips on the table.
                shown = run.Do("click ErrorOkBtn\nwait 2");
                Assert.Contains("GameCanvas/Error/ErrorHeader (gone)", shown);
                Assert.Contains("GameCanvas/SeatPick/ChooseASeatTxt = \"CHOOSE A SEAT\"", shown);
                Assert.Equal("", run.Show("Bets/"));

                // Escape leaves the game for the lobby's info panel with Play.
                run.Do("key Escape\nwait 2");
                Assert.DoesNotContain("GameCanvas", run.Show());
                Assert.Contains("GameInfoPanel/PlayBtn", run.Show("GameInfoPanel"));
            }
        }

        [Fact]
        public void AfterTheErrorsOk_TheBetStartsFromZero()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                run.Login("alice", "secret");
                SitAndBet(run);
                run.Server.SetBalance("alice", 3m);
                run.Do("click DealBtn\nwait 3");
                // After OK the bet restarts at 0, so a new seat and one 5 click give 5, not 15.
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"0.00\"", run.Do("click ErrorOkBtn\nwait 2"));
                Assert.Contains("GameCanvas/TopBar/BetTxt = \"5.00\"", run.Do("click Seat1\nwait 1\nclick BetPoint1\nwait 1"));
            }
        }

        /// <summary>
        /// Builds a model hand whose Total is set as given, not computed from its cards. Card i
        /// takes ranks[i], or 10 once ranks runs out, so NewHand(21, 2) is two 10s with a total of
        /// 21.
        /// </summary>
        static Hand NewHand(int total, int cards, params int[] ranks)
        {
            Hand hand = new Hand { Total = total };
            for (int i = 0; i < cards; i++)
                hand.Cards.Add(new ModelCard { rank = i < ranks.Length ? ranks[i] : 10 });
            return hand;
        }

        [Fact]
        public void HandValue_AcesCountElevenUntilTheHandWouldBust_PicturesTen()
        {
            // A + K is 11 + 10 = 21.
            Assert.Equal(21, HandValue(1, 13));
            // A, A, 9 counts one ace as 11 and the other as 1: 11 + 1 + 9 = 21.
            Assert.Equal(21, HandValue(1, 1, 9));
            // Two aces would make 22 as elevens, so they count 11 + 1 = 12.
            Assert.Equal(12, HandValue(1, 1));
            // Three aces count 11 + 1 + 1 = 13.
            Assert.Equal(13, HandValue(1, 1, 1));
            // J, Q and K are 10 each, so 30.
            Assert.Equal(30, HandValue(11, 12, 13));
            // 10 + 5 + 6 is already 21, so the ace counts 1 and the hand is 22.
            Assert.Equal(22, HandValue(10, 5, 1, 6));
        }

        static int HandValue(params int[] ranks)
        {
            List<Blackjack3D::CardObject> cards = ranks.Select(r =>
            {
                // GetHandValue takes CardObject components, so each rank is set on a component
                // added to a new Unity GameObject.
                Blackjack3D::CardObject card = new UnityEngine.GameObject().AddComponent<Blackjack3D::CardObject>();
                card.rank = r;
                return card;
            }).ToList();
            return Blackjack3D::Common.GetHandValue(cards);
        }

        [Fact]
        public void RoundResult_BustBlackjackPushWinAndLose()
        {
            Hand dealer17 = NewHand(17, 3);
            // A player bust is Bust even when the dealer has busted too.
            Assert.Equal(Blackjack3D::Common.GameOver.Bust, Result(NewHand(22, 3), NewHand(23, 3), 1));
            // With one hand, a two-card 21 against a three-card 21 is BlackJack.
            Assert.Equal(Blackjack3D::Common.GameOver.BlackJack, Result(NewHand(21, 2), NewHand(21, 3), 1));
            // With two hands, as after a split, the same two-card 21 is only Win against 20.
            Assert.Equal(Blackjack3D::Common.GameOver.Win, Result(NewHand(21, 2), NewHand(20, 2), 2));
            // A three-card 21 loses to the dealer's two-card 21.
            Assert.Equal(Blackjack3D::Common.GameOver.Lose, Result(NewHand(21, 3), NewHand(21, 2), 1));
            Assert.Equal(Blackjack3D::Common.GameOver.Push, Result(NewHand(21, 2), NewHand(21, 2), 1));
            Assert.Equal(Blackjack3D::Common.GameOver.Push, Result(NewHand(17, 2), dealer17, 1));
            // 12 wins when the dealer busts with 24.
            Assert.Equal(Blackjack3D::Common.GameOver.Win, Result(NewHand(12, 2), NewHand(24, 4), 1));
            Assert.Equal(Blackjack3D::Common.GameOver.Lose, Result(NewHand(16, 2), dealer17, 1));
        }

        static Blackjack3D::Common.GameOver Result(Hand hand, Hand dealer, int hands)
        {
            // hands is the player's hand count, and it decides whether a two-card 21 is scored as
            // blackjack.
            return Blackjack3D::UIController.GetResult(hand, dealer, hands);
        }

        [Fact]
        public void ServerMessages_SplitIntoStatusTitleTextAndAlertId()
        {
            string status, title, text, alert;
            // The message is split on '|' into status, title and text. The alert id is the digits
            // after '#', while the text keeps the "#5002" itself.
            Blackjack3D::Common.ParseMessage("Alert|Table closing|Come back soon #5002", out status, out title, out text, out alert);
            Assert.Equal("Alert", status);
            Assert.Equal("Table closing", title);
            Assert.Equal("Come back soon #5002", text);
            Assert.Equal("5002", alert);
        }
    }
}
