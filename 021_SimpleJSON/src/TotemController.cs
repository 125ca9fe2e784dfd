/*
 * Runs the totem grid, which has two slot layouts, landscape and portrait, sharing one spawned
 * block object per cell. Spawn and ClearBlocks start staggered EnumeratorManager moves, and their
 * callbacks count down SpawnLeft and ClearLeft. When the last landing is counted, PlayActions
 * plays the queued GameAction results one at a time. Each display path ends in a callback
 * (MoveOutDone, ColoursDone) that calls PlayActions again until ActionsDone hands control back to
 * the HUD. The Falling, Spawning and PlayingActions flags keep Spawn from starting while any of
 * this runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TotemController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; other controllers reach this component through it, so the last instance to run
	/// Awake is the one used.
	/// </summary>
	public static TotemController instance;

	/// <summary>
	/// Index i in BlocksLandscape and BlocksPortrait is the same column, and Blocks at the same
	/// index in both lists are the same cell; SetBlockSymbol, Spawn and ClearBlocks rely on this
	/// pairing.
	/// </summary>
	public List<Column> BlocksLandscape;
	public List<Column> BlocksPortrait;
	public List<Sprite> Symbols;
	public List<PaylineSpline> PaylinesLandscape;
	public List<PaylineSpline> PaylinesPortrait;
	public GameObject BlockPrefab;
	public Color SymbolFadeColour;

	/// <summary>
	/// Grid size used by the loops and by the SpawnLeft/ClearLeft counts; rows are numbered 1..rows
	/// through Block.RowNo, columns 0..columns-1 as list indices.
	/// </summary>
	public int columns = 3;
	public int rows = 5;
	/// <summary>
	/// Landings still to finish after a drop-in; BlockLandAnimDone counts it down and starts the
	/// actions at zero.
	/// </summary>
	private int SpawnLeft = 0;
	/// <summary>
	/// Fall-outs still to finish; ClearBlocksDone counts it down.
	/// </summary>
	private int ClearLeft = 0;
	public float BlockFallSpeed = 5f;
	public float PerBlockDelay = 0.05f;
	public bool Falling = false;
	public bool Spawning = false;
	public bool PlayingActions = false;
	public bool Interrupted = false;
	/// <summary>
	/// While true, Spawn returns without doing anything.
	/// </summary>
	public bool Busy { get { return Falling || Spawning || PlayingActions; }}

	/// <summary>
	/// True from a spawn until the last cleared block has fallen; while set, Spawn clears the old
	/// blocks first.
	/// </summary>
	private bool BlocksSpawned = false;
	/// <summary>
	/// Set when Spawn had to clear first, so that ClearBlocksDone spawns once the last block is
	/// down.
	/// </summary>
	private bool SpawnAfterClear = false;
	public float ShadowSize = 0.6f;
	public float ShowWinTime = 2f;
	public float WinFadeColourSpeed = 1f;
	public float WinAmountSizeLandscape = 1f;
	public float WinAmountSizePortrait = 0.7f;

	/// <summary>
	/// Queue of results; PlayActions always takes index 0.
	/// </summary>
	public List<GameAction> Actions = new List<GameAction>();
	public GameAction CurrentAction;
	
	public GameObject NumberPrefab;
	/// <summary>
	/// Win amount display currently on screen, or null.
	/// </summary>
	Numbers currentNumber = null;

	void Awake()
	{
		instance = this;
		// Runs before the first Spawn, so payline visibility already matches the current
		// orientation.
		ConfigureScreen();

		// Both payline sets report to the same handlers: OnSymbol/OffSymbol mark cells as the line
		// passes them, MoveInDone shows the amount, and MoveOutDone advances the queue.
		foreach (PaylineSpline p in PaylinesLandscape)
		{
			p.OnSymbol += OnSymbol;
			p.OffSymbol += OffSymbol;
			p.MoveInDone += MoveInDone;
			p.MoveOutDone += MoveOutDone;
		}		

		foreach (PaylineSpline p in PaylinesPortrait)
		{
			p.OnSymbol += OnSymbol;
			p.OffSymbol += OffSymbol;
			p.MoveInDone += MoveInDone;
			p.MoveOutDone += MoveOutDone;
		}		

		RandomizeSymbols();
		// Passing true places the blocks at rest without drop moves, so no landings are counted
		// and Spawning is cleared right away.
		Spawn(true);
	}

	private void RandomizeSymbols()
	{
		for (int row = 1; row <= rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				SetBlockSymbol(column, row, Common.RandomBetween(1, 13));
			}
		}
	}

	/// <summary>
	/// The row is found through the landscape block, and the portrait block at the same index gets
	/// the same value; nothing changes if no block in the column has that RowNo.
	/// </summary>
	public void SetBlockSymbol(int column, int row, int symbol)
	{
		for (int i = 0; i < BlocksLandscape[column].Blocks.Count; i ++)
		{
			Block block = BlocksLandscape[column].Blocks[i];
			Block blockportrait = BlocksPortrait[column].Blocks[i];
			
			if (block.RowNo == row)
			{
				block.Symbol = symbol;
				blockportrait.Symbol = symbol;
			}
		}
	}

	/// <summary>
	/// Collects every cell holding symbol 12 in the active layout, scanning row by row from row 1.
	/// </summary>
	public List<SymbolIdentification> GetScatterSymbols()
	{
		List<SymbolIdentification> symbols = new List<SymbolIdentification>();

		for (int row = 1; row <= rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				Block block = GetBlock(column, row);
				if (block.Symbol == 12)
				{
					symbols.Add(block.Identification);
				}
			}
		}

		return symbols;
	}

	/// <summary>
	/// Returns the first count symbol points of a landscape payline; a count larger than that list
	/// throws.
	/// </summary>
	public List<SymbolIdentification> GetPaylineSymbols(int payline, int count)
	{
		List<SymbolIdentification> symbols = new List<SymbolIdentification>();

		for (int i = 0; i < count; i ++)
		{
			symbols.Add(PaylinesLandscape[payline].SymbolsPoints[i]);
		}

		return symbols;
	}

	/// <summary>
	/// Matches on RowNo rather than list position, in whichever layout is active; returns null when
	/// the column has no block with that row.
	/// </summary>
	public Block GetBlock(int column, int row)
	{
		List<Column> Blocks = Common.IsLandscape ? BlocksLandscape : BlocksPortrait;

		List<Block> ColumnBlocks = Blocks[column].Blocks;
		for (int i = 0; i < ColumnBlocks.Count; i ++)
		{
			if (ColumnBlocks[i].RowNo == row)
			{
				return ColumnBlocks[i];
			}
		}
		
		return null;
	}

	public void ConfigureScreen()
	{
		bool IsLandscape = Common.IsLandscape;

		for (int i = 0; i < BlocksLandscape.Count; i ++)
		{
			Column column = IsLandscape ? BlocksLandscape[i] : BlocksPortrait[i];
			
			// Shadows are only touched once blocks exist: the active column's shadow appears
			// instantly at ShadowSize and the other layout's is hidden.
			if (BlocksSpawned)
			{
				column.ShowShadowInstant(ShadowSize);
				
				if (IsLandscape)
				{
					BlocksPortrait[i].HideShadowInstant();
				}
				else
				{
					BlocksLandscape[i].HideShadowInstant();
				}
			}

			for (int x = 0; x < column.Blocks.Count; x ++)
			{
				Block block = column.Blocks[x];
				if (block.SpawnedBlock != null)
				{
					if (Falling)
					{
						block.GoToPosition = block.FallPosition;
						// ClearBlocks detaches falling blocks from both layouts, so no fall is
						// restarted here.
						EnumeratorManager.instance.AddMoveTransformLocal(block.SpawnedBlock.transform, null, block.GoToPosition, BlockFallSpeed, false, false, false, ClearBlocksDone);
					}
					else if (Spawning)
					{
						block.GoToPosition = Vector3.zero;
						// This move replaces a drop still running, so that block keeps its BlockLand;
						// a block that has landed is not landed again.
						EnumeratorManager.instance.AddMoveTransformLocal(block.SpawnedBlock.transform, null, block.GoToPosition, BlockFallSpeed, false, false, false, EnumeratorManager.instance.EnumsOnObject(block.SpawnedBlock.transform) ? BlockLand : (UnityEngine.Events.UnityAction<object>)null);
					}
					else
					{
						block.GoToPosition = Vector3.zero;
					}

					BlockObj blockObj = block.SpawnedBlock.GetComponent<BlockObj>();
					// Sorting order is taken from the active layout's block.
					blockObj.symbol.sortingOrder = block.Layer;

					// Places the shared object directly at its target under the active slot and
					// copies that slot's scale.
					block.SpawnedBlock.transform.parent = block.transform;
					block.SpawnedBlock.transform.localPosition = block.GoToPosition;
					block.SpawnedBlock.transform.localScale = block.transform.localScale;
				}
			}
		}

		// Each payline set is forced hidden while its orientation is not the active one.
		foreach (PaylineSpline p in PaylinesLandscape)
		{
			p.SetHideOverride(!Common.IsLandscape);
		}

		foreach (PaylineSpline p in PaylinesPortrait)
		{
			p.SetHideOverride(Common.IsLandscape);
		}

		SetCurrentAmountPosition();
	}

	/// <summary>
	/// Abandons any queued or running action sequence, drops the current blocks out and hides
	/// paylines still showing.
	/// </summary>
	public void Clear()
	{
		PlayingActions = false;
		Spawning = false;
		Actions.Clear();

		ClearBlocks();

		foreach (PaylineSpline p in PaylinesLandscape)
		{
			if (p.Showing)
			{
				p.Hide();
			}
		}

		foreach (PaylineSpline p in PaylinesPortrait)
		{
			if (p.Showing)
			{
				p.Hide();
			}
		}
	}

	/// <summary>
	/// Drops every spawned block to its FallPosition in row-major order; with 3 columns and
	/// PerBlockDelay 0.05 the first row waits 0, 0.05 and 0.1 s, and the next row starts at 0.15 s.
	/// </summary>
	private void ClearBlocks()
	{
		Falling = true;
		// Expected fall callbacks, 3 * 5 = 15 with the defaults.
		ClearLeft = columns * rows;
		int blocksCount = 0;

		for (int row = 0; row < rows; row ++)
		{
			for (int column = 0; column < columns; column ++)
			{
				Column Scolumn = Common.IsLandscape ? BlocksLandscape[column] : BlocksPortrait[column];
				Scolumn.HideShadow(BlockFallSpeed);

				Block block = GetBlock(column, row + 1);

				if (block.SpawnedBlock != null)
				{
					// The delay grows only for blocks that actually fall, so empty cells leave no
					// gaps in the timing.
					float wait = (blocksCount) * PerBlockDelay;
					EnumeratorManager.instance.AddWaitBeforeExecute(wait);

					block.GoToPosition = block.FallPosition;
					EnumeratorManager.instance.AddMoveTransformLocal(block.SpawnedBlock.transform, null, block.GoToPosition, BlockFallSpeed, false, false, false, ClearBlocksDone);
					// The block is detached from both layouts at once, so later calls see the cell
					// as empty while the object is still falling.
					block.SpawnedBlock = null;
					(Common.IsLandscape ? BlocksPortrait : BlocksLandscape)[column].Blocks[Scolumn.Blocks.IndexOf(block)].SpawnedBlock = null;

					blocksCount ++;
				}
			}
		}

		// With nothing dropped no callback will arrive, so Falling is cleared here instead.
		if (blocksCount == 0)
		{
			Falling = false;
		}
	}

	/// <summary>
	/// Runs once per finished fall; obj is the moved Transform, and its object is handed to
	/// EnumeratorManager for destruction.
	/// </summary>
	private void ClearBlocksDone(object obj)
	{
		ClearLeft --;

		Transform t = (obj as Transform);

		BlockObj blockObj = t.gameObject.GetComponent<BlockObj>();
		EnumeratorManager.instance.AddDestroyWhenPossibleSingle(t.gameObject, blockObj.symbol, 0.1f);

		// Last block down: the grid counts as empty and a deferred Spawn runs now.
		if (ClearLeft == 0)
		{
			BlocksSpawned = false;
			Falling = false;

			if (SpawnAfterClear)
			{
				Spawn();
			}

			SpawnAfterClear = false;
		}
	}

	/// <summary>
	/// AlreadyLanded true builds the grid in place with no drop animation.
	/// </summary>
	public void Spawn(bool AlreadyLanded = false)
	{
		if (Spawning || Falling || PlayingActions)
		{
			return;
		}

		// Existing blocks are cleared first; ClearBlocksDone calls Spawn again after the last one
		// falls.
		if (BlocksSpawned)
		{
			ClearBlocks();
			SpawnAfterClear = true;
			return;
		}

		Spawning = true;
		bool IsLandscape = Common.IsLandscape;

		// One object per cell is created under the active layout's slot and assigned to the
		// matching cell in both layouts.
		for (int i = 0; i < BlocksLandscape.Count; i ++)
		{
			Column column = IsLandscape ? BlocksLandscape[i] : BlocksPortrait[i];
			
			for (int x = 0; x < column.Blocks.Count; x ++)
			{
				Block blockLandscape = BlocksLandscape[i].Blocks[x];
				Block blockPortrait = BlocksPortrait[i].Blocks[x];
				Block block = column.Blocks[x];

				Vector3 localScale = block.transform.localScale;

				// Created at StartPosition and parented under the slot; its target is the slot's
				// local origin.
				GameObject blockObject = (GameObject)Instantiate(BlockPrefab, block.StartPosition, Quaternion.identity); 
				blockObject.transform.parent = block.transform;
				blockObject.transform.localScale = localScale;
				block.GoToPosition = Vector3.zero;

		if (AlreadyLanded)
		{
			blockObject.transform.localPosition = Vector3.zero;
		}

		BlockObj BlockObj = blockObject.GetComponent<BlockObj>();
		// Symbol indexes Symbols directly, so Symbols needs an entry for every value a block can
		// hold.
		BlockObj.symbol.sprite = Symbols[block.Symbol];
		BlockObj.symbol.sortingOrder = block.Layer;

				blockLandscape.SpawnedBlock = blockObject;
				blockPortrait.SpawnedBlock = blockObject;

				blockLandscape.GoToPosition = Vector3.zero;
				blockPortrait.GoToPosition = Vector3.zero;
			}
		}
		
		if (!AlreadyLanded)
		{
			int blocksCount = 0;
			// One landing is expected per cell, 15 with the defaults.
			SpawnLeft = columns * rows;
			// Columns that already have a StartFall scheduled; only the first block of each column
			// schedules it.
			List<int> fallCallbackCount = new List<int>();
			for (int row = 0; row < rows; row ++)
			{
				float maxWait = 0;

				for (int column = 0; column < columns; column ++)
				{
					Block block = GetBlock(column, row + 1);
	
					// Row-major stagger: the cell at loop row 1, column 1 with defaults waits (1 *
					// 3 + 1) * 0.05 = 0.2 s.
					maxWait = (blocksCount) * PerBlockDelay;
					EnumeratorManager.instance.AddWaitBeforeExecute(maxWait);
					EnumeratorManager.instance.AddMoveTransformLocal(block.SpawnedBlock.transform, null, block.GoToPosition, BlockFallSpeed, false, false, false, BlockLand);
					blocksCount ++;

					if (!fallCallbackCount.Contains(column))
					{
						fallCallbackCount.Add(column);
						Column col = IsLandscape ? BlocksLandscape[column] : BlocksPortrait[column];
						// The column's shadow appears when its first block starts to drop.
						EnumeratorManager.instance.AddDelayCallback(col, maxWait, StartFall);
					}
				}
			}
		}
		else
		{
			Spawning = false;
		}

		// Marked spawned while still dropping; the busy check at the top keeps Spawn from clearing
		// mid-drop.
		BlocksSpawned = true;
	}

	private void StartFall(object obj)
	{
		Column c = (obj as Column);
		c.ShowShadow(BlockFallSpeed, ShadowSize);
	}

	/// <summary>
	/// Called when a drop move ends; the landing is counted in BlockLandAnimDone, not here.
	/// </summary>
	private void BlockLand(object obj)
	{
		Transform t = (obj as Transform);
		BlockObj blockObj = t.gameObject.GetComponent<BlockObj>();
		blockObj.Land();
		SoundController.instance.TotemLand();
	}
		
	/// <summary>
	/// Called once per landed block; the last call ends spawning, resets Interrupted for the new
	/// round and starts the queue.
	/// </summary>
	public void BlockLandAnimDone()
	{
		SpawnLeft --;

		if (SpawnLeft == 0)
		{
			PlayingActions = true;
			Spawning = false;
			Interrupted = false;
			PlayActions();
		}
	}

	/// <summary>
	/// Polls every 0.1 s until the menu closes, then resumes the queue.
	/// </summary>
	IEnumerator WaitForNextAction()
	{
		while (MenuController.instance.Showing)
		{
			yield return new WaitForSeconds(0.1f);
		}
		PlayActions();
	}

	/// <summary>
	/// Takes the next action off the front of the queue and starts its display; the scatter path
	/// goes to the bonus game instead of calling back here.
	/// </summary>
	public void PlayActions(object obj = null)
	{
		// Counts as activity, so the idle tumbleweed waits while results play.
		TumbleweedController.instance.Activity();

		if (MenuController.instance.Showing)
		{
			StartCoroutine(WaitForNextAction());
			return;
		}

		if (Actions.Count == 0)
		{
			ActionsDone();
			return;
		}

		CurrentAction = Actions[0];
		Actions.RemoveAt(0);

		switch (CurrentAction.ActionType)
		{
			case ActionType.TotalWin:
				ShowTotalWin();
				break;
			case ActionType.Win:
				// Under autospin, single line wins are skipped straight to the next action.
				if (HudController.instance.IsAutospin)
				{
					PlayActions();
					return;
				}

				SoundController.instance.SetMusicIntensity(SoundController.instance.WinIntensityAmount);
				HudController.instance.SliderMoveToPayline(CurrentAction.Payline);
				ShowWin();
				break;
			case ActionType.WinScatter:
				SoundController.instance.SetMusicIntensity(SoundController.instance.ScatterIntensityAmount);
				if (HudController.instance.IsAutospin)
				{
					HudController.instance.TurnOffAutospin();
				}
				ShowScatter();
				break;
			case ActionType.Done:
				{
					// End of results: HUD totals are set, and ActionsDone runs here only when
					// WinController shows nothing.
					HudController.instance.SetBalance(GameController.instance.SpinResult.Balance);
					HudController.instance.SetWin(Common.Win);

					bool showingWin = WinController.instance.ShowIfNeeded(Common.Win);
					if (!showingWin)
					{
						SoundController.instance.AfterSpinMusicIntensity();
						ActionsDone();
					}
				}
				break;
		}
	}

	public void BonusGameDone()
	{
		GameController.instance.MoveToGame();
	}

	/// <summary>
	/// Handles a skip request at most once per round, since Interrupted is reset only when a new
	/// spawn finishes landing.
	/// </summary>
	public void TryInterruptActions()
	{
		if (Interrupted)
		{
			return;
		}

		if (AdController.AdReady)
		{
			return;
		}
	
		Interrupted = true;

		// During the total win the skip is stored in WaitTillCanSpin and carried out by
		// ColoursDone after the fade back.
		if (CurrentAction.ActionType == ActionType.TotalWin)
		{
			HudController.instance.WaitTillCanSpin = true;
		}
		else if (CurrentAction.ActionType == ActionType.Done)
		{
			HudController.instance.AutospinOnce = true;
		}
		else if (CurrentAction.ActionType == ActionType.WinScatter)
		{
			// A scatter is not skipped, but Interrupted stays set for the rest of the round.
			return;
		}
		else
		{
			HudController.instance.AutospinOnce = true;
			InterruptActions();
		}
	}

	private bool ContainsScatter
	{
		get
		{
			for (int i = 0; i < Actions.Count; i ++)
			{
				if (Actions[i].ActionType == ActionType.WinScatter)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Ends the line win in progress at once, drops every remaining single line win from the queue,
	/// then continues with what is left.
	/// </summary>
	public void InterruptActions()
	{
		if (!PlayingActions)
		{
			return;
		}
	
		// With Symbols null there is no payline highlight to undo.
		if (CurrentAction.Symbols != null)
		{
			PaylinesLandscape[CurrentAction.Payline].HideInstant();
			PaylinesPortrait[CurrentAction.Payline].HideInstant();

			for (int i = 0; i < CurrentAction.Symbols.Count; i ++)
			{
				Block block = GetBlock(CurrentAction.Symbols[i].Column - 1, CurrentAction.Symbols[i].Row);
				BlockObj b = block.SpawnedBlock.GetComponent<BlockObj>();	
				b.UnHit();

				b.interrupted = true;
				// Stops EnumeratorManager work on the symbol renderer before its sorting order is
				// restored.
				EnumeratorManager.instance.StopEnumsOnObject(b.symbol);
				b.symbol.sortingOrder = block.Layer;
			}
		}

		if (currentNumber != null)
		{
			currentNumber.Hide(true);
			currentNumber = null;
		}

		for (int i = 0; i < Actions.Count; i ++)
		{
			if (Actions[i].ActionType == ActionType.Win)
			{
				Actions.RemoveAt(i);
				// Step back so the element shifted into index i is checked too.
				i --;
			}
		}

		PlayActions();
	}

	/// <summary>
	/// Fades non-winning symbols, lifts the scatter symbols to sorting order 160, and hands off to
	/// ShowScatterDone after ShowWinTime.
	/// </summary>
	private void ShowScatter()
	{
		ColourNotInWin(SymbolFadeColour);

		for (int i = 0; i < CurrentAction.Symbols.Count; i ++)
		{
			Block block = GetBlock(CurrentAction.Symbols[i].Column - 1, CurrentAction.Symbols[i].Row);
			if (block.SpawnedBlock != null)
			{
				BlockObj b = block.SpawnedBlock.GetComponent<BlockObj>();
				b.Hit();
				b.symbol.sortingOrder = 160;
			}
		}
		
		SoundController.instance.PlayBonusGame();
		EnumeratorManager.instance.AddDelayCallback(this, ShowWinTime, ShowScatterDone);

		ShowWinningAmount();
	}

	/// <summary>
	/// Restores the grid look and moves to the bonus game; PlayActions is not called, so the rest
	/// of the queue is left in place.
	/// </summary>
	private void ShowScatterDone(object obj)
	{
		ColourNotInWin(Color.white);
		
		currentNumber.Hide(true);
		currentNumber = null;

		for (int i = 0; i < CurrentAction.Symbols.Count; i ++)
		{
			Block block = GetBlock(CurrentAction.Symbols[i].Column - 1, CurrentAction.Symbols[i].Row);
			if (block.SpawnedBlock != null)
			{
				BlockObj b = block.SpawnedBlock.GetComponent<BlockObj>();
				b.UnHit();
				b.symbol.sortingOrder = block.Layer;
			}
		}

		BonusGameController.instance.PreShow();
		GameController.instance.MoveToBonusGame();
	}

	/// <summary>
	/// Only starts the paylines; the rest of a line win is driven by their OnSymbol, MoveInDone and
	/// MoveOutDone events.
	/// </summary>
	private void ShowWin()
	{
		if (CurrentAction.ActionType == ActionType.Win)
		{
			ColourNotInWin(SymbolFadeColour);
			SoundController.instance.RestartImpact();
			PaylinesLandscape[CurrentAction.Payline].Show();	
			PaylinesPortrait[CurrentAction.Payline].Show();	
		}
	}

	/// <summary>
	/// ShowTotalWinDone follows after ShowWinTime.
	/// </summary>
	private void ShowTotalWin()
	{
		HudController.instance.ShowPaylines();
		ColourNotInWin(SymbolFadeColour);
		ShowWinningAmount();

		EnumeratorManager.instance.AddDelayCallback(this, ShowWinTime, ShowTotalWinDone);
	}
	
	private void ShowTotalWinDone(object obj)
	{
		if (CurrentAction.ActionType == ActionType.TotalWin)
		{
			// callback true makes ColoursDone continue the queue once the fades end.
			ColourNotInWin(Color.white, true);
			currentNumber.Hide(true);
			currentNumber = null;
		}
	}

	/// <summary>
	/// Highlights the cell only if it is one of the current action's winning symbols; Column
	/// arrives 1-based.
	/// </summary>
	private void OnSymbol(int Payline, int Symbol, int Column, int Row)
	{
		bool Containing = false;

		for (int i =  0; i < CurrentAction.Symbols.Count; i ++)
		{
			if (CurrentAction.Symbols[i].Column == Column && CurrentAction.Symbols[i].Row == Row)
			{
				Containing = true;
				break;
			}
		}

		if (Containing)
		{
			Block block = GetBlock(Column - 1, Row);
			if (block.SpawnedBlock != null)
			{
				BlockObj b = block.SpawnedBlock.GetComponent<BlockObj>();
				b.Hit();
				b.symbol.sortingOrder = 160;
			}
		}
	}

	/// <summary>
	/// Un-highlights without the membership check, which also covers cells OnSymbol skipped.
	/// </summary>
	private void OffSymbol(int Payline, int Symbol, int Column, int Row)
	{
		Block block = GetBlock(Column - 1, Row);
		if (block.SpawnedBlock != null)
		{
			BlockObj b = block.SpawnedBlock.GetComponent<BlockObj>();
			b.UnHit();
			b.symbol.sortingOrder = block.Layer;
		}
	}

	/// <summary>
	/// The payline has reached its end: the amount is shown and WinDoneDelay is scheduled after
	/// ShowWinTime.
	/// </summary>
	private void MoveInDone()
	{
		EnumeratorManager.instance.AddDelayCallback(this, ShowWinTime, WinDoneDelay);
		ShowWinningAmount();
	}

	private void ShowWinningAmount()
	{
		// For the total win the amount also becomes Common.Win and is shown on the HUD.
		if (CurrentAction.ActionType == ActionType.TotalWin)
		{
			Common.Win = CurrentAction.WinAmount;
			HudController.instance.SetWin(Common.Win);
		}

		if (Common.IsLandscape)
		{
			// Scaling the prefab before instantiation makes the new copy start at the
			// orientation's size.
			NumberPrefab.transform.localScale = new Vector3(WinAmountSizeLandscape, WinAmountSizeLandscape, WinAmountSizeLandscape);
		}
		else
		{
			NumberPrefab.transform.localScale = new Vector3(WinAmountSizePortrait, WinAmountSizePortrait, WinAmountSizePortrait);
		}

		GameObject number = (GameObject)Instantiate(NumberPrefab, Vector3.zero, Quaternion.identity); 
		number.transform.parent = this.transform;
		currentNumber = number.GetComponent<Numbers>();
		currentNumber.SetNumber(CurrentAction.WinAmount, CurrentAction.ActionType == ActionType.TotalWin);
		currentNumber.Show();
		SoundController.instance.PlayCoin();

		SetCurrentAmountPosition();
	}

	/// <summary>
	/// Puts the number at the average world position of the winning cells, so cells at x = -2, 0
	/// and 2 give x = 0; with no symbols it stays at the world origin.
	/// </summary>
	private void SetCurrentAmountPosition()
	{
		if (currentNumber == null)
		{
			return;
		}

		if (Common.IsLandscape)
		{
			currentNumber.transform.localScale = new Vector3(WinAmountSizeLandscape, WinAmountSizeLandscape, WinAmountSizeLandscape);
		}
		else
		{
			currentNumber.transform.localScale = new Vector3(WinAmountSizePortrait, WinAmountSizePortrait, WinAmountSizePortrait);
		}

		
		Vector3 position = Vector3.zero;
		foreach (SymbolIdentification SI in CurrentAction.Symbols)
		{
			position += GetBlock(SI.Column - 1, SI.Row).transform.position;
		}
		
		if (CurrentAction.Symbols.Count > 0)
		{
			position /= CurrentAction.Symbols.Count;
		}

		currentNumber.transform.position = position;
	}

	private void MoveOutDone()
	{
		PlayActions();
	}

	public void WinDoneDelay(object obj)
	{
		// After an interrupt the payline and number were already removed, so nothing is hidden
		// twice.
		if (!Interrupted)
		{
			if (currentNumber != null)
			{
				currentNumber.Hide(true);
				currentNumber = null;
			}

			ColourNotInWin(Color.white);
			PaylinesLandscape[CurrentAction.Payline].Hide();	
			PaylinesPortrait[CurrentAction.Payline].Hide();	
		}
	}

	/// <summary>
	/// Fades every spawned non-winning symbol to color over WinFadeColourSpeed; walking the
	/// landscape list covers both layouts, since they share objects. Winners are matched by
	/// comparing Column with ColumnNo directly, without the -1 used with GetBlock.
	/// </summary>
	private void ColourNotInWin(Color color, bool callback = false)
	{
		List<object> Colours = new List<object>();

		for (int i = 0; i < BlocksLandscape.Count; i ++)
		{
			Column column = BlocksLandscape[i];

			for (int x = 0; x < column.Blocks.Count; x ++)
			{
				Block block = column.Blocks[x];
				if (block.SpawnedBlock != null)
				{
					bool containing = false;
					for (int y = 0; y < CurrentAction.Symbols.Count; y ++)
					{	
						if (CurrentAction.Symbols[y].Column == column.ColumnNo && CurrentAction.Symbols[y].Row == block.RowNo)
						{
							containing = true;
							break;
						}
					}

					if (!containing)
					{
						BlockObj blockObj = block.SpawnedBlock.GetComponent<BlockObj>();

						EnumeratorManager.instance.
							AddColorSpriteRenderer(blockObj.symbol, null, color, WinFadeColourSpeed);
						Colours.Add(blockObj.symbol);
					}
				}
			}
		}

		if (Colours.Count > 0 && callback)
		{
			EnumeratorManager.instance.AddAllDoneCallback(this, 0.1f, ColoursDone, Colours.ToArray());
		}
	}

	/// <summary>
	/// Acts only for the total win: with no scatter queued it re-enables spinning unless an ad is
	/// ready, and a skip stored during the total win is carried out here.
	/// </summary>
	private void ColoursDone(object obj = null)
	{
		if (CurrentAction.ActionType == ActionType.TotalWin)
		{
			if (!ContainsScatter)
			{
				if (!AdController.AdReady)
				{
					HudController.instance.SetCanSpin();
				}

				if (HudController.instance.WaitTillCanSpin)
				{
					HudController.instance.WaitTillCanSpin = false;
					// The stored skip becomes one autospin; InterruptActions itself calls
					// PlayActions, hence the return.
					HudController.instance.AutospinOnce = true;
					InterruptActions();
					return;
				}
			}
			PlayActions();
		}
	}

	/// <summary>
	/// Round over: spinning is re-enabled, and a ready ad takes priority over the next autospin.
	/// </summary>
	public void ActionsDone()
	{
		PlayingActions = false;
		HudController.instance.SpinDone();
		HudController.instance.SetCanSpin();

		if (AdController.AdReady)
		{
			AdController.ShowAd();
		}
		else if (HudController.instance.IsAutospin)
		{
			HudController.instance.Spin();
		}
	}
}
