/*
 * Destroys its own GameObject once LongestRunner's duration has passed, starting from Start when
 * AutoStartTimer is set or from any outside StartTimer call.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticles : MonoBehaviour
{

    public bool AutoStartTimer = false;
    public ParticleSystem LongestRunner;

    #region Monobehaviour Methods
    private void Start()
    {
        if (AutoStartTimer)
        {
            StartTimer();
        }
    }
    #endregion

    #region Functional Methods
    public void StartTimer()
    {
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        // The duration is read once, when the wait begins, so each StartTimer call runs its own
        // timer.
        yield return new WaitForSeconds(LongestRunner.duration);
        Destroy(gameObject);
    }
    #endregion
}
