/*
 * Update has an empty body, so this component does nothing per frame.
 */
using UnityEngine;

public class TapControls : MonoBehaviour
{
    Collider prevHit;
    bool touchOnce;
    public Camera cam;

    void Update()
    {
        
    }
}
