/*
 * Serializable record of one step in a spin's result: an action type plus whichever symbols, win
 * amount, bonus amounts or paylines that type uses. Each static factory sets only the fields its
 * kind needs. Other fields keep their defaults, which are null lists and a zero amount.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class GameAction
{
    public ActionType ActionType;
    public List<SymbolInstance> Symbols;
    public decimal WinAmount;
    public List<decimal> BonusGameWinAmounts;
    public List<int> Paylines;

    public static GameAction WinGameAction(decimal WinAmount, int Payline, List<SymbolInstance> Symbols)
    {
        var action = new GameAction();

        action.ActionType = ActionType.Win;
        action.WinAmount = WinAmount;
        action.Paylines = new List<int>();
        action.Paylines.Add(Payline);
        // The caller's list is stored by reference, not copied, so later changes to it show in
        // this action.
        action.Symbols = Symbols;


        return action;
    }

    public static GameAction DoneGameAction()
    {
        var action = new GameAction();
        action.ActionType = ActionType.Done;
        return action;
    }

    public static GameAction WinScatterGameAction(decimal WinAmount)
    {
        var action = new GameAction();

        action.ActionType = ActionType.WinScatter;
        action.WinAmount = WinAmount;

        return action;
    }

    public static GameAction WinBonusGameAction(List<decimal> BonusGameWinAmount)
    {
        var action = new GameAction();

        action.BonusGameWinAmounts = BonusGameWinAmount;
        action.ActionType = ActionType.BonusGame;

        return action;
    }

    /// <summary>
    /// Calling this with no paylines gives an empty list rather than null, because the params array
    /// is still created.
    /// </summary>
    public static GameAction TotalGameAction(decimal WinAmount, params int[] Paylines)
    {
        var action = new GameAction();

        action.ActionType = ActionType.TotalWin;
        action.WinAmount = WinAmount;
        action.Paylines = Paylines.ToList();

        return action;
    }

    public static GameAction BigWinAction()
    {
        var action = new GameAction();
        action.ActionType = ActionType.BigWin;
        action.WinAmount = 0;
        // BigWin gets an empty payline list and a zero amount, unlike Done, whose lists stay null.
        action.Paylines = new List<int>();
        return action;
    }
}
