/// <summary>
/// A place on the totem grid: the column counted from 1 at the left and the row counted from 1 at the
/// bottom, as Column.ColumnNo and Block.RowNo number them.
/// </summary>
[System.Serializable]
public class SymbolIdentification
{
	public int Column;
	public int Row;
}
