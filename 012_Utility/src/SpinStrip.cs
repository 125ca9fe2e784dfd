/*
 * Scrolls one reel built from three stacked strip parts, each a RectTransform holding a column of
 * Symbol images, with rest slots at +height (top), 0 (middle) and -height (bottom). StartSpin
 * waits StartDelay and nudges the strip against its spin direction. When that nudge finishes,
 * Spinning is set and Update moves all three parts every frame, moving the part that leaves one
 * end to the far end and refilling the part about to become the middle. StopSpin only raises a
 * flag: Update then loads the final symbols, stops when the middle part crosses 0, and nudges past
 * rest and back. ChainStrip is handed both the start and the stop, so linked reels start and stop
 * one after another.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpinStrip : MonoBehaviour {
	/// <summary>
	/// Update does nothing while this is false; ToggleSpinning flips it rather than setting it, so
	/// the start sequence assumes it is false.
	/// </summary>
	public bool Spinning = false;
	/// <summary>
	/// False moves the parts toward negative y and sends the bottom part to the top; true moves
	/// them up and sends the top part to the bottom.
	/// </summary>
	public bool SpinUp = false;
	/// <summary>
	/// Set by StopSpin and acted on at the next recycle in Update, then cleared in the frame the
	/// final symbols are loaded.
	/// </summary>
	public bool TriggerStop = false;
	/// <summary>
	/// True from the recycle that loaded the final symbols until NudgeDone ends the stop; it blocks
	/// further recycling and tells NudgeDone whether it is finishing a stop or a start.
	/// </summary>
	public bool Stopping = false;
	public bool Stopped = false;
	public ReelDisplay Display;
	public StripRefs PartTop;
	public StripRefs PartMid;
	public StripRefs PartBottom;
	public float NudgeDist;
	public float NudgeSpeed;
	public float SpinSpeed;
	public float StartDelay;
	/// <summary>
	/// Next reel in the chain: it gets StartSpin when this strip's start nudge ends and StopSpin
	/// when this strip loads its final symbols.
	/// </summary>
	public SpinStrip ChainStrip;
	[SerializeField]
	public UnityEvent StoppedEvent;
	public int ReelIndex;

	/// <summary>
	/// Middle part's y before this frame's move, compared with its y after the move to find the
	/// frame in which it crosses 0.
	/// </summary>
	float MidLastY;

	// Use this for initialization
	void Start () {
		Display = ReelDisplay.Instance;
		// SetRandom is called again before each fill because the fills copy whatever
		// Display.Symbols holds for this reel at that moment.
		Display.SetRandom(ReelIndex);

		SetSymbols();

		Display.SetRandom(ReelIndex);

		SetSymbolsTop();

		Display.SetRandom(ReelIndex);

		SetSymbolsBottom();
	}
	
	// Update is called once per frame
	void Update () {
		if (Spinning)
		{
			Vector3 TargetPosTop = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height);
			Vector3 TargetPosBottom = new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height);
			// Spinning down, once the bottom part is a full height below the middle, it is moved
			// three heights up to sit above the top part; e.g. with height 300, a bottom part at
			// -305 moves to 595.
			if (PartBottom.StripTransform.anchoredPosition.y <= TargetPosBottom.y && !SpinUp && !Stopping)
			{
				StripRefs FirstTemp = PartTop;
				StripRefs MiddleTemp = PartMid;
				StripRefs BottomTemp = PartBottom;

				PartBottom.StripTransform.anchoredPosition = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartBottom.StripTransform.anchoredPosition.y + (PartTop.StripTransform.rect.height * 3f));

				// The refill goes to the current top part, not the one just moved: after the role
				// swap below, the old top becomes the middle, so it is filled before it reaches
				// the middle slot.
				Display.SetRandom(ReelIndex);

				SetSymbolsTop();

				// On a stop request the final symbols overwrite the random ones in that same part,
				// so the part that lands in the middle shows the result, and the next reel is told
				// to stop.
				if (TriggerStop)
				{
					Display.SetFinal(ReelIndex);

					SetSymbolsTop();

					Stopping = true;

					if (ChainStrip != null)
					{
						ChainStrip.StopSpin();
					}
				}

				// Rotate roles: the moved part becomes top, the old top becomes middle and the old
				// middle becomes bottom.
				PartTop = BottomTemp;
				PartMid = FirstTemp;
				PartBottom = MiddleTemp;
			}

			// Spinning up mirrors the downward case: once the top part is a full height above rest
			// it moves three heights down, and the old bottom part, which becomes the middle, is
			// refilled.
			if (PartTop.StripTransform.anchoredPosition.y >= TargetPosTop.y && SpinUp && !Stopping)
			{
				StripRefs FirstTemp = PartTop;
				StripRefs MiddleTemp = PartMid;
				StripRefs BottomTemp = PartBottom;

				PartTop.StripTransform.anchoredPosition = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.anchoredPosition.y - (PartTop.StripTransform.rect.height * 3f));

				Display.SetRandom(ReelIndex);

				SetSymbolsBottom();

				if (TriggerStop)
				{
					Display.SetFinal(ReelIndex);

					SetSymbolsBottom();

					Stopping = true;

					if (ChainStrip != null)
					{
						ChainStrip.StopSpin();
					}
				}

				PartTop = MiddleTemp;
				PartMid = BottomTemp;
				PartBottom = FirstTemp;
			}


			if (!Stopped)
			{
				// Delta is negative by default and flipped for SpinUp; all three parts move by the
				// same amount so they stay one height apart, e.g. 0.02 s at SpinSpeed 1500 moves
				// each part 30 units.
				float Delta = -(Time.deltaTime * SpinSpeed);

				if (SpinUp)
					Delta = -Delta;

				MidLastY = PartMid.StripTransform.anchoredPosition.y;

				PartBottom.StripTransform.anchoredPosition = new Vector3(PartBottom.StripTransform.anchoredPosition.x, PartBottom.StripTransform.anchoredPosition.y + Delta);
				PartMid.StripTransform.anchoredPosition = new Vector3(PartMid.StripTransform.anchoredPosition.x, PartMid.StripTransform.anchoredPosition.y + Delta);
				PartTop.StripTransform.anchoredPosition = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.anchoredPosition.y + Delta);
			}

			// Both flags are true in the frame the final symbols were loaded; this refills the new
			// middle part from them and clears the request.
			if (TriggerStop && Stopping)
			{
				SetSymbols();
				TriggerStop = false;
			}

			// Stops in the frame the middle part crosses 0 in the spin direction; it may overshoot
			// by up to one frame's move, and the nudge that follows is given the exact rest slots
			// as its start positions.
			if (Stopping && SpinUp && MidLastY < 0 && PartMid.StripTransform.anchoredPosition.y > 0)
			{
				SetStopped();

				NudgeUp(null);
			}

			if (Stopping && !SpinUp && MidLastY > 0 && PartMid.StripTransform.anchoredPosition.y < 0)
			{
				SetStopped();

				NudgeDown(null);
			}
		}
	}

	/// <summary>
	/// Ends the per-frame movement and fires StoppedEvent; the caller then starts the settling
	/// nudge.
	/// </summary>
	void SetStopped()
	{
		Spinning = false;
		Stopped = true;

		if (StoppedEvent != null)
		{
			StoppedEvent.Invoke();
		}
	}

	/// <summary>
	/// Copies this reel's row of Display.Symbols into the middle part, giving each symbol a level
	/// that counts how many identical symbols directly precede it, e.g. 4,4,4,7 gives levels
	/// 0,1,2,0; the level picks the image set in SymbolLib.
	/// </summary>
	void SetSymbols()
	{
		int LastIndex = -1;
		int LevelCount = 0;

		for (int i = 0; i < PartMid.StripSymbols.Length; i++)
		{
			if (LastIndex == Display.Symbols[ReelIndex][i])
			{
				LevelCount++;
			}else{
				LevelCount = 0;
			}

			LastIndex = Display.Symbols[ReelIndex][i];

			PartMid.StripSymbols[i].SymbolIndex = LastIndex;
			PartMid.StripSymbols[i].SymbolLevel = LevelCount;

			PartMid.StripSymbols[i].SetImage();
		}
	}

	/// <summary>
	/// Same fill for the top part, used at start and when that part is about to become the middle
	/// while spinning down.
	/// </summary>
	void SetSymbolsTop()
	{
		int LastIndex = -1;
		int LevelCount = 0;

		for (int i = 0; i < PartTop.StripSymbols.Length; i++)
		{
			if (LastIndex == Display.Symbols[ReelIndex][i])
			{
				LevelCount++;
			}else{
				LevelCount = 0;
			}

			LastIndex = Display.Symbols[ReelIndex][i];

			PartTop.StripSymbols[i].SymbolIndex = LastIndex;
			PartTop.StripSymbols[i].SymbolLevel = LevelCount;

			PartTop.StripSymbols[i].SetImage();
		}
	}

	/// <summary>
	/// Same fill for the bottom part, used at start and when spinning up.
	/// </summary>
	void SetSymbolsBottom()
	{
		int LastIndex = -1;
		int LevelCount = 0;

		for (int i = 0; i < PartBottom.StripSymbols.Length; i++)
		{
			if (LastIndex == Display.Symbols[ReelIndex][i])
			{
				LevelCount++;
			}else{
				LevelCount = 0;
			}

			LastIndex = Display.Symbols[ReelIndex][i];

			PartBottom.StripSymbols[i].SymbolIndex = LastIndex;
			PartBottom.StripSymbols[i].SymbolLevel = LevelCount;

			PartBottom.StripSymbols[i].SetImage();
		}
	}

	/// <summary>
	/// Only flags the request; Update carries out the stop at the next recycle, loading the final
	/// symbols into a part outside the middle slot.
	/// </summary>
	public void StopSpin()
	{
		TriggerStop = true;
	}

	public void ToggleSpinning(object sender)
	{
		Spinning = !Spinning;
	}

	/// <summary>
	/// Moves all three parts from their rest slots to NudgeDist above them at NudgeSpeed; only the
	/// bottom part's move calls NudgeDone, so the follow-up runs once. Serves as the start nudge
	/// when spinning down and the stop overshoot when spinning up.
	/// </summary>
	public void NudgeUp(object sender)
	{
		Vector3 TopTarget = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height + NudgeDist);
		Vector3 MidTarget = new Vector3(PartMid.StripTransform.anchoredPosition.x, 0 + NudgeDist);
		Vector3 BottomTarget = new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height + NudgeDist);
		
		EnumeratorManager.instance.AddMoveRectTransform(PartTop.StripTransform, new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height), TopTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartMid.StripTransform, new Vector3(PartMid.StripTransform.anchoredPosition.x, 0), MidTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartBottom.StripTransform, new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height), BottomTarget, NudgeSpeed, false, false, false, NudgeDone);
	}

	/// <summary>
	/// Mirror of NudgeUp, moving NudgeDist below the rest slots: the start nudge for spinning up
	/// and the overshoot for spinning down.
	/// </summary>
	public void NudgeDown(object sender)
	{
		Vector3 TopTarget = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height - NudgeDist);
		Vector3 MidTarget = new Vector3(PartMid.StripTransform.anchoredPosition.x, 0 - NudgeDist);
		Vector3 BottomTarget = new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height - NudgeDist);

		EnumeratorManager.instance.AddMoveRectTransform(PartTop.StripTransform, new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height), TopTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartMid.StripTransform, new Vector3(PartMid.StripTransform.anchoredPosition.x, 0), MidTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartBottom.StripTransform, new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height), BottomTarget, NudgeSpeed, false, false, false, NudgeDone);
	}

	/// <summary>
	/// Shared completion for both nudges, told apart by Stopping: after a stop it plays the
	/// reel-stop sound and returns to rest; after a start it sets Spinning, plays the start sound
	/// and starts the next reel.
	/// </summary>
	public void NudgeDone(object sender)
	{
		if (Stopping)
		{
			Stopping = false;
			SoundController.instance.ReelStop(ReelIndex);
			ReturnToDefault(null);
		}else{
			ToggleSpinning(null);
			SoundController.instance.ReelStart(ReelIndex);

			if (ChainStrip != null)
			{
				ChainStrip.StartSpin();
			}
		}
	}

	/// <summary>
	/// Brings the parts back after the stop overshoot; for each part the start and target passed
	/// are both its rest slot, and no completion callback follows.
	/// </summary>
	public void ReturnToDefault(object sender)
	{
		Vector3 TopTarget = new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height);
		Vector3 MidTarget = new Vector3(PartMid.StripTransform.anchoredPosition.x, 0);
		Vector3 BottomTarget = new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height);
		
		EnumeratorManager.instance.AddMoveRectTransform(PartTop.StripTransform, new Vector3(PartTop.StripTransform.anchoredPosition.x, PartTop.StripTransform.rect.height), TopTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartMid.StripTransform, new Vector3(PartMid.StripTransform.anchoredPosition.x, 0), MidTarget, NudgeSpeed, false, false, false, null);
		EnumeratorManager.instance.AddMoveRectTransform(PartBottom.StripTransform, new Vector3(PartBottom.StripTransform.anchoredPosition.x, -PartBottom.StripTransform.rect.height), BottomTarget, NudgeSpeed, false, false, false, null);
	}

	/// <summary>
	/// Clears the stop state left from the previous spin, then after StartDelay nudges downward,
	/// against the upward spin; PartTop is passed as the owner of the delayed call.
	/// </summary>
	public void StartSpinUp()
	{
		Stopping = false;
		Stopped = false;
		TriggerStop = false;
		EnumeratorManager.instance.AddDelayCallback(PartTop, StartDelay, NudgeDown);
	}

	public void StartSpinDown()
	{
		Stopping = false;
		Stopped = false;
		TriggerStop = false;
		EnumeratorManager.instance.AddDelayCallback(PartTop, StartDelay, NudgeUp);
	}

	/// <summary>
	/// Called directly or by the previous reel in the chain; SpinUp picks the direction.
	/// </summary>
	public void StartSpin()
	{
		if (SpinUp)
		{
			StartSpinUp();
		}else{
			StartSpinDown();
		}
	}

	/// <summary>
	/// Runs only while stopped, on every middle symbol; Symbol itself spreads the animation to
	/// matching neighbours.
	/// </summary>
	public void TouchAnim()
	{
		if (!Spinning)
		{
			for (int i = 0; i < PartMid.StripSymbols.Length; i++)
			{
				PartMid.StripSymbols[i].TouchAnim();
			}
		}
	}

	public void WinAnim()
	{
		if (!Spinning)
		{
			for (int i = 0; i < PartMid.StripSymbols.Length; i++)
			{
				PartMid.StripSymbols[i].WinAnim();
			}
		}
	}

	public void AppearAnim()
	{
		if (!Spinning)
		{
			for (int i = 0; i < PartMid.StripSymbols.Length; i++)
			{
				PartMid.StripSymbols[i].AppearAnim();
			}
		}
	}
}
