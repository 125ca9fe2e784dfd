/*
 * Moves GameObjects along paths of waypoint objects, one coroutine per MovePoint entry.
 * PlayAnimation finds an entry by index or name and first stops any playing entry that drives the
 * same MoveObject. This keeps two paths from writing to one transform. Animate rewinds the entry
 * and keeps its Coroutine handle so Stop can cancel it. AnimateObj can snap to FromPoint, then
 * waits PauseBeforePlay. It then interpolates position and/or rotation to each waypoint in turn,
 * wraps when Loop is set, and otherwise invokes OnDone and clears the entry's state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System.Collections.Generic;
using System;

public class Movement : MonoBehaviour
{
    public List<MovePoint> Points;

    public bool Autoplay = false;

    public int AutoplayPos = -1;

    public bool IsPlaying()
    {
        // An entry counts as playing from the first step of its coroutine until the coroutine ends
        // or is stopped.
        return Points.Any(x => x.Playing);
    }

    public void Stop()
    {
        foreach (MovePoint point in Points)
        {
            if (point.Playing && point.Animation != null)
            {
                StopCoroutine(point.Animation);
                point.Playing = false;
                point.Animation = null;
            }
        }
    }

    /// <summary>
    /// Only entries with both Playing set and a stored handle are stopped and cleared; other
    /// entries on the object are left untouched.
    /// </summary>
    void stopAllAnimationsOnObj(GameObject obj)
    {
        foreach (MovePoint point in Points)
        {
            if (point.MoveObject == obj)
            {
                if (point.Playing && point.Animation != null)
                {
                    StopCoroutine(point.Animation);
                    point.Playing = false;
                    point.Animation = null;
                }
            }
        }
    }

    public void PlayAnimation(int pos)
    {
        if (pos < Points.Count)
        {
            stopAllAnimationsOnObj(Points[pos].MoveObject);

            Animate(Points[pos]);
        }
        else
            throw new Exception("Animation (" + pos + ") not found!");
    }

    public void PlayAnimation(string name, bool fromPos = true)
    {
        MovePoint point = Points.FirstOrDefault(x => x.AnimationName == name);

        if (point != null)
        {
            stopAllAnimationsOnObj(point.MoveObject);
            Animate(point, fromPos);
        }
        else
            throw new Exception("Animation with name (" + name + ") not found!");
    }

    public void Animate(MovePoint point, bool fromPos = true)
    {
        point.Pos = 0;
        // StartCoroutine runs AnimateObj up to its first yield straight away, so Playing is
        // already true when this returns.
        point.Animation = StartCoroutine(AnimateObj(point, fromPos));
    }

    IEnumerator AnimateObj(MovePoint point, bool fromPos)
    {
        point.Playing = true;

        Vector3 objPos = point.MoveObject.transform.position;
        Vector3 objRotation = point.MoveObject.transform.eulerAngles;

        Vector3 nextPos = Vector3.zero;
        Vector3 nextRot = Vector3.zero;

        // The object jumps to FromPoint only for the channels (position, rotation) that are
        // enabled. Disabled channels start from the object's current pose.
        if (point.FromPoint != null && fromPos)
        {
            if (point.Position)
            {
                objPos = point.FromPoint.transform.position;
                point.MoveObject.transform.position = objPos;
            }

            if (point.Rotation)
            {
                objRotation = point.FromPoint.transform.eulerAngles;
                point.MoveObject.transform.eulerAngles = objRotation;
            }
        }

        yield return new WaitForSeconds(point.PauseBeforePlay);

        while (true)
        {
            if (point.Pos < point.Points.Count)
            {
                GameObject gamePoint = point.Points[point.Pos];

                nextPos = gamePoint.transform.position;
                nextRot = gamePoint.transform.eulerAngles;

                // Pos is advanced before the segment plays, so it already points at the next
                // waypoint while this one is still being approached.
                point.Pos++;

                float factor = 0f;

                // Both distances are measured before moving. A channel that is disabled, or
                // already within 0.01 of the target, counts as done.
                bool stopPos = Vector3.Distance(objPos, nextPos) < 0.01f;
                bool stopRot = Vector3.Distance(objRotation, nextRot) < 0.01f;

                // When every enabled channel is already at its target, factor starts at 1. The
                // loop below then runs once, with Lerp clamped, and yields a single fixed step.
                if ((point.Position && stopPos || !point.Position) &&
                    (point.Rotation && stopRot || !point.Rotation))
                    factor = 1f;

                while (factor <= 1f)
                {
                    // factor grows by elapsed time times Speed, so with Speed 2 a segment takes
                    // about half a second. Lerp clamps values above 1, so the last step lands on
                    // the target.
                    factor += Time.deltaTime * point.Speed;

                    if (point.Position)
                    {
                        if (!point.Smooth)
                            point.MoveObject.transform.position = Vector3.Lerp(objPos, nextPos, factor);
                        else
                            point.MoveObject.transform.position = Vector3.Lerp(objPos, nextPos, Mathf.SmoothStep(0.0f, 1.0f, factor));
                    }

                    if (point.Rotation)
                    {
                        if (!point.Smooth)
                            point.MoveObject.transform.eulerAngles = Vector3.Lerp(objRotation, nextRot, factor);
                        else
                            point.MoveObject.transform.eulerAngles = Vector3.Lerp(objRotation, nextRot, Mathf.SmoothStep(0.0f, 1.0f, factor));
                    }

                    yield return new WaitForFixedUpdate();
                }

                // After the loop the object is snapped exactly to the waypoint. The waypoint's
                // pose becomes the start of the next segment.
                if (point.Position)
                {
                    objPos = gamePoint.transform.position;
                    point.MoveObject.transform.position = nextPos;
                }

                if (point.Rotation)
                {
                    objRotation = gamePoint.transform.eulerAngles;
                    point.MoveObject.transform.eulerAngles = nextRot;
                }
            }
            else
            {
                // With Loop set and waypoints present this coroutine never ends on its own, so
                // OnDone only fires for non-looping or empty paths.
                if (point.Loop && point.Points.Count > 0)
                    point.Pos = 0;
                else
                    break;
            }
        }

        // OnDone fires before Playing and the handle are cleared, so a listener still sees this
        // entry as playing.
        if (point.OnDone != null)
            point.OnDone.Invoke();

        point.Playing = false;
        point.Animation = null;
    }
}

/// <summary>
/// Settings and runtime state of one path: which object moves, which channels it uses, the waypoint
/// list with its current index, timing, and the coroutine that drives it.
/// </summary>
[Serializable]
public class MovePoint
{
    public bool Playing;

    public string AnimationName = "Animation";

    public bool Position = true;

    public bool Rotation = true;

    public GameObject MoveObject;

    public GameObject FromPoint;

    public bool Loop = false;

    public bool Smooth = false;

    public float PauseBeforePlay = 0f;

    public float Speed = 1f;

    public List<GameObject> Points;

    public int Pos;

    public UnityEvent OnDone;

    public Coroutine Animation;

    public override string ToString()
    {
        return AnimationName;
    }
}
