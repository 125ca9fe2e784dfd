/*
 * Animates one slot reel: four symbols slide from startMarker to endMarker and wrap around,
 * speeding up while spinning and slowing for the stop. Setting start makes Update launch SpinReel,
 * which starts itself again after each pass in which symbol 3 wraps. Once end is set, the reel
 * runs stopDelay more passes, and on the final one the visible symbols get their result sprites
 * from GameEngine. A stopping reel sets end on nextReel, or calls EndNextReel to pass over a
 * frozen one, so the reels stop in sequence. Scatter spins lengthen the later reels and show a
 * build-up effect, and Reel_4 finishing hands over to GameEngine before EndOfReelSpin restores the
 * defaults.
 */
using UnityEngine;
using System.Collections;

// ||||||||||||||||||||||||||||||||||||||||||||||| ReelControl |||||||||||||||||||||||||||||||||||||||||||||||

public class ReelControl : MonoBehaviour
{
	public int reelNum;
	public Transform[] symbolArr = new Transform[4];
	/// <summary>
	/// Rest positions as fractions along the start-to-end line, one per symbol; index 3 is the
	/// symbol that has no AnimateSymbol.
	/// </summary>
	public float[] endPercArr = new float[4];
	public Transform startMarker;
	public Transform endMarker;

	public bool start;
	public bool end;
	public bool isFrozen;
	/// <summary>
	/// The number of extra passes run after end is set before the reel stops; EndOfReelSpin resets
	/// it to 1.
	/// </summary>
	public int stopDelay = 1;
	public float spdMax;
	public float addMinusSpd;
	public float reelSpd;

	public ReelControl nextReel;
	int stopDelayCount;
	int symNum;

	/// <summary>
	/// The current fraction of each symbol along its path; a value above 1.0 wraps back by
	/// subtracting 1.
	/// </summary>
	float[] percArr = new float[4];
	SpriteRenderer[] symbolTex = new SpriteRenderer[4];
	AnimateSymbol[] animSymbols = new AnimateSymbol[3];
	bool loopComplete;
	public GameEngine gameEngine;
	public StartUp startUp;

	public Animation thisAnim;
	
