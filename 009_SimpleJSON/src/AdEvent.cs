/// <summary>
/// Holds one ad event id and whether that event has already fired.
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
