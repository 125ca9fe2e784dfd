/// <summary>
/// Ways of responding to an error, pinned to values zero, one and two.
/// </summary>
public enum ErrorAction
{
    Ignore = 0,
    Splash = 1,
    Quit = 2
}
