using System.Collections;
using UnityEngine;

namespace ValnoTia
{
    public class DeviceChange : MonoBehaviour
    {
        public static float CheckDelay = .1f; //how often to check for change (seconds). Generally you want this number low, but not too low that it strains performance.

        private static Vector2 resolution;
        public static event System.Action<Vector2> OnResolutionChange; //associate functions with this event to have them trigger upon a resolution change
        /// <summary>
        /// Per instance, so destroying an instance stops only that instance's polling loop.
        /// </summary>
        private bool isAlive = true;

        void Start() {
            StartCoroutine(CheckForChange());
        }

        IEnumerator CheckForChange() {
            // Baseline taken at start, so the resolution present at startup never raises the
            // event.
            resolution = new Vector2(Screen.width, Screen.height);

            while (isAlive) {
                //check for a change in resolution
                if (resolution.x != Screen.width || resolution.y != Screen.height) {

                    resolution = new Vector2(Screen.width, Screen.height);
                    // Fires only on a change, once per poll interval at most, with the new width
                    // and height.
                    if (OnResolutionChange != null) OnResolutionChange(resolution);
                }

                //wait X seconds and re-check
                yield return new WaitForSeconds(CheckDelay);
            }
        }

        void OnDestroy() { isAlive = false; }
    }
}
