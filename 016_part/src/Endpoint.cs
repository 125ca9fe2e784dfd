/*
 * Keeps three service URLs as static state with fixed defaults; assigning a property stores the
 * given base plus that service's path, and reading returns the stored full URL.
 */
using UnityEngine;

public static class Endpoint
{

	public static string CGE
	{
		get{ return _cge; }
		// Example: assigning B stores B/CGE/.
		set{ _cge = value + "/CGE/"; }
	}
	public static string CGEStats
	{
		get{ return _cgestats; }
		set{ _cgestats = value + "/CGEStats/"; }
	}
	public static string CGEUtils
	{
		get{ return _cgeutils; }
		set{ _cgeutils = value + "/CGEUtils/"; }
	}

	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

	private static string _cge = "http://api.gameserver.example/CGE/";
	private static string _cgestats = "http://api.gameserver.example/CGEStats/";
	private static string _cgeutils = "http://api.gameserver.example/CGEUtils/";
}
