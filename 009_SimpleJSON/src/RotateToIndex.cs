/*
 * Turns the object toward an angle chosen by CurrentIndex whenever HasChanged is set, and clears
 * HasChanged once the rotation is close enough.
 */
using UnityEngine;

public class RotateToIndex : MonoBehaviour
{
    public float IndexRotateAmount;
    public float StartRotation;
    public float RotateDisableLimit;

    public int CurrentIndex;
    public float Speed;
    public Vector3 RotationAxis;
    public bool HasChanged;

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        if(HasChanged)
        {
            // Example: IndexRotateAmount 72, StartRotation 10 and CurrentIndex 2 give 72 * 3 + 10
            // = 226 degrees.
            float newAngle = (IndexRotateAmount * (CurrentIndex + 1)) + StartRotation;
            Quaternion target = Quaternion.AngleAxis(newAngle, RotationAxis);
            Quaternion curRot = transform.rotation;
            Quaternion newRot = Quaternion.Slerp(curRot, target, Time.deltaTime * Speed);
            transform.rotation = newRot;
            // The absolute dot product is near 1 when the two rotations match, and taking the
            // absolute value covers both q and -q.
            if(Mathf.Abs(Quaternion.Dot(target, newRot)) > RotateDisableLimit)
            {
                HasChanged = false;
            }
        }
    }
}
