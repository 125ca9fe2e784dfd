/*
 * Mummy states: offscreen, walking onscreen, turning and waving, idle.
 */
using UnityEngine;

public enum MummyState
{
    Offscreen,
    WalkingOnscreen,
    TurningAndWave,
    Idle
}
