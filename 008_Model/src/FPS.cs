/*
 * Shows a smoothed frame rate on a TextMesh. Update folds each frame time into a running average,
 * and a coroutine started in Start writes the current value twice a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPS : MonoBehaviour {

    public TextMesh fPS_txt;
    private float deltaTime = 0.0f;
    private float fps;

    // Use this for initialization
    void Start () {

        StartCoroutine(DisplayFPS());
		
	}
	
	// Update is called once per frame
	void Update () {

        // Exponential moving average with weight 0.1: at a steady 60 fps, deltaTime settles near
        // 0.0167 and fps near 60.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
	}

    IEnumerator DisplayFPS() {

        while (true) {

            fPS_txt.text = "" + fps;

            yield return new WaitForSeconds(0.5f);
        }
    }

}
