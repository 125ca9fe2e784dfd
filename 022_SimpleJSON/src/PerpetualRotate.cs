using UnityEngine;

public class PerpetualRotate : MonoBehaviour {

    public float Speed;

	// Use this for initialization
	void Start () {
        RotateMe(transform);
    }
	
    /// <summary>
    /// Re-queues a full turn when each one finishes, so the object keeps rotating for its whole
    /// lifetime.
    /// </summary>
    public void RotateMe(object sender) {
        EnumeratorManager.instance.AddRotateTransform(transform, new Vector3(0, 0, 0), new Vector3(0, 0, -360), Speed, useAdaptableTime: true, nextCall: RotateMe);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
