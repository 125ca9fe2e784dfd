using System.Collections;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// Slides its object to a position; callers yield on StartLerping to wait until it has landed.
    /// </summary>
    public class Lerp : MonoBehaviour
    {
        public float timeTakenDuringLerp = 0.25f;

        public IEnumerator StartLerping(Vector3 target)
        {
            Vector3 start = transform.position;
            float timeStarted = Time.time;
            float done = 0f;
            while (done < 1f)
            {
                done = timeTakenDuringLerp > 0f ? Mathf.Clamp01((Time.time - timeStarted) / timeTakenDuringLerp) : 1f;
                transform.position = Vector3.Lerp(start, target, done);
                yield return null;
            }
        }
    }
}
