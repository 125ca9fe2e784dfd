namespace Model
{
    /// <summary>
    /// The steps of one roulette round, in the order Roulette_Control.GameProcess runs them.
    /// </summary>
    public enum State
    {
        WaitingForAction,
        SpinWheel,
        MakeRouletteSpinCall,
        WheelSpinning,
        EndWheel,
        StoreSpinResult,
        CheckAndDisplayWin,
        Reset
    }
}
