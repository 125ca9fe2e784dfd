/// <summary>
/// Enumerates selectable network endpoints with implicit values in declaration order from zero.
/// </summary>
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
