/// <summary>
/// Ad event kinds, numbered from zero in declaration order, so inserting shifts later values.
/// </summary>
public enum AdEventsType
{
    Default,
    BigWin,
    HugeWin,
    MegaWin,
    Spins10,
    Spins100,
    Spins500,
    Spins1000,
    CreditsX2,
    Time2MinPlay,
    Time1DayInstall,
    Time5DayInstall,
    PurchaseReset,
    DailyRepeatedVisit,
}
