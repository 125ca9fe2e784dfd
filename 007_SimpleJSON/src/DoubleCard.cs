/*
 * Handles a click on a card during double-up: any card except index 0 stores its index for
 * GameController's DoubleSelect step, then waits for the pending server call to end before
 * flipping the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoubleCard : MonoBehaviour
{
	public int CardIndex;
	public HandManager handManager;


	void Start()
	{

	}
	void Update()
	{

	}


	public void OnClickCard()
	{
		if (CurrentState.isDoubling && CardIndex != 0)
		{
			CurrentState.doubleSelectIndex = CardIndex;
			ServerInteraction.IsCalling = true;

			StartCoroutine(WaitForCall());

			GameController.CurrentGameState = State.DoubleSelect;
		}
	}

	IEnumerator WaitForCall()
	{
		while (ServerInteraction.IsCalling)
		{
			yield return new WaitForSeconds(0.1f);
		}

		handManager.FlipRest();
	}

}
