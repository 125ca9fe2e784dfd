/*
 * Turns the object about RotationAxis as the pointer drags up or down. Each drag call rotates by
 * the change in mouse y times ScaleRotate. Input is ignored while a menu is open.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour
{
	Vector3 Previous;
	Vector3 Current;

	public float ScaleRotate;

	public Vector3 RotationAxis;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnMouseDownClick ()
	{
		if (!GameState.InMenu)
		{
			StatTracker.instance.AddIntStat ("lcvp_PaytableDrag", 1);
			Previous = Input.mousePosition;
		}
	}

	public void OnMouseDragClick ()
	{
		if (!GameState.InMenu)
		{
			Current = Input.mousePosition;
			float delta = Current.y - Previous.y;
			transform.Rotate (RotationAxis, delta * ScaleRotate);
			Previous = Current;
		}
	}
}
