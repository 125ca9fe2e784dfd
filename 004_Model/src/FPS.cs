/*
 * Estimates frames per second from a smoothed frame time on every frame. A coroutine started in
 * Start writes the estimate to a TextMesh twice a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FPS : MonoBehaviour
{
    #region Fields

    public TextMesh fPS_txt;

    float deltaTime = 0.0f;
    private float fps;

    #endregion //Fields

    #region Methods
    private void Start()
    {
        StartCoroutine(DisplayFPS());
    }

    void Update()
    {
        // Moving average with weight 0.1, so one slow frame moves the estimate only a tenth of the
        // way toward it.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
    }

    private IEnumerator DisplayFPS()
    {
        while (true)
        {
            fPS_txt.text = fps.ToString();
            yield return new WaitForSeconds(.5f);
        }
    }
    #endregion // Methods
}
