/// <summary>
/// NetSignalIndi's form that takes a round trip in milliseconds (022's GameState calls it so): the time is
/// shown as the signal state it falls in.
/// </summary>
public static class NetSignalIndiExtensions
{
	public static void DisplaySignal(this NetSignalIndi indicator, float timeElapsed)
	{
		indicator.DisplaySignal(indicator.GetSignalState(timeElapsed));
	}
}
