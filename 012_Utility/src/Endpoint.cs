/*
 * Holds the base URLs for three services and the selected network endpoint; each setter rebuilds
 * its URL from a host.
 */
using UnityEngine;

public static class Endpoint
{
    private static string _cge = "https://gameapi.example/CGE/";
    private static string _cgestats = "https://gameapi.example/CGEStats/";
    private static string _cgeutils = "https://gameapi.example/CGEUtils/";

    /// <summary>
    /// Pass the host without a trailing slash: "h" becomes "h/CGE/", but "h/" would give "h//CGE/".
    /// </summary>
    public static string CGE { get => _cge; set { _cge = value + "/CGE/"; } }
    public static string CGEStats { get => _cgestats; set { _cgestats = value + "/CGEStats/"; } }
    public static string CGEUtils { get => _cgeutils; set { _cgeutils = value + "/CGEUtils/"; } }

    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
}
