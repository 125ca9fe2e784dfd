/// <summary>
/// Pairs a server event id with whether it has fired yet.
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
