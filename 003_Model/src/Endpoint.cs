using UnityEngine;

public static class Endpoint
{
    /// <summary>
    /// The initial value, EndpointConfigurationServer, resolves in ResolveNetworkEndpoint to the
    /// same root as Server.
    /// </summary>
    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

    private static string _cge = "http://api.gameservice.example/CGE/";
    private static string _cgestats = "http://api.gameservice.example/CGEStats/";
    private static string _cgeutils = "http://api.gameservice.example/CGEUtils/";

    public static string CGE
    {
        get
        {
            return _cge;
        }
        set
        {
            // The stored value always ends in "/CGE/", so callers can append a route straight onto
            // it.
            _cge = value + "/CGE/";
        }
    }

    public static string CGEStats
    {
        get
        {
            return _cgestats;
        }
        set
        {
            _cgestats = value + "/CGEStats/";
        }
    }

    public static string CGEUtils
    {
        get
        {
            return _cgeutils;
        }
        set
        {
            _cgeutils = value + "/CGEUtils/";
        }
    }
}

public static class NetworkEndpointHelper
{
    /// <summary>
    /// Returns the root URL for the given value, and an empty string for any value that has no case
    /// below. The returned roots end in a slash and carry no service segment.
    /// </summary>
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        string result = "";
        switch (networkEndpoint)
        {
            case NetworkEndpoint.CornePC:
                result = "http://172.21.58.119:8080/";
                break;

            case NetworkEndpoint.HannesPC:
                result = "http://172.21.58.179:8080/";
                break;

            case NetworkEndpoint.TestSite:
                result = "http://172.21.58.70:80/";
                break;

            case NetworkEndpoint.Server:
                result = "http://api.gameservice.example/";
                break;

            case NetworkEndpoint.AzureServer:
                result = "http://api01.gameservice.example/";
                break;

            case NetworkEndpoint.DevApiServer:
                result = "https://devapi.gameservice.example/";
                break;

            case NetworkEndpoint.LiveServer:
                result = "https://live.gameservice.example/";
                break;

            case NetworkEndpoint.EndpointConfigurationServer:
                result = "http://api.gameservice.example/";
                break;
        }
        return result;
    }
}
