using UnityEngine;

public class WebGLRotation : MonoBehaviour
{
    /// <summary>
    /// Objects, Rotations and Scales are presumably parallel arrays that share an index.
    /// </summary>
    public GameObject[] objects;
    public int[] Rotations;
    public float[] Scales;
    private DeviceOrientation CurrentRotation;
    public DeviceOrientation PreviousOrientation;
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () {
	}
}
