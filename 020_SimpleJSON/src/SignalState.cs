/// <summary>
/// Ranks signal quality in three levels: Good is zero and Bad is two.
/// </summary>
public enum SignalState
{
	Good, Medium, Bad
}
