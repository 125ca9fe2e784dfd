/*
 * Toggles the hold on one card when clicked, but only when the card is face up, no menu is open
 * and GameState allows drawing. Each toggle plays a ping and counts a hold or unhold stat.
 */
using UnityEngine;

public class HoldButton : MonoBehaviour
{

	public FlipScript CardFlip;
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
		if (CardFlip.IsFlipped && !GameState.InMenu)
		{
			if (GameState.CanDraw)
			{
				if (CardFlip.IsHeld)
				{
					CardFlip.UnHoldCard ();
					SoundController.Instance.PingPlay ();
					StatTracker.instance.AddIntStat ("lcvp_Unhold", 1);
				}
				else
				{
					SoundController.Instance.PingPlay ();
					CardFlip.HoldCard ();
					StatTracker.instance.AddIntStat ("lcvp_Hold", 1);
				}
			}
		}
	}
}
