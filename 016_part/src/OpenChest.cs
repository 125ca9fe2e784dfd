/*
 * Turns a tap on a chest into a pick: it marks the chest chosen, starts its animation and passes
 * chestInt to Bonus.GetChestValues.
 */
using UnityEngine;

// ||||||||||||||||||||||||||||||||||||||||||||||| OpenChest |||||||||||||||||||||||||||||||||||||||||||||||

public class OpenChest : MonoBehaviour
{
	public int chestInt;
	public bool chosen;
	public bool canPress;
	public AnimateSymbol animSym;
	public Bonus bonus;

	void OnMouseDown ()
	{
		// A tap is accepted only while canPress is false.
		if (!canPress)
		{
			chosen = true;
			animSym.StartAnimate();
			bonus.GetChestValues(chestInt);
		}
	}
}
