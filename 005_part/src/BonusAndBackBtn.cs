/*
 * Plays the backdrop's "GameToBonus" clip on click, or "BonusToGame" when backAndForth is true.
 */
using UnityEngine;

public class BonusAndBackBtn : MonoBehaviour 
{
	
	private bool backAndForth = false;
	
	public Animation backdropAnim;
	
	void OnMouseDown ()
	{
		if (!backAndForth) 
		{
			backdropAnim.Play ("GameToBonus");
		} else 
		{
			backdropAnim.Play ("BonusToGame");
		}
	}
}
