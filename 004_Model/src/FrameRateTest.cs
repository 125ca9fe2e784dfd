/*
 * Shows a smoothed frames-per-second estimate on the TextMesh of the same GameObject, updated
 * every frame from a 0.1-weighted moving average of frame time.
 */
using UnityEngine;

public class FrameRateTest : MonoBehaviour
{
    #region Fields

    float deltaTime = 0.0f;

    private TextMesh frameRateTxt;

    #endregion Fields

    #region Methods
    void Start()
    {
        frameRateTxt = GetComponent<TextMesh>();
    }

    void Update()
    {

        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;

        frameRateTxt.text = fps.ToString();
    }
    #endregion // Methods
}
