/*
 * Previews a payline when no spin cycle is active. TurnOn highlights the payline at PaylineIndex
 * and plays an incremental click keyed by that index. TurnOff clears the payline highlights.
 */
using UnityEngine;

public class PaylineToggle : MonoBehaviour
{
	public int PaylineIndex;

	public void TurnOn()
	{
		if (!SpinButton.Instance.SpinCycleActive)
		{
			WinController.Instance.HighlightPayline(PaylineIndex);
			SoundController.instance.IncrementalClick(PaylineIndex);
		}
	}

	public void TurnOff()
	{
		if (!SpinButton.Instance.SpinCycleActive)
		{
			WinController.Instance.PaylinesOff();
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
