/*
 * Each frame, copies another button's interactable state, forced off during double-up, and dims
 * the sub-image to 0.3 alpha when the button is disabled or Fade is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MimicButtonState : MonoBehaviour
{
	public Button buttonToMimic;
	public Image SubItem;
	public bool Fade = false;
	void Start()
	{

	}

	void Update()
	{
		GetComponent<Button>().interactable = buttonToMimic.interactable && !CurrentState.isDoubling;
		if (GetComponent<Button>().interactable && !Fade)
		{
			SubItem.color = new Color(1, 1, 1, 1);
		}
		else
		{
			SubItem.color = new Color(1, 1, 1, 0.3f);
		}
	}
}
