using System.Collections.Generic;
using Utility.SimpleJSON;

/// <summary>
/// One reel of a spin result: its symbols from the top row down, as indices into ReelManager.SymbolSprites.
/// </summary>
[System.Serializable]
public class SlotRow
{
    public List<int> RowItems = new List<int>();

    public SlotRow(JSONArray Row)
    {
        foreach (JSONNode n in Row)
        {
            RowItems.Add(n.AsInt);
        }
    }
}
