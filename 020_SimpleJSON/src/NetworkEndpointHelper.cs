/// <summary>
/// Maps each NetworkEndpoint value to the base URL of its host through a switch. Local machines and
/// the test site use plain HTTP with a port, the dev and live servers use HTTPS, and any unlisted
/// value falls through to the string the method started with.
/// </summary>
public static class NetworkEndpointHelper
{
	public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		string ret = "";
		
		switch (networkEndpoint)
		{
		case NetworkEndpoint.BrarerexPC:ret = "http://172.21.58.119:8080/"; break; 
		case NetworkEndpoint.DalmetorPC :ret = "http://172.21.58.179:8080/";break; 
		case NetworkEndpoint.TestSite :ret ="http://172.21.58.70:80/";break;
		case NetworkEndpoint.Server :ret = "http://api.cardgames.example/";break;
		case NetworkEndpoint.AzureServer :ret = "http://api01.cardgames.example/";break;
		case NetworkEndpoint.DevApiServer :ret = "https://dev.cardgames.example/";break;
		case NetworkEndpoint.LiveServer :ret = "https://live.cardgames.example/";break;
		case NetworkEndpoint.EndpointConfigurationServer:ret = "http://api.cardgames.example/"; break;
		}
		return ret;
	}
}
