/*
 * Moves the object between two points over time. Setting HasChanged starts a move, and IsStart
 * picks the direction: true goes from start to end, false from end to start. The move clears
 * HasChanged once its progress reaches 1.
 */
using UnityEngine;

public class LerpStates : MonoBehaviour
{
    public bool IsStart;
    public Vector3 StartLocation;
    public Vector3 EndLocation;
    public Vector3 RotationAxis;
    public float StartAngle;
    public float EndAngle;
    public float Speed;
    public bool HasChanged;

    private float current;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (HasChanged)
        {
            Vector3 position;
            if (IsStart)
            {
                position = Vector3.Lerp(StartLocation, EndLocation, current);
                transform.position = position;
            }
            else
            {
                position = Vector3.Lerp(EndLocation, StartLocation, current);
                transform.position = position;
            }
            // Speed is the length of a move in seconds: with Speed 2, current grows by 0.5 per
            // second and reaches 1 after 2 seconds.
            current += Time.deltaTime / Speed;
            if (current >= 1)
            {
                HasChanged = false;
            }
        }
        else
        {
            current = 0;
        }
    }
}
