/*
 * Handles one clickable cloud in the bonus round. Awake picks one of three animation triggers at
 * random. The first pointer press is reported to BonusGameController, which answers by calling
 * CloudPop with a prize. CloudDone and CloudPopDone both hand the cloud back to the controller and
 * destroy it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Cloud : MonoBehaviour, IPointerDownHandler
{
	public BoxCollider2D Collider;

	public Animator Animator;

	public GameObject Impact;

	public GameObject MoneyBagPrefab;

	public bool Popped = false;

	void Awake()
	{
		Animator.SetTrigger(Common.RandomInList(new List<string> { "Cloud", "Cloud1", "Cloud2" }));
	}

	public void CloudDone()
	{
		BonusGameController.instance.CloudDone(this);
		Destroy(gameObject);
	}
	

	public void CloudPopDone()
	{
		BonusGameController.instance.CloudDone(this);
		Destroy(gameObject);
	}


	public void CloudPop()
	{
		SoundController.instance.PlayPop();
		Impact.SetActive(true);
		Animator.SetTrigger("CloudPop");
    }


	/// <summary>
	/// A zero amount still plays the pop but adds no win and spawns no money bag.
	/// </summary>
	public void CloudPop(int amount)
	{
		CloudPop();

		if (amount == 0)
		{
			return;
		}

		Common.Win += amount;
		HudController.instance.SetWin(Common.Win);

		GameObject newMoneyBagGO = Instantiate(MoneyBagPrefab, transform.position, Quaternion.identity) as GameObject;

		MoneyBag moneyBag = newMoneyBagGO.GetComponent<MoneyBag>();

		SoundController.instance.PlayCoin();
		// Starts the bag's number at zero and counts it up to the amount.
		moneyBag.WinNumber.SetNumber(0, true);
		moneyBag.WinNumber.Show();
		moneyBag.WinNumber.CountNumber(amount, 2);
	}


	public void OnPointerDown(PointerEventData eventData)
	{
		if (Popped)
		{
			return;
		}

		// Set before reporting so later presses on this cloud are ignored.
		Popped = true;

		BonusGameController.instance.CloudClicked(this);
	}
}
