/*
 * Drives the win presentation of a slot machine: PaylineManager plays a queue of GameActions one
 * at a time, and PaylineSetup draws and fades one payline over the symbols the reels currently
 * display. Each action starts animations and sets actionsToComplete. The payline fade-in reports
 * to ShowWinDone, which after ShowTime starts HideWin, and the fade-out reports to HideWinDone,
 * which plays the next action unless autospin starts a new spin. Big win and Done actions branch
 * off that cycle, and PlayingActions gates it so CheckInterrupt can cut it short. Paylines are
 * bound to their renderers in Awake, before any Show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using System;
using System.Linq;

public class PaylineManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; PaylineSetup.Hide reads AppearSpeed through it.
	/// </summary>
	public static PaylineManager instance;

	public RectTransform RelativeRect;
	public RectTransform PaylineContainer;
	public RectTransform WinNumberContainter;
	public GameObject PaylinePrefab;
	public GameObject WinNumberPrefab;
	public Animator BigWinAnimator;
	/// <summary>
	/// Latest win number made by CreateWinNumber, kept so ChangeCurrency and CheckInterrupt can
	/// reach it; older instances are not tracked.
	/// </summary>
	WinNumber winNumberInstance;

	public float AppearSpeed = 2f;
	public float ShowTime = 1f;

	/// <summary>
	/// Inputs for CalculateBigWinAmount: a multiple of the total bet, never below
	/// BigWinMinimumAmount.
	/// </summary>
	public double BigWinPercentage = 2;
	public double BigWinMinimumAmount = 500;

	public List<PaylineSetup> Paylines = new List<PaylineSetup>();
	public Color ScatterColor;

	private void Awake() {
		instance = this;

		for(int i = 0; i < Paylines.Count; i++) {
			GameObject obj = Instantiate(PaylinePrefab);
			obj.transform.SetParent(PaylineContainer);

			RectTransform rect = obj.GetComponent<RectTransform>();
			// SetParent keeps the world transform by default, so offsets and scale are reset to
			// stretch the line over PaylineContainer.
			rect.offsetMin = Vector2.zero;
			rect.offsetMax = Vector2.zero;
			rect.localScale = new Vector3(1, 1, 1);

			UILineRenderer renderer = obj.GetComponent<UILineRenderer>();

			// Binds setup i to its renderer, so Paylines and the created lines stay matched by
			// index.
			Paylines[i].Instance(this, renderer);
		}
	}

	/// <summary>
	/// Reads the symbols on screen now for the first Amount positions, not the ones cached by the
	/// last Show.
	/// </summary>
	public List<SymbolInstance> GetPaylineSymbols(int Payline, int Amount) {
		return Paylines[Payline].GetSymbolInstances(Amount).ToList();
	}

	public void Show(int Payline, int Amount = 0) {
		Paylines[Payline].Show(Amount);
	}

	public void ConfigureScreen() {
		for(int i = 0; i < Paylines.Count; i++) {
			Paylines[i].ConfigureScreen();
		}
	}

	[HideInInspector]
	public bool PlayingActions;
	public List<GameAction> Actions = new List<GameAction>();
	public GameAction CurrentAction;

	public void SetActions(List<GameAction> Actions) {
		this.Actions = Actions;
	}

	public void ClearActions() {
		Actions = new List<GameAction>();
	}

	/// <summary>
	/// Pops and starts the next action; callers must set PlayingActions first. An empty queue gets
	/// a Done action, so the sequence ends through the Done case.
	/// </summary>
	public void PlayActions() {
		if (!PlayingActions) { return; }

		if(Actions.Count == 0) {
			Actions.Add(GameAction.DoneGameAction());
		}
		CurrentAction = Actions[0];
		Actions.RemoveAt(0);

		switch (CurrentAction.ActionType) {
			case ActionType.TotalWin:
				// One show completion per payline is expected before the shared hide delay starts.
				actionsToComplete = CurrentAction.Paylines.Count;

				for(int i = 0; i < CurrentAction.Paylines.Count; i++) {
					Paylines[CurrentAction.Paylines[i]].Show(0);
				}

				SoundController.instance.AllWin();
				break;

			case ActionType.Win:
				// During autospin, single-line wins are skipped and the next action starts at once
				// by recursion.
				if (ReelManager.instance.AutospinOn) {
					PlayActions();
					break;
				}

				actionsToComplete = 1;

				// Only the first Symbols.Count symbols are highlighted, which is also the count
				// AveragePosition uses to place the win number.
				Paylines[CurrentAction.Paylines[0]].Show(CurrentAction.Symbols.Count);

				Vector2 avgPX = Paylines[CurrentAction.Paylines[0]].AveragePosition(WinNumberContainter);

				CreateWinNumber(CurrentAction.WinAmount, new Vector2(avgPX.x, avgPX.y));

				SoundController.instance.WinIncremental();
				break;

			case ActionType.WinScatter:
				List<SymbolInstance> Symbols = ReelManager.instance.GetScatterSymbols();
				// Stored so HideWin and CheckInterrupt hide the same symbols that were shown.
				CurrentAction.Symbols = Symbols;

				actionsToComplete = Symbols.Count;

				for (int i = 0; i < Symbols.Count; i++) {
					Symbols[i].ShowScatterWin(AppearSpeed, ScatterColor);
				}

				Vector2 avg = AveragePosition(WinNumberContainter, Symbols);

				CreateWinNumber(CurrentAction.WinAmount, new Vector2(avg.x, avg.y));

				SoundController.instance.ScatterWin();
				break;

			case ActionType.BonusGame:
				UIController.instance.ShowBonusGame(CurrentAction.BonusGameWinAmounts);
				break;

			case ActionType.BigWin:
				BigWinAnimator.gameObject.SetActive(true);
				BigWinAnimator.SetTrigger("DisplayWin");
				// Completion comes from the animator instead of actionsToComplete, so
				// ShowBigWinDone continues the queue.
				EnumeratorManager.instance.AddAnimationDoneCallback(BigWinAnimator, "DisplayWin", ShowBigWinDone);
				SoundController.instance.BigWin();
				break;

			case ActionType.Done:
				PlayingActions = false;

				UIController.instance.SetBalance(Common.Balance);
				UIController.instance.SetWin(Common.TotalWin);

				if (AdController.AdReady) {
					AdController.ShowAd();
				}

				// Done ends the sequence; CheckAutospin may start the next spin.
				CheckAutospin();

				break;
		}
	}

	void CreateWinNumber(decimal Amount, Vector2 Position) {
		GameObject obj = Instantiate(WinNumberPrefab);
		obj.transform.SetParent(WinNumberContainter);
		// Scale reset because SetParent keeps world scale; only this newest instance is
		// remembered.
		obj.transform.localScale = new Vector3(1, 1, 1);

		winNumberInstance = obj.GetComponent<WinNumber>();
		winNumberInstance.Show(Amount, Position, ShowTime);
	}

	public void ChangeCurrency() {
		if (winNumberInstance != null) {
			winNumberInstance.ChangeCurrency();
		}
	}

	/// <summary>
	/// Mean of the symbol centers in RelativeRect's space; centers (0,0) and (100,50) give (50,25).
	/// </summary>
	public Vector2 AveragePosition(RectTransform RelativeRect, List<SymbolInstance> Symbols) {
		Vector2 AvgPos = Vector2.zero;
		for (int i = 0; i < Symbols.Count; i++) {
			AvgPos += Symbols[i].GetPosition(Common.Positions.Center, RelativeRect);
		}

		return AvgPos / Symbols.Count;
	}
	
	/// <summary>
	/// Pending show or hide animations of the current action; shared by both phases and reset by
	/// each case that starts a batch.
	/// </summary>
	int actionsToComplete = 0;
	/// <summary>
	/// When the last pending show finishes, waits ShowTime before hiding.
	/// </summary>
	public void ShowWinDone(object obj = null) {
		actionsToComplete--;

		if(actionsToComplete == 0) {
			EnumeratorManager.instance.AddDelayCallback(this, ShowTime, HideWin);
		}
	}

	/// <summary>
	/// Starts the hide phase and re-arms actionsToComplete for HideWinDone; other action types do
	/// nothing here.
	/// </summary>
	void HideWin(object obj = null) {
		switch (CurrentAction.ActionType) {
			case ActionType.TotalWin:
				bool UpdateWinText = true;
				// Strict comparison: with BigWinAmount 600, a total win of exactly 600 is not a
				// big win.
				if(Common.TotalWin > (decimal)BigWinAmount) {
					BigWinAnimator.gameObject.SetActive(true);
					BigWinAnimator.SetTrigger("DisplayWin");
					EnumeratorManager.instance.AddAnimationDoneCallback(BigWinAnimator, "DisplayWin", ShowBigWinDone);
					// With false, Hide fades the lines without calling HidePaylineDone, so the
					// queue resumes from ShowBigWinDone instead of HideWinDone.
					UpdateWinText = false;

					SoundController.instance.BigWin();

					AdController.BigWin();
				}

				actionsToComplete = CurrentAction.Paylines.Count;

				for(int i = 0; i < CurrentAction.Paylines.Count; i++) {
					Paylines[CurrentAction.Paylines[i]].Hide(0, UpdateWinText);
				}
				break;

			case ActionType.Win:
				actionsToComplete = 1;
				Paylines[CurrentAction.Paylines[0]].Hide(CurrentAction.Symbols.Count);
				break;

			case ActionType.WinScatter:
				// Scatter wins turn autospin off before hiding.
				UIController.instance.TurnOffAutospin();

				actionsToComplete = CurrentAction.Symbols.Count;

				for(int i = 0; i < CurrentAction.Symbols.Count; i++) {
					CurrentAction.Symbols[i].HideScatter(AppearSpeed);
				}
				break;
		}
	}

	public decimal BigWinAmount;
	/// <summary>
	/// Example: TotalBet 100 with percentage 2 gives 200, so the 500 minimum applies; TotalBet 300
	/// gives 600. Must run before HideWin compares TotalWin to it.
	/// </summary>
	public void CalculateBigWinAmount() {
		BigWinAmount = Math.Max((decimal)BigWinMinimumAmount, (Common.TotalBet * (decimal)BigWinPercentage));
	}

	public void HideWinDone() {
		// After CheckInterrupt, late hide callbacks are ignored.
		if (!PlayingActions) { return; }

		actionsToComplete--;
		if(actionsToComplete == 0) {
			// If autospin started a new spin, the rest of the queue is not played.
			if (!CheckAutospin()) {
				PlayActions();
			}
		}
	}

	/// <summary>
	/// Continues the queue after the big win animation, then hides the animator.
	/// </summary>
	void ShowBigWinDone(object obj) {
		if(!CheckAutospin()) {
			PlayActions();
		}
		BigWinAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only when it started an autospin spin. Reels are released and spinning enabled
	/// only while no scatter win is still queued and no ad is ready.
	/// </summary>
	bool CheckAutospin() {
		bool ScatterFound = false;
		for(int i = 0; i < Actions.Count; i++) {
			if(Actions[i].ActionType == ActionType.WinScatter) {
				ScatterFound = true;
				break;
			}
		}

		if (!ScatterFound && !AdController.AdReady) {
			ReelManager.instance.Spinning = false;
			UIController.instance.EnableSpin();
			if (ReelManager.instance.AutospinOn) {
				UIController.instance.Spin();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Stops the sequence at once, hiding the win number and the current Win or WinScatter visuals
	/// without animation; other action types only lose PlayingActions.
	/// </summary>
	public void CheckInterrupt() {
		if (PlayingActions) {
			PlayingActions = false;

			if (winNumberInstance != null) {
				winNumberInstance.HideInstant();
			}

			switch (CurrentAction.ActionType) {
				case ActionType.Win:
					Paylines[CurrentAction.Paylines[0]].HideInstant();
					break;

				case ActionType.WinScatter:
					for (int i = 0; i < CurrentAction.Symbols.Count; i++) {
						CurrentAction.Symbols[i].HideInstant();
					}
					break;
			}
		}
	}
}

/// <summary>
/// One payline: YPositions gives, for each position i, the row within
/// ReelManager.GetDisplaySymbols(i). Show caches those symbols and amount for later HideInstant,
/// AveragePosition and ConfigureScreen calls.
/// </summary>
[Serializable]
public class PaylineSetup {
	public int[] YPositions;
	public Color LineColor;
	[HideInInspector]
	public UILineRenderer Line;
	[HideInInspector]
	public PaylineManager Manager;
	[HideInInspector]
	public SymbolInstance[] symbols;
	public bool ColourSymbolOverlay = true;
	/// <summary>
	/// Winning symbol count from the last Show; the line is drawn only from this index on.
	/// </summary>
	int amount;

	public void Show(int Amount) {
		amount = Amount;
		// Starts fully transparent; the fade below raises alpha to 1.
		Line.color = Common.CustomVisibility(Line.color, 0);

		symbols = new SymbolInstance[YPositions.Length];

		for(int i = 0; i < YPositions.Length; i++) {
			SymbolInstance[] Symbols = ReelManager.instance.GetDisplaySymbols(i);
			symbols[i] = Symbols[YPositions[i]];
		}

		// Highlights the leading Amount symbols; TotalWin passes 0, so none are highlighted and
		// the whole line is drawn.
		for(int i = 0; i < Amount; i++) {
			if (ColourSymbolOverlay) {
				symbols[i].ShowWin(Manager.AppearSpeed, LineColor);
			}
			else {
				symbols[i].ShowWin(Manager.AppearSpeed);
			}
		}

		ConfigureScreen();

		// Counts alpha from 0 to 1 through PaylineVisibilityCallback, ending in ShowPaylineDone,
		// which reports to the manager.
		EnumeratorManager.instance.AddCountFloat(Line.gameObject, 0, 1, Manager.AppearSpeed, PaylineVisibilityCallback, ShowPaylineDone);
	}

	/// <summary>
	/// Needs a prior Show with amount above zero; averages only the highlighted symbols.
	/// </summary>
	public Vector2 AveragePosition(RectTransform RelativeRect) {
		Vector2 AvgPos = Vector2.zero;
		for(int i = 0; i < amount; i++) {
			AvgPos += symbols[i].GetPosition(Common.Positions.Center, RelativeRect);
		}

		return AvgPos / amount;
	}

	public void Instance(PaylineManager Manager, UILineRenderer Line) {
		this.Manager = Manager;
		this.Line = Line;
		this.Line.color = LineColor;
	}

	public SymbolInstance[] GetSymbolInstances(int Amount) {
		SymbolInstance[] s = new SymbolInstance[Amount];

		for (int i = 0; i < Amount; i++) {
			SymbolInstance[] Symbols = ReelManager.instance.GetDisplaySymbols(i);
			s[i] = Symbols[YPositions[i]];
		}

		return s;
	}

	/// <summary>
	/// Re-reads display symbols and hides every symbol on the line, winning or not. Fades from the
	/// current alpha, so an unfinished fade-in still ends at 0.
	/// </summary>
	public void Hide(int Amount, bool Callback = true) {
		for(int i = 0; i < YPositions.Length; i++) {
			SymbolInstance[] Symbols = ReelManager.instance.GetDisplaySymbols(i);
			Symbols[YPositions[i]].Hide(Manager.AppearSpeed);
		}

		if (Callback) {
			EnumeratorManager.instance.AddCountFloat(Line.gameObject, Line.color.a, 0, PaylineManager.instance.AppearSpeed, PaylineVisibilityCallback, HidePaylineDone);
		}
		else {
			EnumeratorManager.instance.AddCountFloat(Line.gameObject, Line.color.a, 0, PaylineManager.instance.AppearSpeed, PaylineVisibilityCallback, null);
		}
	}

	/// <summary>
	/// Skips the fade: stops running counters on the line object, then sets alpha 0 directly.
	/// </summary>
	public void HideInstant() {
		for (int i = 0; i < amount; i++) {
			symbols[i].HideInstant();
		}

		EnumeratorManager.instance.StopEnumsOnObject(Line.gameObject);
		Line.color = Common.CustomVisibility(Line.color, 0);
	}

	/// <summary>
	/// Receives the counted value as a float and applies it as alpha.
	/// </summary>
	void PaylineVisibilityCallback(object obj) {
		float a = (float)obj;
		Line.color = Common.CustomVisibility(Line.color, a);
	}

	void ShowPaylineDone(object obj) {
		Manager.ShowWinDone();
	}

	void HidePaylineDone(object obj) {
		Manager.HideWinDone();
	}

	/// <summary>
	/// Rebuilds the polyline in RelativeRect space; does nothing before the first Show. Each symbol
	/// adds an entry point, its center and an exit point, chosen by whether its neighbour sits
	/// higher, lower or level.
	/// </summary>
	public void ConfigureScreen() {
		if(symbols != null) {
			List<Vector2> Positions = new List<Vector2>();

			for (int i = amount; i < symbols.Length; i++) {
				// For i 0 the previous symbol is itself, so the centers match, the level branch
				// runs, and lastVec is then forced to its left middle.
				int LastI = Mathf.Max(i - 1, 0);
				SymbolInstance lastSymbol = symbols[LastI];
				SymbolInstance symbol = symbols[i];

				Vector2 lastVec = Vector3.zero, AddVec = Vector3.zero, currentVec = Vector3.zero, nextVec = Vector3.zero;

				Vector2 lastCenter = lastSymbol.GetPosition(Common.Positions.Center, Manager.RelativeRect);
				Vector2 currentCenter = symbol.GetPosition(Common.Positions.Center, Manager.RelativeRect);

				// Below and Above use a 5 unit tolerance, so centers 3 units apart count as level
				// and use middle edges.
				if (Below(lastCenter, currentCenter)) {
					lastVec = lastSymbol.GetPosition(Common.Positions.BottomRight, Manager.RelativeRect);
					AddVec = symbol.GetPosition(Common.Positions.TopLeft, Manager.RelativeRect);
					currentVec = currentCenter;
				}
				else if (Above(lastCenter, currentCenter)) {
					lastVec = lastSymbol.GetPosition(Common.Positions.TopRight, Manager.RelativeRect);
					AddVec = symbol.GetPosition(Common.Positions.BottomLeft, Manager.RelativeRect);
					currentVec = currentCenter;
				}
				else {
					lastVec = lastSymbol.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
					AddVec = symbol.GetPosition(Common.Positions.MiddleLeft, Manager.RelativeRect);
					currentVec = currentCenter;
				}

				if(i == 0) {
					lastVec = lastSymbol.GetPosition(Common.Positions.MiddleLeft, Manager.RelativeRect);
				}

				// The exit point faces the next symbol; the last symbol exits at its right middle.
				if (i < symbols.Length - 1) {
					SymbolInstance nextSymbol = symbols[i + 1];
					Vector3 nextCenter = nextSymbol.GetPosition(Common.Positions.Center, Manager.RelativeRect);
					if (Below(currentCenter, nextCenter)) {
						nextVec = symbol.GetPosition(Common.Positions.BottomRight, Manager.RelativeRect);
					}
					else if (Above(currentCenter, nextCenter)) {
						nextVec = symbol.GetPosition(Common.Positions.TopRight, Manager.RelativeRect);
					}
					else {
						nextVec = symbol.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
					}
				}
				else {
					nextVec = symbol.GetPosition(Common.Positions.MiddleRight, Manager.RelativeRect);
				}

				// The start point is added once; later points are added only if they differ from
				// the last one, so for i 0 the entry equal to the start is skipped.
				if (Positions.Count == 0) {
					Positions.Add(lastVec);
				}

				if (AddVec != Positions[Positions.Count - 1]) {
					Positions.Add(AddVec);
				}

				if (currentVec != Positions[Positions.Count - 1]) {
					Positions.Add(currentVec);
				}

				if (nextVec != Positions[Positions.Count - 1]) {
					Positions.Add(nextVec);
				}
			}

			Line.Points = Positions.ToArray();
		}
	}

	/// <summary>
	/// True when To is more than 5 units above From; Below mirrors it.
	/// </summary>
	public bool Above(Vector2 From, Vector2 To) {
		float ComparedToFrom = From.y + 5;
		if(To.y > ComparedToFrom) {
			return true;
		}

		return false;
	}

	public bool Below(Vector2 From, Vector2 To) {
		float ComparedToFrom = From.y - 5;
		if (To.y < ComparedToFrom) {
			return true;
		}

		return false;
	}
}
