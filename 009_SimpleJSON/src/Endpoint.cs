/// <summary>
/// Holds three service base addresses. Each setter takes a root and appends its own segment, so
/// each getter returns that root plus the segment and a trailing slash.
/// </summary>
public static class Endpoint
{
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

	private static string _cge = "http://api.example/CGE/";
	private static string _cgestats = "http://api.example/CGEStats/";
	private static string _cgeutils = "http://api.example/CGEUtils/";

	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

}
