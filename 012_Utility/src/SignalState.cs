/*
 * Enumerates three signal quality levels, Good, Medium and Bad, with implicit values 0, 1 and 2.
 */
using UnityEngine;
using UnityEngine.Networking;

public enum SignalState
{
	Good,
	Medium,
	Bad
}
