using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a pressed image only while a touch is on screen.
/// </summary>
public class ActivateClickImage : MonoBehaviour 
{
	public Image ImageToActivate;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With no touches the image is hidden every frame, even on a pointer with no touch
		// support.
		if(Input.touchCount <= 0)
		{
			UnClick();
		}
	}

	//Image is clicked
	public void Click()
	{
		ImageToActivate.enabled = true;
	}

	//Image is un-clicked
	public void UnClick()
	{
		ImageToActivate.enabled = false;
	}
}
