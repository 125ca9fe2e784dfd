/*
 * Declares a void callback type taking payline, symbol, column and row as ints.
 */
using UnityEngine;

public delegate void PaylineSplineMovementEvent (int Payline, int Symbol, int Column, int Row);
