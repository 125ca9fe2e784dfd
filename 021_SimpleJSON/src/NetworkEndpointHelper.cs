/// <summary>
/// Static class that contains URL builders for our endpoints
/// 
/// The name and port of the endpoints are hardcoded for now, 
/// however their may be reasons to use Azure geo routers for 
/// production environments or  have a msg/endpoint discovery 
/// mechanism in the client
/// </summary>
public static class NetworkEndpointHelper
{
    /// <summary>
    /// ResolveNetworkEndpoint
    /// </summary>
    /// <param name="networkEndpoint">target netowrk endpoint expected</param>
    /// <returns>base url of the endpoint as a string</returns>
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        // An enum value with no case returns this empty string.
        var endpointValue = "";

        switch (networkEndpoint)
        {
            //Should hard coded ip to these end point just be used for local debugging
            case NetworkEndpoint.CornePC: endpointValue = "http://172.21.58.119:8080/"; break;
            case NetworkEndpoint.HannesPC: endpointValue = "http://172.21.58.179:8080/"; break;
            case NetworkEndpoint.TestSite: endpointValue = "http://172.21.58.70:80/"; break;
        
            // Server and EndpointConfigurationServer resolve to the same base URL. Every value
            // ends with "/", and only the last two use https.
            case NetworkEndpoint.Server: endpointValue = "http://api.studio.example/"; break;
            case NetworkEndpoint.AzureServer: endpointValue = "http://api01.studio.example/"; break;
            case NetworkEndpoint.DevApiServer:endpointValue = "https://devapi.studio.example/"; break;
            case NetworkEndpoint.LiveServer: endpointValue = "https://live.studio.example/"; break;
            case NetworkEndpoint.EndpointConfigurationServer: endpointValue = "http://api.studio.example/"; break;
        }

        return endpointValue;
    }
}
