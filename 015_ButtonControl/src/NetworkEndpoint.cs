/*
 * Holds the base service URLs used for network calls and maps each NetworkEndpoint value to a base
 * address. Setting CGE, CGEStats or CGEUtils appends a fixed path segment to the value, so callers
 * assign a base address rather than a full path.
 */
using UnityEngine;

public static class Endpoint
{

	#region FIELDS

	/// <summary>
	/// Url for the CGE(Casino game Engine)
	/// </summary>
	public static string CGE {		
		get{ return _cge; }
		set {
			// The setter stores the value plus a suffix, so the getter never returns exactly what
			// was assigned. Assigning "x" makes CGE read "x/CGE/". CGEStats and CGEUtils follow
			// the same pattern.
			_cge = value +"/CGE/";
		}
	}

    /// <summary>
	/// Url for the CGE(Casino game Engine) statistics
	/// </summary>
    public static string CGEStats
    {
        get { return _cgestats; }
        set
        {
            _cgestats = value + "/CGEStats/";
        }
    }

    /// <summary>
    /// Url for the CGE(Casino game Engine) utilities
    /// </summary>
    public static string CGEUtils
    {
        get { return _cgeutils; }
        set
        {
            _cgeutils = value + "/CGEUtils/";
        }
    }


	/// <summary>
	/// Endpoint selection, starting out as the configuration server value.
	/// </summary>
	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

    private static string _cge = "http://api.casinogame.example/CGE/";
    private static string _cgestats = "http://api.casinogame.example/CGEStats/";
    private static string _cgeutils = "http://api.casinogame.example/CGEUtils/";
	#endregion
}

public static class NetworkEndpointHelper
{

	#region METHODS

	/// <summary>
	/// Resolves the url of the network endpoint.
	/// </summary>
	public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		// An enum value with no case below leaves this as initialised and returns it.
		var value = "";


		switch (networkEndpoint)
		{
			case NetworkEndpoint.CornePC:
				value = "http://172.21.58.119:8080/";
				break;

			case NetworkEndpoint.HannesPC:
				value = "http://172.21.58.179:8080/";
				break;
			case NetworkEndpoint.TestSite:
				value = "http://172.21.58.70:80/";
				break;
			case NetworkEndpoint.Server:
				value = "http://api.casinogame.example/";
				break;
			case NetworkEndpoint.AzureServer:
				value = "http://api01.casinogame.example/";
				break;
			case NetworkEndpoint.DevApiServer:
				value = "https://devapi.casinogame.example/";
				break;
			case NetworkEndpoint.LiveServer:
				value = "https://games.casinogame.example/";
				break;
			// Returns the same base address as the Server case.
			case NetworkEndpoint.EndpointConfigurationServer:
				value = "http://api.casinogame.example/";
				break;
			
		}

		return value;
	}

	#endregion

}
