/*
 * Moves this object around a ring of Positions to follow device orientation. OrientationIndexes
 * maps a DeviceOrientation value to a ring index. When the orientation changes, ignoring face up
 * and face down, the object steps one neighbouring position at a time in the shorter direction.
 * EnumeratorManager runs each step, and MoveDone chains them until CurrentIndex reaches
 * TargetIndex. Changes are ignored while a move runs, and each accepted change tells AdController
 * to refit its advert.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrientationTrack : MonoBehaviour
{
	public DeviceOrientation PreviousOrientation;
	public Vector3[] Positions;
	public int[] OrientationIndexes;
	public int CurrentIndex;
	private int CurrentTarget;
	public int TargetIndex;
	public bool IsMoving;
	public float Speed;
	private DeviceOrientation CurrentRotation;
	int nextIndex = 0;
	float nextSpeed = 0;
	float totalDist = 0;
	List<Vector3> points = null;
	List<int> indexes = null;
	DeviceOrientation GetRotation()
	{
		return Input.deviceOrientation;
	}
	// Use this for initialization
	void Start ()
	{	//Set the starting Index.
		TargetIndex = OrientationIndexes [(int)Input.deviceOrientation];
		TriggerMove (OrientationIndexes [TargetIndex]);
		PreviousOrientation = Input.deviceOrientation;
	}
	// Update is called once per frame
	void Update ()
	{
		CurrentRotation = GetRotation ();
		if (!IsMoving)
		{
			if (CurrentRotation != PreviousOrientation && CurrentRotation != DeviceOrientation.FaceUp && CurrentRotation != DeviceOrientation.FaceDown)
			{	//Do not rotate to faceup or facedown
				TargetIndex = OrientationIndexes [(int)CurrentRotation];
				TriggerMove (OrientationIndexes [TargetIndex]);
				PreviousOrientation = CurrentRotation;

				AdController.ScreenChange();
			}
		}
	}
	void TriggerMove(int index)
	{	//Figure out the shortest path given the couner clockwise and clockwise direction.
		// The path and its length are computed once when a move begins and reused for every step
		// of it.
		if (!IsMoving) {
			indexes = GetPathIndexes (CurrentIndex);
			points = GetPathPoints (indexes);
			totalDist = GetTotalDistance (points);
		}
		IsMoving = true;
		if (CurrentIndex != TargetIndex) {
			TargetedEvent evt = new TargetedEvent ();
			evt.AddListener (MoveDone);
			nextIndex = GetNextIndex ();
			float distToNextPos = Vector3.Distance (Positions [CurrentIndex], Positions [nextIndex]);
			// Step speed is scaled by total path length over this step's length: a 10-unit path
			// with a 2-unit step and Speed 1 gives 5.
			nextSpeed = (totalDist / distToNextPos) * Speed;

			EnumeratorManager.instance.AddMoveTransformLocal (this.transform, null, Positions [nextIndex], nextSpeed, autoDisableShader: false, autoDeleteGameObject: false, disableUiElementOnDone: false, doneEvent: evt);
		}
		else {
			IsMoving = false;
		}
	}
	void MoveDone(object obj)
	{
		// GetNextIndex set CurrentTarget when this step started, so the finished step's
		// destination becomes the current index.
		CurrentIndex = CurrentTarget;
		TriggerMove (TargetIndex);
	}
	int GetNextIndex()
	{
		// Steps the direct way when the index gap is under about half the ring, otherwise the
		// other way with wrap-around. With 4 positions, halfway is 2: from 0 to 1 it goes up,
		// while from 0 to 3 it goes to -1, which wraps to 3.
		int halfway = (Positions.Length + 1) / 2;
		if (Mathf.Abs (CurrentIndex - TargetIndex) < halfway)
		{
			if (CurrentIndex < TargetIndex)
			{
				CurrentTarget = CurrentIndex + 1;
			}
			else
			{
				CurrentTarget = CurrentIndex - 1;
			}
		}
		else
		{
			if (CurrentIndex < TargetIndex)
			{
				CurrentTarget = CurrentIndex - 1;
			}
			else
			{
				CurrentTarget = CurrentIndex + 1;
			}
		}

		if (CurrentTarget < 0) {
			CurrentTarget = Positions.Length - 1;
		} 
		if (CurrentTarget >= Positions.Length) {
			CurrentTarget = 0;
		}
		return CurrentTarget;
	}
	int NextTarget(int from)
	{
		// Same rule as GetNextIndex but takes the start index and leaves CurrentTarget alone, so
		// GetPathIndexes can walk the whole route.
		int halfway = (Positions.Length + 1) / 2;
		int target = 0;
		if (Mathf.Abs (from - TargetIndex) < halfway) {
			if (from < TargetIndex) {
				target = from + 1;
			} else {
				target = from - 1;
			}
		} else {
			if (from < TargetIndex) {
				target = from - 1;
			} else {
				target = from + 1;
			}
		}

		if (target < 0) {
			target = Positions.Length - 1;
		} 
		if (target >= Positions.Length) {
			target = 0;
		}
		return target;
	}
	List<int> GetPathIndexes(int start)
	{
		List<int> indexes = new List<int> ();
		indexes.Add (start);
		int target = start;
		while (target != TargetIndex) {
			target = NextTarget (target);
			indexes.Add (target);
		}
		return indexes;
	}
	List<Vector3> GetPathPoints(List<int> indexes)
	{
		List<Vector3> points = new List<Vector3> ();
		for (int i = 0; i < indexes.Count; i++) {
			points.Add (Positions [indexes [i]]);
		}
		return points;
	}
	float GetTotalDistance(List<Vector3> points)
	{
		float total = 0;
		if (points.Count > 2) {
			for (int i = 0; i < points.Count - 1; i++) {
				total += Vector3.Distance (points [i], points [i + 1]);
			}
		} else {
			if (points.Count == 2) {
				total += Vector3.Distance (points [0], points [1]);
			}
		}
		return total;
	}
}
