/*
 * Holds only a static Screenshot method, whose body is empty.
 */
using UnityEngine;

public class ScreenGrab : MonoBehaviour {
    static void Screenshot()
    {
    }
}
