/// <summary>
/// One spot of the last round as StoreRebet saved it: its stake and how many chips made it up.
/// </summary>
public struct PrevHistoryInfo
{
    public double value;
    public int chipCount;
}
