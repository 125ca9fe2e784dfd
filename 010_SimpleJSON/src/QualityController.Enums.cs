/// <summary>
/// Three levels of signal quality: good, medium and bad.
/// </summary>
public enum SignalState
{
    Good,
    Medium,
    Bad
}
