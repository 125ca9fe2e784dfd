namespace Model
{
    /// <summary>
    /// Card suits in the order the server numbers them: 0 clubs, 1 diamonds, 2 hearts, 3 spades.
    /// </summary>
    public enum Suit
    {
        Clubs,
        Diamonds,
        Hearts,
        Spades
    }
}
