/// <summary>
/// Eight distinct values from 0 to 7; the last four members are aliases equal to the first two.
/// </summary>
public enum NetworkEndpoint {
    BrarerexPC,
    DalmetorPC,
    TestSite,
    Server,
    AzureServer,
    DevApiServer,
    LiveServer,
    EndpointConfigurationServer,
    CornePC = BrarerexPC,
    HannesPC = DalmetorPC,
    FenneRex = BrarerexPC,
    ZentaDor = DalmetorPC
}
