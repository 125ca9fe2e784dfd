/*
 * Animates one reel symbol as repeated z rotations queued on EnumeratorManager. After each pass,
 * TriggerAnimDone sets AnimDone and swaps the sprite, and Update then queues another pass, or
 * parks the symbol in IsLimbo once StopTrigger has been called. StopSpin runs a stop rotation and
 * then a nudge, after which StopUpdate marks the symbol settled.
 */
using UnityEngine;

public class SymbolSpin : MonoBehaviour 
{
	public float StartDelay;
	private bool TriggerStop = false;
	public bool IsSpinning = false;
	public bool AnimDone = true;
	public bool TriggerClick = false;
	public bool IsLimbo = false;
	public int SymbolRow;
	public int SymbolCol;
	public bool SpinSequenceDone = true;
	public DeviceOrientation PreviousOrientation = DeviceOrientation.Portrait;

	//Fix applied for rotation issues on device.
	//New made up angles is calculated so symbols fall as expected
	public int Offset = 0;

	private DeviceOrientation CurrentRotation;

	private DeviceOrientation GetRotation()
	{
		return Input.deviceOrientation;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (IsSpinning == true && AnimDone == true)
		{
			if (TriggerStop == true)
			{
				IsLimbo = true;
			}
			else
			{
				ContinueSpin();
			}
		}
	}

	//Spin symbol
	public void SpinSymbol()
	{
		// All flags are reset, so a symbol left in limbo or stopped by an earlier spin can spin
		// again; this first pass starts from 0 rather than ReelUpperAngle.
		SpinSequenceDone = false;
		AnimDone = false;
		IsSpinning = true;
		TriggerStop = false;
		IsLimbo = false;

		EnumeratorManager.instance.AddWaitBeforeExecute(StartDelay);
		TargetedEvent evt = new TargetedEvent();
		evt.AddListener(TriggerAnimDone);
		EnumeratorManager.instance.AddRotateTransform(
			transform, 
			new Vector3(0, 0, 0),
			new Vector3(0, 0, Common.ReelLowerAngle + Offset),
			Common.SpinSpeed, false, true, true, evt);
	}

	//Continue spinning if not stopping
	public void ContinueSpin()
	{
		AnimDone = false;
		TargetedEvent evt = new TargetedEvent();
		evt.AddListener(TriggerAnimDone);
		EnumeratorManager.instance.AddRotateTransform(
			transform, 
			new Vector3(0, 0, Common.ReelUpperAngle + Offset),
			new Vector3(0, 0, Common.ReelLowerAngle + Offset),
			Common.SpinSpeed, false, true, false, evt);
	}

	//Stop spinning
	public void StopSpin()
	{
		// Clearing AnimDone keeps Update from queuing another pass; the stop ends in NudgeSymbol,
		// not TriggerAnimDone, so AnimDone stays false until StopUpdate.
		AnimDone = false;

		TargetedEvent evt = new TargetedEvent();
		evt.AddListener(NudgeSymbol);
		EnumeratorManager.instance.AddWaitBeforeExecute(StartDelay);
		EnumeratorManager.instance.AddRotateTransform(
			transform, 
			new Vector3(0, 0, Common.ReelUpperAngle + Offset),
			new Vector3(0, 0, Common.ReelStopAngle + Offset),
			Common.SpinSpeed, false, true, false, evt);
	}

	public void NudgeSymbol(object obj)
	{
		TargetedEvent evt = new TargetedEvent();
		evt.AddListener(StopUpdate);

		// Only symbols with TriggerClick set make a sound, and it is the scatter sound when
		// GetScatterCount finds any in this column.
		if (TriggerClick == true)
		{
			if (GetScatterCount() > 0)
				SoundController.Instance.PlayScatterStop();
			else
				SoundController.Instance.PlayReelStop();
		}

		EnumeratorManager.instance.AddRotateTransform(
			transform, 
			new Vector3(0, 0, Common.ReelStopAngle + Offset),
			new Vector3(0, 0, Common.ReelNudgeAngle + Offset),
			Common.ReelNudgeSpeed, false, true, false, evt);
	}

	private void TriggerAnimDone(object obj)
	{
		AnimDone = true;

		// The flat index is col * MachineRows + row, e.g. column 2, row 1 with 3 rows gives 7.
		// During the server call the sprite is random from 0 to 12, since the int Random.Range
		// excludes 13; afterwards the Display cell is parsed as a GameSymbols index.
		if (ServerInteraction.IsCalling == false)
		{
			SymbolImageMapper.Instance.SwitchSymbol(
				SymbolCol * GameState.MachineRows + SymbolRow, 
				SymbolTrack.Instance.GameSymbols[int.Parse(GameState.Display[SymbolCol, SymbolRow])]);
		}
		else
		{
			SymbolImageMapper.Instance.SwitchSymbol(
				SymbolCol * GameState.MachineRows + SymbolRow, 
				SymbolTrack.Instance.GameSymbols[UnityEngine.Random.Range(0, 13)]);
		}
	}

	//Get the number of scatters in the current column
	private int GetScatterCount()
	{
		int Count = 0;
		for (int i = 0; i < GameState.MachineRows; i++)
		{
			if (GameState.Display[SymbolCol, i] == "11")
			{
				Count++;
			}
		}

		return Count;
	}

	/// <summary>
	/// With IsSpinning false, Update goes idle, and SpinSequenceDone tells code polling it that the
	/// symbol has settled.
	/// </summary>
	private void StopUpdate(object obj)
	{
		IsSpinning = false;
		AnimDone = true;
		SpinSequenceDone = true;
	}

	//Trigger slow stop
	public void StopTrigger()
	{
		// The current pass still finishes; Update then holds the symbol in IsLimbo until StopSpin
		// or ReadyStop is called.
		TriggerStop = true;
	}

	//Stop spinning when ready
	public void ReadyStop()
	{
		StopSpin();
	}
}
