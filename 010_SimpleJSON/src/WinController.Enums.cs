/// <summary>
/// Win tiers in rising order, plus SequenceDone to mark the end of the shown sequence.
/// </summary>
public enum WinType {
    None,
    BigWin,
    HugeWin,
    MegaWin,
    SequenceDone,
}
