/// <summary>
/// Holds the base addresses of three services as shared static state. Each setter appends its own
/// fixed path to the given base, so assigning base h stores h followed by "/CGE/".
/// </summary>
public static class Endpoint
{

    private static string _cge = "http://gameapi.example/CGE/";
    private static string _cgestats = "http://gameapi.example/CGEStats/"; 
    private static string _cgeutils = "http://gameapi.example/CGEUtils/";

	public static string CGE {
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
}
