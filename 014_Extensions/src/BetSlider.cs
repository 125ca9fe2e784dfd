using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Turns horizontal drags into Value, clamped to 0–1, where dragging across the full width of Me
/// changes it by Sensitivity, and raises ValueChanged after every drag event.
/// </summary>
public class BetSlider : MonoBehaviour, IDragHandler {

	public RectTransform Me;
	public float Value = 0;
	public float Sensitivity = 1;
	public bool Invert;
	public UnityEvent ValueChanged;

	public void OnDrag(PointerEventData eventData) {
		float Delta = eventData.delta.x;

		if (Invert) {
			Delta *= -1;
		}

		Value += (Delta / Me.rect.width) * Sensitivity;
		Value = Mathf.Max(Mathf.Min(Value, 1.0f), 0);

		if (ValueChanged != null) {
			ValueChanged.Invoke();
		}
	}
}
