/*
 * Holds the base URLs of the CGE, CGEStats and CGEUtils services as shared static state, plus the
 * selected NetworkEndpoint, and maps each NetworkEndpoint value to a root URL. The two classes do
 * not call each other, so a caller must resolve a root and assign it to the properties.
 */
using UnityEngine;

public static class Endpoint
{
	static string _cge   = "http://gameapi.example/CGE/";  
    	static string _cgestats   = "http://gameapi.example/CGEStats/";  
    	static string _cgeutils   = "http://gameapi.example/CGEUtils/";  
	/// <summary>
	/// The setter stores the given root plus /CGE/, while the getter returns the stored string as
	/// is, so reading after writing r gives r + "/CGE/".
	/// </summary>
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
	/// <summary>
	/// Only stored here and never read by these two classes.
	/// </summary>
	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
}

public static class NetworkEndpointHelper
{
	public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
	{
		// Starts empty, so a value with no case below returns an empty string.
		string endpointURL = "";
		switch (networkEndpoint)
		{      
			case NetworkEndpoint.CornePC:
	            		endpointURL = "http://203.0.113.119:8080/";
				break;
		            
			case NetworkEndpoint.HannesPC:
	            		endpointURL = "http://203.0.113.179:8080/";
				break;
		            
			case NetworkEndpoint.TestSite:
	            		endpointURL = "http://203.0.113.70:80/";
				break;

			case NetworkEndpoint.Server:
	            		endpointURL = "http://gameapi.example/";
	            		break;
	        	    	
			case NetworkEndpoint.AzureServer:
	            		endpointURL = "http://gameapi01.example/";
	            		break;

			case NetworkEndpoint.DevApiServer:
	            		endpointURL = "https://devapi.example/";
	            		break;      
	        	    	
			case NetworkEndpoint.LiveServer:
	            		endpointURL = "https://livegames.example/";
	            		break;

			case NetworkEndpoint.EndpointConfigurationServer:
	            		endpointURL = "http://gameapi.example/";
	            		break;
		}
		return endpointURL;
	}
}
