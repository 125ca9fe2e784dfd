/*
 * Holds the base addresses for game, stats and utility requests as static settings. Each setter
 * appends its own fixed path, so assigning a host h stores h + "/CGE/", h + "/CGEStats/" or h +
 * "/CGEUtils/". Reading a property back returns that combined value.
 */
using Utility.SimpleJSON;
using UnityEngine;


public static class Endpoint
{
    private static string _cge = "http://gameapi.example/CGE/";

    private static string _cgestats = "http://gameapi.example/CGEStats/";

    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;
    
    private static string _cgeutils = "http://gameapi.example/CGEUtils/";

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

    /// <summary>
    /// The stats address, as some StatTrackers name it.
    /// </summary>
    public static string RALNONOStats
    {
        get { return CGEStats; }
    }

    public static string CGEUtils
    {
        get { return _cgeutils; }
        set { _cgeutils = value + "/CGEUtils/"; }
    }
}
