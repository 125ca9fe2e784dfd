/*
 * Forwards a tap to FreePickBonus.ShowPick with this object's pickNum, only while canTap is false;
 * the coroutine runs on this component.
 */
using UnityEngine;

// ||||||||||||||||||||||||||||||||||||||||||||||| PickObj |||||||||||||||||||||||||||||||||||||||||||||||

public class PickObj : MonoBehaviour
{
	public bool canTap;
	public int pickNum;
	public FreePickBonus freePickBonus;

	void OnMouseDown ()
	{
		if (!canTap)
		{
			StartCoroutine(freePickBonus.ShowPick(pickNum));
		}
	}
}
