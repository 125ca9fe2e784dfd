/// <summary>
/// Menu kinds, numbered from zero in the order they are declared.
/// </summary>
public enum MenuType
{
    Settings, Tutorial, Payouts, Error
}
