/// <summary>
/// Four outcomes numbered 0 to 3, with PlayerLose as the default value 0.
/// </summary>
public enum GameResult {
    PlayerLose,
    DealerLose,
    DealerLoseToBlackjack,
    Tie
}
