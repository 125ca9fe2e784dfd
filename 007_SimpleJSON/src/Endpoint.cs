/// <summary>
/// Holds the base addresses of the three game services, with built-in defaults, and maps network
/// targets to server roots. Each setter appends its own fixed path, so assigning a root X stores X
/// followed by "/CGE/", "/CGEStats/" or "/CGEUtils/". The getters return the stored value
/// unchanged.
/// </summary>
public static class Endpoint 
{
    /// <summary>
    /// Defaults to the configuration-server target, whose root is the same as the Server case
    /// below.
    /// </summary>
    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

    private static string _cge = "http://gameapi.example/CGE/";
    private static string _cgestats = "http://gameapi.example/CGEStats/";
    private static string _cgeutils = "http://gameapi.example/CGEUtils/";

    public static string CGE
    {
        get
        {
            return _cge;
        }
        set
        {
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

/// <summary>
/// Returns the root address for a target; a value with no case here gives an empty string.
/// </summary>
public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        string ret = "";
        switch (networkEndpoint)
        {
            case NetworkEndpoint.CornePC:
                ret = "http://203.0.113.119:8080/";
                break;
            case NetworkEndpoint.HannesPC:
                ret = "http://203.0.113.179:8080/";
                break;
            case NetworkEndpoint.TestSite:
                ret = "http://203.0.113.70:80/";
                break;
            case NetworkEndpoint.Server:
                ret = "http://gameapi.example/";
                break;
            case NetworkEndpoint.AzureServer:
                ret = "http://gameapi01.example/";
                break;
            case NetworkEndpoint.DevApiServer:
                ret = "https://dev.example/";
                break;
            case NetworkEndpoint.LiveServer:
                ret = "https://live.example/";
                break;
            case NetworkEndpoint.EndpointConfigurationServer:
                ret = "http://gameapi.example/";
                break;
        }

        return ret;
    }
}
