/*
 * Moves the assigned tile sprite along X by Speed on every physics step, for as long as the object
 * lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorizontalTileConstantScroll : MonoBehaviour 
{
	public HorizontalTileSprite Sprite;
	public float Speed = 0.01f;

	IEnumerator Start()
	{
		while (true)
		{
			Sprite.MoveX(Speed);
			yield return new WaitForFixedUpdate();	
		}
	}
}
