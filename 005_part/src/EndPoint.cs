/// <summary>
/// Contains endpoints for CGE and CGEStats for various network environments, 
///   this class acts as a gateway for different sets of endpoints thus CGE and CGEStats endpoints will NOT match sometimes
/// Extra endpoints can be added to the CGE class or new classes can be created. Pay close attention though that new classes
///  are not in use somewhere already.
/// </summary>
public static class Endpoint
{
	/// <summary>
	/// Selects the environment; this is not read inside this class itself.
	/// </summary>
	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
	private static string _cge = "http://api.slotstudio.example/CGE/";
	public static string CGE 
	{ 
		get { return _cge; }
		set { _cge = value + @"/CGE/"; }
	}
	private static string _cgestats = "http://api.slotstudio.example/CGEStats/";
	public static string CGEStats 
	{ 
		get { return _cgestats; }
		set { _cgestats = value + @"/CGEStats/"; }
	}
	private static string _cgeutils = "http://api.slotstudio.example/CGEUtils/";
	public static string CGEUtils 
	{ 
		get { return _cgeutils; }
		set { _cgeutils = value + @"/CGEUtils/"; }
	}
}

public static class NetworkEndpointHelper
{
	/// <summary>
	/// Maps an environment to its base address with a trailing slash; an unlisted value returns an
	/// empty string.
	/// </summary>
	public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		string retval = "";
		switch (networkEndpoint)
		{
		case NetworkEndpoint.CornePC:
		{
			retval = @"http://172.21.58.119:8080/";
		}break;
		case NetworkEndpoint.HannesPC:
		{
			retval = @"http://172.21.58.179:8080/";
		} break;
		case NetworkEndpoint.TestSite:
		{
			retval = @"http://172.21.58.70:80/";
		} break;
		case NetworkEndpoint.Server:
		{
			retval = @"http://api.slotstudio.example/";
		}break;
		case NetworkEndpoint.AzureServer:
		{
			retval = @"http://api01.slotstudio.example/";
		}break;
		case NetworkEndpoint.DevApiServer:
		{
			retval = @"https://devapi.slotstudio.example/";
		}break;
		case NetworkEndpoint.LiveServer:
		{
			retval = @"https://live.slotstudio.example/";
		}break;
		// Resolves to the same base as Server.
		case NetworkEndpoint.EndpointConfigurationServer:
		{
			retval = @"http://api.slotstudio.example/";
		}break;
		}
		return retval;
	}
}
