/// <summary>
/// Named event kinds numbered from 0, Default first and DailyRepeatedVisit last at 13.
/// </summary>
public enum AdEventsType {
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
