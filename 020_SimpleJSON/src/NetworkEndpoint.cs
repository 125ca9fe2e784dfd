/*
 * Lists eight endpoint choices, numbered zero to seven in declaration order.
 */
using UnityEngine;

public enum NetworkEndpoint
{
    BrarerexPC, DalmetorPC, TestSite, Server, AzureServer, DevApiServer, LiveServer, EndpointConfigurationServer
}
