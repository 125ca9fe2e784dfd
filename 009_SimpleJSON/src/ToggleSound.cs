using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the sound switch sprite in step with SoundController.SoundOn.
/// </summary>
public class ToggleSound : MonoBehaviour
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

	public void ToggleSoundClick ()
	{
		// Toggle first, then Refresh, so the sprite shows the new state.
		SoundController.Instance.ToggleSound();
		Refresh();
	}

	private void Refresh ()
	{
		if (SoundController.Instance.SoundOn)
		{
			SwitchImage.sprite = OnSprite;
		}
		else
		{
			SwitchImage.sprite = OffSprite;
		}
	}
}
