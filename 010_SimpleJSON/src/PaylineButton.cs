using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A payline's marker beside the pyramid; pressing or dragging over it previews that payline.
/// </summary>
public class PaylineButton : MonoBehaviour {
	public int Payline;
	public Image myImg;

	void Awake () {
		myImg = GetComponent<Image> ();
	}

	/// <summary>
	/// Whether a screen point falls on the marker.
	/// </summary>
	public bool OnButton (Vector2 point) {
		return RectTransformUtility.RectangleContainsScreenPoint (myImg.rectTransform, point, Camera.main);
	}
}
