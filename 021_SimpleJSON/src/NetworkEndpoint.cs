/// <summary>
/// Selectable network endpoints, numbered from zero in declaration order, so inserting shifts later
/// values.
/// </summary>
public enum NetworkEndpoint
{
    BrarerexPC,
    DalmetorPC,
    TestSite,
    Server,
    AzureServer,
    DevApiServer,
    LiveServer,
    EndpointConfigurationServer
}
