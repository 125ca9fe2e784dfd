/// <summary>
/// Integer codes 0 to 7 select one of eight network targets.
/// </summary>
public enum NetworkEndpoint
{
	BrarerexPC = 0,
	DalmetorPC = 1,
	TestSite = 2,
	Server = 3,
	AzureServer = 4,
	DevApiServer = 5,
	LiveServer = 6,
	EndpointConfigurationServer = 7,
}
