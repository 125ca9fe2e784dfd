/*
 * Shows one panel of an array at a time and lets the player page through them with next and
 * previous calls or a horizontal swipe. Each page change records a stat, plays a click, clamps
 * Index to the array bounds and activates only the panel at Index. A swipe compares the press
 * position saved in OnMouseDown with the current drag position and pages once after a move of over
 * 250 pixels. isDragged blocks further paging until release.
 */
using System;
using UnityEngine;

public class PanelSlide : MonoBehaviour
{
	public int Index;

	public GameObject[] Panels;

	private Vector2 mouseDragPos_1;

	private bool isDragged;

	private Vector2 mouseDragPos_2;

	public void NextPanel()
	{
		StatTracker.instance.AddIntStat("ROR_options_next", 1);
		SoundController.instance.Click();
		Index++;
		if (Index >= Panels.Length)
		{
			// Clamps at the last panel instead of wrapping; with an empty array Index becomes -1
			// and no panel is shown.
			Index = Panels.Length - 1;
		}
		for (int i = 0; i < Panels.Length; i++)
		{
			if (i == Index)
			{
				Panels[i].SetActive(true);
			}
			else
			{
				Panels[i].SetActive(false);
			}
		}
	}

	public void PreviousPanel()
	{
		StatTracker.instance.AddIntStat("ROR_options_previous", 1);
		SoundController.instance.Click();
		Index--;
		if (Index < 0)
		{
			// Clamps at the first panel instead of wrapping.
			Index = 0;
		}
		for (int i = 0; i < Panels.Length; i++)
		{
			if (i == Index)
			{
				Panels[i].SetActive(true);
			}
			else
			{
				Panels[i].SetActive(false);
			}
		}
	}

	public void ResetPanel()
	{
		SoundController.instance.Click();
		Index = 0;
		if (Index < 0)
		{
			Index = 0;
		}
		for (int i = 0; i < Panels.Length; i++)
		{
			if (i == Index)
			{
				Panels[i].SetActive(true);
			}
			else
			{
				Panels[i].SetActive(false);
			}
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnMouseDown()
	{
		// Only Android touch and the Windows editor mouse are read; on any other platform the
		// saved press position is left as it was.
		if (Application.platform == RuntimePlatform.Android)
		{
			mouseDragPos_1 = Input.GetTouch(0).position;
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			mouseDragPos_1 = Input.mousePosition;
		}
	}

	private void OnMouseUp()
	{
		// Releasing re-arms swiping for the next press.
		isDragged = false;
	}

	private void OnMouseDrag()
	{
		if (isDragged)
		{
			return;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			mouseDragPos_2 = Input.GetTouch(0).position;
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			mouseDragPos_2 = Input.mousePosition;
		}
		// Dragging right pages back and dragging left pages forward; e.g. pressing at x 100 and
		// dragging past x 350 calls PreviousPanel.
		if (mouseDragPos_2.x > mouseDragPos_1.x + 250f)
		{
			PreviousPanel();
			isDragged = true;
		}
		else if (mouseDragPos_2.x < mouseDragPos_1.x - 250f)
		{
			NextPanel();
			isDragged = true;
		}
	}
}
