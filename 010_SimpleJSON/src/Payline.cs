using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One payline: the pyramid places it runs through from the left, one per column, and the line pieces
/// between them. A win lights the pieces joining its blocks and slides the amount along them.
/// </summary>
public class Payline : MonoBehaviour {
	public int[] Blocks;
	public List<PaylineObject> PaylineObjects = new List<PaylineObject> ();
	public WinLetters Letters;
	public float LetterSpeed = 1f;

	/// <summary>
	/// The first 'count' places of the line, from the left.
	/// </summary>
	public int[] GetFirstBlocks (int count) {
		int[] blocks = new int[Mathf.Min (count, Blocks.Length)];
		System.Array.Copy (Blocks, blocks, blocks.Length);
		return blocks;
	}

	public void SetDefaults (Color paylineColor, Color winPaylineColor, float fadeSpeed) {
		foreach (PaylineObject piece in PaylineObjects) {
			piece.SetDefaults (paylineColor, winPaylineColor, fadeSpeed);
		}
	}

	/// <summary>
	/// Lays each piece from its place to the next one.
	/// </summary>
	public void SetPosition (PaylineBlock[] places, float blockSize) {
		for (int i = 0; i < PaylineObjects.Count; i++) {
			PaylineObjects[i].SetPosition (places[Blocks[i]], places[Blocks[i + 1]], blockSize);
		}
	}

	public void Show () {
		foreach (PaylineObject piece in PaylineObjects) {
			piece.Show ();
		}
	}

	public void Hide () {
		foreach (PaylineObject piece in PaylineObjects) {
			if (piece.gameObject.activeSelf) {
				piece.Hide ();
			}
		}
	}

	/// <summary>
	/// Lights the pieces joining the first 'count' blocks and slides 'amount' along them.
	/// </summary>
	public void ShowWin (int amount, int count) {
		List<PaylineObject> route = PaylineObjects.GetRange (0, Mathf.Max (1, count - 1));
		foreach (PaylineObject piece in route) {
			piece.ShowWin ();
		}
		Letters.SetNumber (amount);
		Letters.SlideAlongRoute (ref route, LetterSpeed);
	}

	/// <summary>
	/// The amount has faded: the line goes and the pyramid plays its next action.
	/// </summary>
	public void ShowLinesWinDone () {
		Hide ();
		PyramidController.instance.ActionDone ();
	}
}
