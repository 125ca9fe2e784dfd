/*
 * Closes the help canvas, shows the main canvas again and plays the click sound.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{

	public Canvas MainCanvas;
	public Canvas HelpCanvas;

	void Start()
	{

	}

	void Update()
	{

	}

	public void BackButton()
	{
		HelpCanvas.enabled = false;
		MainCanvas.enabled = true;
		SoundController.ButtonClickSound.Play();
	}

}
