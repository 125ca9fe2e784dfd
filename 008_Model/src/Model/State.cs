namespace Model
{
    /// <summary>
    /// The steps of the slot machine's game loop (SlotsEngineControl.GameProcess), in the order a
    /// spin passes through them.
    /// </summary>
    public enum State
    {
        WaitForFPS,
        StartSpinning,
        MakeSlotSpinCall,
        StopSpinning,
        CheckWin,
        ResetSpin,
        WaitingForAction
    }
}
