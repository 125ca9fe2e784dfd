/// <summary>
/// The two sides, left or right, that something can spawn on.
/// </summary>
public enum SpawnSide
{
    Left,
    Right
}
