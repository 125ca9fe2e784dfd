/// <summary>
/// Pairs an ad event id string with a flag marking that it has already been triggered.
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
