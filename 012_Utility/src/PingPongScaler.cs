/*
 * Scales this object's own transform back and forth between ScaleFrom and ScaleTo, starting in
 * Start. Each tween's completion callback queues the reverse tween, so ScaleUp and ScaleDown
 * alternate. With DoOnce set, the way back passes a null callback and the cycle ends after one
 * round trip.
 */
using UnityEngine;
using UnityEngine.Events;

public class PingPongScaler : MonoBehaviour
{
	public bool DoOnce;

	public Vector3 ScaleFrom;

	public Vector3 ScaleTo;

	public float ScaleSpeed;

	public RectTransform ScaleTransform;

	private void Start()
	{
		ScaleUp(null);
	}

	private void Update()
	{
	}

	public void ScaleUp(object sender)
	{
		EnumeratorManager.instance.AddScaleTransform(base.transform, ScaleFrom, ScaleTo, ScaleSpeed, false, true, true, ScaleDown);
	}

	public void ScaleDown(object sender)
	{
		if (!DoOnce)
		{
			EnumeratorManager.instance.AddScaleTransform(base.transform, ScaleTo, ScaleFrom, ScaleSpeed, false, true, true, ScaleUp);
		}
		else
		{
			EnumeratorManager.instance.AddScaleTransform(base.transform, ScaleTo, ScaleFrom, ScaleSpeed, false, true, true, null);
		}
	}
}
