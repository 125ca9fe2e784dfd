/*
 * Polls the screen size every CheckDelay seconds in a coroutine. It raises the static
 * OnResolutionChange event with the new size whenever the width or height differs from the last
 * value seen.
 */
using System.Collections;
using System;
using UnityEngine;

public class DeviceChange : MonoBehaviour
{
    public static event Action<Vector2> OnResolutionChange;
    public static float CheckDelay = 0.1f;

    private static Vector2 resolution;
    private bool isAlive = true;

    void Start()
    {
        StartCoroutine(CheckForChange());
    }

    IEnumerator CheckForChange()
    {
        // The baseline is taken at start, so no event fires for the initial size.
        resolution = new Vector2(Screen.width, Screen.height);
        while (isAlive)
        {
            if (resolution.x != Screen.width || resolution.y != Screen.height)
            {
                resolution = new Vector2(Screen.width, Screen.height);
                if (OnResolutionChange != null) OnResolutionChange(resolution);
            }
            yield return new WaitForSeconds(CheckDelay);
        }
    }

    void OnDestroy()
    {
        // Makes the polling loop exit on its next check.
        isAlive = false;
    }
}
