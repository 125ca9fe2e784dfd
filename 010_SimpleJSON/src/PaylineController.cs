using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the pyramid's paylines and previews one while the player presses or drags over its marker.
/// </summary>
public class PaylineController : MonoBehaviour {
	public static PaylineController instance;

	public List<Payline> Paylines = new List<Payline> ();
	public float Blocksize = 1f;

	[Header("Colours")]
	public Color PaylineColor = Color.white;
	public Color WinPaylineColor = new Color (1f, 0.8f, 0f, 1f);
	public float FadeSpeed = 3f;

	private int hovered = -1;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

		foreach (Payline payline in Paylines) {
			payline.SetDefaults (PaylineColor, WinPaylineColor, FadeSpeed);
		}
	}

	/// <summary>
	/// Shows payline 'payline' in place of the one shown before; -1 only hides the one shown.
	/// </summary>
	public void PaylineHover (int payline) {
		if (hovered != -1) {
			Paylines[hovered].Hide ();
		}
		hovered = payline;
		if (hovered != -1) {
			Paylines[hovered].Show ();
		}
	}

	public bool PaylineShowing (int payline) {
		return hovered == payline;
	}
}
