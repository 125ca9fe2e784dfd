/*
 * Animates a sprite glare that turns to random angles and fades in and out, pausing a random time
 * between steps. Play sets running and starts two separate chains through EnumeratorManager. In
 * the first, Rotation schedules a delay with RotateDone as its callback, and RotateDone starts a
 * rotation with Rotation as its callback. Visibility and VisibilityDone pair up the same way with
 * a colour fade. Stop clears running so each chain ends at its next step, halts the manager's work
 * on the object, renderer and transform, and can queue destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Glare : MonoBehaviour
{
    public float speed = 1f;

    public float animationPauseMin = 0.1f;

    public float animationPauseMax = 0.5f;

    bool running = false;

    private SpriteRenderer rndr;

    void Start()
    {
        rndr = GetComponent<SpriteRenderer>();
    }

    void Rotation(object obj = null)
    {
        if (running)
            EnumeratorManager.instance.AddDelayCallback(gameObject, Common.RandomBetween(animationPauseMin, animationPauseMax), RotateDone);
    }

    void RotateDone(object obj = null)
    {
        if (running)
        {
            Vector3 eulers = new Vector3(0f, 0f, (float)Common.RandomBetween(0, 360));
            EnumeratorManager.instance.AddRotateTransform(gameObject.transform, null, eulers, speed / 2f, false, false, true, true, Rotation);
        }
    }

    void Visibility(object obj = null)
    {
        if (running)
            EnumeratorManager.instance.AddDelayCallback(gameObject, Common.RandomBetween(animationPauseMin, animationPauseMax), VisibilityDone);
    }

    void VisibilityDone(object obj = null)
    {
        if (running)
        {
            // The target starts as visible. Any alpha above zero switches it to invisible, so a
            // half-faded sprite fades out next.
            Color colr = Common.Visible;

            //If visible, start fade to undvisible.
            if (rndr.color.a != 0f)
                colr = Common.Invisible;

            EnumeratorManager.instance.AddColorSpriteRenderer(rndr, null, colr, speed, false, false, true, Visibility);
        }
    }

    public void Stop(bool destroy = true)
    {
        running = false;
        EnumeratorManager.instance.StopEnumsOnObjects(gameObject, rndr, gameObject.transform);

        if (destroy)
            EnumeratorManager.instance.AddDestroyWhenPossible(gameObject, 0.1f, null, gameObject, rndr, gameObject.transform);

    }

    public void Play()
    {
        running = true;
        Rotation();
        Visibility();
    }
}
