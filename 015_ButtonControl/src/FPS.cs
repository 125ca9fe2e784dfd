/*
 * Shows a smoothed frame rate on a text mesh, refreshed every half second by a coroutine that runs
 * as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPS : MonoBehaviour
{
    #region FIELDS

    public TextMesh fPS_txt;

    float fps = 0f;
    private float deltaTime = 0f;

    #endregion
    #region UNITY CALLBACKS

    void Start()
    {
        StartCoroutine(DisplayFPS());
    }

    void Update()
    {
        // Exponential average: each frame moves the value 10% toward the latest frame time. For
        // example, 0.02 toward 0.03 gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        
        fps = 1.0f / deltaTime;
    }

    #endregion
    #region DISPLAY FPS

    IEnumerator DisplayFPS()
    {
        while (true)
        {
            fPS_txt.text = fps.ToString();

            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion
}
