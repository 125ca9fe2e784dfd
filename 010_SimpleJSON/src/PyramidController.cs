using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Runs the pyramid: drops in each spin's blocks, then plays GameController's action queue one action
/// at a time (wins, scatter, explode, cascade, bonus game, done). Places are numbered column by column
/// from the left, each column from the bottom, so place (column, row) shows GetSymbol(row, column).
/// </summary>
public class PyramidController : MonoBehaviour {
	public static PyramidController instance;

	[Header("Pyramid")]
	public int[] ColumnHeights = { 3, 4, 5, 4, 3 };
	public PaylineBlock[] Places;
	public Sprite[] Symbols;
	public int ScatterSymbol = 7;
	public Payline ScatterPayline;

	[Header("Positions")]
	public Vector3 LandscapePosition;
	public Vector3 PortraitPosition;

	[Header("Speeds")]
	public float DropSpeed = 4f;
	public float ColumnDelay = 0.05f;
	public float ExplodeSpeed = 3f;
	public float LetterSpeed = 1f;
	public float DonePause = 0.5f;

	// places won in the current state; they explode and the cascade refills them
	private List<int> won = new List<int> ();
	private int moving = 0;
	private bool spawnDone = false;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Moves the pyramid to its place for the orientation and lays the paylines over it.
	/// </summary>
	public void ConfigurePositions () {
		transform.position = Common.IsLandscape ? LandscapePosition : PortraitPosition;
		foreach (Payline payline in PaylineController.instance.Paylines) {
			payline.SetPosition (Places, PaylineController.instance.Blocksize);
		}
	}

	/// <summary>
	/// The places of the current state that show the scatter symbol.
	/// </summary>
	public int[] GetBlocksWithScatter () {
		List<int> blocks = new List<int> ();
		for (int i = 0; i < Places.Length; i++) {
			if (GameController.instance.GetSymbol (Places[i].Row, Places[i].Column) == ScatterSymbol) {
				blocks.Add (i);
			}
		}
		return blocks.ToArray ();
	}

	/// <summary>
	/// The last spin's blocks fall out of the pyramid, then the first state's blocks drop in, column by
	/// column; with 'spawnDone' GameController.SpawnDone follows the last landing.
	/// </summary>
	public void DropAll (bool spawnDone) {
		this.spawnDone = spawnDone;
		won.Clear ();
		moving = Places.Length;
		foreach (PaylineBlock place in Places) {
			EnumeratorManager.instance.AddWaitBeforeExecute (place.Column * ColumnDelay);
			EnumeratorManager.instance.AddMoveTransform (place.Block.transform, null, place.Center + Vector3.down * Drop (place.Column), DropSpeed, false, false, false, FallenOut);
		}
	}

	void FallenOut (object obj) {
		if (--moving > 0) {
			return;
		}
		moving = Places.Length;
		foreach (PaylineBlock place in Places) {
			ShowSymbol (place);
			EnumeratorManager.instance.AddWaitBeforeExecute (place.Column * ColumnDelay);
			EnumeratorManager.instance.AddMoveTransform (place.Block.transform, place.Center + Vector3.up * Drop (place.Column), place.Center, DropSpeed, false, true, false, Landed);
		}
	}

	void Landed (object obj) {
		SoundController.instance.BlockLand (0.5f);
		if (--moving > 0) {
			return;
		}
		if (spawnDone) {
			spawnDone = false;
			GameController.instance.SpawnDone ();
		} else {
			ActionDone ();
		}
	}

	/// <summary>
	/// How far a block of this column falls: the column's height.
	/// </summary>
	float Drop (int column) {
		return ColumnHeights[column] * PaylineController.instance.Blocksize;
	}

	void ShowSymbol (PaylineBlock place) {
		place.Block.sprite = Symbols[GameController.instance.GetSymbol (place.Row, place.Column)];
		place.Block.color = Common.Visible;
	}

