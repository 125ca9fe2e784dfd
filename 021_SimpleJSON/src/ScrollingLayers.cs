using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This script handles the different layers of the scrolling background (actors).
/// </summary>
public class ScrollingLayers : MonoBehaviour {

	public static ScrollingLayers instance;

	void Awake()
	{
		instance = this;
	}

	public float PositionX = 0;
	public List<LayerInstance> Layers;

	public float MinXSway = -1;
	public float MaxXSway = 1;
	public float XSway = 0;
	public float SwaySensitivity = 1f;
	public float SceneMoveSpeed = 1f;

	public bool TransitioningScene = false;

	//Update used to move the background from side to side.
	void Update()
	{
		if (!TransitioningScene) 
		{
	#if UNITY_EDITOR
				Sway (new Vector2 (Input.GetAxis ("Horizontal") / 10, 0));
	#else
			if (SystemInfo.supportsAccelerometer) 
			{
					Sway (Input.acceleration);
			} 
			else 
			{
					Sway (new Vector2 (Input.GetAxis ("Horizontal") / 10, 0));
			}
	#endif
		}
	}

	public void ConfigureScreen()
	{
		foreach (LayerInstance layer in Layers) 
		{
			layer.ConfigureScreen ();

		}
	}

	public void MoveToSplash()
	{
		MoveToPosition (0);
	}

	public void MoveToGame()
	{
		MoveToPosition (20);
	}

	public void MoveToBonusGame()
	{
		MoveToPosition (40);
	}

	public void MoveToPosition(float positionX)
	{
		if (!TransitioningScene) 
		{
			XSway = 0;
			TransitioningScene = true;
			StartCoroutine (ScrollLayer (positionX));
		}
	}

	/// <summary>
	/// Scrolls the layers smoothly to the given position
	/// </summary>
	IEnumerator ScrollLayer(float toPosition)
	{
		float timeUsed = 0;
		float fromPos = PositionX;

		while(timeUsed < 1)
		{
			timeUsed += Time.deltaTime*SceneMoveSpeed;
			float pos = Mathf.Lerp(fromPos, toPosition,Mathf.SmoothStep (0f,1f,timeUsed));
			float movement = pos - PositionX;
			MoveAllLayers(movement);
			yield return new WaitForFixedUpdate();
		}

		TransitioningScene = false;
		GameController.instance.ScrollDone ();
	}

	/// <summary>
	/// Used to scroll the background from side to side.
	/// </summary>
	/// <param name="acceleration">Acceleration. Used when playing on an actual device</param>
	void Sway(Vector2 acceleration)
	{
		float movement = acceleration.x * (SwaySensitivity);
		//this approach is needed to ensure sway sensitivity
		if (XSway + movement > MaxXSway) 
		{
			movement = MaxXSway - XSway;
		} 
		else if (XSway + movement < MinXSway) 
		{
			movement = MinXSway - XSway;
		}
		XSway += movement;
		MoveAllLayers (movement);
	}

	/// <summary>
	/// Sets the postion of all the layers
	/// </summary>
	/// <param name="postionX">Postion x.</param>
	void SetPosition(float postionX)
	{
		PositionX = postionX;

		foreach (LayerInstance layer in Layers) 
		{
			layer.SetLayerPostion (postionX);
		}
	}

	/// <summary>
	/// Moves all layers right or left
	/// </summary>
	/// <param name="movement">Movement.</param>
	void MoveAllLayers(float movement)
	{
		PositionX += movement;

		foreach (LayerInstance layer in Layers) 
		{
			layer.MoveLayer (movement);
		}
	}

	/// <summary>
	/// Moves the layers after a given number right or left.
	/// </summary>
	/// <param name="from">From.</param>
	/// <param name="movement">Movement.</param>
	void MoveLayers(int from, float movement)
	{
		PositionX += movement;

		for (int i = from; i < Layers.Count; i++) {
			Layers [i].MoveLayer (movement);
		}
	}
}
