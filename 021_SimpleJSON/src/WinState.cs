/// <summary>
/// Stages that WinController's AnimationDone steps through while presenting a win.
/// </summary>
public enum WinState
{
    Banner, HugeWin,MegaWin,PopOut
}