	/// <summary>
	/// Plays the next action of GameController's queue; each action calls this again when it is done.
	/// </summary>
	public void ActionDone () {
		List<AfterSpinAction> actions = GameController.instance.Actions;
		if (actions.Count == 0) {
			return;
		}
		AfterSpinAction action = actions[0];
		actions.RemoveAt (0);

		switch (action.Action) {
			case AfterSpinActionEnum.Win:
				Common.Win += action.Amount;
				Won (action.Blocks);
				PaylineController.instance.Paylines[action.Payline].ShowWin (action.Amount, action.Blocks.Length);
				break;
			case AfterSpinActionEnum.WinScatter:
				Common.Win += action.Amount;
				Won (action.Blocks);
				ScatterPayline.Letters.ShowAtPosition (Middle (action.Blocks), action.Amount, LetterSpeed);
				break;
			case AfterSpinActionEnum.Explode:
				Explode ();
				break;
			case AfterSpinActionEnum.Cascade:
				Cascade ();
				break;
			case AfterSpinActionEnum.BonusGame:
				BonusGameController.instance.SetResult (action.BonusGameIndex, action.Amount);
				GameController.instance.SetPosition (Common.CameraPosition.BonusGame);
				break;
			case AfterSpinActionEnum.Done:
				Done ();
				break;
		}
	}

	void Won (int[] blocks) {
		foreach (int block in blocks) {
			if (!won.Contains (block)) {
				won.Add (block);
			}
		}
	}

	Vector3 Middle (int[] blocks) {
		Vector3 sum = Vector3.zero;
		foreach (int block in blocks) {
			sum += Places[block].Center;
		}
		return blocks.Length > 0 ? sum / blocks.Length : transform.position;
	}

	/// <summary>
	/// The blocks won in this state fade away.
	/// </summary>
	void Explode () {
		if (won.Count == 0) {
			ActionDone ();
			return;
		}
		SoundController.instance.Click (1, 1f);
		for (int i = 0; i < won.Count; i++) {
			SpriteRenderer block = Places[won[i]].Block;
			EnumeratorManager.instance.AddColorSpriteRenderer (block, null, Common.Invisible, ExplodeSpeed, false, false, false, i == won.Count - 1 ? (UnityAction<object>) Exploded : null);
		}
	}

	void Exploded (object obj) {
		ActionDone ();
	}

	/// <summary>
	/// The next state: in each column the blocks left standing fall onto the places below them and new
	/// blocks fall in from above onto the places left at the top.
	/// </summary>
	void Cascade () {
		GameController.instance.CurrentState++;
		moving = Places.Length;
		int first = 0;
		for (int column = 0; column < ColumnHeights.Length; column++) {
			int height = ColumnHeights[column];
			List<int> standing = new List<int> ();
			for (int row = 0; row < height; row++) {
				if (!won.Contains (first + row)) {
					standing.Add (row);
				}
			}
			for (int row = 0; row < height; row++) {
				// a block left standing comes from its row; the new ones stack above the column
				int from = row < standing.Count ? standing[row] : height + row - standing.Count;
				PaylineBlock place = Places[first + row];
				ShowSymbol (place);
				EnumeratorManager.instance.AddMoveTransform (place.Block.transform, place.Center + Vector3.up * (from - row) * PaylineController.instance.Blocksize, place.Center, DropSpeed, false, true, false, Landed);
			}
			first += height;
		}
		won.Clear ();
	}

	/// <summary>
	/// The spin's wins are played: a big win shows its banner (which then updates the balance), a
	/// smaller one updates the balance; after a pause an autospin spins again.
	/// </summary>
	void Done () {
		if (Common.Win >= WinController.instance.BigWin) {
			WinController.instance.ShowWin ();
			return;
		}
		if (Common.Win > 0) {
			HudController.instance.UpdateBalance (GameController.instance.SpinResult.Balance);
		}
		EnumeratorManager.instance.AddDelayCallback (gameObject, DonePause, SpinAgain);
	}

	void SpinAgain (object obj) {
		HudController.instance.SpinIfAutoSpin ();
	}
}
