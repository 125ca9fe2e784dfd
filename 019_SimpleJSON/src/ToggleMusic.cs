using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switch for music on/off; its sprite shows SoundController.MusicOn.
/// </summary>
public class ToggleMusic : MonoBehaviour 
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

	public void ToggleMusicClick()
	{
		SoundController.Instance.ToggleMusic();
		Refresh();
	}

	private void Refresh()
	{
		//Switch image to on/off
		if (SoundController.Instance.MusicOn == true)
			SwitchImage.sprite = OnSprite;
		else
			SwitchImage.sprite = OffSprite;
	}
}
