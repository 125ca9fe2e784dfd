/*
 * Maps each NetworkEndpoint value to a base URL ending in a slash through a single switch; Server
 * and EndpointConfigurationServer resolve to the same address.
 */
using UnityEngine;

public static class NetworkEndpointHelper
{
	static public string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		// Enum values without a case keep this initial value, so the caller receives an empty
		// string.
		string endpoint = "";

		switch(networkEndpoint)
		{
		case NetworkEndpoint.CornePC: endpoint = "http://172.21.58.119:8080/"; break;
		case NetworkEndpoint.HannesPC: endpoint = "http://172.21.58.179:8080/"; break;
		case NetworkEndpoint.TestSite: endpoint = "http://172.21.58.70:80/"; break;
			case NetworkEndpoint.Server: endpoint = "http://api.gameserver.example/"; break;
			case NetworkEndpoint.AzureServer: endpoint = "http://api01.gameserver.example/"; break;
			case NetworkEndpoint.DevApiServer: endpoint = "https://devapi.gameserver.example/"; break;
			case NetworkEndpoint.LiveServer: endpoint = "https://live.gameserver.example/"; break;
		case NetworkEndpoint.EndpointConfigurationServer: endpoint = "http://api.gameserver.example/"; break;
		}

		return endpoint;
	}

}
