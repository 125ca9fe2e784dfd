/// <summary>
/// The kinds of step in a spin's result sequence (GameAction); PaylineManager plays them in order.
/// </summary>
public enum ActionType
{
    TotalWin,
    Win,
    WinScatter,
    BonusGame,
    BigWin,
    Done
}
