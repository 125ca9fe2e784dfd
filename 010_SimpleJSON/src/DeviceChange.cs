/*
 * Polls the screen size from a coroutine at a fixed interval and raises a static event with the
 * new width and height whenever either differs from the last recorded size. The loop ends after
 * the component is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeviceChange : MonoBehaviour
{
    public static float CheckDelay = 0.1f;
    public static event Action<Vector2> OnResolutionChange;
    private static Vector2 resolution;
    private bool isAlive = true;

    void Start()
    {
        StartCoroutine(CheckForChange());
    }

    IEnumerator CheckForChange()
    {
        // Recording the starting size first means the first poll raises no event for the
        // resolution the game opened at.
        resolution = new Vector2(Screen.width, Screen.height);
        while (isAlive)
        {
            // Check for a Resolution Change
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
        isAlive = false;
    }
}
