/// <summary>
/// Holds base URLs for three services. Each setter appends its own path segment to the value it is
/// given, so a root R is stored as R + "/CGE/", R + "/CGEStats/" or R + "/CGEUtils/".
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

    private static string _cge = "http://api.studio.example/CGE/";
    private static string _cgestats = "http://api.studio.example/CGEStats/";
    private static string _cgeutils = "http://api.studio.example/CGEUtils/";
}
