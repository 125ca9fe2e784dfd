/// <summary>
/// Enumerates ad event kinds with implicit values, so Default is zero and position sets every
/// number.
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
