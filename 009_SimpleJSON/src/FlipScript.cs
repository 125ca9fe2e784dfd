/*
 * Turns one card between two angles about FlipAxis. Flip picks the target side and sets IsActive,
 * and Update then eases the local rotation toward that angle each frame until it is close enough.
 * A held card ignores Flip, and HoldCard and UnHoldCard show or hide sRender to mark the hold.
 */
using UnityEngine;

public class FlipScript : MonoBehaviour
{
	public float FlipSpeed;
	public float FlippedAngle;
	public float NonFlippedAngle;
	public Vector3 FlipAxis;

	[HideInInspector]
	public bool IsActive;

	[HideInInspector]
	public bool IsFlipped = false;

	public float RotateDisableLimit;

	public bool IsHeld;

	public SpriteRenderer sRender;
	
	public int Index;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsActive)
		{
			if (IsFlipped)
			{
				Quaternion qtNeeded = Quaternion.AngleAxis (FlippedAngle, FlipAxis);
				// Slerping from the current rotation by a fraction of the remaining gap each frame
				// slows as it closes and never lands exactly, so a threshold ends the motion.
				Quaternion newRot = Quaternion.Slerp (transform.localRotation, qtNeeded, Time.deltaTime * FlipSpeed);
				transform.localRotation = newRot;
				// The absolute dot product nears 1 as the rotations match, including the q and -q
				// pair. A limit of 1 or more never ends the motion.
				if (Mathf.Abs(Quaternion.Dot (qtNeeded, newRot)) > RotateDisableLimit)
				{
					IsActive = false;
				}
			}
			else
			{
				Quaternion qtNeeded = Quaternion.AngleAxis (NonFlippedAngle, FlipAxis);
				Quaternion newRot = Quaternion.Slerp (transform.localRotation, qtNeeded, Time.deltaTime * FlipSpeed);
				transform.localRotation = newRot;
				if (Mathf.Abs(Quaternion.Dot (qtNeeded, newRot)) > RotateDisableLimit)
				{
					IsActive = false;
				}
			}
		}
	}

	public void Flip (bool flipped)
	{
		if (!IsHeld)
		{
			IsActive = true;
			IsFlipped = flipped;
			SoundController.Instance.PlayCard (Index);
		}
	}

	public void HoldCard ()
	{
		IsHeld = true;
		sRender.enabled = true;
	}

	public void UnHoldCard ()
	{
		IsHeld = false;
		sRender.enabled = false;
	}

}
