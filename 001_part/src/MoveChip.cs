using UnityEngine;

/// <summary>
/// A chip on the table: it slides from its chip button to the bet area it was placed on, and on a clear
/// slides back to the button, or off the table when the house takes it.
/// </summary>
public class MoveChip : MonoBehaviour
{
	public Sprite[] chipSprites = new Sprite[5];
	public float moveTime = 0.25f;

	public float chipHoldAmm;
	public bool lastChip;
	public bool winChip;

	private Vector3 from;
	private Vector3 target;
	private float moved;
	private bool moving;
	private bool clearing;
	private Transform startTrans;

	public void SetUpChip(int chipInt, Transform endTrans, Transform startTrans, float amount)
	{
		GetComponent<SpriteRenderer>().sprite = chipSprites[chipInt];
		chipHoldAmm = amount;
		this.startTrans = startTrans;

		// The chip stays with its area, so it can be found there until it is cleared.
		transform.SetParent(endTrans, true);
		MoveTo(endTrans.position);
	}

	/// <summary>
	/// toHouse true takes a losing chip off the table; false gives it back to its button. Clearing the
	/// chip marked lastChip ends the table's clear.
	/// </summary>
	public void ClearBetChip(bool toHouse)
	{
		clearing = true;

		if (toHouse)
		{
			MoveTo(new Vector3(transform.position.x, 10f, transform.position.z));
		}
		else
		{
			MoveTo(startTrans.position);
		}
	}

	private void MoveTo(Vector3 position)
	{
		from = transform.position;
		target = position;
		moved = 0;
		moving = true;
	}

	void Update()
	{
		if (moving)
		{
			moved += Time.deltaTime;
			transform.position = Vector3.Lerp(from, target, Mathf.Min(1f, moved / moveTime));

			if (moved >= moveTime)
			{
				moving = false;

				if (clearing)
				{
					if (lastChip)
					{
						GameObject.Find("GameControl").GetComponent<GameControl>().isClearing = false;
					}
					Destroy(gameObject);
				}
			}
		}
	}
}
