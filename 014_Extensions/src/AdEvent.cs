/*
 * Names the ad trigger kinds and holds, per kind, the event id sent to the ad service plus a
 * Triggered flag.
 */
#region Enums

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
};

#endregion

//Class to hold ad event data
public class AdEvent
{
    public string AdEventId;
    /// <summary>
    /// Starts false; only the credits-doubled check reads it, so that ad is requested at most once
    /// per run.
    /// </summary>
    public bool Triggered;

    public AdEvent(string AdEventId)
    {
        this.AdEventId = AdEventId;
    }
}
