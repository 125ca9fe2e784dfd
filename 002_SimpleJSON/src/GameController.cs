/*
 * Runs a three-seat blackjack table as a per-frame state machine on a single Unity component:
 * login, seat picking, betting, dealing, the local player's actions, the turns of the other two
 * seats, the dealer and the result screen. Button handlers lock play and send a request through
 * ServerInteractionAsync; the matching Done or Fail methods then read the server's result from
 * GameAction. Done methods compare the server's hands with the HandObjects already created in
 * CardController and queue the missing cards one at a time. Update advances State only when
 * CardController reports its cards done moving and Common allows moving on, visiting seats 0, 1
 * and 2 in order and then the dealer. Failures are parsed by ChangeStateBasedOnResponse into the
 * error screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Model;
using System.Linq;

/// <summary>
/// The game controller controls the flow of the game.
/// It hands work to the WaitController to perform and uses a state machine to control what is visible on the screen
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other scripts reach the controller through this field, and a second
    /// instance would replace the first.
    /// </summary>
    public static GameController instance; //The singleton instance

    /// <summary>
    /// Chooses between the two flows used throughout: single player has no lobby and the client
    /// makes up the bets of the other two seats, while multiplayer joins a lobby and takes the
    /// other seats' bets and turns from the server.
    /// </summary>
    [Tooltip("Things to do when changing game type: " +
    "\n1.) Change GameType in GameController (done) "
    + "\n2.) Change game icons in Unity and res/drawable-hdpi "
    + "\n3.) Change bundle identifier in player settings "
    + "\n - co.za.drasalin.blackjackgold.hwgame "
    + "\n - co.za.drasalin.blackjackmultiplayer.hwgame"
    + "\n4.) Change bundle identifier in manifest files")]
    public Common.GameType GameType; //If the game will be single player or multiplayer

    /// <summary>
    /// The state the game is currently in.
    /// </summary>
    public Common.State State;

    /// <summary>
    /// The state that the game returns to when waiting for a multiplayer response fails
    /// </summary>
    public Common.State BeforeMultiplayerResponse;

    /// <summary>
    /// The state that the game should go to when the state is "WaitMultiplayerResponse"
    /// </summary>
    public Common.State AfterMultiplayerResponse;

    /// <summary>
    /// The name of the player
    /// </summary>
    public string PlayerName;

    /// <summary>
    /// The cash amount with which the player was logged in
    /// </summary>
    public double PlayerCash;

    /// <summary>
    /// Holds the latest server result; every Done method and most Update states read player hands,
    /// bets and balance from it, so it has to be filled before they run.
    /// </summary>
    public Model.GameAction GameAction; //The response from the server

    /// <summary>
    /// Not read in this class; CheckLobbyReturn gets its response as a parameter instead.
    /// </summary>
    public Model.LobbyResponse LobbyResponse;

    /// <summary>
    /// The text pulse animation that plays when the player has insufficient credit
    /// </summary>
    public TextPulse BalanceTextPulse;

    /// <summary>
    /// The text pulse animation that plays when the player tries to bet too high
    /// </summary>
    public TextPulse BetTextPulse;

    /// <summary>
    /// The position that remains constant in 3D space when the camera zooms in on the player
    /// </summary>
    public GameObject ZoomInBoardPlayerPosition;

    /// <summary>
    /// The position player 0 sits in
    /// </summary>
    public GameObject ZoomInBoardPlayer0;

    /// <summary>
    /// The position player 1 sits in
    /// </summary>
    public GameObject ZoomInBoardPlayer1;

    /// <summary>
    /// The position player 2 sits in
    /// </summary>
    public GameObject ZoomInBoardPlayer2;

    /// <summary>
    /// The method called when this script is instantiated
    /// </summary>
    void Awake()
    {
        // Set in Awake so the singleton exists before any Start method of scene objects that use
        // it runs.
        instance = this;
    }

    /// <summary>
    /// Called when an Ad has finished loading
    /// </summary>
    public void AdReady()
    {
        // Only shows the ad when already on the result screen; otherwise the GameResultScreen case
        // in Update polls AdController.AdReady itself.
        if (State == Common.State.GameResultScreen)
        {
            AdController.ShowAd();
        }
    }

    /// <summary>
    /// Called when the player has picked a seat.
    /// Sends join lobby request to server (if applicable).
    /// Runs SeatPickDone if seat selection is valid;
    /// </summary>
    /// <param name="pos">The chosen seat</param>
    public void SeatPicked(int pos)
    {
        // Compared before CurrentPlayerPos is overwritten, so this tests the new seat against the
        // previously stored one.
        bool seatChanged = pos != Common.CurrentPlayerPos;
        Common.CurrentPlayerPos = pos;

        //Single player games don't login to a lobby
        //Once chosen seat is confirmed, go straight to SeatPickedDone
        if (GameType == Common.GameType.SinglePlayer)
        {
            SeatPickedDone();
        }
        else
        {
            //If Lobby != null, lobby has been retrieved from server
            if (Common.Lobby != null)
            {
                //If the chosen seat is available, request server to join chosen seat
                if (Common.Lobby.OpenPositions.Contains(pos))
                {
                    //If chosen seat differs from previously chosen seat, re-seat player
                    //If the chosen seat is valid, move to SeatPickedDone
                    if (seatChanged)
                    {
                        // Cleared before rejoining so a new join attempt does not carry the
                        // earlier kicked flag.
                        Common.KickedFromLobby = false;
                        ServerInteractionAsync.instance.JoinLobby();

                    }
                    else
                    {
                        // Same seat picked again: no request is needed and the flow goes on
                        // directly. A seat that is not in OpenPositions does nothing at all.
                        SeatPickedDone();
                    }
                }
            }
            //If the Lobby object is null, request lobbies from server
            else
            {
                // With no lobby yet, a quick join is requested instead; SeatPickedDone is not
                // called from here in that case.
                ServerInteractionAsync.instance.QuickJoinLobby();
            }
        }
    }

    /// <summary>
    /// Called when the server response has been handled in SeatPicked
    /// </summary>
    public void SeatPickedDone()
    {
        //Show next TableGlow animations
        GlowController.instance.SeatPicked(Common.CurrentPlayerPos);

        //Update chip slider controller for the chosen seat
        ChipSliderController.instance.SeatPicked(Common.CurrentPlayerPos);

        // Betting is set before the UI is told about the seat, so UI code reading State sees the
        // new value.
        State = Common.State.Betting;
        UIController.instance.SeatPicked(Common.CurrentPlayerPos);

        //Determine how board should be facing after zoom-in animation is done
        GameObject player = null;
        // The two seats the local player is not in become ExternalPlayer1 and ExternalPlayer2 in
        // ascending order. Example: picking seat 1 makes seat 0 ExternalPlayer1 and seat 2
        // ExternalPlayer2. Only seats 0, 1 and 2 are handled.
        switch (Common.CurrentPlayerPos)
        {
            case 0:
                player = ZoomInBoardPlayer0;
                Common.ExternalPlayer1Pos = 1;
                Common.ExternalPlayer2Pos = 2;
                break;
            case 1:
                player = ZoomInBoardPlayer1;
                Common.ExternalPlayer1Pos = 0;
                Common.ExternalPlayer2Pos = 2;
                break;
            case 2:
                player = ZoomInBoardPlayer2;
                Common.ExternalPlayer1Pos = 0;
                Common.ExternalPlayer2Pos = 1; 
                break;
        }
        // The chosen seat's position and rotation are copied onto ZoomInBoardPlayerPosition, which
        // is what the zoom-in aims at.
        ZoomInBoardPlayerPosition.transform.position = player.transform.position;
        ZoomInBoardPlayerPosition.transform.eulerAngles = player.transform.eulerAngles;
    }
    /// <summary>
    /// Sends the error screen back to the main screen, then shows the generic connection error.
    /// </summary>
    public void SeatPickFail()
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.MainScreen);
        LocalNetworkError();
    }

    /// <summary>
    /// Initiates the game login procedure
    /// Used as a method callable from event trigger
    /// </summary>
    public void Login()
    {
        // Parameterless so it can be wired to an event trigger; the result comes back through
        // LoginDone or one of the login failure methods.
        ServerInteractionAsync.instance.StartLogin();
    }

    /// <summary>
    /// Called when the login request has been received from the server and response decoded
    /// Sets name and cash variables in GameController to be accessed by any class.
    /// Gets an interactive game session if single player, goes to lobby screen if multiplayer.
    /// </summary>
    /// <param name="playerName">The name of the player according to the server</param>
    /// <param name="playerCash">The amount of cash of the player according to the server</param>
    public void LoginDone(string playerName, double playerCash)
    {
        // Stored here so other classes can read the logged-in name and cash through the singleton.
        PlayerName = playerName;
        PlayerCash = playerCash;
        UIController.instance.SetBalance(playerCash);
        // Single player first asks whether an interactive session already exists, so an unfinished
        // hand can be resumed.
        if (GameType == Common.GameType.SinglePlayer)
        {
            ServerInteractionAsync.instance.GetInteractiveGameSession();
        }
        else
        {
            // Multiplayer goes straight to Lobby and reuses NoInteractiveGameSession, which
            // fetches lobbies with the Splash origin.
            State = Common.State.Lobby;
            NoInteractiveGameSession();
        }
    }


    /// <summary>
    /// The error action is set to Exit before the message is shown, so dismissing it leaves instead
    /// of returning to the main screen.
    /// </summary>
    public void HWLoginUnsuccessful()
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.Exit);
        ShowHWLoginUnsuccessful();
    }

    /// <summary>
    /// Same Exit action as the unsuccessful login, but with the connection message.
    /// </summary>
    public void HWLoginFail()
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.Exit);
        ShowHWLoginError();
    }

    /// <summary>
    /// Success is passed as false, so the message is always treated as a failure: with a pipe it is
    /// parsed, without one the connection error is shown.
    /// </summary>
    public void LoginFail(string message)
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.Exit);
        ChangeStateBasedOnResponse(false, message);
    }

    /// <summary>
    /// The message argument is not used; the generic connection error is shown with a MainScreen
    /// action.
    /// </summary>
    public void GetLobbiesFail(string message)
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.MainScreen);
        LocalNetworkError();
    }

    /// <summary>
    /// The Exit action is set first so any error screen opened by the check below carries it.
    /// </summary>
    public void GetInteractiveGameSessionDone()
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.Exit);
        // A false return means no state change was needed (success, or a failure status the check
        // ignores), so the existing session is resumed; a true return, such as the PickASeat state
        // set for "No session exist", starts a fresh flow instead.
        if (!ChangeStateBasedOnResponse(GameAction.IsSuccess, GameAction.Message))
        {
            // SetGameState is recorded before RegisterPlayerDone so the UI can tell a resumed
            // session from a new one.
            State = Common.State.SetGameState;
            UIController.instance.RegisterPlayerDone();
        }
        else
        {
            NoInteractiveGameSession();
        }
    }

    /// <summary>
    /// Used both when there is no session to resume and after a multiplayer login.
    /// </summary>
    public void NoInteractiveGameSession()
    {
        // Before a seat is picked the zoom target defaults to seat 1.
        ZoomInBoardPlayerPosition.transform.position = ZoomInBoardPlayer1.transform.position;
        ZoomInBoardPlayerPosition.transform.eulerAngles = ZoomInBoardPlayer1.transform.eulerAngles;

        if (GameType == Common.GameType.SinglePlayer)
        {
            UIController.instance.RegisterPlayerDone();
        }
        else
        {
            // The Splash origin makes GetLobbiesDone finish registration instead of showing the
            // lobby.
            ServerInteractionAsync.instance.GetLobbies(Common.GetLobbyOrigin.Splash);
        }
    }

    /// <summary>
    /// Completion of a lobby fetch is routed by where the fetch was started from; an origin not
    /// listed here does nothing.
    /// </summary>
    public void GetLobbiesDone()
    {
        switch (ServerInteractionAsync.instance.GetLobbiesOrigin)
        {
            case Common.GetLobbyOrigin.Splash:
                UIController.instance.RegisterPlayerDone();
                break;
            case Common.GetLobbyOrigin.SeatPick:
                UIController.instance.FadeOutSeatPicked();
                LobbyScreen.instance.Show();
                break;
            case Common.GetLobbyOrigin.Refresh:
                LobbyScreen.instance.RefreshDone();
                break;
        }
    }

    /// <summary>
    /// Entry point for dealing; the origin is passed through every later Done call so Rebet and
    /// Normal deals can finish differently.
    /// </summary>
    public void Deal(Common.DealOrigin DealOrigin)
    {
        // A deal needs a positive bet; with zero or less the bet circle pulses and no request is
        // sent.
        if (ChipSliderController.instance.PlayerBetAmount > 0)
        {
            SoundManager.instance.PlayButton();
            ChipSliderController.instance.Hide();
            UIController.instance.BettingDone();

            // Action buttons stay locked from here until CheckIfPlayerDone sets this back to true.
            Common.PlayerCanPlay = false;
            if (GameType == Common.GameType.SinglePlayer)
            {
                // In single player the client makes up and places the bets of the two other seats
                // before dealing.
                GlowController.instance.GlowPlayers();
                ChipSliderController.instance.GetExternalPlayerBets();
                ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer1, ChipSliderController.instance.ExternalPlayer1BetAmount);
                ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer2, ChipSliderController.instance.ExternalPlayer2BetAmount);
            }
            else
            {
                GlowController.instance.GlowPlayers(Common.Players.Player);
            }
            // Only a Rebet places the player's chips here; for a Normal deal this call is not
            // made.
            if (DealOrigin == Common.DealOrigin.Rebet)
            {
                ChipSliderController.instance.NeatlyPlaceBet(Common.Players.Player, ChipSliderController.instance.PlayerBetAmount);
            }
            // The false flag marks the local player's deal; DealDone chains the rest.
            ServerInteractionAsync.instance.Deal(ChipSliderController.instance.PlayerBetAmount, false, Common.Players.Player, DealOrigin);
        }
        else
        {
            UIController.instance.PulseBetCircle();
        }
    }

    /// <summary>
    /// Deals run as a chain of server calls. Single player: Player, then ExternalPlayer1, then
    /// ExternalPlayer2, each with the external flag true, then StartGame. Multiplayer: Player's
    /// deal stops the wait timers and starts the game at once.
    /// </summary>
    public void DealDone(Common.DealOrigin DealOrigin, Common.Players DealPlayer)
    {
        if (DealPlayer == Common.Players.Player)
        {
            // The server balance after the bet is taken becomes the stored cash.
            PlayerCash = GameAction.Balance; //Store player cash
            // Records the stake as it was before any double, for code that needs the original bet.
            ChipSliderController.instance.PlayerAmountBeforeDouble = ChipSliderController.instance.PlayerBetAmount;
            UIController.instance.SetBalance(GameAction.Balance);

            if (GameType == Common.GameType.SinglePlayer)
            {
                ServerInteractionAsync.instance.Deal(ChipSliderController.instance.ExternalPlayer1BetAmount, true, Common.Players.ExternalPlayer1, DealOrigin);
            }
            else
            {
                WaitController.instance.StopTimers();
                ServerInteractionAsync.instance.StartGame(ChipSliderController.instance.PlayerBetAmount, Common.Players.Player, DealOrigin);
            }
        }
        else if (DealPlayer == Common.Players.ExternalPlayer1)
        {
            ServerInteractionAsync.instance.Deal(ChipSliderController.instance.ExternalPlayer2BetAmount, true, Common.Players.ExternalPlayer2, DealOrigin);
        }
        else if (DealPlayer == Common.Players.ExternalPlayer2)
        {
            ServerInteractionAsync.instance.StartGame(ChipSliderController.instance.PlayerBetAmount, Common.Players.Player, DealOrigin);
        }
    }

    /// <summary>
    /// Multiplayer learns the other seats' positions and bets from the server only now, so they are
    /// glowed and their chips placed here rather than in Deal.
    /// </summary>
    public void StartGameDone(Common.DealOrigin DealOrigin, Common.Players DealPlayer)
    {
        if (GameType == Common.GameType.Multiplayer)
        {
            Common.ExternalPlayer1Pos = GameAction.ExternalPlayer1.Position;
            Common.ExternalPlayer2Pos = GameAction.ExternalPlayer2.Position;
            GlowController.instance.GlowPlayers(Common.Players.ExternalPlayer1, Common.Players.ExternalPlayer2);
            ChipSliderController.instance.ExternalPlayer1BetAmount = GameAction.ExternalPlayer1.Bet;
            ChipSliderController.instance.ExternalPlayer2BetAmount = GameAction.ExternalPlayer2.Bet;
            ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer1, ChipSliderController.instance.ExternalPlayer1BetAmount);
            ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer2, ChipSliderController.instance.ExternalPlayer2BetAmount);
        }

        //Dealer card hidden: queue a placeholder when only one dealer card is known
        UpdateCards();
        if (GameAction.DealerHand.Cards.Count == 1)
        {
            CardController.instance.QueueDeal(Common.Players.Dealer, Common.Suit.Placeholder, 0, 0, false, null);
        }
        // Update takes over from here and starts seat 0's turn once the cards stop moving.
        State = Common.State.WaitForDealToFinish;
        // Only a Normal deal notifies the UI; a Rebet or any other origin skips it.
        switch (DealOrigin)
        {
            case Common.DealOrigin.Normal:
                UIController.instance.DealDone();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hit, Stand, Insure, Double and Split share one pattern: check Common.CanMoveOnAndPlay, count
    /// a stat, play a click, lock play and send the request for the player's position.
    /// </summary>
    public void Hit()
    {
        if (Common.CanMoveOnAndPlay())
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_hit.ToString(), 1);
            SoundManager.instance.PlayButton();
            Common.PlayerCanPlay = false;
            ServerInteractionAsync.instance.Hit(Common.GetPlayerPosition(Common.Players.Player));
        }
    }

    /// <summary>
    /// New cards are queued before CheckIfPlayerDone so the turn state changes only after the hand
    /// on screen is updated.
    /// </summary>
    public void HitDone()
    {
        UpdatePlayerCards(Common.Players.Player, ref GameAction.Player.Hands, ref CardController.instance.PlayerHands);
        CheckIfPlayerDone();
        UIController.instance.IndicateBusyHand();
    }

    /// <summary>
    /// Sends later errors to the main screen and returns true when the failure changed State or
    /// started a wait.
    /// </summary>
    public bool GenericFail()
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.MainScreen);
        return ChangeStateBasedOnResponse(GameAction.IsSuccess, GameAction.Message);
    }

    public void Stand()
    {
        if (Common.CanMoveOnAndPlay())
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_stand.ToString(), 1);
            SoundManager.instance.PlayButton();
            Common.PlayerCanPlay = false;
            ServerInteractionAsync.instance.Stand(Common.GetPlayerPosition(Common.Players.Player));
        }
    }

    public void StandDone()
    {
        UpdatePlayerCards(Common.Players.Player, ref GameAction.Player.Hands, ref CardController.instance.PlayerHands);
        CheckIfPlayerDone();
        UIController.instance.IndicateBusyHand();
    }

    public void Insure()
    {
        if (Common.CanMoveOnAndPlay())
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_insure.ToString(), 1);
            SoundManager.instance.PlayButton();
            Common.PlayerCanPlay = false;
            ServerInteractionAsync.instance.Insurance(Common.GetPlayerPosition(Common.Players.Player));
        }
    }

    /// <summary>
    /// Insurance marks are only shown on the first dealer hand, and only when that hand and its
    /// display exist.
    /// </summary>
    public void InsureDone()
    {
        //Insurance show on the first hand, not split hand. Thus the [0]
        if (CardController.instance.DealerHands.Count > 0)
        {
            if (CardController.instance.DealerHands[0].Display != null)
            {
                CardController.instance.DealerHands[0].Display.SetInsurance();
            }
        }

        // The server's bet after insurance replaces the slider amount, so bet and balance labels
        // follow the server.
        ChipSliderController.instance.PlayerBetAmount = GameAction.Player.Bet;
        UIController.instance.SetBalance(GameAction.Balance);
        UIController.instance.SetBet(ChipSliderController.instance.PlayerBetAmount);
        CheckIfPlayerDone();
    }

    public void Double()
    {
        if (Common.CanMoveOnAndPlay())
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_double.ToString(), 1);
            SoundManager.instance.PlayButton();
            Common.PlayerCanPlay = false;
            ServerInteractionAsync.instance.Double(Common.GetPlayerPosition(Common.Players.Player));
        }
    }

    /// <summary>
    /// Bet and balance are updated before the cards are queued; the last card then goes out with
    /// its double flag from DoubleTaken.
    /// </summary>
    public void DoubleDone()
    {
        ChipSliderController.instance.PlayerBetAmount = GameAction.Player.Bet;
        UIController.instance.SetBalance(GameAction.Balance);
        UIController.instance.SetBet(ChipSliderController.instance.PlayerBetAmount);
        UpdatePlayerCards(Common.Players.Player, ref GameAction.Player.Hands, ref CardController.instance.PlayerHands);
        CheckIfPlayerDone();
    }

    public void Split()
    {
        if (Common.CanMoveOnAndPlay())
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_split.ToString(), 1);
            SoundManager.instance.PlayButton();
            Common.PlayerCanPlay = false;
            ServerInteractionAsync.instance.Split(Common.GetPlayerPosition(Common.Players.Player));
        }
    }

    /// <summary>
    /// CardController.Split builds the extra hand objects first, so UpdatePlayerCards can queue
    /// cards into the second hand afterwards.
    /// </summary>
    public void SplitDone()
    {
        ChipSliderController.instance.PlayerBetAmount = GameAction.Player.Bet;
        UIController.instance.SetBalance(GameAction.Balance);
        UIController.instance.SetBet(ChipSliderController.instance.PlayerBetAmount);
        CardController.instance.Split(Common.CurrentPlayerPos);
        CheckIfPlayerDone();
        UpdatePlayerCards(Common.Players.Player, ref GameAction.Player.Hands, ref CardController.instance.PlayerHands);
        UIController.instance.IndicateBusyHand();
    }

    /// <summary>
    /// Deals round robin: each pass queues at most one card for seat 0, 1, 2 and the dealer, and
    /// passes repeat until none queues anything. Example: three seats with two cards each and one
    /// dealer card take three passes: 0, 1, 2, dealer; then 0, 1, 2; then nothing.
    /// </summary>
    public void UpdateCards()
    {
        bool CardsUpdated = true;
        // The single dealer hand is wrapped in a list to fit DealPlayerCard's parameters.
        List<Hand> dealerHand = new List<Hand>() { GameAction.DealerHand };
        while (CardsUpdated)
        {
            CardsUpdated = false;
            for (int playerPos = 0; playerPos <= 2; playerPos++)
            {
                Common.Players player = Common.GetPlayerEnum(playerPos);
                List<Hand> playerHand = Common.GetPlayer(playerPos).Hands;
                // The HandObjects already created for that seat, used to tell which server cards
                // are already shown.
                List<HandObject> oldHand = Common.GetCreatedPlayerHands(playerPos);
                if (DealPlayerCard(player, ref playerHand, ref oldHand))
                {
                    CardsUpdated = true;
                }
            }

            if (DealPlayerCard(Common.Players.Dealer, ref dealerHand, ref CardController.instance.DealerHands))
            {
                CardsUpdated = true;
            }
        }
    }

    /// <summary>
    /// Repeats until DealPlayerCard queues nothing, so all pending cards of one participant are
    /// queued in order.
    /// </summary>
    public void UpdatePlayerCards(Common.Players player, ref List<Hand> newHands, ref List<HandObject> oldHands)
    {
        bool CardsUpdated = true;
        while (CardsUpdated)
        {
            CardsUpdated = DealPlayerCard(player, ref newHands, ref oldHands);
        }
    }

    /// <summary>
    /// Same loop as UpdatePlayerCards, for the single dealer hand from GameAction.
    /// </summary>
    public void UpdateDealerCards()
    {
        List<Hand> dealerHand = new List<Hand>() { GameAction.DealerHand };
        bool CardsUpdated = true;
        while (CardsUpdated)
        {
            CardsUpdated = DealPlayerCard(Common.Players.Dealer, ref dealerHand, ref CardController.instance.DealerHands);
        }
    }

    /// <summary>
    /// Shows or hides the double button from the server's CanDouble flag.
    /// </summary>
    public void UpdateDouble()
    {
        if (GameAction.Player.CanDouble)
        {
            UIController.instance.ShowDouble();
        }
        else
        {
            UIController.instance.HideDouble();
        }
    }

    /// <summary>
    /// Shows or hides the split button from the server's CanSplit flag.
    /// </summary>
    public void UpdateSplit()
    {
        if (GameAction.Player.CanSplit)
        {
            UIController.instance.ShowSplit();
        }
        else
        {
            UIController.instance.HideSplit();
        }
    }

    /// <summary>
    /// Insurance is offered only if the server allows it and no hand has taken it yet, so it cannot
    /// be bought twice.
    /// </summary>
    public void UpdateInsureance()
    {
        if (GameAction.Player.CanInsure && !GameAction.Player.Hands.Any(x => x.InsuranceTaken))
        {
            UIController.instance.ShowInsurance();
        }
        else
        {
            UIController.instance.HideInsurance();
        }
    }

    /// <summary>
    /// Queues at most one missing card for the participant and returns true if it did; callers call
    /// it again until it returns false.
    /// </summary>
    private bool DealPlayerCard(Common.Players player, ref List<Hand> newHands, ref List<HandObject> oldHands)
    {
        // Hands are scanned in order, so a later hand gets cards only after every earlier hand is
        // fully shown or queued.
        for (int handId = 0; handId < newHands.Count; handId++)
        {
            int cardId = 0;
            // HandNo counts from 1, so this tests whether a HandObject exists for the hand. If one
            // exists, counting starts after its shown cards; equal counts mean nothing to deal for
            // this hand.
            if (oldHands.Count >= newHands[handId].HandNo)
            {
                if (newHands[handId].Cards.Count == oldHands[handId].Cards.Count)
                {
                    continue;
                }
                cardId = oldHands[handId].Cards.Count;
            }
            // Cards already waiting in CardController's queue are skipped, so calling again before
            // they are shown does not queue them twice.
            while (cardId < newHands[handId].Cards.Count)
            {
                if (!CardController.instance.IsInQueue(player,
                    newHands[handId].Cards[cardId].suit, newHands[handId].Cards[cardId].rank, handId))
                {
                    break;
                }
                cardId++;
            }
            // A card at cardId is neither shown nor queued, so it is the next one to deal.
            if (cardId < newHands[handId].Cards.Count)
            {
                bool DoubleAction = false;
                List<Common.Actions> actions = null;
                // External players' cards from the third on get action labels, since the first two
                // are the initial deal. Example: four cards with the fourth pending: cardId 3 is
                // the last, so Double or Hit is added, then Bust if Total is over 21, else Stand
                // unless it was a double. An earlier drawn card gets Hit only.
                if (cardId > 1 && (player == Common.Players.ExternalPlayer1 || player == Common.Players.ExternalPlayer2))
                {
                    actions = new List<Common.Actions>();
                    if (cardId < newHands[handId].Cards.Count - 1)
                    {
                        actions.Add(Common.Actions.Hit);
                    }
                    else
                    {
                        DoubleAction = newHands[handId].DoubleTaken;
                        if (DoubleAction)
                        {
                            actions.Add(Common.Actions.Double);
                        }
                        else
                        {
                            actions.Add(Common.Actions.Hit);
                        }

                        if (newHands[handId].Total > 21)
                        {
                            actions.Add(Common.Actions.Bust);
                        }
                        else if (!DoubleAction)
                        {
                            actions.Add(Common.Actions.Stand);
                        }
                    }
                }
                else if (player == Common.Players.Player)
                {
                    // For the local player only the hand's last card carries the double flag.
                    if (cardId >= newHands[handId].Cards.Count - 1)
                    {
                        DoubleAction = newHands[handId].DoubleTaken;
                    }
                }

                // The hand index passed is HandNo minus one, and the method returns after one card
                // so callers can interleave participants.
                CardController.instance.QueueDeal(player,
                    newHands[handId].Cards[cardId].suit, newHands[handId].Cards[cardId].rank,
                    newHands[handId].HandNo - 1, DoubleAction, actions);
                return true;
            }
        }
        // False means every hand is fully shown or already queued.
        return false;
    }

    /// <summary>
    /// Drops every created hand list so the next round compares server hands against empty lists.
    /// Unity also calls a method with this name in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        CardController.instance.DealerHands = new List<HandObject>();
        CardController.instance.PlayerHands = new List<HandObject>();
        CardController.instance.ExternalPlayer1Hands = new List<HandObject>();
        CardController.instance.ExternalPlayer2Hands = new List<HandObject>();
    }

    void Start()
    {       
        // Defaults until LoginDone supplies the server's values.
        PlayerName = "Not Found";
        PlayerCash = 0;
        // Keeps the device screen awake for the whole session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Common.ClearDebugFile();
    }

    /// <summary>
    /// When every hand is complete, State becomes the finished state for the player's own seat, so
    /// Update moves on to the next seat. Example: at seat 1 it sets WaitForExternalPlayer1ToFinish,
    /// whose case handles seat 2. An empty hand list counts as complete.
    /// </summary>
    public bool CheckIfPlayerDone()
    {
        if (GameAction.Player.Hands.All(x => x.IsHandComplete))
        {
            UIController.instance.PlayerTurnDone();
            switch (Common.CurrentPlayerPos)
            {
                case 0:
                    State = Common.State.WaitForExternalPlayer0ToFinish;
                    break;
                case 1:
                    State = Common.State.WaitForExternalPlayer1ToFinish;
                    break;
                case 2:
                    State = Common.State.WaitForExternalPlayer2ToFinish;
                    break;
            }
            return true;
        }
        else
        {
            // Not done: play is unlocked and the insurance, double and split buttons are refreshed
            // from the latest server flags.
            Common.PlayerCanPlay = true;
            UpdateInsureance();
            UpdateDouble();
            UpdateSplit();
            return false;
        }
    }

    void OnApplicationQuit()
    {
        // Time.time is seconds since startup, converted to a whole number before being added to
        // the playtime stat.
        StatTracker.instance.AddIntStat(Common.Stats.bjg_playtime.ToString(), System.Convert.ToInt32(Time.time));
        StatTracker.instance.OverrideUpload();
    }

    void Update()
    {
        // The Escape key, which Unity also raises for the Android back button, records playtime,
        // uploads stats and quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_playtime.ToString(), System.Convert.ToInt32(Time.time));
            StatTracker.instance.OverrideUpload();
            ParameterScript.Quit();
        }

        // Most turn states only advance when cards have stopped moving and Common allows moving
        // on; otherwise the same state is checked again next frame.
        switch (State)
        {
            // Called every frame while State stays Splash; ShowingSplash does nothing.
            case Common.State.Splash:
                SplashScreen.instance.ShowSplashScreen();
                break;
            case Common.State.ShowingSplash:
                break;
            // Seat 0's turn. A bot seat is autoplayed through the server, a human seat in another
            // client is waited for, and the local player's own seat waits for their input or their
            // timer.
            case Common.State.WaitForDealToFinish:
                if (CardController.instance.DoneMoving() && Common.CanMoveOnWithoutPlay())
                {
                    // Recorded so GetHandFail can return here and this seat's step runs again.
                    BeforeMultiplayerResponse = Common.State.WaitForDealToFinish;
                    if (Common.CurrentPlayerPos != 0)
                    {
                        UIController.instance.ViewRightPlayer();
                        if (Common.IsPlayerBot(0))
                        {
                            // Wait matches no case below, so the step does not fire again while
                            // the autoplay request is out.
                            State = Common.State.Wait;
                            if (!Common.IsPlayerDone(0))
                            {
                                ServerInteractionAsync.instance.Autoplay(0);
                            }
                            else
                            {
                                AutoplayDone(0);
                            }
                        }
                        else
                        {
                            if (!Common.IsPlayerDone(0))
                            {
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer0ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 0);
                            }
                            else
                            {
                                State = Common.State.WaitForExternalPlayer0ToFinish;
                            }
                        }
                    }
                    else
                    {
                        // If the player is already done, CheckIfPlayerDone has already set the
                        // next state.
                        if (!CheckIfPlayerDone())
                        {
                            if (GameType == Common.GameType.Multiplayer)
                            {
                                // In multiplayer even the local player's turn runs under a
                                // PlayHand timer, and its end continues at
                                // AfterMultiplayerResponse.
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer0ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 0);
                            }
                            else
                            {
                                State = Common.State.WaitForPlayerToAct;
                            }
                            UIController.instance.BackToPlayer();
                            UIController.instance.PlayerTurn();
                            UIController.instance.IndicateBusyHand();
                        }
                    }
                }
                break;
            // Seat 1's turn, reached when seat 0 has finished; seat 0's timer is stopped first.
            case Common.State.WaitForExternalPlayer0ToFinish:
                if (CardController.instance.DoneMoving() && Common.CanMoveOnWithoutPlay())
                {
                    BeforeMultiplayerResponse = Common.State.WaitForExternalPlayer0ToFinish;
                    if (GameType == Common.GameType.Multiplayer)
                    {
                        WaitController.instance.StopTimer((0));
                    }
                    // The camera turns left when the local player sits at seat 0 and right when
                    // they sit at seat 2.
                    if (Common.CurrentPlayerPos != 1)
                    {
                        if (Common.CurrentPlayerPos == 0)
                        {
                            UIController.instance.ViewLeftPlayer();
                        }
                        else
                        {
                            UIController.instance.ViewRightPlayer();
                        }
                        if (Common.IsPlayerBot(1))
                        {
                            State = Common.State.Wait;
                            if (!Common.IsPlayerDone(1))
                            {
                                ServerInteractionAsync.instance.Autoplay(1);
                            }
                            else
                            {
                                AutoplayDone(1);
                            }
                        }
                        else
                        {
                            if (!Common.IsPlayerDone(1))
                            {
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer1ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 1);
                            }
                            else
                            {
                                State = Common.State.WaitForExternalPlayer1ToFinish;
                            }
                        }
                    }
                    else
                    {
                        if (!CheckIfPlayerDone())
                        {
                            if (GameType == Common.GameType.Multiplayer)
                            {
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer1ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 1);
                            }
                            else
                            {
                                State = Common.State.WaitForPlayerToAct;
                            }
                            UIController.instance.BackToPlayer();
                            UIController.instance.PlayerTurn();
                            UIController.instance.IndicateBusyHand();
                        }
                    }
                }
                break;
            // Seat 2's turn, reached when seat 1 has finished; the camera turns left toward it.
            case Common.State.WaitForExternalPlayer1ToFinish:
                if (CardController.instance.DoneMoving() && Common.CanMoveOnWithoutPlay())
                {
                    BeforeMultiplayerResponse = Common.State.WaitForExternalPlayer1ToFinish;
                    if (GameType == Common.GameType.Multiplayer)
                    {
                        WaitController.instance.StopTimer((1));
                    }
                    if (Common.CurrentPlayerPos != 2)
                    {
                        UIController.instance.ViewLeftPlayer();
                        if (Common.IsPlayerBot(2))
                        {
                            State = Common.State.Wait;
                            if (!Common.IsPlayerDone(2))
                            {
                                ServerInteractionAsync.instance.Autoplay(2);
                            }
                            else
                            {
                                AutoplayDone(2);
                            }
                        }
                        else
                        {
                            if (!Common.IsPlayerDone(2))
                            {
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer2ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 2);
                            }
                            else
                            {
                                State = Common.State.WaitForExternalPlayer2ToFinish;
                            }
                        }
                    }
                    else
                    {
                        if (!CheckIfPlayerDone())
                        {
                            if (GameType == Common.GameType.Multiplayer)
                            {
                                AfterMultiplayerResponse = Common.State.WaitForExternalPlayer2ToFinish;
                                State = Common.State.WaitMultiplayerResponse;
                                WaitController.instance.Wait(Common.WaitType.PlayHand, 2);
                            }
                            else
                            {
                                State = Common.State.WaitForPlayerToAct;
                            }
                            UIController.instance.BackToPlayer();
                            UIController.instance.PlayerTurn();
                            UIController.instance.IndicateBusyHand();
                        }
                    }
                }
                break;
            // All seats are done: the dealer's remaining cards are queued and the dealer is played
            // out.
            case Common.State.WaitForExternalPlayer2ToFinish:
                if (CardController.instance.DoneMoving() && Common.CanMoveOnWithoutPlay())
                {
                    if (GameType == Common.GameType.Multiplayer)
                    {
                        WaitController.instance.StopTimer((2));
                    }
                    UpdateDealerCards();
                    State = Common.State.WaitForDealerToFinish;
                    UIController.instance.BackToPlayer();
                }
                break;
            // Balance and win are taken from the server only after the dealer's cards have
            // finished moving.
            case Common.State.WaitForDealerToFinish:
                if (CardController.instance.DoneMoving() && Common.CanMoveOnWithoutPlay())
                {
                    PlayerCash = GameAction.Balance;
                    UIController.instance.SetBalance(GameAction.Balance);
                    UIController.instance.SetWin(GameAction.Player.Win);
                    State = Common.State.GoToGameResult;
                    Common.WriteDebug("Going to board");
                }
                break;
            // Runs for a single frame so the game over screen is shown once.
            case Common.State.GoToGameResult:
                UIController.instance.ShowGameOverScreen();
                State = Common.State.GameResultScreen;
                break;
            // Polled every frame on the result screen until an ad is ready.
            case Common.State.GameResultScreen:
                if (AdController.AdReady)
                {
                    AdController.ShowAd(1);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the largest card count among the seat's hands, or 0 when it has none.
    /// </summary>
    public int GetPlayerBiggestHand(int position)
    {
        Model.Player player = Common.GetPlayer(position);
        int bigHandSize = 0;
        foreach (Hand hand in player.Hands)
        {
            if (hand.Cards.Count > bigHandSize)
            {
                bigHandSize = hand.Cards.Count;
            }
        }
        return bigHandSize;
    }

    /// <summary>
    /// Restores an unfinished session: seats the player at the server's position, restores all
    /// three bets and chips, queues every dealt card and a dealer placeholder, then resumes at
    /// WaitForDealToFinish, which replaces the Betting state SeatPickedDone sets.
    /// </summary>
    public void SetGameState()
    {
        SeatPicked(GameAction.Player.Position);
        ChipSliderController.instance.PlayerAmountBeforeDouble = GameAction.Player.Bet;
        ChipSliderController.instance.PlayerBetAmount = GameAction.Player.Bet;
        ChipSliderController.instance.ExternalPlayer1BetAmount = GameAction.ExternalPlayer1.Bet;
        ChipSliderController.instance.ExternalPlayer2BetAmount = GameAction.ExternalPlayer2.Bet;
        GlowController.instance.GlowPlayers();
        ChipSliderController.instance.NeatlyPlaceBet(Common.Players.Player, ChipSliderController.instance.PlayerBetAmount);
        ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer1, ChipSliderController.instance.ExternalPlayer1BetAmount);
        ChipSliderController.instance.NeatlyPlaceBet(Common.Players.ExternalPlayer2, ChipSliderController.instance.ExternalPlayer2BetAmount);
        UpdateCards();
        CardController.instance.QueueDeal(Common.Players.Dealer, Common.Suit.Placeholder, 0, 0, false, null);
        State = Common.State.WaitForDealToFinish;
    }

    /// <summary>
    /// Sets the state after the delay, giving queued actions time before Update moves on.
    /// </summary>
    IEnumerator DelayedSetState(Common.State state, float delay)
    {
        yield return new WaitForSeconds(delay);
        State = state;
    }

    /// <summary>
    /// Shows the result of a bot's or already finished seat's turn and, after half a second, marks
    /// that seat finished.
    /// </summary>
    public void AutoplayDone(int pos)
    {
        Common.Players playerType = Common.GetPlayerEnum(pos);
        Model.Player player = Common.GetPlayer(pos);
        List<HandObject> handObject = Common.GetCreatedPlayerHands(pos);
        UpdatePlayerCards(playerType, ref player.Hands, ref handObject);
        // A biggest hand of two cards means no card was drawn, and DealPlayerCard labels only
        // drawn cards, so the Stand is shown here.
        if (GetPlayerBiggestHand(pos) == 2)
        {
            CardController.instance.CreateAction(playerType, Common.Actions.Stand);
        }
        switch (pos)
        {
            case 0:
                StartCoroutine(DelayedSetState(Common.State.WaitForExternalPlayer0ToFinish, 0.5f));
                break;
            case 1:
                StartCoroutine(DelayedSetState(Common.State.WaitForExternalPlayer1ToFinish, 0.5f));
                break;
            case 2:
                StartCoroutine(DelayedSetState(Common.State.WaitForExternalPlayer2ToFinish, 0.5f));
                break;
        }
    }

    /// <summary>
    /// Handles a remote player's finished turn: more server hands than created hand objects means
    /// that player split, so the extra hand is created before cards are queued.
    /// </summary>
    public void GetHandDone(int pos)
    {
        Common.Players playerType = Common.GetPlayerEnum(pos);
        Model.Player player = Common.GetPlayer(pos);
        List<HandObject> handObject = Common.GetCreatedPlayerHands(pos);
        if (player.Hands.Count > handObject.Count)
        {
            CardController.instance.Split(pos);
        }
        UpdatePlayerCards(playerType, ref player.Hands, ref handObject);
        if (GetPlayerBiggestHand(pos) == 2)
        {
            CardController.instance.CreateAction(playerType, Common.Actions.Stand);
        }
        // Continues where the wait started in Update said to go next.
        State = AfterMultiplayerResponse;
    }

    /// <summary>
    /// Returns to the state that started the wait so Update retries that seat's step next frame.
    /// </summary>
    public void GetHandFail()
    {
        GameAction.GameStage = 0;
        State = BeforeMultiplayerResponse;
    }


    /// <summary>
    /// Each bet check pulses its label on failure and returns the result. Example: with 50 cash a
    /// bet of 60 fails and the balance text pulses.
    /// </summary>
    public bool CanPlayerAfford(double bet)
    {
        bool check = PlayerCash >= bet;
        if (!check)
        {
            BalanceTextPulse.RunOnce();
        }
        return check;
    }
    public bool LowerThanMaxBet(double bet)
    {
        bool check = bet <= Common.MaxBet;
        if (!check)
        {
            BetTextPulse.RunOnce();
        }
        return check;
    }
    /// <summary>
    /// Both bounds are inclusive: a bet equal to MinBet or MaxBet passes.
    /// </summary>
    public bool InBetRange(double bet)
    {
        bool check = bet >= Common.MinBet && bet <= Common.MaxBet;
        if (!check)
        {
            BetTextPulse.RunOnce();
        }
        return check;
    }

    /// <summary>
    /// Returns true when the response changed State or started a wait, and false on success or on
    /// failures that need no state change. Messages containing a pipe are split by
    /// Common.ParseMessage into status, title, message and alert ID; others show the connection
    /// error.
    /// </summary>
    public bool ChangeStateBasedOnResponse(bool Success, string Message)
    {
        bool StateWasChanged = false;
        if (!Success)
        {
            if (Message.IndexOf("|") >= 0)
            {
                string status = "";
                string title = "";
                string message = "";
                string alertID = "";
                Common.ParseMessage(Message, out status, out title, out message, out alertID);
                switch (status)
                {
                    case "Session expired":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "Version outdated":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "Not Enough Credits":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "Gameplay failed":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "No session exist":
                        State = Common.State.PickASeat;
                        StateWasChanged = true;
                        break;
                    // These statuses leave State unchanged and return false, as does any status
                    // not listed.
                    case "Unable to insure":
                        break;
                    case "Unable to split":
                        break;
                    case "Unable to double":
                        break;
                    case "Autoplay conflict":
                        break;
                    case "Invalid Token":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    // An Alert changes state only for the one alert ID listed; other IDs are
                    // ignored.
                    case "Alert":
                        switch (alertID)
                        {
                            case "5002":
                                ErrorScreen.instance.ShowError(status, title, message);
                                State = Common.State.Error;
                                StateWasChanged = true;
                                break;
                        }
                        break;
                    case "General failure":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "Not ready":
                        // Starts a wait for every seat and returns true without setting State.
                        WaitController.instance.WaitAll(Common.WaitType.StartOfGame);
                        StateWasChanged = true;
                        break;
                }
            }
            else
            {
                LocalNetworkError();
                State = Common.State.Error;
                StateWasChanged = true;
            }
        }
        return StateWasChanged;
    }

    /// <summary>
    /// Lobby failures send errors to the main screen and change state only for the two statuses
    /// listed; any other response returns false.
    /// </summary>
    public bool CheckLobbyReturn(Model.LobbyResponse resp)
    {
        ErrorScreen.instance.SetErrorAction(Common.ErrorAction.MainScreen);
        bool StateWasChanged = false;
        // Success and the message text both come from the lobby response.
        if (!resp.IsSuccess)
        {
            string Message = resp.Message;
            if (Message.IndexOf("|") >= 0)
            {
                string status = "";
                string title = "";
                string message = "";
                string alertID = "";
                Common.ParseMessage(Message, out status, out title, out message, out alertID);
                switch (status)
                {
                    case "Invalid Token":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                    case "General failure":
                        ErrorScreen.instance.ShowError(status, title, message);
                        State = Common.State.Error;
                        StateWasChanged = true;
                        break;
                }
            }
        }
        return StateWasChanged;
    }

    public void ShowHWLoginError()
    {
        ErrorScreen.instance.ShowError("Login Error", "Could not log in. Please ensure that you are connected to the internet.", "Error #1");
    }

    public void ShowHWLoginUnsuccessful()
    {
        ErrorScreen.instance.ShowError("Login Error", "Could not log in. Please ensure that the current user is active.", "Error #2");
    }

    public void LocalNetworkError()
    {
        ErrorScreen.instance.ShowError("Connection Error", "Please ensure that you are connected to the internet.", "Error #4");
    }

    /// <summary>
    /// Shows a fixed title with the given message appended to the error text.
    /// </summary>
    public void ShowLogError(string message)
    {
        ErrorScreen.instance.ShowError("Log Error", "Could not log the error " + message, "N/A");
    }
}
