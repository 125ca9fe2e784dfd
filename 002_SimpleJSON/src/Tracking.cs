/// <summary>
/// Three modes numbered 0 to 2, with None as the default value 0.
/// </summary>
public enum Tracking {
    None,
    Bet,
    Tutorial
}
