/// <summary>
/// Kinds of ad event, covering win tiers, spin counts, play time, installs, purchases and visits.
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
    DailyRepeatedVisit
}
