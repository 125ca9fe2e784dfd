using UnityEngine;

/// <summary>
/// The size the camera beside it sees, in world units, for the scripts that place things by the screen's
/// edges (falling blocks, feathers, background tiles). ConfigureScreen measures it again after the screen
/// turns.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CommonCameraInfo : MonoBehaviour
{
	public static CommonCameraInfo instance;

	public Vector2 CameraWorldSize;

	void Awake()
	{
		instance = this;
		ConfigureScreen();
	}

	public void ConfigureScreen()
	{
		float height = GetComponent<Camera>().orthographicSize * 2f;
		CameraWorldSize = new Vector2(height * Screen.width / Screen.height, height);
	}
}
