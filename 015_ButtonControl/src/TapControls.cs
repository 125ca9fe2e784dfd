using UnityEngine;

/// <summary>
/// Holds unused tap state and an empty Update.
/// </summary>
public class TapControls : MonoBehaviour 
{
    Collider prevHit;
    bool touchOnce = false;
    // Update is called once per frame
    void Update()
    {
    }
}
