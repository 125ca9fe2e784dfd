/*
 * Steps RotateObject through the Angles list about the z axis, pausing WaitBetweenSwitch seconds
 * after each angle, and ignores new requests while a sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JaggedSpin : MonoBehaviour 
{
	public int CurrentIndex = 0;
	public float[] Angles;
	public float WaitBetweenSwitch;
	public Transform RotateObject;
	private bool isSpinning = false;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void RunSpinSequence()
	{
		if (isSpinning == false)
		{
			// When AdController.Bet() returns true, no spin starts and auto-spin on SpinHold is
			// turned off instead.
			if (AdController.Bet() == true)
			{
				SpinHold.Instance.AutoSpinActive = false;
			}
			else
			{
				isSpinning = true;
				StartCoroutine(SpinSequence());
			}
		}
	}

	IEnumerator SpinSequence()
	{
		for (int i = 0; i < Angles.Length; i++)
		{
			Quaternion temp = Quaternion.AngleAxis(Angles[i], Vector3.forward);
			RotateObject.rotation = temp;

			yield return new WaitForSeconds(WaitBetweenSwitch);
		}

		isSpinning = false;
	}
}
