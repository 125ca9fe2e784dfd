/*
 * Moves a button between a raised, tilted pose and a resting pose. While IsActive, Update eases
 * height and rotation toward the target for the current Clicked state and stops once both are
 * within the limits. TurnOn and TurnOff set Clicked, restart that motion and show or hide
 * GlowObject. Reaching the raised pose hands off to RandomFloat.StartFloat.
 */
using UnityEngine;

public class FloatButton : MonoBehaviour
{
	public Transform DisabledLookAt;
	public Transform EnabledLookAt;

	public GameObject GlowObject;
	public float FloatHeight;
	public float Speed;
	public float Angle = 0;

	public float DisableMoveLimit;
	public float DisableRotateLimit;

	[HideInInspector]
	public bool Clicked = false;
	private bool IsActive = true;
	
	[HideInInspector]
	public bool CanClick = true;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsActive)
		{
			if (Clicked)
			{
				float newFloat = Mathf.Lerp (transform.localPosition.y, FloatHeight, Time.deltaTime * Speed);
				// x and z are set to 0 each frame, so the button only moves vertically within its
				// parent.
				Vector3 newPos = new Vector3 (0, newFloat, 0);
				Quaternion qtNeeded = Quaternion.AngleAxis (Angle, new Vector3 (1, 0, 0));
				Quaternion newRot = Quaternion.Slerp (transform.localRotation, qtNeeded, Time.deltaTime * Speed);
				transform.localRotation = newRot;

				transform.localPosition = newPos;
				// The raised pose counts as reached when the height is within DisableMoveLimit
				// below FloatHeight and the rotation dot product exceeds DisableRotateLimit.
				if (newFloat > FloatHeight - DisableMoveLimit && Quaternion.Dot (newRot, qtNeeded) > DisableRotateLimit)
				{
					IsActive = false;
					GetComponent<RandomFloat> ().StartFloat ();
				}
			}
			else
			{
				float newFloat = Mathf.Lerp (transform.localPosition.y, 0, Time.deltaTime * Speed);
				Vector3 newPos = new Vector3 (0, newFloat, 0);
				Quaternion newRot = Quaternion.Slerp (transform.localRotation, DisabledLookAt.rotation, Time.deltaTime * Speed);
				transform.localRotation = newRot;

				transform.localPosition = newPos;
				if (newFloat < DisableMoveLimit && Quaternion.Dot (newRot, DisabledLookAt.rotation) > DisableRotateLimit)
				{
					IsActive = false;
				}
			}
		}
	}

	void OnMouseDown ()
	{
	}

	public void TurnOff () {
		CanClick = false;
		Clicked = false;
		IsActive = true;
		GlowObject.SetActive (Clicked);
		// Clicked is always false at this point, so floating is stopped and Update then eases the
		// button back down.
		if (!Clicked)
		{
			GetComponent<RandomFloat> ().StopFloat ();
		}
	}

	public void TurnOn () {
		CanClick = true;
		Clicked = true;
		IsActive = true;
		GlowObject.SetActive (Clicked);
		if (!Clicked)
		{
			GetComponent<RandomFloat> ().StopFloat ();
		}
	}
}
