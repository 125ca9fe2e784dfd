/*
 * Holds the status text and relays resolution changes. On each change it reconfigures the ad
 * layout, camera, scrolling layers, HUD, menu, win display and totem grid in that order, and the
 * tutorial when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	public static UIController instance;

	public Text Status;
	public Color StatusTextColor;

	void Awake()
	{
		instance = this;

		DeviceChange.OnResolutionChange += MyResolutionChange;
	}

	public void SetStatus(string status)
	{
		Status.color = StatusTextColor;
		Status.text = status;
	}

	public void HideStatus()
	{
		// Fades over 3 s to the colour CustomVisibility returns for 0; SetStatus sets the full
		// colour again.
		EnumeratorManager.instance.
			AddColorText(Status, null, Common.CustomVisibility(StatusTextColor, 0f), 3f);
	}

	void MyResolutionChange(Vector2 resolution)
	{
		AdController.ScreenChange();
		CommonCameraInfo.instance.ConfigureScreen();
		ScrollingLayers.instance.ConfigureScreen();
		HudController.instance.ConfigureScreen();
		MenuController.instance.ConfigureScreen();
		WinController.instance.ConfigureScreen();
		TotemController.instance.ConfigureScreen();

		if (TutorialController.instance != null)
		{
			TutorialController.instance.ConfigureScreen();
		}
	}
}
