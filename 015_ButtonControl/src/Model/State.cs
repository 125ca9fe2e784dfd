namespace Model
{
    /// <summary>
    /// The steps of SlotGameEngine.GameProcess, the value GameState carries: the engine copies and
    /// the components that hand it on (Slot_Type_SetUp, Awards, BigWin, BonusGame, SlotOnlineCalls,
    /// Buttons) set them. Init_Huawei and InitEngineVars have no case, so the loop idles on them.
    /// </summary>
    public enum State
    {
        Build_ReelObject,
        Build_CoverDoors,
        Init_Huawei,
        InitEngineVars,
        StartSpinning,
        MakeSlotSpinCall,
        WaitingForAction,
        StoreAndDisplaySpinResult,
        StopSpinning,
        OpenCoverDoors,
        CheckWin,
        LoopThroughWin,
        ResetSpin,
        LoopThroughAwards
    }
}
