/// <summary>
/// The two actions an error can lead to: Splash or Exit.
/// </summary>
public enum ErrorAction
{
    Splash,
    Exit
}
