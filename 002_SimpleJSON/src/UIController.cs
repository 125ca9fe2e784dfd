/*
 * Draws the table's state on the interface and sends the player's taps on to GameController. It
 * reads GameController's State, GameAction and seat views, and several statics in Common.
 * ErrorScreen and LobbyScreen call into it as well. Seat picking either restores a hand still in
 * play or opens the seat choice. Betting, dealing, rebet and new bet act only in the right State
 * and when Common.CanMoveOnWithoutPlay allows it. Round results are worked out here from the
 * server's hand totals, and each setting is saved through SaveData only when it really changes.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table's screens and buttons: the top bar (balance, bet, win, settings), picking a seat, betting,
/// the player's turn, the round's result, the settings and the camera that turns to the seat in play.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;

    [Header("Top bar")]
    public RectTransform TopBar;
    public RectTransform SettingsButton;
    public Text BalanceText;
    public Text BetText;
    public Text WinText;

    [Header("Screens")]
    public GameObject SeatPickPanel;
    public GameObject ViewLobbiesButton;
    public GameObject BetPanel;
    public Text LimitsText;
    public GameObject ActionPanel;
    public GameObject DoubleButton;
    public GameObject SplitButton;
    public GameObject InsureButton;
    public Text HandText;
    public GameObject ResultPanel;
    public Text ResultText;

    /// <summary>
    /// The bet circle of seat 0, 1 and 2.
    /// </summary>
    public SpritePulse[] BetCircles = new SpritePulse[3];

    [Header("Settings")]
    public RectTransform SettingsPanel;
    public Toggle SoundToggle;
    public Toggle MusicToggle;
    public Toggle VibrateToggle;

    [Header("Camera")]
    public Transform Camera;
    public Transform LeftView;
    public Transform RightView;
    public float CameraSpeed = 2f;

    private SaveData saveData;

    void Awake()
    {
        instance = this;
        saveData = new SaveData();
        // The game opened again starts with the settings closed, though a static keeps the flag
        Common.PlayerInSettings = false;
    }

    #region Top bar

    /// <summary>
    /// Over the button, or over the panel only while the panel is open, so a tap where the closed
    /// panel would be is not counted.
    /// </summary>
    public bool OnSettings(Vector2 position)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(SettingsButton, position)
            || (SettingsPanel.gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(SettingsPanel, position));
    }

    public bool OnTopBar(Vector2 position)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(TopBar, position);
    }

    public void SetBalance(double balance)
    {
        BalanceText.text = Money(balance);
    }

    public void SetBet(double bet)
    {
        BetText.text = Money(bet);
    }

    public void SetWin(double win)
    {
        WinText.text = Money(win);
    }

    /// <summary>
    /// Always two decimals in the invariant culture, so 12.5 shows as "12.50" on any device locale.
    /// The chip and limit texts use the server's DisplayFormat instead.
    /// </summary>
    private static string Money(double amount)
    {
        return amount.ToString("0.00", CultureInfo.InvariantCulture);
    }

    #endregion

    #region Seat and bet

    /// <summary>
    /// Logged in (and, in multiplayer, the lobbies known): the splash goes and the player picks a seat,
    /// or a hand still in play is put back on the table.
    /// </summary>
    public void RegisterPlayerDone()
    {
        // Every round panel is closed first, so both branches below start from an empty table
        // screen.
        SplashScreen.instance.Hide();
        ResultPanel.SetActive(false);
        ActionPanel.SetActive(false);
        BetPanel.SetActive(false);
        // A hand still in play is rebuilt by GameController.SetGameState. The bet panel is then
        // closed again, and the bet shown is the chip slider's current amount.
        if (GameController.instance.State == Common.State.SetGameState)
        {
            GameController.instance.SetGameState();
            BetPanel.SetActive(false);
            ChipSliderController.instance.Hide();
            SetBet(ChipSliderController.instance.PlayerBetAmount);
            return;
        }
        // GlowPlayers with no arguments lights all three seats for the choice. The lobby button
        // shows only in multiplayer.
        GameController.instance.State = Common.State.PickASeat;
        SeatPickPanel.SetActive(true);
        ViewLobbiesButton.SetActive(GameController.instance.GameType == Common.GameType.Multiplayer);
        GlowController.instance.GlowPlayers();
        // The tutorial opens by itself until it has been closed once, because closing it clears
        // IsFirstRun.
        if (Common.IsFirstRun)
        {
            TutorialScreen.instance.Show();
        }
    }

    public void SeatPicked(int pos)
    {
        StatTracker.instance.AddIntStat(Common.Stats.bjg_seat.ToString(), 1);
        SeatPickPanel.SetActive(false);
        BetPanel.SetActive(true);
        // These texts were built at registration from the server's limits and DisplayFormat.
        LimitsText.text = "MIN " + Common.MinBetDisplay + "  MAX " + Common.MaxBetDisplay;
        GameController game = GameController.instance;
        // Seat 0 and 1 get their own zoom view; any other value, 2 or an out-of-range one, gets
        // seat 2's.
        MoveCamera(pos == 0 ? game.ZoomInBoardPlayer0 : pos == 1 ? game.ZoomInBoardPlayer1 : game.ZoomInBoardPlayer2);
    }

    public void FadeOutSeatPicked()
    {
        SeatPickPanel.SetActive(false);
    }

    public void ViewLobbies()
    {
        ServerInteractionAsync.instance.GetLobbies(Common.GetLobbyOrigin.SeatPick);
    }

    public void ClearBet()
    {
        // Outside Betting the tap does nothing, so chips can't be cleared once the cards are out.
        if (GameController.instance.State == Common.State.Betting)
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_clear.ToString(), 1);
            ChipSliderController.instance.ClearBets();
            ChipSliderController.instance.PlayerBetAmount = 0;
            SetBet(0);
        }
    }

    public void Deal()
    {
        // Both guards must pass; otherwise the tap is ignored without a message.
        if (GameController.instance.State == Common.State.Betting && Common.CanMoveOnWithoutPlay())
        {
            GameController.instance.Deal(Common.DealOrigin.Normal);
        }
    }

    public void BettingDone()
    {
        BetPanel.SetActive(false);
        AdController.Bet();
    }

    public void PulseBetCircle()
    {
        // CurrentPlayerPos indexes the three circles directly, so it must be 0 to 2 here.
        BetCircles[Common.CurrentPlayerPos].RunOnce();
    }

    public void DealDone()
    {
        StatTracker.instance.AddIntStat(Common.Stats.bjg_deal.ToString(), 1);
    }

    #endregion

    #region Player's turn

    public void PlayerTurn()
    {
        ActionPanel.SetActive(true);
        if (Common.IsVibrate)
        {
            Handheld.Vibrate();
        }
    }

    public void PlayerTurnDone()
    {
        ActionPanel.SetActive(false);
        HandText.text = "";
    }

    /// <summary>
    /// After a split, tells which of the player's hands is being played.
    /// </summary>
    public void IndicateBusyHand()
    {
        List<Hand> hands = GameController.instance.GameAction.Player.Hands;
        // FindIndex gives -1 when every hand is complete. The label shows only after a split with
        // a hand still open: hands [complete, open] give "HAND 2".
        int busy = hands.FindIndex(x => !x.IsHandComplete);
        HandText.text = hands.Count > 1 && busy >= 0 ? "HAND " + (busy + 1) : "";
    }

    public void ShowDouble()
    {
        DoubleButton.SetActive(true);
    }

    public void HideDouble()
    {
        DoubleButton.SetActive(false);
    }

    public void ShowSplit()
    {
        SplitButton.SetActive(true);
    }

    public void HideSplit()
    {
        SplitButton.SetActive(false);
    }

    public void ShowInsurance()
    {
        InsureButton.SetActive(true);
    }

    public void HideInsurance()
    {
        InsureButton.SetActive(false);
    }

    #endregion

    #region Result

    /// <summary>
    /// The result of each of the player's hands against the dealer's.
    /// </summary>
    public void ShowGameOverScreen()
    {
        Model.GameAction game = GameController.instance.GameAction;
        List<string> results = new List<string>();
        foreach (Hand hand in game.Player.Hands)
        {
            // The hand count goes in so a split hand can't count as blackjack. The enum name is
            // upper-cased, so BlackJack shows as "BLACKJACK".
            string result = GetResult(hand, game.DealerHand, game.Player.Hands.Count).ToString().ToUpper();
            results.Add(game.Player.Hands.Count > 1 ? "HAND " + hand.HandNo + " " + result : result);
        }
        ResultText.text = string.Join("\n", results.ToArray());
        ResultPanel.SetActive(true);
    }

    /// <summary>
    /// Bust loses whatever the dealer has; a blackjack (two cards to 21, not after a split) beats any
    /// other 21 and loses only to the dealer's; otherwise the higher total wins, an equal one pushes, and
    /// any standing hand wins when the dealer busts.
    /// </summary>
    public static Common.GameOver GetResult(Hand hand, Hand dealer, int handCount)
    {
        // Bust is tested first, so a busted hand loses even when the dealer busts too.
        if (hand.Total > 21)
        {
            return Common.GameOver.Bust;
        }
        bool blackjack = handCount == 1 && hand.Cards.Count == 2 && hand.Total == 21;
        bool dealerBlackjack = dealer.Cards.Count == 2 && dealer.Total == 21;
        // Player ace and king alone against dealer 10, 6 and 5: only the player has blackjack, so
        // BlackJack. When both have one, the check falls through and the equal totals push.
        if (blackjack != dealerBlackjack)
        {
            return blackjack ? Common.GameOver.BlackJack : Common.GameOver.Lose;
        }
        // Dealer at 22 and player at 18 gives Win; dealer at 20 and player at 18 falls through to
        // Lose.
        if (dealer.Total > 21 || hand.Total > dealer.Total)
        {
            return Common.GameOver.Win;
        }
        return hand.Total == dealer.Total ? Common.GameOver.Push : Common.GameOver.Lose;
    }

    /// <summary>
    /// The next round with the last round's first bet.
    /// </summary>
    public void Rebet()
    {
        if (GameController.instance.State != Common.State.GameResultScreen || !Common.CanMoveOnWithoutPlay())
        {
            return;
        }
        double bet = ChipSliderController.instance.PlayerAmountBeforeDouble;
        // A bet the balance or the table limits can't cover leaves the result screen as it is.
        if (!GameController.instance.CanPlayerAfford(bet) || !GameController.instance.InBetRange(bet))
        {
            return;
        }
        StatTracker.instance.AddIntStat(Common.Stats.bjg_rebet.ToString(), 1);
        // The table is cleared before the bet is set, since ClearTable also clears the chip
        // slider's bets.
        ClearTable();
        ChipSliderController.instance.PlayerBetAmount = bet;
        SetBet(bet);
        GameController.instance.Deal(Common.DealOrigin.Rebet);
    }

    /// <summary>
    /// The next round with a new bet.
    /// </summary>
    public void NewBet()
    {
        if (GameController.instance.State != Common.State.GameResultScreen || !Common.CanMoveOnWithoutPlay())
        {
            return;
        }
        StatTracker.instance.AddIntStat(Common.Stats.bjg_reset.ToString(), 1);
        ClearTable();
        ChipSliderController.instance.PlayerBetAmount = 0;
        SetBet(0);
        // The seat is kept: back to Betting with only that seat glowing and the chips placed
        // there.
        GameController.instance.State = Common.State.Betting;
        GlowController.instance.SeatPicked(Common.CurrentPlayerPos);
        ChipSliderController.instance.SeatPicked(Common.CurrentPlayerPos);
        BetPanel.SetActive(true);
    }

    public void ClearTable()
    {
        // The bet text is left alone here; each caller in this class and ErrorScreen sets it
        // after.
        ResultPanel.SetActive(false);
        SetWin(0);
        CardController.instance.TakeAllCards();
        ChipSliderController.instance.ClearBets();
    }

    #endregion

    #region Settings

    public void ToggleSettings()
    {
        // When the panel opens, the toggles are set from the saved flags. Any onValueChanged this
        // fires passes the value already stored, which the setters below ignore.
        bool open = !SettingsPanel.gameObject.activeSelf;
        if (open)
        {
            StatTracker.instance.AddIntStat(Common.Stats.bjg_settings.ToString(), 1);
            SoundToggle.isOn = !Common.IsMuteSound;
            MusicToggle.isOn = !Common.IsMuteMusic;
            VibrateToggle.isOn = Common.IsVibrate;
        }
        SettingsPanel.gameObject.SetActive(open);
        Common.PlayerInSettings = open;
    }

    public void SetSound(bool on)
    {
        // The toggle means sound on while the flag means muted, so equal values mark a real
        // change. Muted (true) with the toggle turned on (true) unmutes and records soundon.
        if (on == Common.IsMuteSound)
        {
            StatTracker.instance.AddIntStat((on ? Common.Stats.bjg_soundon : Common.Stats.bjg_soundoff).ToString(), 1);
            saveData.SetIsMuteSound(!on);
        }
    }

    public void SetMusic(bool on)
    {
        if (on == Common.IsMuteMusic)
        {
            StatTracker.instance.AddIntStat((on ? Common.Stats.bjg_musicon : Common.Stats.bjg_musicoff).ToString(), 1);
            saveData.SetIsMuteMusic(!on);
        }
    }

    public void SetVibrate(bool on)
    {
        // The vibrate flag is not inverted, so here a change is a difference.
        if (on != Common.IsVibrate)
        {
            StatTracker.instance.AddIntStat((on ? Common.Stats.bjg_vibeon : Common.Stats.bjg_vibeoff).ToString(), 1);
            saveData.SetIsVibrate(on);
        }
    }

    #endregion

    #region Camera

    public void ViewRightPlayer()
    {
        MoveCamera(RightView.gameObject);
    }

    public void ViewLeftPlayer()
    {
        MoveCamera(LeftView.gameObject);
    }

    public void BackToPlayer()
    {
        // Returns to the view GameController keeps for the seat the player sits in.
        MoveCamera(GameController.instance.ZoomInBoardPlayerPosition);
    }

    private void MoveCamera(GameObject view)
    {
        // The camera takes the view object's position and Euler angles; the view only marks that
        // place.
        EnumeratorManager.instance.AddMoveRotateTransform(Camera, null, null, view.transform.position, view.transform.eulerAngles, CameraSpeed,
            false, false, false, true, false, null);
    }

    #endregion
}
