/*
 * Maps a NetworkEndpoint value to the base address of its server. An enum value with no case
 * returns the empty string it starts with. Every address given ends in a slash, and several values
 * share one address.
 */
using UnityEngine;
using Utility.SimpleJSON;

public static class NetworkEndpointHelper {
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint) {
        string retVal = "";
        switch (networkEndpoint) {
			case NetworkEndpoint.BrarerexPC:
			retVal = "http://172.21.58.119:8080/";
				break;
			case NetworkEndpoint.DalmetorPC:
			retVal = "http://172.21.58.179:8080/";
				break;
            case NetworkEndpoint.TestSite:
			retVal = "http://172.21.58.70:80/";
				break;
			case NetworkEndpoint.Server:
			retVal = "http://gameapi.example/";
				break;
            case NetworkEndpoint.AzureServer:
                retVal = "http://gameapi01.example/";
                break;
            case NetworkEndpoint.DevApiServer:
                retVal = "https://devapi.example/";
                break;
            case NetworkEndpoint.LiveServer:
                retVal = "https://live.example/";
                break;
            // Same address as the Server case; this value is the default held in
            // Endpoint.CurrentEndpointEnum.
            case NetworkEndpoint.EndpointConfigurationServer:
                retVal = "http://gameapi.example/";
                break;
        }
        return retVal;
    }
}
