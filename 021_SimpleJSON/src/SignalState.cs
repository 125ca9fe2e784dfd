/*
 * Three-level signal quality rating, numbered zero to two from Good to Bad.
 */
using UnityEngine;

public enum SignalState
{
    Good,
    Medium,
    Bad
}
