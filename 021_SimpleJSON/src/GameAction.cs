using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Defines a single action that the controller can perform 
/// This is currently used to simulate spins from the sim server
/// </summary>
[Serializable]
public class GameAction
{
    public ActionType ActionType;

    public List<SymbolIdentification> Symbols;

    public int WinAmount;

    public List<int> BonusGamesWinAmounts;

    public int Payline;

    /// <summary>
    /// Stores the given lists themselves, not copies, so later changes to them show here.
    /// </summary>
    public GameAction(ActionType ActionType, int WinAmount, List<int> BonusGamesWinAmounts, int Payline, List<SymbolIdentification> Symbols)
    {
        this.ActionType = ActionType;
        this.WinAmount = WinAmount;
        this.BonusGamesWinAmounts = BonusGamesWinAmounts;
        this.Payline = Payline;
        this.Symbols = Symbols;
    }
}
