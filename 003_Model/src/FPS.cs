/*
 * Shows a smoothed frames-per-second figure, refreshed every half second.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class FPS : MonoBehaviour {

    public Text fPS_txt;

    private float deltaTime = 0.0f;
    private float fps;

    void Start() {
        StartCoroutine(DisplayFPS());
    }

    // Update is called once per frame
    void Update() {

        // Moving average that covers 10% of the gap to each new frame time; with steady 0.02 s
        // frames it settles at 0.02, so fps approaches 50.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;

    }

    IEnumerator DisplayFPS() {
        while (true) {
            fPS_txt.text = fps.ToString();

            yield return new WaitForSeconds(0.5f);

        }

    }
   
}
