/*
 * Shows one entry of PageContents at a time and marks the matching Indicators image with
 * CurrentPageSprite. Next and Prev, whether called from buttons or from a horizontal drag of more
 * than 50 pixels, move CurrentPage within MinPage to MaxPage and set HasChanged. Update then
 * redraws once and refreshes both buttons' interactivity.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageSlider : MonoBehaviour 
{
	public GameObject[] PageContents;

	public Image[] Indicators;
	public Sprite CurrentPageSprite;
	public Sprite HiddenPageSprite;
	public int MaxPage;
	public int MinPage;

	public Button NextButton;
	public Button PreviousButton;

	/// <summary>
	/// Indexes both PageContents and Indicators, so Indicators needs at least as many entries as
	/// PageContents.
	/// </summary>
	private int CurrentPage = 0;

	bool HasChanged = false;
	Vector2 mouseDragPos_1;
	Vector2 mouseDragPos_2;
	bool isDragged = false;

	// Use this for initialization
	void Start () 
	{
		HasChanged = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(HasChanged)
		{
			for(int i = 0; i < PageContents.Length; i++)
			{
				if(i == CurrentPage)
				{
					PageContents[i].SetActive(true);
					Indicators[i].sprite = CurrentPageSprite;
				}
				else
				{
					PageContents[i].SetActive(false);
					Indicators[i].sprite = HiddenPageSprite;
				}
			}	
			HasChanged = false;
			UpdateButtons();
		}
	}

	public void NextPage()
	{
		CurrentPage ++;
		// Clamps at MaxPage; for example, with MaxPage 2, pressing Next on page 2 gives 3, which
		// is reset to 2.
		if(!(CurrentPage < MaxPage))
		{
			CurrentPage = MaxPage;
		}
		HasChanged = true;
	}

	void UpdateButtons()
	{
		NextButton.interactable = CurrentPage < MaxPage;
		PreviousButton.interactable = CurrentPage > MinPage;
	}

	public void PrevPage()
	{
		CurrentPage --;
		if(!(CurrentPage > MinPage))
		{
			CurrentPage = MinPage;
		}
		HasChanged = true;
	}

	//For mouse drag page slider
	void OnMouseDown()
	{
		// Touch is read on Android and the mouse only in the Windows editor; elsewhere the start
		// position is left unchanged.
		if (Application.platform == RuntimePlatform.Android)
		{
			mouseDragPos_1 = Input.GetTouch (0).position;
		} 
		else if (Application.platform == RuntimePlatform.WindowsEditor) 
		{
			mouseDragPos_1 = Input.mousePosition;
		}
	}

	void OnMouseUp()
	{
		isDragged = false;
	}

	void OnMouseDrag()
	{
		// isDragged limits a press to one page change until OnMouseUp clears it.
		if (!isDragged) {
			if (Application.platform == RuntimePlatform.Android) {
				mouseDragPos_2 = Input.GetTouch (0).position;
			} else if (Application.platform == RuntimePlatform.WindowsEditor) {
				mouseDragPos_2 = Input.mousePosition;
			}

			// Dragging right goes back a page, and dragging left goes forward.
			if (mouseDragPos_2.x > mouseDragPos_1.x + 50) {
				PrevPage ();
				isDragged = true;
			}
			else if (mouseDragPos_2.x < mouseDragPos_1.x - 50) {
				NextPage ();
				isDragged = true;
			}
		}
	}
}
