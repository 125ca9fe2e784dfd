/*
 * Swaps the spin button sprite on press and release and forwards the state to SpinButton.Instance.
 * A press resets its ElapsedTime and sets ButtonDown. A release clears ButtonDown and sets
 * ButtonReleased.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpinButtonTrigger : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public Sprite UnclickedSprite;

	public Sprite ClickedSprite;

	public Image TargetImage;

	public void OnPointerDown(PointerEventData eventData)
	{
		TargetImage.sprite = ClickedSprite;
		SpinButton.Instance.ElapsedTime = 0f;
		SpinButton.Instance.ButtonDown = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		TargetImage.sprite = UnclickedSprite;
		SpinButton.Instance.ButtonDown = false;
		SpinButton.Instance.ButtonReleased = true;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
