/*
 * Turns a spin reply's JSON into a tree of serializable objects. SpinResult holds the outcome and
 * the token, GameResult holds the States, each State holds a reel display plus payline and scatter
 * wins, and Attachments hold their Results. Money amounts are divided by Common.CoinSize as they
 * are read, so that value must already be set. GetSymbol passes down to GameResult, which picks
 * the state by GameController.instance.CurrentState, then to State, which indexes the display by
 * column and then by row.
 */
using System;
using System.Collections.Generic;
using Utility.SimpleJSON;

[Serializable]
public class SpinResult
{
    public bool IsSuccess;
    public string Message;
    public string NewPlayerToken;
    public double Balance;
    public GameResult GameResult;
    public bool HasAttachments;
    public List<Attachment> Attachments = new List<Attachment>();

    public SpinResult(string message)
    {
        // The constructor does not let a bad reply escape as an exception: any exception during
        // parsing leaves IsSuccess false with Message "Could not parse", while a parsed refusal
        // keeps the server's Message.
        IsSuccess = false;
        Message = "Call Failed";
        try
        {
            var oJSON = JSON.Parse(message);
            Message = oJSON["Message"];
            if (oJSON["IsSuccess"].AsBool)
            {
                IsSuccess = true;
                // Balance is stored in coins, but AdController.UpdateBalance receives the raw
                // server amount. For a server balance of 100 and a coin size of 0.25, Balance is
                // 400 and the ad controller gets 100.
                Balance = oJSON["Balance"].AsDouble / Common.CoinSize;
                AdController.UpdateBalance((float)oJSON["Balance"].AsDouble);
                AdController.Bet();
                NewPlayerToken = oJSON["Playertoken"];
                var gameResult = new GameResult(oJSON["GameResult"]);
                GameResult = gameResult;
                HasAttachments = oJSON["HasAttachments"].AsBool;
                if (HasAttachments)
                {
                    foreach (JSONNode a in oJSON["Attachments"].AsArray)
                    {
                        Attachments.Add(new Attachment(a));
                    }
                }
            }
        }
        catch (Exception)
        {
            IsSuccess = false;
            Message = "Could not parse";
        }
        
    }

    public int GetSymbol(int row, int column)
    {
        if (GameResult == null)
        {
            throw new Exception("Game Result is null");
        }
        return GameResult.GetSymbol(row, column);
    }
}

[Serializable]
public class GameResult
{
    public int StateCount;
    public int TotalWin;
    public List<State> States = new List<State>();

    public GameResult(List<State> States)
    {
        this.States = States;
    }
    public GameResult(JSONNode GameResultNode)
    {
        // StateCount is copied from the reply and is not checked against the number of States
        // read.
        StateCount = GameResultNode["StateCount"].AsInt;
        TotalWin = GameResultNode["TotalWin"].AsInt;
        foreach (JSONNode a in GameResultNode["States"].AsArray)
        {
            States.Add(new State(a));
        }
    }

    public int GetSymbol(int row, int column)
    {
        if (States.Count == 0)
        {
            throw new Exception("States is null");
        }
        // CurrentState must name an existing state: with 2 states, CurrentState 2 throws here.
        if (States.Count - 1 < GameController.instance.CurrentState)
        {
            throw new Exception("State does not exist");
        }
        return States[GameController.instance.CurrentState].GetSymbol(row, column);
    }
}

[Serializable]
public class Attachment
{
    public List<Result> Results = new List<Result>();

    public Attachment(JSONNode AttachementNode)
    {
        foreach(JSONNode a in AttachementNode["Results"].AsArray)
        {
            Results.Add(new Result(a));
        }
    }
}

[Serializable]
public class Result
{
    public string Symbol;
    public int Index;
    public int Payout;

    public Result(JSONNode ResultNode)
    {
        Symbol = ResultNode["Symbol"];
        Index = ResultNode["Index"].AsInt;
        // Convert.ToInt32 rounds to the nearest integer, with halves going to the even one: a
        // payout of 1.25 with a coin size of 0.5 gives 2.5, stored as 2.
        Payout = System.Convert.ToInt32(ResultNode["Payout"].AsDouble / Common.CoinSize);
    }
}

[Serializable]
public class State
{
    public bool HasScatter;
    public int ScatterWin;
    public int ScatterSymbols; 
    public List<SlotRow> Display = new List<SlotRow>();
    public List<PaylineWinning> PaylineWinnings = new List<PaylineWinning>();
    public List<int> Stops = new List<int>();

    public State(List<SlotRow> Display)
    {
        this.Display = Display;
    }

    public State(JSONNode StateNode)
    {
        foreach(JSONNode a in StateNode["Display"].AsArray)
        {
            Display.Add(new SlotRow(a.AsArray));
        }
        foreach(JSONNode a in StateNode["PaylineWinnings"].AsArray)
        {
            PaylineWinnings.Add(new PaylineWinning(a));
        }
        // Stops is optional in the reply and stays empty when absent; Display and PaylineWinnings
        // are read without this check.
        if (StateNode["Stops"].AsArray != null)
        {
            foreach (JSONNode a in StateNode["Stops"].AsArray)
            {
                Stops.Add(a.AsInt);
            }
        }
        HasScatter = StateNode["HasScatter"].AsBool;
        ScatterWin = System.Convert.ToInt32(StateNode["ScatterWin"].AsDouble / Common.CoinSize);
        ScatterSymbols = StateNode["ScatterSymbols"].AsInt;
    }

    public int GetSymbol(int row, int column)
    {
        // Display is indexed by column first, so each SlotRow in it holds one column's symbols,
        // looked up by row.
        if (Display.Count - 1 < column)
        {
            throw new Exception("Column " + column + " (Row " + row + ") does not exist!");
        }
        if (Display[column].RowItems.Count - 1 < row)
        {
            throw new Exception("Row " + row + " (Column " + column + ") does not exist!");
        }
        return Display[column].RowItems[row];
    }
}

[Serializable]
public class SlotRow
{
    public List<int> RowItems = new List<int>();

    public SlotRow(List<int> RowItems)
    {
        this.RowItems = RowItems;
    }

    public SlotRow(JSONArray Row)
    {
        foreach(JSONNode n in Row)
        {
            this.RowItems.Add(n.AsInt);
        }
        // After the reverse, RowItems[0] is the last value the server listed for that entry, so
        // row 0 in GetSymbol maps to the end of the received array.
        RowItems.Reverse();
    }
}

[Serializable]
public class PaylineWinning
{
    public int PaylineNumber;
    public int PaylineWinAmount;
    public int SymbolCount;
    public int PaytableIndex;

    public PaylineWinning(JSONNode PaylineWinningsNode)
    {
        PaylineNumber = PaylineWinningsNode["PaylineNumber"].AsInt;
        PaylineWinAmount = System.Convert.ToInt32(PaylineWinningsNode["PaylineWinAmount"].AsDouble / Common.CoinSize);
        SymbolCount = PaylineWinningsNode["SymbolCount"].AsInt;
        PaytableIndex = PaylineWinningsNode["PaytableIndex"].AsInt;
    }
}
