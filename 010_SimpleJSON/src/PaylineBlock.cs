using UnityEngine;

/// <summary>
/// One place of the pyramid: a payline runs through its centre, and the block that lands there shows
/// the symbol of the current state.
/// </summary>
public class PaylineBlock : MonoBehaviour {
	public int Column;
	public int Row;
	public SpriteRenderer Block;

	public Vector3 Center {
		get { return transform.position; }
	}
}
