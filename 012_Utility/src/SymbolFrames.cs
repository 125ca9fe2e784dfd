/*
 * Gathers one symbol's win, appear and touch sprites into Frames, at indexes 0, 1 and 2 to match
 * Symbol.AnimType; the copies are made in Start, so Frames is null until then.
 */
using UnityEngine;

public class SymbolFrames : MonoBehaviour {
	public Sprite[] WinFrames;
	public Sprite[] AppearFrames;
	public Sprite[] TouchFrames;

	public Sprite[][] Frames;

	// Use this for initialization
	void Start () {
		Frames = new Sprite[3][];
		Frames[0] = new Sprite[WinFrames.Length];
		Frames[1] = new Sprite[AppearFrames.Length];
		Frames[2] = new Sprite[TouchFrames.Length];

		for (int i = 0; i < WinFrames.Length; i++)
		{
			Frames[0][i] = WinFrames[i];
		}

		for (int i = 0; i < AppearFrames.Length; i++)
		{
			Frames[1][i] = AppearFrames[i];
		}

		for (int i = 0; i < TouchFrames.Length; i++)
		{
			Frames[2][i] = TouchFrames[i];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
