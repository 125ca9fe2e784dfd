/*
 * Moves and rotates an object between a start pose and a target pose, and IsAtStart tracks which
 * end it is at so each call works only from the matching side. CanMove gates both calls by game
 * state: objects flagged CanSpinMove move only while reels spin and a win sequence runs, and other
 * objects move only while neither is active.
 */
using UnityEngine;

public class MoveRotate : MonoBehaviour
{
    public Vector3 MoveFrom;
    public Vector3 MoveTo;
    public Vector3 FromAngles;
    public Vector3 ToAngles;
    public bool CanSpinMove = true;
    public bool IsAtStart = true;
    public float Speed;
    public Transform MoveObj;

    public void MoveToTarget()
    {
        if(CanMove() && IsAtStart)
        {
            // Flipped before the move starts, so a repeat call during the motion is ignored.
            IsAtStart = false;
            EnumeratorManager.instance.AddMoveRotateTransform(MoveObj,MoveFrom,FromAngles, MoveTo, ToAngles, Speed);
        }
    }
    
    public void MoveFromTarget()
    {
        if(CanMove() && !IsAtStart)
        {
            IsAtStart = true;
            EnumeratorManager.instance.AddMoveRotateTransform(MoveObj,MoveTo,ToAngles, MoveFrom, FromAngles, Speed);
        }
    }

    public bool CanMove()
    {
        //Spinning Object
        if(CanSpinMove && SpinController.Instance.IsSpinning && WinSequence.Instance.IsRunning())
        {
            return true;
        }
        //Stationary Object
        else if (!CanSpinMove && !SpinController.Instance.IsSpinning && !WinSequence.Instance.IsRunning())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
