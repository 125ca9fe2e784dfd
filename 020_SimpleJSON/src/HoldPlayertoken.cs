/// <summary>
/// Holds one static player token string shared process-wide; null until assigned.
/// </summary>
public static class HoldPlayertoken
{
	public static string playerToken;
}
