/*
 * Moves Target along a list of waypoints one leg at a time. Each leg is queued with
 * EnumeratorManager, and when it finishes it calls MoveNext again until the points run out.
 * Rotations and Speeds are read at the same index as Points.
 */
using UnityEngine;

public class MoveThroughPoints : MonoBehaviour {

    public Vector3[] Points;
    public Vector3[] Rotations;
    public float[] Speeds;

    public GameObject Target;

    public int CurrentIndex;
	
    public void StartMove() {
        CurrentIndex = 0;
        MoveNext(null);
    }

    public void MoveNext(object sender) {
        if (CurrentIndex < Points.Length) {
            EnumeratorManager.instance.AddMoveRotateTransform(Target.transform, null, null, Points[CurrentIndex], Rotations[CurrentIndex], Speeds[CurrentIndex], useAdaptableTime: true, nextCall: MoveNext);
            CurrentIndex++;
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
