using System.Collections.Generic;

/// <summary>
/// One hand on the table: the card objects dealt to it and, for the player and the dealer, the display
/// of its total.
/// </summary>
public class HandObject
{
    public List<CardObject> Cards = new List<CardObject>();
    public NumberDisplay Display;
}
