/*
 * Turns the JSON reply to a spin request into plain objects. SpinResult reads the success flag,
 * message, balance and new token, then the reel grid and win data through GameResult. If
 * attachments are present, it reads their bonus picks through Attachment and BonusGameResult.
 * Parsing errors are caught in the SpinResult constructor and turned into a failed result instead
 * of propagating.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Utility.SimpleJSON;

[System.Serializable]
public class SpinResult
{
    public bool IsSuccess;
    public string Message;

    public string NewPlayerToken;
    public decimal Balance;
    public GameResult GameResult;
    public List<Attachment> Attachments = new List<Attachment>();
    public bool HasAttachments;

    public SpinResult(JSONNode result)
    {        
		// The result starts as a failure, so a reply whose IsSuccess is false keeps "Call Failed"
		// and leaves every other field empty.
		IsSuccess = false;
		Message = "Call Failed";

		try{
	        if (result["IsSuccess"].AsBool)
	        {
	            IsSuccess = true;
	            Message = (string)result["Message"];
	
	            Balance = result["Balance"].AsDecimal;
	            NewPlayerToken = (string)result["Playertoken"];
	
	            GameResult gameResult = new GameResult(result["GameResult"]);
	            GameResult = gameResult;

                HasAttachments = result["HasAttachments"].AsBool;

                if (HasAttachments)
                {
                    foreach (JSONNode attachment in result["Attachments"].AsArray)
                    {
                        Attachments.Add(new Attachment(attachment));
                    }
                }
	        }
		}
		catch{
			// Any exception during parsing marks the result failed; fields already assigned before
			// the exception keep their values.
			IsSuccess = false;
			Message = "Could not parse";
		}
    }

    /// <summary>
    /// Fails fast when the reply was not successful and no grid was parsed.
    /// </summary>
    public int GetSymbol(int row, int column)
    {
        if (GameResult == null)
            throw new System.Exception("Game Result is null");
        return GameResult.GetSymbol(row, column);
    }
}




[System.Serializable]
public class GameResult
{
    public bool HasScatter;
    public decimal ScatterWin;
    public int ScatterSymbols;
    public List<SlotRow> Display = new List<SlotRow>();
    public List<decimal> PaylineWinnings = new List<decimal>();
    public List<int> SymbolCounts = new List<int>();
    public List<int> PaytableIndexes = new List<int>();
    public List<int> Stops = new List<int>();

    public GameResult(JSONNode StateNode)
    {
        JSONNode n_temp;
        // Each outer Display entry is one column of symbol ids, which is why GetSymbol indexes
        // Display by column first.
        foreach (object o in StateNode["Display"].AsArray) { n_temp = (JSONNode)o; Display.Add(new SlotRow(n_temp.AsArray)); }
        foreach (object o in StateNode["PaylineWinnings"].AsArray) { n_temp = (JSONNode)o; PaylineWinnings.Add(n_temp.AsDecimal); }
        foreach (object o in StateNode["SymbolCounts"].AsArray) { n_temp = (JSONNode)o; SymbolCounts.Add(n_temp.AsInt); }
        foreach (object o in StateNode["PaytableIndexes"].AsArray) { n_temp = (JSONNode)o; PaytableIndexes.Add(n_temp.AsInt); }
        foreach (object o in StateNode["Stops"].AsArray) { n_temp = (JSONNode)o; Stops.Add(n_temp.AsInt); }

        HasScatter = StateNode["HasScatter"].AsBool;
        ScatterWin = StateNode["ScatterWin"].AsDecimal;
        ScatterSymbols = StateNode["ScatterSymbols"].AsInt;
    }
    public int GetSymbol(int row, int column)
    {
        // Example: with 5 columns of 3 symbols, GetSymbol(2, 4) returns Display[4].RowItems[2].
        // GetSymbol(3, 0) throws the row error. Negative indexes are not checked here and fail in
        // the list indexer instead.
        if(Display.Count -  1 < column)
        {
            throw new Exception("Column " + column + " (Row " + row + ") does not exist!");
        }

        if(Display[column].RowItems.Count -  1 < row)
        {
            throw new Exception("Row " + row + " (Column " + column + ") does not exist!");
        }

        return Display[column].RowItems[row];
    }
}

[System.Serializable]
public class Attachment
{
    public List<BonusGameResult> Results = new List<BonusGameResult>();
    public Attachment(JSONNode AttachementNode)
    {     
                
        JSONArray PicksArray = AttachementNode["Picks"].AsArray;
        
        // Picks keep the server's order, which GameController copies into BonusPicks.
        foreach(JSONNode obj in PicksArray)
        {
            Results.Add(new BonusGameResult(obj));
        }
    }  
}

[System.Serializable]
public class BonusGameResult
{
    public string Symbol;
    public int Index;
    public decimal Payout;

    public BonusGameResult(JSONNode ResultNode)
    {
        Symbol = (string)ResultNode["Symbol"];
        // Only the symbol and payout are read; Index is never assigned from the reply, so it stays
        // 0.
        Payout = ResultNode["Payout"].AsDecimal;
    }
}

[System.Serializable]
public class SlotRow
{
    public List<int> RowItems = new List<int>();
    public SlotRow(JSONArray Row)
    {
        foreach (JSONNode n in Row)
        {
            // Each value becomes one symbol id.
            RowItems.Add(n.AsInt);
        }
    }

    public int ScatterCount
    {
        get
        {
            int TotalScatterCount = 0;
            foreach (int i in RowItems)
            { 
            }

            return TotalScatterCount;
        }
    }
}
