/*
 * Spins the object about Vector3.back at Speed degrees per second, independent of frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuousRotate : MonoBehaviour
{
	public float Speed;
	void Start ()
	{	
	}
	void Update ()
	{
		transform.Rotate (Vector3.back, Speed * Time.deltaTime);
	}
}
