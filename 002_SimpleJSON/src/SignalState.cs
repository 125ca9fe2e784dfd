/// <summary>
/// Three levels numbered 0 to 2, with Good as the default value 0.
/// </summary>
public enum SignalState {
    Good,
    Medium,
    Bad
}
