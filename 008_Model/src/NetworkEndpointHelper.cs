/// <summary>
/// Maps a NetworkEndpoint value to a base URL that ends in a slash, using a fixed switch. Some
/// entries are plain HTTP and some HTTPS, and EndpointConfigurationServer returns the same string
/// as Server. A value not listed in the switch falls to default and returns the empty string, so
/// callers that append a path then get a relative path.
/// </summary>
public static class NetworkEndpointHelper
{
    public static string ResolveNetworkEndpoint(NetworkEndpoint networkEndpoint)
    {
        string endpointString = "";

        switch (networkEndpoint)
        {
            case NetworkEndpoint.BrarerexPC:
                endpointString = "http://203.0.113.119:8080/";
                break;
            case NetworkEndpoint.DalmetorPC:
                endpointString = "http://203.0.113.179:8080/";
                break;
            case NetworkEndpoint.TestSite:
                endpointString = "http://203.0.113.70:80/";
                break;
            case NetworkEndpoint.Server:
                endpointString = "http://api.slotservice.example/";
                break;
            case NetworkEndpoint.AzureServer:
                endpointString = "http://api01.slotservice.example/";
                break;
            case NetworkEndpoint.DevApiServer:
                endpointString = "https://dev.slotservice.example/";
                break;
            case NetworkEndpoint.LiveServer:
                endpointString = "https://live.slotservice.example/";
                break;
            case NetworkEndpoint.EndpointConfigurationServer:
                endpointString = "http://api.slotservice.example/";
                break;
            default:
                break;
        }

        return endpointString;
    }
}
