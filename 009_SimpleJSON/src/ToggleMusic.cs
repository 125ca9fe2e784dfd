using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the music switch sprite in step with SoundController.MusicOn.
/// </summary>
public class ToggleMusic : MonoBehaviour
{
	public Sprite OnSprite;
	public Sprite OffSprite;
	public Image SwitchImage;
	// Use this for initialization
	void Start ()
	{
		Refresh();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ToggleMusicClick ()
	{
		// Toggle first, then Refresh, so the sprite shows the new state.
		SoundController.Instance.ToggleMusic();
		Refresh();
	}

	private void Refresh ()
	{
		if (SoundController.Instance.MusicOn)
		{
			SwitchImage.sprite = OnSprite;
		}
		else
		{
			SwitchImage.sprite = OffSprite;
		}
	}
}
