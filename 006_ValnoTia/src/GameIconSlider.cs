using UnityEngine;
using UnityEngine.EventSystems;

namespace ValnoTia
{
	/// <summary>
	/// Used to give the Game icons horizontal "sliding" ability on touch devices
	/// </summary>
	public class GameIconSlider : MonoBehaviour, IDragHandler {
		public RectTransform Slider;
		public RectTransform Placeholder;

		float Left;

		// Keep this far away from the edge
		float RightPadding = 5;

		/// <summary>
		/// Shifts the icon strip by the drag, scaled from screen width to slider width.
		/// </summary>
		public void OnDrag (PointerEventData eventData)
		{
			// Scale the delta
			Left += eventData.delta.x / Screen.width * Slider.rect.width;

			// this is the x-pos of the icon closest to the edge
			float edge = 0;

			// Negative when the icons are wider than the slider; that is the furthest left the
			// strip can move.
			edge = Slider.rect.width - GetFurthestX;

			// Account for padding at the right
			if (edge != 0) {
				edge -= RightPadding;
			}

			// Clamp between the slider width, and 0
			Left = Mathf.Clamp (Left, edge, 0);

			Placeholder.offsetMin = new Vector2 (Left, Placeholder.offsetMin.y);
		}

		float GetFurthestX {
			get {
				float right = float.NegativeInfinity;
				// This includes the slider's own RectTransform.
				RectTransform[] Children = Slider.GetComponentsInChildren<RectTransform> ();

				for (int x = 0; x < Children.Length; x++) {
					float testright = Children [x].anchoredPosition.x + Children [x].rect.width;

					if (testright > right) {
						right = testright;
					}
				}

				return right;
			}
		}
	}
}
