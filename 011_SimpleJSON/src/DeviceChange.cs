/*
 * Polls the screen size from a coroutine started in Start and raises a static event with the new
 * size when it differs from the last one seen. The stored size and the handler list are static, so
 * every instance shares them, and subscribing uses a lock-free add and remove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class DeviceChange : MonoBehaviour
{
    /// <summary>
    /// The delay between checking if conditions have changed or not.
    /// </summary>
    public static float CheckDelay = 0.1f;
    private bool isAlive = true;
    private static Action<Vector2> resolutionChanged;
    private static Vector2 resolution;
    public static event Action<Vector2> OnResolutionChange
    {
        add
        {
            var current = resolutionChanged;
            while (true)
            {
                var expected = current;
                var combined = (Action<Vector2>)Delegate.Combine(expected, value);
                // CompareExchange returns the list it found, so a mismatch means another thread
                // swapped in a new list and the combine is redone on it.
                current = System.Threading.Interlocked.CompareExchange(ref resolutionChanged, combined, expected);

                if (current == expected) break;
            }
        }
        remove
        {
            var current = resolutionChanged;
            while (true)
            {
                var expected = current;
                var remaining = (Action<Vector2>)Delegate.Remove(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref resolutionChanged, remaining, expected);

                if (current == expected) break;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckForChange());
    }
    IEnumerator CheckForChange()
    {
        // Takes a baseline, so the first check fires only on a real change.
        resolution = new Vector2(Screen.width, Screen.height);
        while (isAlive)
        {
            yield return new WaitForEndOfFrame();
            if (resolution.x != Screen.width || resolution.y != Screen.height)
            {
                resolution = new Vector2(Screen.width, Screen.height);
                if (resolutionChanged != null) resolutionChanged(resolution);
            }
            // With the default 0.1, this makes at most about ten checks per second.
            yield return new WaitForSeconds(CheckDelay);
        }
    }
    void OnDestroy()
    {
        isAlive = false;
    }
}