	// ***************************** Start / Init *****************************
	void Start ()
	{
		for (int i = 0; i < symbolArr.Length; i++)
		{
			symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, endPercArr[i]);
			percArr[i] = endPercArr[i];
			symbolTex[i] = symbolArr[i].transform.Find("Symbol_Tex").GetComponent<SpriteRenderer>();
			// Only the first three symbols get AnimateSymbol references, so symbol 3 spins but is
			// never animated.
			if (i < 3)
			{
				animSymbols[i] = symbolArr[i].transform.Find("Symbol_Tex").GetComponent<AnimateSymbol>();
			}
		}
	}

	// ***************************** Reset symbol positions *****************************
	public void SetSymbolPos () 
	{
		for (int i = 0; i < symbolArr.Length; i++)
		{
			symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, endPercArr[i]);
			percArr[i] = endPercArr[i];
		}
	}

	// ***************************** Check reel status *****************************
	void Update ()
	{
		if (start)
		{
			// Clearing start right after the launch means each request starts only one SpinReel.
			StartCoroutine(SpinReel());
			start = false;
		}
	}

	// ***************************** Control scatter stuff *****************************
	void SetScatter ()
	{
		startUp.PlaySound(5, "BuildUp", 2.5f);
		// The build-up effect appears only on Reel_3 and Reel_4 when they are not frozen.
		if (!GameObject.Find("Reel_3").GetComponent<ReelControl>().isFrozen)
		{
			GameObject.Find("Reel_3").transform.Find("ScatterBuildUp").gameObject.SetActive(true);
		}
		if (!GameObject.Find("Reel_4").GetComponent<ReelControl>().isFrozen)
		{
			GameObject.Find("Reel_4").transform.Find("ScatterBuildUp").gameObject.SetActive(true);
		}

		// The next reel and Reel_4 get a top speed of 4 instead of the default 2.5, and the next
		// reel runs 6 extra passes, so it keeps spinning longer before stopping.
		nextReel.stopDelay = 6;
		nextReel.spdMax = 4;
		GameObject.Find("Reel_4").GetComponent<ReelControl>().spdMax = 4;
		nextReel.end = true;
	}

	// ***************************** Set next reel end *****************************
	public void EndNextReel ()
	{
		// Passes a stop on through a frozen reel. Reel_4 only stops itself; other reels end the
		// next reel if it is free or recurse into it if it is frozen, and then stop themselves.
		if (name != "Reel_4")
		{
			if (!nextReel.isFrozen)
			{
				if (gameEngine.isScatter)
				{
					// nextReel is not frozen in this branch, so only the reelNum 2 case can call
					// SetScatter here.
					if (reelNum == 0 && nextReel.isFrozen && GameObject.Find("Reel_2").GetComponent<ReelControl>().isFrozen)
					{
						SetScatter();
					}
					if (reelNum == 1 && nextReel.isFrozen)
					{
						SetScatter();
					}
					if (reelNum == 2)
					{
						SetScatter();
					}
				}
				nextReel.end = true;
			}
			else
			{
				if (gameEngine.isScatter)
				{
					// Reel 0 also needs Reel_2 frozen, reel 1 needs only its frozen next reel, and
					// reel 2 always starts the build-up.
					if (reelNum == 0 && nextReel.isFrozen && GameObject.Find("Reel_2").GetComponent<ReelControl>().isFrozen)
					{
						SetScatter();
					}
					if (reelNum == 1 && nextReel.isFrozen)
					{
						SetScatter();
					}
					if (reelNum == 2)
					{
						SetScatter();
					}
				}
				nextReel.EndNextReel();
			}
		}

		EndOfReelSpin();
	}

	// ***************************** Reel spin routine *****************************
	IEnumerator SpinReel ()
	{
		while (!loopComplete)
		{
			for (int i = 0; i < symbolArr.Length; i++)
			{
				if (stopDelayCount <= stopDelay - 1)
				{
					// Before the final pass, speed rises by addMinusSpd once per symbol, so four
					// times per step, and is capped at spdMax; the break lets the while run at
					// most once.
					while (reelSpd < spdMax)
					{
						reelSpd += addMinusSpd;
						break;
					}
					if(reelSpd > spdMax) {
						reelSpd = spdMax;
					}
				}
				else
				{
					// On the final pass, braking starts only after symbol 3 passes 0.2. In scatter
					// spins Reel_3 and Reel_4 brake harder (0.04 against 0.015). The 0.1 floor
					// keeps symbol 3 moving until it wraps and ends the pass.
					if (percArr[3] > 0.2f)
					{
						while (reelSpd > 0.1f)
						{
							if (gameEngine.isScatter && !gameEngine.spinFailed)
							{
								if (name == "Reel_3" || name == "Reel_4")
								{
									reelSpd -= 0.04f;
								}
								else
								{
									reelSpd -= 0.015f;
								}
							}
							else
							{
								reelSpd -= 0.015f;
							}
							break;
						}
						if (reelSpd < 0.1f)
						{
							reelSpd = 0.1f;
						}
					}
				}

				// Position moves by speed × frame time; for example, speed 2.5 over a 0.02 s step
				// moves a symbol 5% of the path.
				percArr[i] += Time.deltaTime * reelSpd;
				symbolArr[i].position = Vector3.Lerp(startMarker.position, endMarker.position, percArr[i]);
				if (percArr[i] > 1.0f)
				{
					// Subtracting 1 instead of resetting to 0 keeps the overshoot, so the spacing
					// between symbols holds.
					percArr[i]--;
					if (i < 3)
					{
						// A symbol that leaves the view stops its win animation.
						animSymbols[i].stop = true;
						animSymbols[i].repeat = false;
					}
					if (i == 3)
					{
						loopComplete = true;
					}

					// Earlier passes show random sprites. On the final pass, symbols 0 to 2 get
					// their result sprite from SetDisplaySymbolSprite, while symbol 3 and failed
					// spins stay random.
					if (stopDelayCount <= stopDelay - 1)
					{
						symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
					}
					else
					{
						if (i != 3)
						{
							// The result slot comes from the parent object's name, not from i; any
							// other name keeps the previous symNum.
							switch($"{symbolTex[i].transform.parent.name}")
							{
								case "Symbol_0": symNum = 0; break;
								case "Symbol_1": symNum = 1; break;
								case "Symbol_2": symNum = 2; break;
							}

							if (!gameEngine.spinFailed)
							{
								symbolTex[i].sprite = gameEngine.SetDisplaySymbolSprite(reelNum, symNum);
							}
							else
							{
								symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
							}
						}
						else
						{
							symbolTex[i].sprite = gameEngine.SetRandomSymbolSprite();
						}
					}
				}
			}

			// The reel makes one movement step per physics step.
			yield return new WaitForFixedUpdate();
		}

		// Without end, the reel keeps spinning by starting a fresh pass.
		if (!end)
		{
			loopComplete = false;
			StartCoroutine(SpinReel());
		}
		else
		{
			// Each extra pass increments stopDelayCount. On the pass before this reel's last, the
			// next reel is told to end, so it begins its own countdown while this one finishes.
			if (stopDelayCount < stopDelay)
			{
				if (!gameEngine.spinFailed)
				{
					if (name != "Reel_4")
					{
						if (gameEngine.isScatter)
						{
							if (stopDelayCount == stopDelay - 1)
							{
								// In scatter spins Reel_2 starts the build-up and Reel_3 hides its
								// own effect and gives the next reel six stop passes.
								if (name == "Reel_0" || name == "Reel_1")
								{
									nextReel.end = true;
								}
								if (name == "Reel_2")
								{
									SetScatter();
									nextReel.stopDelay = 6;
									nextReel.spdMax = 4;
									GameObject.Find("Reel_4").GetComponent<ReelControl>().spdMax = 4;
									nextReel.end = true;
								}
								else if (name == "Reel_3")
								{
									transform.Find("ScatterBuildUp").gameObject.SetActive(false);
									nextReel.stopDelay = 6;
									nextReel.end = true;
								}
							}
						}
						else
						{
							if (!nextReel.isFrozen)
							{
								if (stopDelayCount == stopDelay - 1)
								{
									nextReel.end = true;
								}
							}
						}
					}
					else
					{
						if (stopDelayCount == stopDelay - 1)
						{
							transform.Find("ScatterBuildUp").gameObject.SetActive(false);
						}
					}
				}
				else
				{
					// Failed spins skip all scatter handling and only chain the stops.
					if (name != "Reel_4")
					{
						if (stopDelayCount == stopDelay - 1)
						{
							nextReel.end = true;
						}
					}
				}

				stopDelayCount++;
				loopComplete = false;
				StartCoroutine(SpinReel());
			}
			else
			{
				// At the final stop, a frozen next reel is ended at once through EndNextReel,
				// which also handles any further frozen reels.
				if (name != "Reel_4")
				{
					if (nextReel.isFrozen)
					{
						nextReel.EndNextReel();
					}
				}

				EndOfReelSpin();
			}
		}
	}

	// ***************************** End spinning of current reel *****************************
	void EndOfReelSpin ()
	{
		startUp.PlaySound(3, "Thud", 1.0f);
		// Frozen reels play the thud but not the stop animation.
		if (!isFrozen)
		{
			thisAnim.Play();
		}

		// Reel_4's stop clears both build-up effects and hands over to GameEngine to show wins or
		// reset a failed spin.
		if (name == "Reel_4")
		{
			transform.Find("ScatterBuildUp").gameObject.SetActive(false);
			GameObject.Find("Reel_3").transform.Find("ScatterBuildUp").gameObject.SetActive(false);
			if (!gameEngine.spinFailed)
			{
				gameEngine.SetAnimatedTexArrAndAnimate();
			}
			else
			{
				gameEngine.SpinFailedReset();
			}
		}

		// These defaults mean the next spin starts from speed 0, with a top speed of 2.5 and one
		// stop pass, undoing any scatter changes.
		spdMax = 2.5f;
		end = false;
		stopDelayCount = 0;
		stopDelay = 1;
		reelSpd = 0;
	}
}
