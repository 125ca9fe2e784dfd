/// <summary>
/// Holds the full URLs for three service paths and maps each NetworkEndpoint value to a host root.
/// Assigning a root to an Endpoint property appends that service's path segment, and the getter
/// returns the stored full string.
/// </summary>
public static class Endpoint
{
    private static string _cge = "http://api.gamehost.example/CGE/";
    private static string _cgestats = "http://api.gamehost.example/CGEStats/";
    private static string _cgeutils = "http://api.gamehost.example/CGEUtils/";

    public static string CGE
    {
        get { return _cge; }
        // Example: assigning "root" stores "root/CGE/". The value is appended as given, with no
        // trimming or checking.
        set { _cge = value + "/CGE/"; }
    }

    public static string CGEStats
    {
        get { return _cgestats; }
        set { _cgestats = value + "/CGEStats/"; }
    }

    public static string CGEUtils
    {
        get { return _cgeutils; }
        set { _cgeutils = value + "/CGEUtils/"; }
    }

    /// <summary>
    /// Defaults to EndpointConfigurationServer, which ResolveNetworkEndpoint maps to the same root
    /// as Server.
    /// </summary>
    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
}

public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        // An enum value outside the listed cases returns this empty string.
        string endpointAddress = "";

        switch (networkEndpoint)
        {
            case NetworkEndpoint.CornePC:
                endpointAddress = "http://172.21.58.119:8080/";
                break;

            case NetworkEndpoint.HannesPC:
                endpointAddress = "http://172.21.58.179:8080/";
                break;

            case NetworkEndpoint.TestSite:
                endpointAddress = "http://172.21.58.70:80/";
                break;

            case NetworkEndpoint.Server:
                endpointAddress = "http://api.gamehost.example/";
                break;

            case NetworkEndpoint.AzureServer:
                endpointAddress = "http://api01.gamehost.example/";
                break;

            case NetworkEndpoint.DevApiServer:
                endpointAddress = "https://devapi.gamehost.example/";
                break;

            case NetworkEndpoint.LiveServer:
                endpointAddress = "https://live.gamehost.example/";
                break;

            case NetworkEndpoint.EndpointConfigurationServer:
                endpointAddress = "http://api.gamehost.example/";
                break;
        }

        return endpointAddress;
    }
}
