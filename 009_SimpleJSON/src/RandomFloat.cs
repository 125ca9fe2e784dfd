/*
 * Makes the object wobble between random rotations. StartFloat takes an axis range from the
 * current rotation and starts a coroutine that picks a new target rotation every half second,
 * while Update eases the local rotation toward that target each frame. StopFloat clears IsActive,
 * which stops the easing at once and ends the coroutine when it next wakes.
 */
using UnityEngine;
using System.Collections;

public class RandomFloat : MonoBehaviour
{
    public float UpperAngle;
    public float LowerAngle;
    public float Speed;
    public Vector3 AxisUpperRange;
    public Vector3 AxisLowerRange;

    private Vector3 CalculatedAxisUpper;
    private Vector3 CalculatedAxisLower;

    public bool IsActive;

    private float newAngle;
    private Vector3 newAxis;
    private Quaternion target;

    private Quaternion OriginalRotation;


	// Use this for initialization
	void Start ()
    {
        OriginalRotation = transform.localRotation;

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (IsActive)
            transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * Speed);
    }

    public void StartFloat()
    {
        OriginalRotation = transform.localRotation;

        float angle = 0;
        Vector3 axis = new Vector3();

        OriginalRotation.ToAngleAxis(out angle, out axis);

        // Only the axis of the current rotation is kept, because the random angle replaces its
        // angle later. Example: axis (0,1,0) with ranges (-0.1,0,-0.1) and (0.1,0,0.1) gives x and
        // z axis components between -0.1 and 0.1.
        CalculatedAxisLower = new Vector3(axis.x + AxisLowerRange.x, axis.y + AxisLowerRange.y, axis.z + AxisLowerRange.z);
        CalculatedAxisUpper = new Vector3(axis.x + AxisUpperRange.x, axis.y + AxisUpperRange.y, axis.z + AxisUpperRange.z);

        IsActive = true;

        StartCoroutine(RandomizeValues());
    }

    public void StopFloat()
    {
        IsActive = false;
    }

    private IEnumerator RandomizeValues()
    {
        while (IsActive)
        {
            newAngle = Random.Range(LowerAngle, UpperAngle);
            newAxis = new Vector3(Random.Range(CalculatedAxisLower.x, CalculatedAxisUpper.x),
                                  Random.Range(CalculatedAxisLower.y, CalculatedAxisUpper.y),
                                  Random.Range(CalculatedAxisLower.z, CalculatedAxisUpper.z));
            target = Quaternion.AngleAxis(newAngle, newAxis);

            yield return new WaitForSeconds(.5f);
        }
    }
}
