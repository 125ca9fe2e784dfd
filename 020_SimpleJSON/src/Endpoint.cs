/// <summary>
/// Holds the base URLs for three services. Each setter takes a host and appends that service's path
/// segment, so setting CGE to host h stores h followed by "/CGE/". The getters return the stored
/// strings, and CurrentEndpointEnum starts as the configuration-server endpoint.
/// </summary>
public static class Endpoint{
	private static string _cge = "http://api.cardgames.example/CGE/";
	public static string CGE{
		set{
			_cge = value + "/CGE/";		
		}
		
		get{
			return _cge;
		}
	}
	private static string _cgestats = "http://api.cardgames.example/CGEStats/";
	public static string CGEStats {
		set {
			_cgestats = value + "/CGEStats/";		
		}
		
		get {
			return _cgestats;
		}
	}
	private static string _cgeutils= "http://api.cardgames.example/CGEUtils/";   
	public static string CGEUtils {
		set {
			_cgeutils = value + "/CGEUtils/";		
		}
		
		get {
			return _cgeutils;
		}
	}
	public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
}
