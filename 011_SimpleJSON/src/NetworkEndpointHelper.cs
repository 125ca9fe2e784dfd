/*
 * Maps each NetworkEndpoint value to the base URL of its server. Each URL ends in a slash and is
 * ready for a path to be appended.
 */
using UnityEngine;

public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        // Starts empty, so an enum value with no case below returns the empty string rather than
        // throwing.
        var ret = "";

        switch (networkEndpoint)
        {
            case NetworkEndpoint.FenneRex:
                ret = "http://172.21.58.119:8080/";
                break;
            case NetworkEndpoint.ZentaDor:
                ret = "http://172.21.58.179:8080/";
                break;
			case NetworkEndpoint.TestSite:
				ret = "http://172.21.58.70:80/";
				break;
            case NetworkEndpoint.Server:
                ret = "http://gameapi.example/";
                break;
			case NetworkEndpoint.AzureServer:
				ret = "http://gameapi01.example/";
				break;
            case NetworkEndpoint.DevApiServer:
                ret = "https://devserver.example/";
                break;
            case NetworkEndpoint.LiveServer:
                ret = "https://liveserver.example/";
                break;
            // This value resolves to the same base as Server. It is the default held in
            // Endpoint.CurrentEndpointEnum.
            case NetworkEndpoint.EndpointConfigurationServer:
                ret = "http://gameapi.example/";
                break;

        }

        return ret;
    }
}
