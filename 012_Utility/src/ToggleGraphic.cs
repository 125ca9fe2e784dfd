/*
 * Switches an image between two sprites and raises OnEvent or OffEvent on each change. Pointer
 * enter and exit call SetOn and SetOff, which act only while RunPointerEvents is true. The
 * Override methods and Toggle always apply.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleGraphic : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	/// <summary>
	/// Setting this false makes hover and direct SetOn/SetOff calls do nothing, while
	/// SetOnOverride, SetOffOverride and Toggle still change state.
	/// </summary>
	public bool RunPointerEvents = true;

	public Image TargetImage;

	public Sprite OnSprite;

	public Sprite OffSprite;

	public bool On;

	[SerializeField]
	public UnityEvent OnEvent;

	[SerializeField]
	public UnityEvent OffEvent;

	private void Start()
	{
	}

	public void SetOn()
	{
		if (RunPointerEvents)
		{
			SetState(true);
		}
	}

	public void SetOff()
	{
		if (RunPointerEvents)
		{
			SetState(false);
		}
	}

	public void SetOnOverride()
	{
		SetState(true);
	}

	public void SetOffOverride()
	{
		SetState(false);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		SetOn();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		SetOff();
	}

	/// <summary>
	/// Events fire on every call even when the state is unchanged; e.g. calling SetState(true)
	/// twice invokes OnEvent twice.
	/// </summary>
	public void SetState(bool IsOn)
	{
		On = IsOn;
		if (On)
		{
			TargetImage.sprite = OnSprite;
			if (OnEvent != null)
			{
				OnEvent.Invoke();
			}
		}
		else
		{
			TargetImage.sprite = OffSprite;
			if (OffEvent != null)
			{
				OffEvent.Invoke();
			}
		}
	}

	/// <summary>
	/// Behaves like SetState(!On), ignoring RunPointerEvents.
	/// </summary>
	public void Toggle()
	{
		On = !On;
		if (On)
		{
			TargetImage.sprite = OnSprite;
			if (OnEvent != null)
			{
				OnEvent.Invoke();
			}
		}
		else
		{
			TargetImage.sprite = OffSprite;
			if (OffEvent != null)
			{
				OffEvent.Invoke();
			}
		}
	}

	private void Update()
	{
	}
}
