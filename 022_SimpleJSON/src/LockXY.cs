using UnityEngine;

public class LockXY : MonoBehaviour
{
    public Transform Target;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Copies only x and y from Target and keeps this object's own z, so depth never changes.
        // Target must be assigned or this throws every frame.
        transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z);
	}
}
