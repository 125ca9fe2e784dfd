/*
 * Shows one panel and its matching header at a time, and moves between them by swipe or by button
 * calls. A press records the start point. While dragging, once the pointer is more than 250 pixels
 * right of that point the previous panel opens, and more than 250 left the next one does.
 * isDragged then blocks further switches until release. Panels and HeaderText are indexed
 * together, so HeaderText needs at least as many entries as Panels.
 */
using UnityEngine;

public class PanelSlide : MonoBehaviour {
	
	void OnMouseDown()
	{
		// Touch is read on Android and the mouse in the Windows editor; on any other platform the
		// start point keeps its old value.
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
		if(!isDragged)
		{
			if (Application.platform == RuntimePlatform.Android)
				mouseDragPos_2 = Input.GetTouch(0).position;
			else if (Application.platform == RuntimePlatform.WindowsEditor)
				mouseDragPos_2 = Input.mousePosition;
			
			// Example: pressing at x 100 and dragging to x 360 passes 350, so the previous panel
			// opens.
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
    public int Index;
    public GameObject[] Panels;
    public GameObject[] HeaderText;

    public void NextPanel()
    {
        StatTracker.instance.AddIntStat("options_next", 1);
        SoundController.Instance.PlayClick();
        Index++;
        // Index is clamped at the last panel, so going next from it still counts the stat and
        // plays the click but redisplays the same panel.
        if (Index >= Panels.Length)
        {
            Index = Panels.Length - 1;
        }
        for (int i = 0; i < Panels.Length; i++)
        {
            if (i == Index)
            {
                Panels[i].SetActive(true);
                HeaderText[i].SetActive(true);
            }
            else
            {
                Panels[i].SetActive(false);
                HeaderText[i].SetActive(false);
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
                HeaderText[i].SetActive(true);
            }
            else
            {
                Panels[i].SetActive(false);
                HeaderText[i].SetActive(false);
            }
        }
    }

    public void ResetPanel()
    {
        SoundController.Instance.PlayClick();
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
                HeaderText[i].SetActive(true);
            }
            else
            {
                Panels[i].SetActive(false);
                HeaderText[i].SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    Vector2 mouseDragPos_1;
    bool isDragged = false;

    Vector2 mouseDragPos_2;
}
