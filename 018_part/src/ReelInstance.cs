/*
 * Scrolls one reel column: MoveReel advances Percentage, the offset as a fraction of the full reel
 * height, and moves the container down by that much while it returns true. BalanceReel recycles
 * symbols by moving the lowest one above the highest once it drops below the cutoff, so a finite
 * list looks endless. SetStop or EmergencyStop set TargetPercentage, the remaining travel, and the
 * stop curve then slows the reel to rest. GetIndex and GetDisplaySymbols combine both values to
 * report which symbols will be visible once the reel stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ReelInstance : MonoBehaviour {
	public Transform ReelTransform;

	public RectTransform ReelRectTransform;

	public int ReelPos;

	[HideInInspector]
	public List<SymbolInstance> SymbolInstances;

	bool Spinning = false;
	bool Stopping = false;

	float TargetPercentage = 0f;
	float Percentage;
	float StopMultiplier = 1;
	float PercPerBlock;
	float ReelHeight;

	float SinceStartTime = 0;
	float StartMultiplier = 1;
	bool StopReelSound;
	bool StopPlayed;

	bool SpeedUpSent;

	public void SetParent(Transform Parent, int ReelPos) {
		ReelTransform.SetParent(Parent);
		// SetParent keeps world scale by default, so scale is reset.
		ReelTransform.localScale = new Vector3(1, 1, 1);
		this.ReelPos = ReelPos;
	}

	/// <summary>
	/// Lays out symbols top-down one BlockSize apart and keeps the current Percentage. PercPerBlock
	/// reduces to 1/count: 20 symbols give 0.05.
	/// </summary>
	public void SetSize(float x) {
		ReelRectTransform.sizeDelta = new Vector2(Common.BlockSize, 0);
		ReelHeight = Common.BlockSize * SymbolInstances.Count;
		PercPerBlock = (ReelHeight / SymbolInstances.Count) / ReelHeight;

		float ypos = -ReelHeight * Percentage;
		ReelRectTransform.anchoredPosition3D = new Vector3(x, ypos, 0);

		float yPos = 0;
		for (int i = 0; i < SymbolInstances.Count; i++) {
			SymbolInstances[i].SetSize(yPos);
			yPos -= Common.BlockSize;
		}

		BalanceReel();
	}

	public bool WindReel = false;
	public int WindPos = 0;
	/// <summary>
	/// WindPos multiplies the extra delay in CheckWind; WindReel is cleared when the reel stops.
	/// </summary>
	public void SetWindReel(int Pos) {
		WindPos = Pos;
		WindReel = true;
	}

	/// <summary>
	/// Coroutine that delays a wind reel by WindReelDelayBase times WindPos (0.5 and 2 give 1
	/// second). With wind sound, spin pitch ramps linearly from 1 to WindPitch during the wait.
	/// </summary>
	public IEnumerator CheckWind() {
		if (WindReel) {
			float time = Time.time;
			float add = ReelManager.instance.WindReelDelayBase * WindPos;
			float target = time + add;

			if (SoundController.instance.ShouldWindSpinSound) {
				while (Time.time < target) {
					float lerp = 1 + (Mathf.InverseLerp(time, target, Time.time) * (SoundController.instance.WindPitch - 1));
					SoundController.instance.SetSpinPitch(lerp);
					yield return new WaitForFixedUpdate();
				}

				SoundController.instance.SpinWinded = true;
			}
			else {
				yield return new WaitForSeconds(add);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Lowest symbol by world y; TopSymbol is the highest, with the later index winning ties.
	/// </summary>
	SymbolInstance BottomSymbol {
		get {
			int Index = -1;
			float Closest = float.PositiveInfinity;
			for (int i = 0; i < SymbolInstances.Count; i++) {
				if (SymbolInstances[i].SymbolRectTransform.position.y < Closest) {
					Index = i;
					Closest = SymbolInstances[i].SymbolRectTransform.position.y;
				}
			}

			return SymbolInstances[Index];
		}
	}

	SymbolInstance TopSymbol {
		get {
			int Index = -1;
			float Closest = float.NegativeInfinity;
			for (int i = 0; i < SymbolInstances.Count; i++) {
				if (SymbolInstances[i].SymbolRectTransform.position.y >= Closest) {
					Index = i;
					Closest = SymbolInstances[i].SymbolRectTransform.position.y;
				}
			}

			return SymbolInstances[Index];
		}
	}

	/// <summary>
	/// Prepares a new spin: restarts the start curve and the speed-up notice and restores the full
	/// stop multiplier.
	/// </summary>
	public void ResetSpin() {
		SinceStartTime = 0;
		SpeedUpSent = false;

		StopMultiplier = 1;
		Spinning = true;
		StopPlayed = false;
	}

	/// <summary>
	/// Stops without block snapping: remaining travel is set to the stop curve's start distance, so
	/// slowing begins at once.
	/// </summary>
	public void EmergencyStop(bool StopReelSound) {
		this.StopReelSound = StopReelSound;
		TargetPercentage = Common.ReelStartStopDistance;
		Stopping = true;
	}

	/// <summary>
	/// Row expected at the top of the display once the remaining travel is done. With 20 symbols,
	/// Percentage 0.3 and TargetPercentage 0.2 give 1 - 0.5 = 0.5, row 10; a negative result wraps
	/// by one turn.
	/// </summary>
	public int GetIndex() {
		float RelativePerc = 1 - (TargetPercentage + Percentage);
		if(RelativePerc < 0) {
			RelativePerc++;
		}
		return Convert.ToInt32(RelativePerc * SymbolInstances.Count);
	}

	/// <summary>
	/// Rounds Percentage to a whole block: with 20 symbols, 0.323 gives 6.46, then 6, then 0.3.
	/// </summary>
	public float GetSnappedPercentage() {
		int FlatPerc = Convert.ToInt32(Percentage * SymbolInstances.Count);

		return FlatPerc / (float)SymbolInstances.Count;
	}

	public void SetStop(bool StopReelSound, List<SymbolSprite> SymbolSprites) {
		this.StopReelSound = StopReelSound;

		int DisplayHeight = ReelManager.instance.DisplayHeight;

		// Travel is DisplayHeight + 1 blocks minus the offset from the nearest block, so the reel
		// stops on a block edge. With 20 symbols, DisplayHeight 3 and Percentage 0.323: 0.2 -
		// 0.023 = 0.177, ending at 0.5, block 10.
		float Difference = Percentage - GetSnappedPercentage();
		TargetPercentage = (PercPerBlock * (DisplayHeight + 1)) - Difference;

		// Must follow the TargetPercentage update, since GetIndex uses it; the symbols that will
		// rest in view get the result sprites.
		SymbolInstance[] Symbols = GetDisplaySymbols();
		for (int i = 0; i < Symbols.Length; i++) {
			Symbols[i].SetActingSprite(SymbolSprites[i]);
		}

		Stopping = true;
	}

	public SymbolInstance[] GetDisplaySymbols() {
		int DisplayHeight = ReelManager.instance.DisplayHeight;
		SymbolInstance[] Display = new SymbolInstance[DisplayHeight];

		int Index = GetIndex();
		int c = 0;
		// Rows past the end wrap once to the start.
		for (int i = Index; i < Index + DisplayHeight; i++) {
			int RelativeIndex = i;
			if(RelativeIndex > SymbolInstances.Count - 1) {
				RelativeIndex -= SymbolInstances.Count;
			}
			Display[c] = GetSymbol(RelativeIndex);
			c++;
		}

		return Display;
	}

	/// <summary>
	/// Advances one step; returns false when not spinning or on the step the reel comes to rest.
	/// </summary>
	public bool MoveReel() {
		if (!Spinning) { return false; }

		StartMultiplier = Common.ReelStartSpeed.Evaluate(SinceStartTime);

		float MoveAmount = Common.ReelSpinSpeed * StopMultiplier * StartMultiplier;

		if (Stopping) {
			// Clamped so the reel never overshoots its target.
			if(TargetPercentage - MoveAmount < 0) {
				MoveAmount = TargetPercentage;
			}
		}

		Percentage += MoveAmount;
		SinceStartTime += Time.deltaTime;

		// Wrapping Percentage moves the container up by ReelHeight, so symbols move down by the
		// same amount to stay in place.
		if (Percentage > 1) {
			Percentage--;
			for (int i = 0; i < SymbolInstances.Count; i++) {
				SymbolInstances[i].SymbolRectTransform.anchoredPosition = new Vector2(0, SymbolInstances[i].SymbolRectTransform.anchoredPosition.y - ReelHeight);
			}
		}
		// Once per spin, after ReelStartTime: sprites are reset and the manager is told the reel
		// is at speed.
		if (!SpeedUpSent && SinceStartTime > Common.ReelStartTime) {
			for (int i = 0; i < SymbolInstances.Count; i++) {
				SymbolInstances[i].ResetSprite();
			}
			SpeedUpSent = true;
			ReelManager.instance.SpinUpToSpeed();
		}

		if (Stopping) {
			TargetPercentage -= MoveAmount;

			// Inside the stop distance, speed follows ReelStopSpeed at the remaining travel; the
			// stop sound plays at 0.15 and the reel halts at 0.001.
			if (TargetPercentage < Common.ReelStartStopDistance) {
				StopMultiplier = Common.ReelStopSpeed.Evaluate(TargetPercentage);

				if (StopReelSound) {
					SoundController.instance.SetSpinPitch(StopMultiplier);
				}

				if (StopMultiplier <= 0.15f && !StopPlayed) {
					StopPlayed = true;
					SoundController.instance.ReelStop(ReelPos);
				}

				if (StopMultiplier <= 0.001f) {
					if (StopReelSound) {
						SoundController.instance.StopSpinLoop();
					}
					Spinning = false;
					Stopping = false;
					WindReel = false;
					return false;
				}
			}
		}

		float MovePos = ReelHeight * Percentage;
		ReelRectTransform.anchoredPosition = new Vector3(ReelRectTransform.anchoredPosition.x, -MovePos);

		BalanceReel();
		return true;
	}

	/// <summary>
	/// Linear search by Row; null if no symbol has that row.
	/// </summary>
	public SymbolInstance GetSymbol(int Index) {
		for(int i = 0; i < SymbolInstances.Count; i++) {
			if(SymbolInstances[i].Row == Index) {
				return SymbolInstances[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Repeats until the lowest symbol is above ReelYBottomCutoff, each pass putting it one
	/// BlockSize above the highest.
	/// </summary>
	void BalanceReel() {
		while(BottomSymbol.SymbolRectTransform.position.y < Common.ReelYBottomCutoff) {
			SymbolInstance TSymbol = TopSymbol;
			BottomSymbol.SymbolRectTransform.anchoredPosition = new Vector2(0, TSymbol.SymbolRectTransform.anchoredPosition.y + Common.BlockSize);
		}
	}
}
