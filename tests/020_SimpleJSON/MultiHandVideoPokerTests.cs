/*
 * Plays the multi-hand video poker end to end through a ProgramRun. Play and ToTheTable bring a
 * fresh run from the lobby to the bet buttons, and Next queues the server's cards for the next
 * deal, draw or double. Each test then sends console commands and checks the returned screen text.
 * Queued cards are taken in order, so a draw over several hands hands out replacements hand by
 * hand. Prefs reads the saved preferences file, and Count counts screen lines holding a given
 * part, such as card backs or covers.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// The multi-hand video poker (020_SimpleJSON), each job from the program's start through the console; then the
    /// client's rules the jobs rest on (hand names and trophies, dimmed cards, the prize bar's carry, lost connection).
    /// Cards are [suit, rank] with suits 0 spades, 1 clubs, 2 diamonds, 3 hearts and ranks 1 (ace) .. 13 (king).
    /// </summary>
    public class MultiHandVideoPokerTests
    {
        /// <summary>
        /// Game id used with SetNext to queue this game's card results.
        /// </summary>
        const int GameId = 14;

        /// <summary>From the lobby (Freeplay, or logged in as 'user'): finds the game in All games, downloads and plays it.</summary>
        static string Play(ProgramRun run, string user = null)
        {
            // A logged-in user must already be registered; tests that pass one call
            // RegisterAccount first.
            if (user == null) run.Do("click FreeplayBtn\nwait 1");
            else run.Login(user, "secret");
            // AdClose comes before the lobby path, then the game is found by searching
            // "Multi-Hand"; the final 1 s wait leaves the splash showing.
            return run.Do("click AdClose\nclick AllGames\nwait 1\ntype AllGamesMain/Search Multi-Hand\nwait 1\nclick AllGamesMain/Grid1/GameIcon(Clone)\nwait 1\n" +
                "click DownloadBtn\nwait 5\nclick PlayBtn\nwait 1");
        }

        /// <summary>Plays the game and leaves the splash and the first start's payouts page: the bet buttons show.</summary>
        static string ToTheTable(ProgramRun run, string user = null)
        {
            Play(run, user);
            // The 6 s wait lets the splash pass. On a first start the payouts page with its
            // tutorial opens, and OkPayoutsTutBtn then StartGame_Btn close it.
            return run.Do("wait 6\nclick OkPayoutsTutBtn\nclick StartGame_Btn\nwait 1");
        }

        static void Next(ProgramRun run, string cards)
        {
            // Wraps the card list as the "Cards" entry the server returns next; for example,
            // "[[0,13],[3,13]]" is the king of spades and the king of hearts.
            run.Server.SetNext(GameId, "{\"Cards\":" + cards + "}");
        }

        static string Prefs(ProgramRun run)
        {
            // Read afresh on each call, so a check sees whatever has been written to disk by then.
            return File.ReadAllText(Path.Combine(run.DataFolder, "playerprefs.json"));
        }

        static int Count(string screen, string part)
        {
            // Counts lines, not occurrences: a part that appears twice on one line counts once.
            return screen.Split('\n').Count(l => l.Contains(part));
        }

        [Fact]
        public void OpenFromTheLobby_EnterFromTheSplash()
        {
            using (ProgramRun run = new ProgramRun())
            {
                Play(run);
                Assert.Contains("Canvas/Splash/SplashBtns/Enter_Btn", run.Show("Splash"));
                string shown = run.Do("click Enter_Btn\nwait 1");
                Assert.DoesNotContain("Canvas/Splash", run.Show("Splash"));
                // The first start opens the payouts page with its tutorial
                Assert.Contains("Canvas/Menu/TutHolder/Explain_Txt = \"This page shows how much you could win", shown);
                // At 1 coin the royal flush's trophy, Trophy_8, shows a win of 800.00.
                Assert.Contains("TrophyHold/Trophy_8/TrophyName/WinAmmHold/WinAmm_Txt \"Win 800.00\"", run.Show("Trophy_8"));

                // Same steps as ToTheTable after the splash, with a shorter wait because Enter_Btn
                // already left the splash.
                shown = run.Do("wait 5\nclick OkPayoutsTutBtn\nclick StartGame_Btn\nwait 1");
                // Credits start at 1000.00 with a bet of 1 coin on 1 hand.
                Assert.Contains("Credits_Txt = \"Credits: 1000.00\"", shown);
                Assert.Contains("Bet_Txt = \"Bet: 1.00\"", shown);
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void CoinSizeAndHands_CycleAndSetTheBet()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Coins start at 1: two taps give 3 and a bet of 3.00 on one hand.
                string shown = run.Do("click Coins_Btn\nclick Coins_Btn");
                Assert.Contains("Coins_Txt = \"3 COINS\"", shown);
                Assert.Contains("Bet_Txt = \"Bet: 3.00\"", shown);

                // Four hand taps from 1 reach 5 hands. The bet is coins times hands, 3 × 5 =
                // 15.00, and 5 hands of 5 cards show 25 backs.
                shown = run.Do("click Hands_Btn\nclick Hands_Btn\nclick Hands_Btn\nclick Hands_Btn");
                Assert.Contains("Hands_Txt = \"5\"", shown);
                Assert.Contains("Bet_Txt = \"Bet: 15.00\"", shown);
                Assert.Equal(25, Count(run.Show("CardHolder/CardSetHold_"), "[image CardBack_Deck1]"));

                // A fifth hand tap wraps hands to 1, and three coin taps take 3 through 4 and 5
                // back to 1, leaving 5 card backs.
                shown = run.Do("click Hands_Btn\nclick Coins_Btn\nclick Coins_Btn\nclick Coins_Btn");
                Assert.Contains("Hands_Txt = \"1\"", shown);
                Assert.Contains("Coins_Txt = \"1 COIN\"", shown);
                Assert.Contains("Bet_Txt = \"Bet: 1.00\"", shown);
                Assert.Equal(5, Count(run.Show("CardHolder/CardSetHold_"), "[image CardBack_Deck1]"));
            }
        }

        [Fact]
        public void Deal_HoldUnholdAndDraw_PaysEachHand()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Two hands at 1 coin: the deal takes 2.00, so credits fall to 998.00.
                run.Do("click Hands_Btn");
                // King of spades, king of hearts, 4 of diamonds, 7 of clubs, 9 of spades.
                Next(run, "[[0,13],[3,13],[2,4],[1,7],[0,9]]");
                string shown = run.Do("click Deal_Btn\nwait 2");
                Assert.Contains("CardSet_0/Card_0/CardLetter = \"K\"", shown);
                Assert.Contains("CardSet_0/Card_4/CardLetter = \"9\"", shown);
                Assert.Contains("Credits_Txt = \"Credits: 998.00\"", shown);

                // Held cards turn up on the other hand too; a second tap lets a card go
                shown = run.Do("click CardSet_0/Card_0\nclick CardSet_0/Card_1\nclick CardSet_0/Card_2\nwait 1");
                // Holding hand 0's second king puts the same king on hand 1.
                Assert.Contains("CardSet_1/Card_1/CardLetter = \"K\"", shown);
                // Card_2, now held, shows its Cover; the next tap releases it, removing both the
                // cover and its copy on hand 1.
                Assert.Contains("CardSet_0/Card_2/Cover", run.Show("Cover"));
                shown = run.Do("click CardSet_0/Card_2\nwait 1");
                Assert.Contains("CardSet_1/Card_2/CardLetter (gone)", shown);
                Assert.DoesNotContain("CardSet_0/Card_2/Cover", run.Show("Cover"));

                // Each hand draws its own cards: KK52 8 pays Jacks or Better, KKK36 three of a kind
                Next(run, "[[2,5],[1,2],[3,8],[2,13],[1,3],[3,6]]");
                // Hand 0 takes the first three queued cards for its three free places, and hand 1
                // takes the next three.
                shown = run.Do("click Draw_Btn\nwait 9");
                Assert.Contains("CardSetHold_0/WinShow/Win_Txt = \"JACKS OR BETTER\"", shown);
                // At 1 coin Jacks or Better pays 1 and three of a kind pays 3, 4.00 in all; the
                // double offer is twice the total.
                Assert.Contains("CardSetHold_0/WinShow/WinAmm_Txt = \"+ 1\"", shown);
                Assert.Contains("CardSetHold_1/WinShow/Win_Txt = \"3 OF A KIND\"", shown);
                Assert.Contains("CardSetHold_1/WinShow/WinAmm_Txt = \"+ 3\"", shown);
                Assert.Contains("WinTot_Txt = \"4.00\"", shown);
                Assert.Contains("Details_Txt = \"COLLECT 4.00 or DOUBLE for 8.00?\"", shown);
                Assert.Contains("ThirdPhaseWinBtns/Collect_Btn", run.Show("ThirdPhaseWinBtns"));
            }
        }

        [Fact]
        public void Collect_AndDoubleUp()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("amy", "secret");
                ToTheTable(run, "amy");
                Next(run, "[[0,13],[3,13],[2,4],[1,7],[0,9]]");
                // One hand at 1 coin, with the two kings held.
                run.Do("click Deal_Btn\nwait 2\nclick CardSet_0/Card_0\nclick CardSet_0/Card_1\nwait 1");
                Next(run, "[[2,5],[1,2],[3,8]]");
                // 5, 2 and 8 fill the free places, and the pair of kings pays 1.
                run.Do("click Draw_Btn\nwait 6");

                // The dealer's 7 against a picked 7: the same, the stake stays
                Next(run, "[[1,7],[0,9],[2,3],[3,7],[3,2]]");
                // The first queued card is the dealer's, shown as DblCard_0; the player picks from
                // the other four, which keep the queue's order.
                string shown = run.Do("click Double_Btn\nwait 4");
                Assert.Contains("dblDetails_Txt = \"( Doubling for 2.00 )\"", shown);
                Assert.Contains("DblCard_0/CardLetter = \"7\"", shown);
                // DblCard_3 is the fourth queued card, the 7 of hearts: the tie keeps the stake at
                // 1.00 and the offer at 2.00.
                shown = run.Do("click DblCard_3\nwait 5");
                Assert.Contains("DblCard_3/CardLetter = \"7\"", shown);
                Assert.Contains("dblDetails_Txt = \"( SAME ) \\n \\nCOLLECT 1.00 or DOUBLE for 2.00?\"", shown);

                // A 9 beats the dealer's 5: the win doubles
                Next(run, "[[2,5],[0,9],[2,3],[3,7],[3,2]]");
                run.Do("click Double_Btn\nwait 4");
                // DblCard_1 is the 9 of spades against the dealer's 5 of diamonds.
                shown = run.Do("click DblCard_1\nwait 5");
                Assert.Contains("dblDetails_Txt = \"COLLECT 2.00 or DOUBLE for 4.00?\"", shown);

                shown = run.Do("click Collect_Btn\nwait 5");
                // 1000 − 1 bet + 2 collected = 1001, both on screen and on the server.
                Assert.Contains("Credits_Txt = \"Credits: 1001.00\"", shown);
                Assert.Equal(1001m, run.Server.GetBalance("amy"));
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));

                // A lower card loses the stake; the round ends without a collect
                Next(run, "[[0,13],[3,13],[2,4],[1,7],[0,9]]");
                run.Do("click Deal_Btn\nwait 2\nclick CardSet_0/Card_0\nclick CardSet_0/Card_1\nwait 1");
                Next(run, "[[2,5],[1,2],[3,8]]");
                run.Do("click Draw_Btn\nwait 6");
                // The dealer's queen of diamonds against DblCard_4, the 2 of hearts, loses the
                // 1.00 won.
                Next(run, "[[2,12],[0,9],[2,3],[3,7],[3,2]]");
                run.Do("click Double_Btn\nwait 4");
                shown = run.Do("click DblCard_4\nwait 5");
                Assert.Contains("dblDetails_Txt = \"Better luck next time!\"", shown);
                shown = run.Do("click Reset_Btn\nwait 4");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                // Back to 1000: the bet's 1.00 is gone and the lost double returns nothing.
                Assert.Equal(1000m, run.Server.GetBalance("amy"));
            }
        }

        [Fact]
        public void PressAndHold_PeeksUnderTheDetailsBox()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Nothing is held, so the draw replaces all five cards with the next five, a hand
                // with no win.
                Next(run, "[[0,2],[3,5],[2,8],[1,10],[0,12]]");
                run.Do("click Deal_Btn\nwait 2");
                Next(run, "[[0,3],[3,6],[2,9],[1,11],[0,1]]");
                Assert.Contains("Details_Txt = \"Better luck next time!\"", run.Do("click Draw_Btn\nwait 6"));

                // While pressed the details text is removed, and releasing brings back the same
                // text.
                string shown = run.Do("press FadeOverCards\nwait 1");
                Assert.Contains("Details_Txt (gone)", shown);
                shown = run.Do("release FadeOverCards\nwait 1");
                Assert.Contains("Details_Txt = \"Better luck next time!\"", shown);
            }
        }

        [Fact]
        public void Menu_PrizeBarGiftDecksTrophiesAndPaytable()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // The first gift needs 25 coins.
                Assert.Contains("CoinsNeeded_Txt \"25 to next...\"", run.Show("PrizeBar"));
                // Four of a kind pays 25 coins: the prize bar's first gift
                Next(run, "[[0,5],[1,5],[2,5],[3,5],[0,9]]");
                // All five cards are held, so the four 5s stand through the draw.
                run.Do("click Deal_Btn\nwait 2\nclick CardSet_0/Card_0\nclick CardSet_0/Card_1\nclick CardSet_0/Card_2\nclick CardSet_0/Card_3\nclick CardSet_0/Card_4\nwait 1\nclick Draw_Btn\nwait 6");
                string shown = run.Do("click Collect_Btn\nwait 6");
                Assert.Contains("Gift/GiftExplain_Txt = \"Tap to open\"", shown);
                shown = run.Do("click Gift_Btn\nwait 2");
                Assert.Contains("GiftExplain_Txt = \"You unwrapped a new deck!\"", shown);
                Assert.Contains("DeckGift/CardFront [image CardFace_Deck2]", run.Show("DeckGift"));

                // The gift opens the decks page with the new deck; choosing it deals from it
                shown = run.Do("click GoToDecks_Btn\nwait 2");
                // The decks page lists the gifted deck as Deck_2, named ROYAL.
                Assert.Contains("DecksHold/Deck_2/DeckName/DeckName_Txt = \"ROYAL\"", shown);
                Assert.Contains("MenuHeaderImgTxt [image Decks]", run.Show("MenuHeaderImgTxt"));
                // Selecting Deck_2 moves the select mark away from Deck_1.
                run.Do("click DecksSpaceHold/Deck_2");
                Assert.Contains("DecksSpaceHold/Deck_2/DeckSelect", run.Show("DeckSelect"));
                Assert.DoesNotContain("DecksSpaceHold/Deck_1/DeckSelect", run.Show("DeckSelect"));
                shown = run.Do("click Back_Btn\nwait 2");
                // The bar starts over after the gift: the next level needs 80.
                Assert.Contains("CoinsNeeded_Txt = \"80 to next...\"", shown);
                // Hand 0's five cards now show deck 2's back.
                Assert.Equal(5, Count(run.Show("CardSetHold_0"), "[image CardBack_Deck2]"));

                // Settings button: the trophies page shows the trophy won and the paytable by coins
                run.Do("click FirstPhaseBtns/Sett_Btn\nwait 1\nclick Trophy_Btn\nwait 1");
                Assert.Contains("MenuHeaderImgTxt [image Payouts]", run.Show("MenuHeaderImgTxt"));
                string trophies = run.Show("TrophyHold/Trophy_");
                // Trophy_6 is the four of a kind won above; Trophy_5 is still locked.
                Assert.Contains("Trophy_6 [image Trophy6]", trophies);
                Assert.Contains("Trophy_5 [image TrophyLocked]", trophies);
                // One tap moves the paytable to 2 coins, doubling each win shown: 800 becomes
                // 1600.00 and 1 becomes 2.00.
                shown = run.Do("click CoinsPayTable_Btn");
                Assert.Contains("CoinsPayTable_Btn/Coins_Txt = \"2 COINS\"", shown);
                Assert.Contains("Trophy_8/TrophyName/WinAmmHold/WinAmm_Txt = \"Win 1600.00\"", shown);
                Assert.Contains("Trophy_0/TrophyName/WinAmmHold/WinAmm_Txt = \"Win 2.00\"", shown);
                // Press and hold shows example hands in place of the amounts
                run.Do("press SeeCardExamplesBackdrop");
                // Nine example hands show only while the backdrop is pressed.
                Assert.Equal(9, Count(run.Show("CardExamplesHold"), "[image CardExample"));
                run.Do("release SeeCardExamplesBackdrop");
                Assert.Equal(0, Count(run.Show("CardExamplesHold"), "[image CardExample"));
                run.Do("click Back_Btn\nwait 2");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void SoundAndMusicToggles_AndTheTutorialCharacter()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // The settings page opens from the menu behind the settings button; its header
                // confirms the page.
                run.Do("click FirstPhaseBtns/Sett_Btn\nwait 1\nclick SettMenu_Btn\nwait 1");
                Assert.Contains("MenuHeaderImgTxt [image Settings]", run.Show("MenuHeaderImgTxt"));
                // Each toggle is saved to playerprefs.json at once: one tap each sets Sound and
                // Music to "i1", and a second Sound tap sets it back to "i0".
                run.Do("click Sound_Btn\nclick Music_Btn");
                Assert.Contains("\"Sound\":\"i1\"", Prefs(run));
                Assert.Contains("\"Music\":\"i1\"", Prefs(run));
                run.Do("click Sound_Btn");
                Assert.Contains("\"Sound\":\"i0\"", Prefs(run));

                // TutBtn switches the saved Tuts value the same way, from "i1" to "i0".
                run.Do("click Back_Btn\nwait 2\nclick TutBtn");
                Assert.Contains("\"Tuts\":\"i1\"", Prefs(run));
                run.Do("click TutBtn");
                Assert.Contains("\"Tuts\":\"i0\"", Prefs(run));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void NotEnoughCredits_ErrorNotice_AndExitToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("bea", "secret");
                // The balance is set before login, so the game starts with 3.00.
                run.Server.SetBalance("bea", 3m);
                ToTheTable(run, "bea");
                Assert.Contains("Credits_Txt \"Credits: 3.00\"", run.Show("Credits_Txt"));

                // The game's own check: 5 coins cost more than 3 credits
                string shown = run.Do("click Coins_Btn\nclick Coins_Btn\nclick Coins_Btn\nclick Coins_Btn\nclick Deal_Btn\nwait 1");
                Assert.Contains("Info_Txt = \"Not Enough Credits:\\nSorry! Insufficient balance. Please top-up your account.\\nError #1001\"", shown);
                shown = run.Do("click NoticeOK_Btn\nwait 1");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                Assert.DoesNotContain("Info_Txt", run.Show("Notice"));

                // The server's refusal: the balance fell after the game started
                run.Server.SetBalance("bea", 0m);
                // One more coin tap wraps 5 to 1. The 1.00 bet fits the 3.00 the game still shows,
                // so the deal goes to the server, which refuses it.
                shown = run.Do("click Coins_Btn\nclick Deal_Btn\nwait 1");
                Assert.Contains("Info_Txt = \"Insufficient Balance:\\nThe balance does not cover 1.00.\\nError #1001\"", shown);
                run.Do("click NoticeOK_Btn\nwait 1");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));

                // Escape leaves the game: the lobby's play button shows and nothing under
                // Canvas/Game/ remains.
                shown = run.Do("key Escape\nwait 2");
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
                Assert.DoesNotContain("Canvas/Game/", run.Show("Canvas/Game/"));
            }
        }

        [Fact]
        public void ACommaDecimalDevice_ReadsTheServersBalance()
        {
            // The usings nest, so the device culture is set before the run starts and undone only
            // after the run is disposed.
            using (new DeviceCulture("de-DE"))
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("cid", "secret");
                run.Server.SetBalance("cid", 1000.5m);
                // 1000.5 from the server is read correctly and shown with the device's comma;
                // after the 1.00 deal it reads 999,50.
                Assert.Contains("Credits_Txt = \"Credits: 1000,50\"", ToTheTable(run, "cid"));
                Assert.Contains("Credits_Txt = \"Credits: 999,50\"", run.Do("click Deal_Btn\nwait 2"));
            }
        }

        [Fact]
        public void Advert_StopsTapsUntilClosed()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Two minutes of play bring an advert; while it shows, the table takes no taps
                run.Do("wait 121");
                // The advert request is matched by its event value as it stands.
                Assert.Contains(run.Server.AdRequests, a => a.Event == "83819E7A-0087-4E56-B7C1-7EA3BD286C7E");
                Assert.Contains("AdController/CloseAd [button]", run.Show("AdController"));
                // No card letters appear, so the deal tap did nothing while the advert showed.
                Assert.DoesNotContain("CardLetter", run.Do("click Deal_Btn\nwait 2"));

                run.Do("click CloseAd");
                Assert.DoesNotContain("CloseAd", run.Show("AdController"));
                // Once the advert is closed, the same tap deals.
                Assert.Contains("CardSet_0/Card_0/CardLetter = ", run.Do("click Deal_Btn\nwait 2"));
            }
        }

        [Fact]
        public void HandNames_TrophiesAndUnusedCardsDimmed()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Five hands at 1 coin.
                run.Do("click Hands_Btn\nclick Hands_Btn\nclick Hands_Btn\nclick Hands_Btn");
                // Ace, king, queen and jack of spades and the 2 of hearts; the first four are
                // held, and so stand on every hand.
                Next(run, "[[0,1],[0,13],[0,12],[0,11],[3,2]]");
                run.Do("click Deal_Btn\nwait 2\nclick CardSet_0/Card_0\nclick CardSet_0/Card_1\nclick CardSet_0/Card_2\nclick CardSet_0/Card_3\nwait 2");
                // A K Q J of spades and a fifth card per hand: 10 of spades, 3, ace, 10 of hearts, 2 of spades
                Next(run, "[[0,10],[2,3],[2,1],[3,10],[0,2]]");
                // Each hand draws one card for its free fifth place, in queue order.
                string shown = run.Do("click Draw_Btn\nwait 15");
                Assert.Contains("CardSetHold_0/WinShow/Win_Txt = \"ROYAL FLUSH\"", shown);
                Assert.Contains("CardSetHold_1/WinShow/Win_Txt = \"NO WIN\"", shown);
                Assert.Contains("CardSetHold_2/WinShow/Win_Txt = \"JACKS OR BETTER\"", shown);
                Assert.Contains("CardSetHold_3/WinShow/Win_Txt = \"STRAIGHT\"", shown);
                Assert.Contains("CardSetHold_4/WinShow/Win_Txt = \"FLUSH\"", shown);
                // 810.00 is the four winning hands together at one coin, the royal flush's 800
                // among them.
                Assert.Contains("WinTot_Txt = \"810.00\"", shown);
                Assert.Contains("WinHolder/WinTitle_Txt [image MegaWin]", run.Show("WinTitle_Txt"));

                // Cards outside the win are covered: all of the losing hand, three of the pair of aces
                string covers = run.Show("/Cover");
                Assert.Equal(0, Count(covers, "CardSet_0/"));
                Assert.Equal(5, Count(covers, "CardSet_1/"));
                Assert.Equal(3, Count(covers, "CardSet_2/"));
                Assert.Equal(0, Count(covers, "CardSet_4/"));

                // Each named win earns its trophy
                Assert.Contains("ThirdPhaseWinBtns/Sett_Btn/NewItemShow", run.Show("NewItemShow"));
                run.Do("click ThirdPhaseWinBtns/Sett_Btn\nwait 1\nclick Trophy_Btn\nwait 1");
                string trophies = run.Show("TrophyHold/Trophy_");
                // Trophies follow the wins: 0 for Jacks or Better, 3 for the straight, 4 for the
                // flush, 8 for the royal flush; the rest stay locked.
                foreach (int won in new[] { 0, 3, 4, 8 }) Assert.Contains("Trophy_" + won + " [image Trophy" + won + "]", trophies);
                foreach (int not in new[] { 1, 2, 5, 6, 7 }) Assert.Contains("Trophy_" + not + " [image TrophyLocked]", trophies);
            }
        }

        [Fact]
        public void PrizeBar_CarriesCoinsPastALevelAndKeepsThem()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // A full house on 3 coins pays 27 coins, two past the first level's 25
                run.Do("click Coins_Btn\nclick Coins_Btn");
                // Three kings and two 5s, all held, so the draw keeps the full house.
                Next(run, "[[0,13],[1,13],[2,13],[0,5],[1,5]]");
                run.Do("click Deal_Btn\nwait 2\nclick CardSet_0/Card_0\nclick CardSet_0/Card_1\nclick CardSet_0/Card_2\nclick CardSet_0/Card_3\nclick CardSet_0/Card_4\nwait 2");
                Assert.Contains("Win_Txt = \"FULLHOUSE\"", run.Do("click Draw_Btn\nwait 6"));
                // 27 coins minus the first level's 25 leaves 2, counted toward the next level's
                // 80: 78 to go.
                Assert.Contains("CoinsNeeded_Txt = \"78 to next...\"", run.Do("click Collect_Btn\nwait 2"));
                Assert.Contains("Gift/GiftExplain_Txt = \"Tap to open\"", run.Do("wait 3"));
                // The new level and the 2 carried coins are both saved.
                Assert.Contains("\"PlayerLevel\":\"i1\"", Prefs(run));
                Assert.Contains("\"PlayerCoinsHave\":\"f2\"", Prefs(run));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void ServerErrorNotice_OkReloadsTheGameBesideTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // A Message of three parts split by '|' becomes the notice's header, text and
                // error code.
                run.Server.SetNext(GameId, "{\"Message\":\"Invalid Token|Please log in again.|Error #1004\"}");
                Assert.Contains("Info_Txt = \"Invalid Token:\\nPlease log in again.\\nError #1004\"", run.Do("click Deal_Btn\nwait 2"));
                // OK reloads the game, which shows its splash again, so Enter_Btn is needed before
                // the table returns.
                run.Do("click NoticeOK_Btn\nwait 2\nclick Enter_Btn\nwait 1");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                // Escape after the reload still leads back to the lobby.
                run.Do("key Escape\nwait 2");
                Assert.Contains("LobbyCanvas/GameInfoPanel/PlayBtn", run.Show("PlayBtn"));
                Assert.Equal("", run.Errors);
            }
        }

        [Fact]
        public void LockedDeck_IsNeitherSavedNorDealt()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // Deck_5 is locked: tapping it leaves Deck_1 selected.
                run.Do("click FirstPhaseBtns/Sett_Btn\nwait 1\nclick DecksMenu_Btn\nwait 1\nclick DecksSpaceHold/Deck_5");
                Assert.Contains("DecksSpaceHold/Deck_1/DeckSelect", run.Show("DeckSelect"));
                run.Do("click Back_Btn\nwait 2");
                // The saved DeckInUse stays 1, and the table keeps deck 1's backs.
                Assert.Contains("\"DeckInUse\":\"i1\"", Prefs(run));
                Assert.Equal(5, Count(run.Show("CardSetHold_0"), "[image CardBack_Deck1]"));
            }
        }

        [Fact]
        public void ConnectionLost_NoticeAndOkBringsTheButtonsBack()
        {
            using (ProgramRun run = new ProgramRun())
            {
                ToTheTable(run);
                // The server stops after the table is reached, so only the deal's request fails.
                run.Server.Stop();
                string shown = run.Do("click Deal_Btn\nwait 2");
                Assert.Contains("Info_Txt = \"Connection Error:\\nPlease ensure that you are connected to the internet.\\nError #0004\"", shown);
                // After OK the bet buttons return and the signal indicator shows a bad signal.
                run.Do("click NoticeOK_Btn\nwait 1");
                Assert.Contains("FirstPhaseBtns/Deal_Btn", run.Show("FirstPhaseBtns"));
                Assert.Contains("SignalIndi2 [image BadSignal]", run.Show("SignalIndi"));
            }
        }
    }
}
