/*
 * Moves this object by the first touch's motion each frame: while that touch is in the Moved
 * phase, its per-frame delta is scaled by speed and Time.deltaTime and added to position;
 * otherwise the object stays put.
 */
using UnityEngine;

public class TextMover : MonoBehaviour
{
    [SerializeField]
    private float speed = 30f;

    private void Update()
    {
        GetMobile(out float h, out float v);

        transform.position += new Vector3(h, v) * speed * Time.deltaTime;
    }

    private void GetMobile(out float h, out float v)
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 toUse = Input.GetTouch(0).deltaPosition;
                h = toUse.x;
                v = toUse.y;
                return;
            }
        }

        h = v = 0;
    }

    private void GetDesktop(out float h, out float v)
    {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
    }

}
