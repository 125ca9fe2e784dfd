/// <summary>
/// One chip placement in BetHistory_Control: the amount and the spot it went on.
/// </summary>
public struct HistoryObject
{
    public double value;
    public TouchGridObject gridObject;
}
