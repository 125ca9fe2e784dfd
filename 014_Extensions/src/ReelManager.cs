/*
 * Lays out the slot reels from each ReelSetup's symbol list, sizes them to fit the display, and
 * runs the spin and stop sequences as coroutines. StartSpin launches StartReelSpin, which releases
 * the reels one by one via ReelsSpinEnd, and Spin, which moves the released reels each fixed
 * update until none report movement, then updates balance and win and hands over to
 * PaylineManager. Stop and EmergencyStop wait until StartingSpin clears, which takes one
 * SpinUpToSpeed call per reel, then stop the reels in order with a SpinStartDelay gap between
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class ReelManager : MonoBehaviour {

	public static ReelManager instance;

	[Header("Settings")]
	public int DisplayHeight = 3;
	/// <summary>
	/// Compared with the Symbol id of a displayed symbol's acting sprite, not with an array
	/// position.
	/// </summary>
	public int ScatterSymbol = 12;
	public int WildSymbol = 13;
	public float SpinSpeed = 3;
	public float AnimationFPS = 3;
	public float WindReelDelayBase = 1;

	[HideInInspector]
	public bool Spinning = false;

	[HideInInspector]
	public bool AutospinOn = false;
	bool StartingSpin = false;
	/// <summary>
	/// Counts reels still to report reaching speed; Spin sets it to the reel count and
	/// SpinUpToSpeed counts it down.
	/// </summary>
	int ReelsUpToSpeed = 0;
	/// <summary>
	/// Number of reels released so far; Spin moves only reels with a lower index.
	/// </summary>
	int ReelsSpinEnd = 0;

	/// <summary>
	/// The border frame reaches BorderWidth / 2 beyond the mask on each side.
	/// </summary>
	const float BorderWidth = 128;

	public ReelSetup[] Reels;

	[Header("Placeholders")]
	public RectTransform Display;
	public RectTransform DisplayMask;
	public RectTransform ReelContainer;
	public RectTransform Border;

	[Header("Prefabs")]
	public GameObject ReelPrefab;
	public GameObject SymbolPrefab;

	[Header("Symbols")]
	public SymbolSprite[] SymbolSprites;

	[Header("Spin")]
	public RectTransform SpinArrow;
	public Color SpinDisabled;
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		GetBlockSize();

		//Instantiate Reels
		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			GameObject ReelObject = Instantiate(ReelPrefab);
			ReelInstance ReelInstance = ReelObject.GetComponent<ReelInstance>();
			// The instance is linked before any symbol is added, because AddSymbol writes into the
			// linked instance.
			Reels[Reel].SetReelInstance(ReelInstance);
			ReelInstance.SetParent(ReelContainer, Reel);

			for (int Row = 0; Row < Reels[Reel].Symbols.Length; Row++) {
                GameObject SymbolObject = Instantiate(SymbolPrefab);
                // SymbolSprites is indexed by position here, so each symbol id must equal the
                // position of its entry in that array.
                Reels[Reel].AddSymbol(SymbolObject, SymbolSprites[Reels[Reel].Symbols[Row]], Reels[Reel].Symbols[Row], Row, Reel);	
			}
		}

		ConfigureScreen();
	}


	//FOR MANAGING SCREEN SIZE AND RESOLUTION
	public void ConfigureScreen() {
		GetBlockSize();

   		// Worked case: a 1200x600 display, 5 reels and DisplayHeight 3 give blocks of min(240,
   		// 200) = 200, leaving 200 spare width, so the mask is inset 100 on the left and right and
   		// 0 vertically.
   		float remainingWidth = Display.rect.width - Common.BlockSize * Reels.Length;
   		float remainingHeight = Display.rect.height - Common.BlockSize * DisplayHeight;

   		DisplayMask.offsetMin = new Vector2(remainingWidth / 2, remainingHeight / 2);
        DisplayMask.offsetMax = new Vector2(-remainingWidth / 2, -remainingHeight / 2);

        Border.offsetMin = new Vector2(remainingWidth / 2 - BorderWidth / 2, remainingHeight / 2 - BorderWidth / 2);
        Border.offsetMax = new Vector2(-remainingWidth / 2 + BorderWidth / 2, -remainingHeight / 2 + BorderWidth / 2);

        Common.ReelYBottomCutoff = DisplayMask.position.y;
        Common.ReelYTopCutoff = DisplayMask.position.y + DisplayMask.rect.height;

        float height = 0;

        for (int Reel = 0; Reel < Reels.Length; Reel++) {
        	// Reel i receives i * BlockSize, e.g. 0, 200, 400 with 200-pixel blocks.
        	Reels[Reel].Instance.SetSize(height);
        	height += Common.BlockSize;
        }
	}

	void GetBlockSize() {
		float blockWidth = Display.rect.width / Reels.Length;
        float blockHeight = Display.rect.height / DisplayHeight;

        // The smaller of the two fits keeps blocks square and the whole grid inside Display.
        Common.BlockSize = Mathf.Min(blockWidth, blockHeight);
	}

	//FOR MANAGING SPIN
	public void StartSpin() {
		if (Spinning) {
			return;
		}

		SoundController.instance.StartSpinLoop();

		UIController.instance.DisableSpin();
		Spinning = true;

		// StartReelSpin is started first, and it runs to its first yield immediately, so
		// ReelsSpinEnd is already 1 when Spin makes its first pass; otherwise that pass would move
		// no reel and the loop would end at once.
		StartCoroutine("StartReelSpin");
		StartCoroutine("Spin");

		// The condition is checked again on each step, so the arrow keeps turning while autospin
		// is on even between spins.
		EnumeratorManager.instance.AddRotateRectTransformWhile(SpinArrow, () => { return Spinning || AutospinOn; }, new Vector3(0.0f, 0.0f, -SpinSpeed));
	}

	IEnumerator StartReelSpin() {
		ReelsSpinEnd = 0;
		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			ReelsSpinEnd++;
			yield return new WaitForSeconds(Common.SpinStartDelay);
		}
	}

	IEnumerator Spin() {
		StartingSpin = true;
		ReelsUpToSpeed = Reels.Length;

		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			Reels[Reel].Instance.ResetSpin();
		}

		bool MoveDone;

		do {
			MoveDone = false;
			for (int Reel = 0; Reel < ReelsSpinEnd; Reel++) {
				if (Reels[Reel].Instance.MoveReel() == true) {
					MoveDone = true;
				}
			}
			// Waits only while some reel still moves, so the results are shown in the same step as
			// the last reel settles.
			if (MoveDone) {
				yield return new WaitForFixedUpdate();
			}
		} while (MoveDone);

		UIController.instance.SetBalance(Common.BalanceWithoutBonusGame);
		SoundController.instance.ResetWinIncremental();
		UIController.instance.SetWin(Common.TotalNormalWinnings);

		PaylineManager.instance.PlayingActions = true;
		PaylineManager.instance.PlayActions();
	}


	//GETTERS
	public SymbolInstance[] GetDisplaySymbols(int Reel) {
		return Reels[Reel].Instance.GetDisplaySymbols();
	}

	public List<SymbolInstance> GetScatterSymbols() {
		List<SymbolInstance> ScatterSymbols = new List<SymbolInstance>();

		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			SymbolInstance[] Symbols = Reels[Reel].Instance.GetDisplaySymbols();
			for (int Row = 0; Row < Symbols.Length; Row++) {
				if (Symbols[Row] == null) {
					print("Error1");
				}
				if (Symbols[Row].ActingSymbolSprite == null) {
					print("Error2");
				}
				// Relies on the acting sprite being set for every displayed symbol by the time
				// this is called.
				if (Symbols[Row].ActingSymbolSprite.Symbol == ScatterSymbol) {
					ScatterSymbols.Add(Symbols[Row]);
				}
			}
		}

		if (ScatterSymbols.Count == 0) {
			throw new Exception("This shouldn't happen. Remember to set up the reel symbols.");
		}
		else {
			return ScatterSymbols;
		}		
	}

	/// <summary>
	/// Searches by the Symbol field, unlike Start and StopSpin, which index SymbolSprites by
	/// position.
	/// </summary>
	public Sprite GetSymbolSprite(int symbol) {
		for (int Sprite = 0; Sprite < SymbolSprites.Length; Sprite++) {
			if (SymbolSprites[Sprite].Symbol == symbol) {
				return SymbolSprites[Sprite].Sprite;
			}
		}
		return null;
	}

	//STOPPING FUNCTIONS
	public void EmergencyStop() {
		StartCoroutine("EmergencyStopSpin");
	}

	public void Stop(SlotRow[] Rows) {
		this.Rows = Rows;
		StartCoroutine("StopSpin");
	}

	public void SpinUpToSpeed() {
		// Once every reel has reported, StopSpin and EmergencyStopSpin may proceed.
		ReelsUpToSpeed--;
		if (ReelsUpToSpeed == 0) {
			StartingSpin = false;
		}
	}

	[HideInInspector]
	public SlotRow[] Rows;
	IEnumerator StopSpin() {
		while (StartingSpin) {
			yield return new WaitForSeconds(0.1f);
		}

		List<SymbolSprite> DisplaySprites;
		bool lastReel;

		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			DisplaySprites = new List<SymbolSprite>();
			for (int i = 0; i < Rows[Reel].RowItems.Count; i++) {
				// RowItems values are used as positions in SymbolSprites, with one list per reel
				// indexed by reel number.
				DisplaySprites.Add(SymbolSprites[Rows[Reel].RowItems[i]]);
			}
			lastReel = (Reel == (Reels.Length - 1) ? true : false);
			// Only the final reel is flagged as last.
			Reels[Reel].Instance.SetStop(lastReel, DisplaySprites);
			yield return new WaitForSeconds(Common.SpinStartDelay);

		}
	}

	IEnumerator EmergencyStopSpin() {
		// Polls every fixed update, where StopSpin polls every 0.1 seconds.
		while (StartingSpin) {
			yield return new WaitForFixedUpdate();
		}

		bool lastReel;

		for (int Reel = 0; Reel < Reels.Length; Reel++) {
			lastReel = (Reel == (Reels.Length - 1) ? true : false);
			Reels[Reel].Instance.EmergencyStop(lastReel);
			yield return new WaitForSeconds(Common.SpinStartDelay);
		}
	}
}

[Serializable]
public class ReelSetup {
	/// <summary>
	/// Symbol ids for this reel, one per row in order; the count sets how many symbol objects Start
	/// creates.
	/// </summary>
	public int[] Symbols;

	[HideInInspector]
	public ReelInstance Instance;

	public void AddSymbol(GameObject Symbol, SymbolSprite Sprite, int SymbolType, int Row, int Column) {
		SymbolInstance SymbolInstance = Symbol.GetComponent<SymbolInstance>();
		Instance.SymbolInstances.Add(SymbolInstance);

		SymbolInstance.SetSprite(Sprite, SymbolType, Row, Column);
		SymbolInstance.SetParent(Instance.ReelTransform);
	}

	public void SetReelInstance(ReelInstance Instance) {
		this.Instance = Instance;
	}
}
