/*
 * Drives the spin button from press and release flags each frame. Holding fills a circular
 * indicator over AutoSpinDelay seconds and, once full, turns on autospin. A release before that
 * starts one spin; with autospin on, a new spin starts whenever the last cycle and the big-win
 * animation are done, until another press stops it. StartSpin resets the win text, starts the
 * first strip and asks the server to spin; DoneSpinning allows the next one.
 */
using UnityEngine;

public class SpinButton : MonoBehaviour {

	public static SpinButton Instance;
	public SpinStrip FirstStrip;
	public float AutoSpinDelay = 2;
	public bool AutoSpinEngaged = false;
	public bool AutospinStopPress = false;
	float CurrentLevel = 0;
	public bool SpinCycleActive = false;
	public bool Spinning = false;
	public bool ButtonDown = false;
	bool Clicked = false;
	public bool ButtonReleased = false;
	public float ElapsedTime = 0;
	public GameObject AutoSpinIndicator;
	float CurrentAngle = 0;
	float LastAngle = 0;
	// Use this for initialization
	void Start () {
		Instance = this;
	}

	// Update is called once per frame
	void Update () {
		// CurrentLevel is kept from the hold, so a hold shorter than AutoSpinDelay cancels
		// autospin; while autospin runs ButtonReleased stays set, so this branch fires every
		// frame.
		if (ButtonReleased && !ButtonDown)
		{
			Clicked = false;
			if (CurrentLevel < 1)
			{
				AutoSpinEngaged = false;
			}
			if (AutoSpinIndicator.activeSelf)
			{
				AutoSpinIndicator.SetActive(false);
			}
			if (AutoSpinEngaged)
			{
				if (!SpinCycleActive && !BigWin.Instance.IsAnimating)
				{
					StartSpin();
				}
			}
			else
			{
				// A press that stopped autospin is swallowed here instead of starting a spin.
				if (!AutospinStopPress)
				{
					ButtonReleased = false;
					StartSpin();
				}
				else
				{
					ButtonReleased = false;
					AutospinStopPress = false;
				}
			}

		}
		if (ButtonDown)
		{
            // Counted on every frame the button is held, not once per press.
            StatTracker.instance.AddIntStat ("ROR_Spin", 1);

			if (!Clicked)
			{
				Clicked = true;
				SoundController.instance.Click();
			}
			if (AutoSpinEngaged)
			{
				AutospinStopPress = true;
			}

			if (!AutoSpinIndicator.activeSelf)
			{
				AutoSpinIndicator.SetActive(true);
			}
			ElapsedTime += Time.deltaTime;

			// e.g. with AutoSpinDelay 2 and ElapsedTime 1, the level is 0.5 and the indicator has
			// turned 180 degrees.
			CurrentLevel = ElapsedTime / AutoSpinDelay;
			if (!AutoSpinEngaged)
			{
				if (CurrentLevel >= 1)
				{
					CurrentLevel = 1;
					AutoSpinEngaged = true;
					SoundController.instance.AutospinOn();
				}
			}
			if (CurrentLevel > 1)
			{
				CurrentLevel = 1;
			}
			LastAngle = CurrentAngle;
			CurrentAngle = CurrentLevel * 360;
			// Turns only by the change since the last frame, so the total turn equals CurrentLevel
			// times 360.
			AutoSpinIndicator.transform.Rotate(new Vector3(0, 0, -(CurrentAngle-LastAngle)));
		}
	}
	public void StartSpin()
	{
		// Ignored while spinning or with a bonus pending; it also returns early whenever
		// AdController.Bet() returns true.
		if (!Spinning && ! GameController.instance.HasBonus)
		{
			if (AdController.Bet ()) 
			{
				return;
			}

			Spinning = true;
			Debug.Log(SpinCycleActive);
			WinController.Instance.CancelCycle();
            SpinCycleActive = true;
            FirstStrip.StartSpin();
			WinText.Instance.TargetText.text = "0.00";
            BetText.Instance.UpdateBet();
            ServerInteractionAsync.instance.Spin();
        }
	}
	public void StopSpin()
	{
		FirstStrip.StopSpin();
	}
	public void DoneSpinning()
	{
		Spinning = false;
	}
}
