/*
 * Holds only the State enum, whose members cover login, betting, dealing, player and dealer turns,
 * results, rebetting, and error and session cases.
 */
namespace Model
{
    /// <summary>
    /// The steps of GameController's game loop.
    /// </summary>
    public enum State
    {
        Init,
        Login,
        Betting,
        Deal,
        OfferInsurance,
        WaitForPlayerToAct,
        WaitForDealerToAct,
        Rebet,
        ProcessResult,
        WaitForRestart,
        Error,
        DuplicateSession,
        SessionExpired,
        CheckGameState,
        WaitingForDialog,
        SetGameState
    }
}
