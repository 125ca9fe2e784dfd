/// <summary>
/// Holds an advert event's server id and whether it has fired this run.
/// </summary>
public class AdEvent
{
	public string AdEventId;
	public bool Triggered;
	public AdEvent(string AdEventId)
	{
		this.AdEventId = AdEventId;
	}
	
}
