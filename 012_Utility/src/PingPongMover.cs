/*
 * Moves a RectTransform back and forth between MoveFrom and MoveTo, starting in Start. Each
 * tween's completion callback starts the opposite tween, so MoveUp and MoveDown alternate
 * indefinitely. With DoOnce set, the return trip passes no callback and the motion stops back at
 * MoveFrom.
 */
using UnityEngine;
using UnityEngine.Events;

public class PingPongMover : MonoBehaviour
{
	public bool DoOnce;

	public Vector3 MoveFrom;

	public Vector3 MoveTo;

	public float MoveSpeed;

	public RectTransform MoveTransform;

	private void Start()
	{
		MoveUp(null);
	}

	private void Update()
	{
	}

	public void MoveUp(object sender)
	{
		EnumeratorManager.instance.AddMoveRectTransform(MoveTransform, MoveFrom, MoveTo, MoveSpeed, false, true, true, MoveDown);
	}

	public void MoveDown(object sender)
	{
		if (!DoOnce)
		{
			EnumeratorManager.instance.AddMoveRectTransform(MoveTransform, MoveTo, MoveFrom, MoveSpeed, false, true, true, MoveUp);
		}
		else
		{
			EnumeratorManager.instance.AddMoveRectTransform(MoveTransform, MoveTo, MoveFrom, MoveSpeed, false, true, true, null);
		}
	}
}
