/*
 * Lets the player browse paylines one at a time. ShowPayline copies CurrentIndex into each
 * SpriteSwap and lights all five positions of that line, while Next and Prev step the index with
 * wrap-around. Dragging the pointer also browses: while a drag is active, Update switches one line
 * each time the pointer has moved DragSwitchDist from the last switch point.
 */
using UnityEngine;

public class PaylineView : MonoBehaviour
{
    public PaylineSwitch paylineControl;
    public int CurrentIndex = 0;
    bool Dragging;
    Vector3 DragStart;
    Vector3 CurrentDrag;
    public float DragSwitchDist;
    public SpriteSwap[] Sprites;

    public void ShowPayline()
    {
        for (int i = 0; i < Sprites.Length; i++)
        {
            Sprites[i].CurrentIndex = CurrentIndex;
            Sprites[i].UpdateIndex();
        }
        paylineControl.TurnOffAll();
        // The count of 5 requires each payline entry to list at least five positions.
        paylineControl.TurnOnPayLine(CurrentIndex, 5, false);
    }

    public void NextPayline()
    {
        CurrentIndex++;
        if(CurrentIndex >= paylineControl.Paylines.Length)
        {
            CurrentIndex = 0;
        }
        for (int i = 0; i < Sprites.Length; i++)
        {
            Sprites[i].CurrentIndex = CurrentIndex;
            Sprites[i].UpdateIndex();
        }
        ShowPayline();
    }
    
    public void PrevPayline()
    {
        CurrentIndex--;
        if (CurrentIndex < 0)
        {
            CurrentIndex = paylineControl.Paylines.Length - 1;
        }
        for (int i = 0; i < Sprites.Length; i++)
        {
            Sprites[i].CurrentIndex = CurrentIndex;
            Sprites[i].UpdateIndex();
        }
        ShowPayline();
    }

    public void StopView()
    {
        Dragging = false;
        paylineControl.TurnOffAll();
    }

    public void StartDrag()
    {
        if(!Dragging)
        {
            Dragging = true;
            DragStart = Input.mousePosition;
        }
    }

    public void StopDrag()
    {
        Dragging = false;
    }
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(Dragging)
        {
            CurrentDrag = Input.mousePosition;
            if(Vector3.Distance(DragStart, CurrentDrag) >= DragSwitchDist)
            {
                
                SoundController.Instance.PlayDragFlip();

                // Screen y grows upward, so dragging down selects the next line and dragging up
                // selects the previous one.
                if(CurrentDrag.y < DragStart.y)
                {
                    NextPayline();
                }
                else
                {
                    PrevPayline();
                }
                // Resetting the start point lets one long drag flip several lines, one for each
                // DragSwitchDist of travel.
                DragStart = Input.mousePosition;
            }
        }
	}
}
