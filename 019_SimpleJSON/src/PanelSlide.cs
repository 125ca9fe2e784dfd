/*
 * Pages through a set of panels, showing only the one at Index with its matching header text,
 * driven by button calls or a horizontal swipe. Each step logs a stat and plays a click, then
 * clamps Index, so paging past either end re-shows the end panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSlide : MonoBehaviour 
{
	public int Index;
	public GameObject[] Panels;
	public Text Header;
	public string[] HeaderText;

	private Vector2 mouseDragPos_1;
	private bool isDragged = false;
	private Vector2 mouseDragPos_2;

	// Use this for initialization
	void Start () 
	{
		
	}

	public void NextPanel()
	{
		StatTracker.instance.AddIntStat("options_next", 1);

		SoundController.Instance.PlayClick();

		Index++;

		if (Index >= Panels.Length)
		{
			Index = Panels.Length - 1;
		}


		for (int i = 0; i < Panels.Length; i++)
		{
			if (i == Index)
			{
				Panels[i].SetActive(true);
				// HeaderText is indexed alongside Panels, so it needs at least as many entries.
				Header.text = HeaderText[i];
			}
			else
			{
				Panels[i].SetActive(false);
			}
		}
	}

	public void PreviousPanel()
	{
		StatTracker.instance.AddIntStat("options_previous", 1);

		SoundController.Instance.PlayClick();

		Index--;

		if (Index < 0)
		{
			Index = 0;
		}

		for (int i = 0; i < Panels.Length; i++)
		{
			if (i == Index)
			{
				Panels[i].SetActive(true);
				Header.text = HeaderText[i];
			}
			else
			{
				Panels[i].SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void OnMouseDown()
	{
		// The press position comes from the first touch on Android and from the mouse in the
		// Windows editor; on other platforms it keeps its last value.
		if (Application.platform == RuntimePlatform.Android)
			mouseDragPos_1 = Input.GetTouch(0).position;
		else if (Application.platform == RuntimePlatform.WindowsEditor)
			mouseDragPos_1 = Input.mousePosition;
	}

	void OnMouseUp()
	{
		isDragged = false;
	}

	void OnMouseDrag()
	{
		if (isDragged == false)
		{
			if (Application.platform == RuntimePlatform.Android)
				mouseDragPos_2 = Input.GetTouch(0).position;
			else if (Application.platform == RuntimePlatform.WindowsEditor)
				mouseDragPos_2 = Input.mousePosition;


			// A drag more than 250 pixels right goes back a panel and more than 250 left goes
			// forward; e.g. a press at x 400 dragged to 700 calls PreviousPanel. isDragged then
			// blocks further steps until release.
			if (mouseDragPos_2.x > mouseDragPos_1.x + 250)
			{
				PreviousPanel();
				isDragged = true;
			}
			else if (mouseDragPos_2.x < mouseDragPos_1.x - 250)
			{
				NextPanel();
				isDragged = true;
			}
		}
	}
}
