using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dropped coin that drifts along Z each frame and is destroyed after about 1000 frames.
/// </summary>
public class Coin : MonoBehaviour
{

    int timerCount;
    private float posZ;

    void Start() { posZ = transform.position.z; }

    void Update()
    {
        posZ -= 0.01f;
        // The position is rebuilt every frame from the current X and Y position, plus a Z value
        // that falls by 0.01 per frame.
        transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
        // The lifetime is counted in frames, not seconds, so a coin lasts longer on slower
        // devices.
        if (timerCount < 1000)
        {
            timerCount++;
        }
        else
        { Destroy(gameObject); }
    }
}
