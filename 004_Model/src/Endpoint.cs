/*
 * Holds the three service base URLs used for network calls. Each setter takes a host root and
 * appends its own path segment. Assigning a root R to CGE makes the getter return R followed by
 * "/CGE/".
 */
using UnityEngine;

public static class Endpoint
{
    #region Fields

    private static string _cge = "http://api.roulette.example/CGE/";
    private static string _cgestats = "http://api.roulette.example/CGEStats/";
    private static string _cgeutils = "http://api.roulette.example/CGEUtils/";
    public static NetworkEndpoint CurrentEndpointEnum = NetworkEndpoint.EndpointConfigurationServer;

    #endregion Fields

    #region Properties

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

    #endregion // Properties
}
