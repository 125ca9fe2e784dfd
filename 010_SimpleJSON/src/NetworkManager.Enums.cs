/// <summary>
/// Outcomes that can follow a spin, and the set of network endpoints to pick from.
/// </summary>
public enum AfterSpinActionEnum
{
    Done,
    Win,
    WinScatter,
    Explode,
    Cascade,
    BonusGame
}

public enum NetworkEndpoint
{
    FenneRex,
    DalmetorPC,
    TestSite,
    Server,
    AzureServer,
    DevApiServer,
    LiveServer,
    EndpointConfigurationServer
}
