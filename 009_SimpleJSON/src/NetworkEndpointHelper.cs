/*
 * Maps each NetworkEndpoint value to a fixed base address with a scheme and a trailing slash. Two
 * members share one address, and a value with no case returns an empty string.
 */
using UnityEngine;


public static class NetworkEndpointHelper
{
	
	
	public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		string address = "";
		switch (networkEndpoint)
		{
		case NetworkEndpoint.CornePC:
			address = "http://172.21.58.119:8080/";
			break;
		case NetworkEndpoint.HannesPC:
			address = "http://172.21.58.179:8080/";
			break;
		case NetworkEndpoint.TestSite:
			address = "http://172.21.58.70:80/";
			break;
		case NetworkEndpoint.Server:
			address = "http://api.example/";
			break;
		case NetworkEndpoint.AzureServer:
			address = "http://api01.example/";
			break;
		case NetworkEndpoint.DevApiServer:
			address = "https://devapi.example/";
			break;
		case NetworkEndpoint.LiveServer:
			address = "https://live.example/";
			break;
		case NetworkEndpoint.EndpointConfigurationServer:
			address = "http://api.example/";
			break;

		}

		return address;
	}
}
