using UnityEngine;

public class AttachToWorldPoint : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Converts the world target to screen pixels each frame and writes them as local position,
        // so it fits a parent whose local origin matches screen space.
        var wtsp = Camera.main.WorldToScreenPoint(Target);
        transform.localPosition = wtsp;
    }

    public Vector3 Target;
}
