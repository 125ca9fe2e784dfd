/*
 * Runs a three-round pick-a-chest bonus. PlayToBonusSetUp splits one bonus amount into three
 * per-round values and drops the chests. GetChestValues, given the index of the picked chest,
 * shows that round's value on it and two randomized values on the others, then starts
 * FadeChestsOut. FadeChestsOut reveals the amounts and passes the picked one to AddUpBonusWin,
 * which counts the win up and then starts SetNextChest or, after round three, PlayBackToGame. The
 * color fields are fade alphas shared by all these coroutines and reset at each round start;
 * chestSet and chestLevel track the round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Bonus: MonoBehaviour
{
	/// <summary>
	/// Toggles OnMouseDown between starting the bonus and returning to the game.
	/// </summary>
	private bool backAndForth = false;
	private bool bonusHoldOut = false;
	
	public SpriteRenderer banner;
	public SpriteRenderer pickAChestTxt;
	public SpriteRenderer bonusWinHold;
	public SpriteRenderer bonusWinTxt;
	public SpriteRenderer chestDescBackdrop;

	public SpriteRenderer[] chestArr = new SpriteRenderer[3];
	public Sprite[] chestTex = new Sprite[3];
	
	/// <summary>
	/// color dims unpicked chests down to 0.4; color2 is the alpha of the amount labels and win
	/// text; color3 is the alpha of the pick prompt and banner; color4 fades the win text in.
	/// </summary>
	private float color = 1.0f;
	private float color2 = 0.0f;
	private float color3 = 0.0f;
	private float color4 = 0.0f;
	
	public AnimateSymbol wizard2;
	
	public Animation chestHolder;
	
	public Animation backdropAnim;
	
	public Sprite[] smallChestAnim;
	public Sprite[] medChestAnim;
	public Sprite[] largeChestAnim;
	
	/// <summary>
	/// bonusWinAmm is the value shown while counting up; totalBonusWin is the running sum over all
	/// rounds.
	/// </summary>
	private double bonusWinAmm = 0;
	private double totalBonusWin = 0;
	/// <summary>
	/// chestPicks holds the real value for each round, indexed by chestLevel; chestAmms holds what
	/// each chest shows this round; chestPicked marks the picked chest while decoys are assigned.
	/// </summary>
	private double[] chestPicks = new double[3];
	private double[] chestAmms = new double[3];
	private bool[] chestPicked = new bool[3];
	/// <summary>
	/// chestSet (0 to 2) selects the round's chest sprite and animation; chestLevel indexes
	/// chestPicks and advances on each pick.
	/// </summary>
	public int chestSet = 0;
	private int chestLevel = 0;
	
	public GameObject chestIconHolder;
	
	public GameObject signalIndi;
	
	public StartUp startUp;
	
	public GameEngine gameEngine;
	
	public SpriteNumbers winNums;
	
	void OnMouseDown ()
	{
		// The first click starts the bonus with a fixed 55.5; the next click runs the return to
		// the game.
		if (!backAndForth) 
		{
			backAndForth = true;
			StartCoroutine (PlayToBonusSetUp (55.5f));
		} else 
		{
			backAndForth = false;
			StartCoroutine (PlayBackToGame ());
		}
	}
	
	/// <summary>
	/// Splits bonusWin so that the values rise across rounds. With 55.5: pick3 = 55.5 - 22.2 =
	/// 33.3, rounded to 33. pick2 = 18.5, and Mathf.Round gives 18 (halves go to the even number).
	/// pick1 takes the remainder, 4.5. Result: chestPicks = [4.5, 18, 33].
	/// </summary>
	void CalculateChestPicks(float bonusWin)
	{
		
		double pick1 = 0;
		double pick2 = 0;
		double pick3 = 0;
		double resetBonus = 0;
		
		double totBonus = bonusWin;
		
		Debug.Log ("totBonus = " + totBonus);
		
		pick3 = totBonus - bonusWin / 2.5f;
		pick3 = Mathf.Round ((float)pick3);
		
		pick2 = bonusWin / 3;
		pick2 = Mathf.Round ((float)pick2);
		
		pick1 = totBonus - (pick3 + pick2);
		
		Debug.Log ("totalBonusWin Bonus = " + (pick3 + pick2 + pick1));
		
		// A first-round value of 1 or less gets 2 moved over from pick3, so the total stays the
		// same.
		if (pick1 <= 1) 
		{
			pick1 += 2;
			pick3 -= 2;
		}
		
		// Any leftover difference from the total is absorbed by pick2.
		if (pick3 + pick2 + pick1 != totBonus) 
		{
			
			if (pick3 + pick2 + pick1 > totBonus) 
			{
				resetBonus = (pick3 + pick2 + pick1) - totBonus;
				pick2 -= resetBonus;
			} else 
			{
				resetBonus = totBonus - (pick3 + pick2 + pick1);
				pick2 += resetBonus; 
			}
			
			Debug.Log ("Reset_totalBonusWin Bonus = " + (pick3 + pick2 + pick1));
			Debug.Log ("Reset_totBonus = " + totBonus);
		}
		
		Debug.Log ("Pick3 = " + pick3 + " Pick2 = " + pick2 + " Pick1 = " + pick1);
		
		chestPicks [0] = pick1;
		chestPicks [1] = pick2;
		chestPicks [2] = pick3;
	}
	
	/// <summary>
	/// Example with a round value of 18. rand 0 gives decoys 27 and 9; rand 1 gives 9 and 6; rand 2
	/// gives 30 and 27. The (int) casts truncate the half and two-thirds offsets.
	/// </summary>
	public void GetChestValues(int chosen)
	{
		
		int tell=0;
		
		double tempPick1 = chestPicks[chestLevel];
		double tempPick2 = chestPicks[chestLevel];
		
		// The integer overload excludes the upper bound, so rand is 0, 1 or 2.
		int rand = UnityEngine.Random.Range (0, 3);
		
		chestAmms [chosen] = chestPicks [chestLevel];
		
		chestArr[chosen].gameObject.transform.Find("ChestAmmHold").transform.Find("ChestAmm_Txt").GetComponent<TextMesh>().text = chestAmms[chosen].ToString();
		
		chestPicked[chosen] = true;
		
		if(rand == 0)
		{
			tempPick1 += (int)(chestPicks[chestLevel] / 2.0);
			tempPick2 -= (int)(chestPicks[chestLevel] / 2.0);
		} else if(rand == 1)
		{
			tempPick1 -= (int)(chestPicks[chestLevel] / 2.0);
			tempPick2 -= (int)(chestPicks[chestLevel] / 1.5);
		} else if(rand == 2)
		{
			tempPick1 += (int)(chestPicks[chestLevel] / 1.5);
			tempPick2 += (int)(chestPicks[chestLevel] / 2.0);
		}
		
		for(int i=0; i<3; i++)
		{
			if(!chestPicked[i])
			{
				
				// The first unpicked chest in index order gets tempPick1, the second gets
				// tempPick2.
				if(tell == 0)
				{
					chestAmms[i] = tempPick1;
					
					chestArr[i].gameObject.transform.Find("ChestAmmHold").transform.Find("ChestAmm_Txt").GetComponent<TextMesh>().text = chestAmms[i].ToString();
				}
				else
				{
					chestAmms[i] = tempPick2;
					
					chestArr[i].gameObject.transform.Find("ChestAmmHold").transform.Find("ChestAmm_Txt").GetComponent<TextMesh>().text = chestAmms[i].ToString();
				}
				
				tell++;
				
			}
			
		}
		
		chestLevel++;
		
		StartCoroutine (FadeChestsOut ());
		
		// Clears the marks so the next round's pick starts with no chest marked.
		for(int i=0; i<3; i++)
		{
			chestPicked[i]=false;
		}
		
	}
	
	public IEnumerator PlayToBonusSetUp(float bonusWin)
	{
		chestHolder.gameObject.SetActive(true);
		// Reset before CalculateChestPicks so the first pick reads chestPicks[0].
		chestLevel = 0;
		
		CalculateChestPicks (bonusWin);
		
		backdropAnim.Play ("GameToBonus");
		yield return GameEngine.Get (backdropAnim ["GameToBonus"].length);
		
		wizard2.gameObject.SetActive(true);
		
		wizard2.gameObject.GetComponent<Animation>().Play ("BonusWizardMoveTOBonus");
		wizard2.StartAnimate ();
			
		gameEngine.scatterWinInThisSpin = false;
		
		chestSet = 0;
		
		color = 1.0f;
		color2 = 0.0f;
		color3 = 0.0f;
		color4 = 0.0f;
		
		bonusWinAmm = 0;
		totalBonusWin = 0;
		
		winNums.ResetNums (0);
		
		bonusHoldOut = false;
		
		// Every chest goes back to the round-0 sprite and small animation, unpicked and at full
		// brightness.
		for (int i = 0; i < chestArr.Length; i++) 
		{
			chestArr [i].sprite = chestTex [0]; 
			chestArr[i].gameObject.GetComponent<AnimateSymbol>().symbolImgs = smallChestAnim;
			chestArr[i].GetComponent<OpenChest>().chosen = false;
			chestArr [i].color = new Color (1, 1, 1, 1);
		}
		
		chestHolder.Play("ChestDrops");
		yield return GameEngine.Get (0.75f);
		
		chestIconHolder.SetActive(true);
		chestIconHolder.transform.Find("Chest1").GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);
		chestIconHolder.transform.Find("Chest2").GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);
		chestIconHolder.transform.Find("Chest3").GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);
		
		// Fades in with 0.05 steps and 0.01 s waits, about 20 steps. The next lines then set alpha
		// to exactly 1, since the float steps can stop slightly off.
		while (color3 < 1) 
		{
			pickAChestTxt.color = new Color (1, 1, 1, (color3));
			banner.color = new Color (1, 1, 1, (color3));
			chestDescBackdrop.color = new Color (1, 1, 1, (color3));
			color3 += 0.05f;
				
			yield return GameEngine.Get (0.01f);
		}
		
		pickAChestTxt.color = new Color (1, 1, 1, 1);
		banner.color = new Color (1, 1, 1, 1);
		chestDescBackdrop.color = new Color (1, 1, 1, 1);

		// FadeChestsOut sets canPress back to true on each chest.
		chestArr[0].GetComponent<OpenChest>().canPress = false;
		chestArr[1].GetComponent<OpenChest>().canPress = false;
		chestArr[2].GetComponent<OpenChest>().canPress = false;
	}
	
	public IEnumerator PlayBackToGame()
	{
		
		yield return GameEngine.Get (1.0f);
		
		// Jumps the displayed win to the final total before the fade-out.
		bonusWinAmm = totalBonusWin;
		
		yield return GameEngine.Get (1.0f);

		chestHolder.Play("ChestFade");
		backdropAnim.Play ("BonusToGame");
		
		winNums.gameObject.SetActive(false);
		
		// color2 is still near 1 from the reveal in FadeChestsOut, so this fades labels, win text
		// and banner together down to zero.
		while (color2 > 0) 
		{
			for (int i = 0; i < chestArr.Length; i++) 
			{
				chestArr[i].gameObject.transform.Find("ChestAmmHold").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (color2));
				chestArr [i].gameObject.transform.Find ("ChestAmmHold").transform.Find ("ChestAmm_Txt").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, color2);
			}
			
			bonusWinTxt.color = new Color(1, 1, 1, (color2));
			bonusWinHold.color = new Color(1, 1, 1, (color2));
				
			banner.color = new Color (1, 1, 1, (color2 ));
			chestDescBackdrop.color = new Color (1, 1, 1, (color2));
				
			color2 -= 0.05f;
				
			yield return GameEngine.Get (0.01f);
		}
		bonusWinTxt.color = new Color(1, 1, 1, 0);
		bonusWinHold.color = new Color(1, 1, 1, 0);
		
		banner.color = new Color (1, 1, 1, 0);
		
		// Waits for the backdrop clip to finish before the engine resets.
		yield return GameEngine.Get (backdropAnim ["BonusToGame"].length);
		StartCoroutine(gameEngine.BackFromBonusReset());
		
		chestHolder.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// "Idle" loops the frames (repeat true). "Spin" plays once from frame 0 with backToIdle set.
	/// Each case sets stop, swaps the frames and waits 0.05 s before restarting. Any other string
	/// does nothing.
	/// </summary>
	public IEnumerator PlayWizard(string animState)
	{
		switch (animState)
        {
        case "Idle":
			StopCoroutine(wizard2.AnimateThisSymbol());
			wizard2.stop = true;
			wizard2.repeat = true;
			wizard2.symbolImgs = gameEngine.animSpriteHold.GetWizardArray(animState);
			yield return GameEngine.Get (0.05f);
			wizard2.waitTime = 0.05f;
			wizard2.stop = false;
			StartCoroutine(wizard2.AnimateThisSymbol());
			break;
        case "Spin":
			StopCoroutine(wizard2.AnimateThisSymbol());
			wizard2.stop = true;
			wizard2.symbolImgs = gameEngine.animSpriteHold.GetWizardArray(animState);
			yield return GameEngine.Get (0.05f);
			wizard2.waitTime = 0.05f;
			wizard2.repeat = false;
			wizard2.count = 0;
			wizard2.stop = false;
			wizard2.backToIdle = true;
			StartCoroutine(wizard2.AnimateThisSymbol());
            break;
		}
	}
	
	public IEnumerator FadeChestsOut()
	{
		// Greys out the icon for the current round and plays "Start" with a third argument that
		// differs per round.
		if(chestSet==0)
		{
			chestIconHolder.transform.Find("Chest1").GetComponent<SpriteRenderer>().color = new Color (0.35f, 0.3f, 0.35f, 1);
			startUp.PlaySound(1, "Start", 2.0f);
		}
		else if(chestSet==1)
		{
			chestIconHolder.transform.Find("Chest2").GetComponent<SpriteRenderer>().color = new Color (0.35f, 0.35f, 0.35f, 1);
			startUp.PlaySound(1, "Start", 1.5f);
		}
		else if(chestSet==2)
		{
			chestIconHolder.transform.Find("Chest3").GetComponent<SpriteRenderer>().color = new Color (0.35f, 0.35f, 0.35f, 1);
			startUp.PlaySound(1, "Start", 1.25f);
		}

		StartCoroutine(PlayWizard("Spin"));
		
		for (int i = 0; i < chestArr.Length; i++) 
		{
			chestArr[i].GetComponent<OpenChest>().canPress = true;
		}

		startUp.PlaySound (2, "ChestOpen", 1.0f);

		yield return GameEngine.Get (0.2f);

		startUp.PlaySound (3, "Coin1", 1.0f);
		startUp.PlaySound (4, "Coin3", 1.0f);

		// color4 rises 0.025 per step (about 40 steps) while color3 falls, so the prompt fades out
		// as the win text fades in.
		while (color4 < 1) 
		{
			pickAChestTxt.color = new Color (1, 1, 1, (color3));
			
			bonusWinTxt.color = new Color (1, 1, 1, (color4));
			
			// bonusHoldOut stays true after the first round, so the win holder fades in only once
			// per bonus.
			if(!bonusHoldOut)
			{
				bonusWinHold.color = new Color (1, 1, 1, (color4));
			}
			
			color3 -= 0.05f;
			color4 += 0.025f;

			yield return GameEngine.Get (0.01f);
		}
		
		bonusHoldOut = true;
		
		winNums.gameObject.SetActive(true);
		
		pickAChestTxt.color = new Color (1, 1, 1, 0);
		
		// Unpicked chests darken from 1 to 0.4 in 0.01 steps; the picked chest keeps its full
		// color.
		while (color > 0.4f) 
		{
			for (int i = 0; i < chestArr.Length; i++) 
			{
				if(!chestArr[i].GetComponent<OpenChest>().chosen)
				{
					chestArr[i].color = new Color(color, color, color, 1);
				}	
			}
			
			color -= 0.01f;
			
			yield return GameEngine.Get (0.01f);
		}
		
		while (color2 < 1) 
		{
			for (int i = 0; i < chestArr.Length; i++) 
			{
				chestArr[i].gameObject.transform.Find("ChestAmmHold").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (color2));
				chestArr [i].gameObject.transform.Find ("ChestAmmHold").transform.Find ("ChestAmm_Txt").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, color2);
			}
			color2 += 0.05f;
			
			yield return GameEngine.Get (0.01f);
		}
		
		double allAmms=0;
		
		// Takes the amount of the chest marked chosen. If none is marked, 0 is added.
		for (int i = 0; i < chestArr.Length; i++) 
		{
			if(chestArr[i].GetComponent<OpenChest>().chosen)
			{
				allAmms=chestAmms[i];
			}
		}
		
		StartCoroutine(AddUpBonusWin(allAmms));
	}
	
	/// <summary>
	/// The count-up step grows with the total. Trace for 55.5: round 0 reaches 4.5 in steps of 1.
	/// Round 1 reaches 22.5 in steps of 1. Round 2 reaches 55.5 in steps of 5.
	/// </summary>
	private IEnumerator AddUpBonusWin(double addAmm)
	{
		float addAmmPer = 0;
		
		totalBonusWin += addAmm;
		
		if(totalBonusWin > 1000)
		{
			addAmmPer = 100f;
		} else if(totalBonusWin > 500)
		{
			addAmmPer = 25f;
		} else if(totalBonusWin > 100)
		{
			addAmmPer = 10f;
		} else if(totalBonusWin > 50)
		{
			addAmmPer = 5f;
		} else if(totalBonusWin > 0)
		{
			addAmmPer = 1f;
		}
		
		while (bonusWinAmm < totalBonusWin) 
		{
			bonusWinAmm += addAmmPer;
			
			winNums.ResetNums((float)bonusWinAmm);
			
			yield return GameEngine.Get (0.001f);
		}

		// A step can overshoot the total (1 to 5 against 4.5), so the shown value is set to the
		// exact sum.
		bonusWinAmm = totalBonusWin;

		winNums.ResetNums((float)bonusWinAmm);

		// chestSet 2 is the last round: the wizard leaves and the round icons are hidden.
		if (chestSet == 2) 
		{
			StartCoroutine(WizardAway());
			
			chestIconHolder.SetActive(false);
		}

		yield return GameEngine.Get (1.0f);
		
		if(chestSet<2)
		{
			StartCoroutine (SetNextChest ());
		}
		else
		{
			StartCoroutine (PlayBackToGame ());
		}
	}
	
	/// <summary>
	/// Only called while chestSet &lt; 2, so after the increment chestSet is 1 or 2 and indexes
	/// chestTex in range.
	/// </summary>
	public IEnumerator SetNextChest()
	{
		chestHolder.Play("ChestFade");
		
		while (color2 > 0) 
		{
			for (int i = 0; i < chestArr.Length; i++) 
			{
				chestArr[i].gameObject.transform.Find("ChestAmmHold").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (color2));
				chestArr [i].gameObject.transform.Find ("ChestAmmHold").transform.Find ("ChestAmm_Txt").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, color2);
			}
			
			bonusWinTxt.color = new Color(1, 1, 1, (color2));
			
			color2 -= 0.05f;
			
			yield return GameEngine.Get (0.01f);
		}
		
		for (int i = 0; i < chestArr.Length; i++) 
		{
			chestArr[i].gameObject.transform.Find("ChestAmmHold").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			chestArr [i].gameObject.transform.Find ("ChestAmmHold").transform.Find ("ChestAmm_Txt").GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, 0);
		}
		
		bonusWinTxt.color = new Color(1, 1, 1, 0);
		
		// Waits for the fade clip before swapping sprites, so the change isn't visible.
		yield return GameEngine.Get (chestHolder ["ChestFade"].length);
		
		chestSet += 1;
		
		for (int i = 0; i < chestArr.Length; i++) 
		{
			chestArr [i].sprite = chestTex [chestSet]; 
			chestArr [i].color = new Color (1, 1, 1, 1);
			chestArr[i].GetComponent<OpenChest>().chosen = false;
			
			// Round 1 uses the medium chest frames; round 2 uses the large ones.
			if(chestSet==1)
			{
				chestArr[i].gameObject.GetComponent<AnimateSymbol>().symbolImgs = medChestAnim;
			}
			else
			{
				chestArr[i].gameObject.GetComponent<AnimateSymbol>().symbolImgs = largeChestAnim;
			}
		}
		
		// Resets the shared fade alphas so the next round's fades start from their initial values.
		color = 1.0f;
		color2 = 0.0f;
		color3 = 0.0f;
		color4 = 0.0f;
		
		chestHolder.Play ("ChestDrops");
		yield return GameEngine.Get (0.75f);
		
		while (color3 < 1) 
		{
			pickAChestTxt.color = new Color (1, 1, 1, (color3));
			color3 += 0.05f;
			
			yield return GameEngine.Get (0.01f);
		}
		
		chestArr[0].GetComponent<OpenChest> ().canPress = false;
		chestArr[1].GetComponent<OpenChest>().canPress = false;
		chestArr[2].GetComponent<OpenChest>().canPress = false;
	}
	
	/// <summary>
	/// Deactivates the wizard only after its exit clip has played to its full length.
	/// </summary>
	private IEnumerator WizardAway()
	{
		wizard2.gameObject.GetComponent<Animation>().Play ("BonusWizardAway");
		yield return GameEngine.Get (wizard2.gameObject.GetComponent<Animation>()["BonusWizardAway"].length);
		
		wizard2.gameObject.SetActive(false);
	}
}
