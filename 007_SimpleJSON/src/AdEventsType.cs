/*
 * Fixed integer codes 0 to 13 name the ad event kinds, with Default as 0.
 */
using UnityEngine;
using Utility;

public enum AdEventsType
{
	Default = 0,
	BigWin = 1, 
	HugeWin = 2,
	MegaWin = 3,
	Spins10 = 4,
	Spins100 = 5,
	Spins500 = 6,
	Spins1000 = 7,
	CreditsX2 = 8,
	Time2MinPlay = 9,
	Time1DayInstall = 10,
	Time5DayInstall= 11,
	PurchaseReset = 12,
	DailyRepeatedVisit = 13,
}
