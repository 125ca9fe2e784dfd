using System.Collections;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// Slides its object to a position; callers yield on StartLerping to wait until it has landed. A chip may be
    /// destroyed while it moves (a new bet clears the table); the slide then just ends.
    /// </summary>
    public class Lerp : MonoBehaviour
    {
        public float timeTakenDuringLerp = 0.25f;

        public IEnumerator StartLerping(Vector3 target)
        {
            Vector3 start = transform.position;
            float timeStarted = Time.time;
            float done = 0f;
            while (done < 1f && this != null)
            {
                done = timeTakenDuringLerp > 0f ? Mathf.Clamp01((Time.time - timeStarted) / timeTakenDuringLerp) : 1f;
                transform.position = Vector3.Lerp(start, target, done);
                yield return null;
            }
        }
    }
}
