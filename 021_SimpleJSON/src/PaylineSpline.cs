using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One payline drawn over the totems. Show runs the line in across its symbols from the left, raising
/// OnSymbol as it reaches each one and MoveInDone at the end; Hide runs it out the same way with OffSymbol
/// and MoveOutDone. The instant forms only draw or clear the line. While the hide override is set (the
/// layout of the other orientation) the line stays hidden and raises nothing.
/// </summary>
public class PaylineSpline : MonoBehaviour
{
	public int Payline;
	public List<SymbolIdentification> SymbolsPoints;
	public SpriteRenderer Line;
	public float MoveTime = 0.5f;

	public bool Showing = false;

	public event PaylineSplineMovementEvent OnSymbol;
	public event PaylineSplineMovementEvent OffSymbol;
	public event PaylineSplineMovementDoneEvent MoveInDone;
	public event PaylineSplineMovementDoneEvent MoveOutDone;

	bool HideOverride = false;
	Coroutine movement;

	public void Show()
	{
		if (HideOverride)
		{
			return;
		}

		StopMovement();
		Showing = true;
		Line.enabled = true;
		movement = StartCoroutine(Move(true));
	}

	public void Hide()
	{
		if (HideOverride)
		{
			return;
		}

		StopMovement();
		Showing = false;
		movement = StartCoroutine(Move(false));
	}

	public void ShowInstant()
	{
		if (HideOverride)
		{
			return;
		}

		StopMovement();
		Showing = true;
		Line.enabled = true;
	}

	public void HideInstant()
	{
		StopMovement();
		Showing = false;
		Line.enabled = false;
	}

	public void SetHideOverride(bool hide)
	{
		HideOverride = hide;

		if (hide)
		{
			HideInstant();
		}
	}

	IEnumerator Move(bool moveIn)
	{
		// The line takes MoveTime to pass all its symbols, reaching them one by one from the left.
		for (int i = 0; i < SymbolsPoints.Count; i++)
		{
			yield return new WaitForSeconds(MoveTime / SymbolsPoints.Count);

			PaylineSplineMovementEvent reached = moveIn ? OnSymbol : OffSymbol;
			if (reached != null)
			{
				reached(Payline, i, SymbolsPoints[i].Column, SymbolsPoints[i].Row);
			}
		}

		movement = null;

		if (!moveIn)
		{
			Line.enabled = false;
		}

		PaylineSplineMovementDoneEvent done = moveIn ? MoveInDone : MoveOutDone;
		if (done != null)
		{
			done();
		}
	}

	void StopMovement()
	{
		if (movement != null)
		{
			StopCoroutine(movement);
			movement = null;
		}
	}
}
