/*
 * Advances CurrentFrame across AnimLength seconds after StartAnim is called, and another component
 * reads it to draw the sprite.
 */
using UnityEngine;

public class SymbolAnimSequence : MonoBehaviour
{
    public Sprite[] Frames;
    public int CurrentFrame;
    public float AnimLength;
    public float TimeElapsed;
    public float Slices;
    public bool IsRunning;

    public void StartAnim()
    {
        Slices = AnimLength / Frames.Length;
        TimeElapsed = 0;
        IsRunning = true;
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (IsRunning)
        {
            TimeElapsed += Time.deltaTime;
            // Rounded to the nearest frame, so with 4 frames over 1 second, 0.9 seconds gives 3.6,
            // which rounds to 4 and stops the run at frame 0.
            CurrentFrame = Mathf.RoundToInt(TimeElapsed / Slices);
            if(CurrentFrame >= Frames.Length)
            {
                CurrentFrame = 0;
                IsRunning = false;
            }
        }
	}
}
