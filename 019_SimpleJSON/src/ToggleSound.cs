using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switch for sound on/off; its sprite shows SoundController.SoundOn.
/// </summary>
public class ToggleSound : MonoBehaviour 
{
	public Sprite OnSprite;
	public Sprite OffSprite;
	public Image SwitchImage;

	// Use this for initialization
	void Start () 
	{
		// Reads SoundController.Instance, so that Start has to run first or this throws.
		Refresh();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void ToggleSoundClick()
	{
		SoundController.Instance.ToggleSound();
		Refresh();
	}

	private void Refresh()
	{
		//Switch image to on/off
		if (SoundController.Instance.SoundOn == true)
			SwitchImage.sprite = OnSprite;
		else
			SwitchImage.sprite = OffSprite;
	}
}
