/*
 * Names fourteen states, numbered from zero in declaration order, so InitEngineVars is the default
 * value.
 */
using UnityEngine;
using Utility.SimpleJSON;
using UnityEngine.UI;

public enum State
{
	InitEngineVars, Init_Huawei, Register, SetStart, SettingNewPhase, SettingPhaseButtons, Dealing, Drawing, SetUpDouble, ShowDoubleCardToBeat, ShowDouble,
	ShowWin, ResetGame, WaitingForAction
}
