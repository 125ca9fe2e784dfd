/*
 * Declares a parameterless void callback type signalling a finished payline spline movement.
 */
using UnityEngine;

public delegate void PaylineSplineMovementDoneEvent ();
