namespace Controller
{
    /// <summary>
    /// What the error dialog's button does.
    /// </summary>
    public enum ErrorAction
    {
        Restart,
        InsufficientBalance,
        UpdateSession,
        Quit
    }
}
