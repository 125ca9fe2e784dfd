/// <summary>
/// Builds the service base URLs for three API areas, each a base from NetworkEndpointHelper plus a
/// folder name. Each starts from the EndpointConfigurationServer base with "CGE/", "CGEStats/" or
/// "CGEUtils/" appended. Assigning a property replaces it with the given value plus "/CGE/",
/// "/CGEStats/" or "/CGEUtils/", so the value passed should have no trailing slash.
/// </summary>
public static class Endpoint
{
    public static string CGE
    {
        get { return _cge; }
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

    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

    private static string _cge = NetworkEndpointHelper.ResolveNetworkEndpoint(NetworkEndpoint.EndpointConfigurationServer) + "CGE/";
    private static string _cgestats = NetworkEndpointHelper.ResolveNetworkEndpoint(NetworkEndpoint.EndpointConfigurationServer) + "CGEStats/";
    private static string _cgeutils = NetworkEndpointHelper.ResolveNetworkEndpoint(NetworkEndpoint.EndpointConfigurationServer) + "CGEUtils/";
}
