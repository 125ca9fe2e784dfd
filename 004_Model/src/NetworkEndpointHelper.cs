/*
 * Maps a NetworkEndpoint value to the base server URL for that environment, trailing slash
 * included. It returns a plain string and changes no shared state.
 */
using UnityEngine;

public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        // Any value without a case falls to default and returns this empty string.
        string endpoint = "";
        switch (networkEndpoint)
        {
            case NetworkEndpoint.CornePC: endpoint = "http://172.21.58.119:8080/"; break;
            case NetworkEndpoint.HannesPC: endpoint = "http://172.21.58.179:8080/"; break;
            case NetworkEndpoint.TestSite: endpoint = "http://172.21.58.70:80/"; break;
            case NetworkEndpoint.Server: endpoint = "http://api.roulette.example/"; break;
            case NetworkEndpoint.AzureServer: endpoint = "http://api01.roulette.example/"; break;
            case NetworkEndpoint.DevApiServer: endpoint = "https://devapi.roulette.example/"; break;
            case NetworkEndpoint.LiveServer: endpoint = "https://live.roulette.example/"; break;
            case NetworkEndpoint.EndpointConfigurationServer: endpoint = "http://api.roulette.example/"; break;
            default: break;
        }

        return endpoint;
    }
}
