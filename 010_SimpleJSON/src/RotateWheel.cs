/*
 * Spins a wheel of equal slices and brings it to rest on a chosen slice, reporting to
 * BonusGameController. Spin speeds up by 3% per fixed step until MaxSpinSpeed, then holds that
 * speed. StopSpin stores the target slice. If full speed has not been reached, WaitToStop retries
 * once it has. Otherwise it ends the spin loop, calls StoppingSpin, and starts Stop, which slows
 * the wheel over the remaining degrees and then calls StopSpinDone.
 */
using System.Collections;
using UnityEngine;

public class RotateWheel : MonoBehaviour
{

    public float MaxSpinSpeed;
    public float MinSpinSpeed = 0f;

    public float positions = 13f;

    public bool spinning;

    public bool maxSpeed;

    int stopPosition;

    Coroutine spin;

    float sliceAngle;
    float sliceAngleHalf;

    void Start()
    {
        // With 13 positions, each slice is about 27.69 degrees and half a slice is about 13.85.
        sliceAngle = 360 / positions;
        sliceAngleHalf = sliceAngle / 2;
    }

    public void StartSpin()
    {
        spinning = true;
        maxSpeed = false;
        spin = StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        yield return new WaitForSeconds(0.6f);

        // Growth is by multiplication, so a MinSpinSpeed of zero starts from one degree per step
        // instead of staying at zero.
        float speed = MinSpinSpeed > 0f ? MinSpinSpeed : 1f;

        while (spinning)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + speed);
            if (!maxSpeed)
            {
                // Example: starting at 1 degree per step with a MaxSpinSpeed of 20, reaching full
                // speed takes about 101 steps, since ln 20 / ln 1.03 ≈ 101.
                speed *= 1.03f;
                if (speed >= MaxSpinSpeed)
                    maxSpeed = true;
            }
            else
                speed = MaxSpinSpeed;

            yield return new WaitForFixedUpdate();
        }
    }

    public void StopSpin(int pos)
    {
        stopPosition = pos;

        if (spinning)
        {
            // The stop is deferred until full speed. The stored stopPosition is used when
            // WaitToStop calls back here.
            if (!maxSpeed)
                StartCoroutine(WaitToStop());
            else
            {
                spinning = false;

                BonusGameController.instance.StoppingSpin();

                //Get all informaiton we need
                Vector3 pieRotation = transform.eulerAngles;
                // The target angle is the centre of slice pos. Example: with 13 slices and pos 2,
                // it is 27.69 × 2 + 13.85 ≈ 69.23 degrees.
                float collisionRotation = (sliceAngle * pos) + sliceAngleHalf;

                // Adding 360 gives at least one more part-turn of travel. Example: with the wheel
                // at z = 200 and a target of 69.23, turnRemain is 229.23 degrees.
                float turnRemain = collisionRotation - pieRotation.z + 360f;

                StopCoroutine(spin);
                StartCoroutine(Stop(turnRemain));
            }
        }
    }

    IEnumerator WaitToStop()
    {
        while (!maxSpeed)
            yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(1f);
        StopSpin(stopPosition);
    }

    IEnumerator Stop(float turnRemain)
    {
        // Here speed holds the degrees still to turn, not a rate. Each step turns by an amount
        // that scales linearly from MaxSpinSpeed toward MinSpinSpeed as that remainder shrinks,
        // and the same amount is subtracted, so the total turned follows turnRemain.
        float speed = turnRemain;

        while (speed > 0.1f)
        {
            float speedProcent = speed / turnRemain;
            float newSpeed = ((MaxSpinSpeed - MinSpinSpeed) * speedProcent) + MinSpinSpeed;

            speed -= newSpeed;

            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + newSpeed);

            yield return new WaitForFixedUpdate();
        }

        BonusGameController.instance.StopSpinDone();
    }
}
