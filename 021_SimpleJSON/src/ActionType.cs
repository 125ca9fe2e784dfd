/*
 * Serializable step kinds for a win presentation, pinned to values zero through three.
 */
using UnityEngine;

[System.Serializable]
public enum ActionType
{
	Done = 0,
	TotalWin = 1,
	Win = 2,
	WinScatter = 3,
}
