using UnityEngine;
using Utility.SimpleJSON;
using UnityEngine.UI;


// Message Id 1 BigWin
// Message Id 2 HugeWin
// Message Id 3 MegaWin
// Message Id 4 Spins10
// Message Id 5 Spins100
// Message Id 6 Spins500
// Message Id 7 Spins1000
// Message Id 8 CreditsX2 
// Message Id 9 Time2MinPlay
// Message Id 10 Time1DayInstall
// Message Id 11 Time5DayInstall
// Message Id 12 PurchaseReset
// Message Id 13 DailyRepeatedVisit
public enum AdEventsType
{
	/// <summary>
	/// Default takes value 0, so each member's number matches the message ids listed above;
	/// inserting or reordering members shifts every id.
	/// </summary>
	Default, BigWin, HugeWin, MegaWin, Spins10, Spins100, Spins500, Spins1000, CreditsX2, Time2MinPlay, Time1DayInstall, Time5DayInstall, PurchaseReset, DailyRepeatedVisit
}
