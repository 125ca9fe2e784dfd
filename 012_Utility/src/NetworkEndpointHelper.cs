/*
 * Maps each NetworkEndpoint value to a base server URL through one switch, keeping no state.
 */
using UnityEngine;

public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        // Stays empty for any enum value not listed below, so callers get an empty string rather
        // than an exception.
        var retVal = "";

        switch (networkEndpoint)
        {
            case NetworkEndpoint.BrarerexPC: retVal = "http://172.21.58.119:8080/"; break;
            case NetworkEndpoint.DalmetorPC: retVal = "http://172.21.58.179:8080/"; break;
            case NetworkEndpoint.TestSite: retVal = "http://172.21.58.70:80/"; break;
            case NetworkEndpoint.Server: retVal = "http://gameapi.example/"; break;
            case NetworkEndpoint.AzureServer: retVal = "http://gameapi-alt.example/"; break;
            case NetworkEndpoint.DevApiServer: retVal = "https://devapi.example/"; break;
            case NetworkEndpoint.LiveServer: retVal = "https://live.example/"; break;
            // Same host as Endpoint's default URLs, but without their service path segment.
            case NetworkEndpoint.EndpointConfigurationServer: retVal = "https://gameapi.example/"; break;
        }

        return retVal;
    }
}
