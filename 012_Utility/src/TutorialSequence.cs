/*
 * Steps through tutorial pages and shows only SequenceObjects[CurrentIndex]. StartSequence records
 * a stat, plays a click and shows the first page. NextSequence advances one page, and on passing
 * the last page it keeps that page showing and closes the TutorialSlide menu.
 */
using UnityEngine;

public class TutorialSequence : MonoBehaviour
{
	public GameObject[] SequenceObjects;

	public SlideMenu TutorialSlide;

	public int CurrentIndex;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void StartSequence()
	{
		StatTracker.instance.AddIntStat("wsm_ViewTutorial", 1);
		CurrentIndex = 0;
		SoundController.instance.Click();
		SetItems();
	}

	public void NextSequence()
	{
		SoundController.instance.Click();
		int currentIndex = CurrentIndex + 1;
		CurrentIndex = currentIndex;
		// Clamped back to the last page, so further calls close the menu again instead of running
		// past the array.
		if (currentIndex >= SequenceObjects.Length)
		{
			CurrentIndex = SequenceObjects.Length - 1;
			SetItems();
			TutorialSlide.CloseMenu();
		}
		else
		{
			SetItems();
		}
	}

	private void SetItems()
	{
		for (int i = 0; i < SequenceObjects.Length; i++)
		{
			if (i == CurrentIndex)
			{
				SequenceObjects[i].SetActive(true);
			}
			else
			{
				SequenceObjects[i].SetActive(false);
			}
		}
	}
}
