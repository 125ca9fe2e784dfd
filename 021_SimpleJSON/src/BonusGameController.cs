/*
 * Runs a pick-a-cloud bonus round. Show starts spawning clouds after InitialSpawnDelay, then at
 * random intervals up to CloudAmount on screen. Each Cloud reports a press through the static
 * instance, and the controller pops that cloud with the next prize from the current action's win
 * list. When the pick count reaches Picks, the remaining clouds pop, picking stops and
 * TotemController regains control after WaitAfterPick. PreShow resets the pick counter and its
 * sprite, which Show leaves unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusGameController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake so clouds can reach the controller without holding a reference.
	/// </summary>
	public static BonusGameController instance;

	public bool Showing = false;
	public bool Picking = false;

	public int Picks = 5;

	public int CloudAmount = 4;

	/// <summary>
	/// Indexes BonusGamesWinAmounts, so with Picks at 5 it runs 0 to 4 before the round ends.
	/// </summary>
	public int CurrentPicks = 0;

	/// <summary>
	/// Live cloud count, raised in SpawnCloud and lowered in CloudDone.
	/// </summary>
	public int CurrentClouds = 0;

	public float InitialSpawnDelay = 3f;

	public float MinSpawnDelay = 1f;

	public float MaxSpawnDelay = 2.5f;

	List<Cloud> Clouds = new List<Cloud>();

	public float WaitAfterPick = 3f;

	public SpriteAnimation Jon;

	public GameObject SmokeCloud;

	public Transform SmokePoint;

	public SpriteRenderer PicksLeftCount;

	public Sprite PicksLeft3;

	public Sprite PicksLeft2;

	public Sprite PicksLeft1;

	public Sprite PicksLeft0;

	void Awake()
	{
		instance = this;
	}


	public void Show()
	{
		Showing = true;
		Picking = true;
		Jon.Play(0);

		EnumeratorManager.instance.AddDelayCallback(this, InitialSpawnDelay, SpawnCloud);
	}


	public void PreShow()
	{
		CurrentPicks = 0;
		SetPicksLeftCount();
    }


	void SpawnCloud(object obj = null)
	{
		// The Picking check ends the spawn chain once Hide or the final pick clears it.
		if ((CurrentClouds < CloudAmount) && Picking)
		{
			CurrentClouds++;

			GameObject cloudInstance = Instantiate(SmokeCloud);
			Clouds.Add(cloudInstance.GetComponent<Cloud>());
			cloudInstance.transform.parent = SmokePoint;

			// Reschedules only below the cap, so with CloudAmount 4 the fourth spawn ends the
			// chain until CloudDone restarts it.
			if (CurrentClouds < CloudAmount)
			{
				EnumeratorManager.instance.AddDelayCallback(this, Common.RandomBetween(MinSpawnDelay, MaxSpawnDelay), SpawnCloud);
			}
		}
	}


	public void SetPicksLeftCount()
	{
		int picksLeft = Picks - CurrentPicks;

		// Any count other than 0, 1 or 2, such as 5 at the start, shows the three-left sprite.
		Sprite newSprite = PicksLeft3;

		switch (picksLeft)
		{
			case 0:
				newSprite = PicksLeft0;
				break;
			case 1:
				newSprite = PicksLeft1;
				break;
			case 2:
				newSprite = PicksLeft2;
				break;
		}

		PicksLeftCount.sprite = newSprite;
	}


	public void Hide()
	{
		Jon.Stop();
		Showing = false;
		Picking = false;
    }


	public void CloudDone(Cloud cloud)
	{
		Clouds.Remove(cloud);
		CurrentClouds--;

		// Restarts spawning, since SpawnCloud stops rescheduling once the cap is reached.
		EnumeratorManager.instance.AddDelayCallback(this, Common.RandomBetween(MinSpawnDelay, MaxSpawnDelay), SpawnCloud);
	}


	public void CloudClicked(Cloud cloud)
	{
		if (!Picking)
		{
			return;
		}

		// The prize is read before the increment, so the first pick takes index 0.
		cloud.CloudPop(TotemController.instance.CurrentAction.BonusGamesWinAmounts[CurrentPicks]);
		CurrentPicks++;

		SetPicksLeftCount();

		if (CurrentPicks == Picks)
		{
			PopAllClouds();
			Picking = false;
			Jon.Play(2);
			EnumeratorManager.instance.AddDelayCallback(this, WaitAfterPick, BackToGameDelayed);
		}
	}
	

	void PopAllClouds()
	{
		foreach (Cloud cloud in Clouds)
		{
			cloud.CloudPop();
		}
	}


	void BackToGameDelayed(object obj)
	{
		TotemController.instance.BonusGameDone();
	}
}
