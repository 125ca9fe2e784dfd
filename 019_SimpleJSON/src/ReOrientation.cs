/*
 * Turns this object toward a preset rotation whenever the device orientation changes, ignores
 * face-up and face-down, and can count each change as a stat.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReOrientation : MonoBehaviour
{
    public DeviceOrientation PreviousOrientation;
    public bool TrackRotationStats = false;
    public float RotationSpeed;
    public Vector3[] Orientations;
    DeviceOrientation CurrentRotation;

    DeviceOrientation GetRotation()
    {
        return Input.deviceOrientation;
    }

    //Do any initialisation here
    void Start()
    {
    }

    //Do any per frame updating here
    void Update()
    {
        CurrentRotation = GetRotation();

        if (CurrentRotation != PreviousOrientation && CurrentRotation != DeviceOrientation.FaceUp && CurrentRotation != DeviceOrientation.FaceDown)
        {
            // Orientations is indexed by the enum's integer value, so it needs an entry for each
            // value that reaches here, from Unknown (0) up to LandscapeRight (4).
            var target = Orientations[(int)CurrentRotation];

            EnumeratorManager.instance.AddRotateTransform(this.transform, null, target, RotationSpeed);
            PreviousOrientation = CurrentRotation;

            // The stat name is the enum name with a prefix, for example MM_Portrait.
            if (TrackRotationStats)
                StatTracker.instance.AddIntStat("MM_" + CurrentRotation, 1);
        }
    }
}
