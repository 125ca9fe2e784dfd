using UnityEngine;

public class RotateTestScript : MonoBehaviour {
	
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Spins clockwise around the view axis at one full turn per second, whatever the frame
        // rate.
        transform.Rotate(new Vector3(0, 0, -1), Time.deltaTime * 360);
	}
}
