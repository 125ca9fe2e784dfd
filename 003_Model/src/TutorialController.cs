/*
 * Drives a tutorial carousel that shows one slide, with its text and an active indicator, between
 * MinSlide and MaxSlide, and dims an arrow button when the carousel is at that end. Slides change
 * through the arrow buttons or a horizontal drag of more than 50 pixels. Every input is ignored
 * while AdController.Showing is true. The play button hides the tutorial and shows the main
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

    public Transform adController;
    public SoundController soundCont;
    public GameObject mainCanvas;
    public GameObject tutorialCanvas;
    public Sprite ActiveSlide;
    public Sprite InactiveSlide;

    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject[] Slides;
    public GameObject[] TextObjects;
    public GameObject[] SlideIndicators;
    public int MinSlide = 0;
    public int MaxSlide = 2;
    /// <summary>
    /// Starts at slide 1, which lies inside the default range 0–2. currentScreen must stay within
    /// MinSlide..MaxSlide for SetSlides to index the arrays.
    /// </summary>
    public int currentScreen = 1;

    Vector2 mouseDragPos_1;
    bool isDragged = false;
    Vector2 mouseDragPos_2;

    void Start ()
    {
        SetSlides();
    }
	
	void Update ()
    {
        
    }

    public void OnClickPlayGame()
    {
        if(!AdController.Showing)
        {
            soundCont.PlaySound_1("MenuUpAndDown");
            mainCanvas.GetComponent<Canvas>().enabled = true;
            // Reparenting happens before tutorialCanvas is deactivated, because any child still
            // under it would be deactivated along with it.
            adController.parent = mainCanvas.transform;
            tutorialCanvas.SetActive(false);
        }
    }

    public void OnClickLeft()
    {
        if(!AdController.Showing)
        {
            soundCont.PlaySound_1("BtnClick");
            // At the first slide this does nothing, although the click sound has already played.
            if (currentScreen > MinSlide)
            {
                currentScreen--;
                SetSlides();
            }
        }
    }

    private void SetSlides()
    {
        // Slides, TextObjects and SlideIndicators each need at least MaxSlide+1 entries. The arrow
        // alpha is set on every pass of the loop, and each pass gives the same result.
        for (int i = MinSlide; i <= MaxSlide; i++)
        {
            if (i == currentScreen)
            {
                Slides[i].SetActive(true);
                TextObjects[i].SetActive(true);
                SlideIndicators[i].GetComponent<Image>().sprite = ActiveSlide;
            }
            else
            {
                Slides[i].SetActive(false);
                TextObjects[i].SetActive(false);
                SlideIndicators[i].GetComponent<Image>().sprite = InactiveSlide;
            }

            if (currentScreen == MaxSlide)
            {
                // Half alpha only dims the button. Clicking it still reaches OnClickRight, where
                // the bounds check turns it into a no-op.
                RightButton.GetComponent<CanvasRenderer>().SetAlpha(0.5f);
            }
            else
            {
                RightButton.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            }

            if (currentScreen == MinSlide)
            {
                LeftButton.GetComponent<CanvasRenderer>().SetAlpha(0.5f);
            }
            else
            {
                LeftButton.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            }
        }
    }

    public void OnClickRight()
    {
        if(!AdController.Showing)
        {
            soundCont.PlaySound_1("BtnClick");
            if (currentScreen < MaxSlide)
            {
                currentScreen++;
                SetSlides();
            }
        }
    }

    void OnMouseDown()
    {
        if(!AdController.Showing)
         {
            // The start position is recorded only on Android and in the Windows editor. On other
            // platforms both positions stay at zero, so no drag ever passes the 50-pixel test.
            if (Application.platform == RuntimePlatform.Android)
            {
                mouseDragPos_1 = Input.GetTouch(0).position;
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                mouseDragPos_1 = Input.mousePosition;
            }
        }
    }

    void OnMouseUp()
    {
        // Clearing the flag lets the next press and drag change slides again.
        isDragged = false;
    }

    void OnMouseDrag()
    {
        if (!AdController.Showing)
        {
            if (!isDragged)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    mouseDragPos_2 = Input.GetTouch(0).position;
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    mouseDragPos_2 = Input.mousePosition;
                }

                // Dragging right goes back a slide and dragging left goes forward. For example, a
                // drag from x 100 to x 160 calls OnClickLeft. isDragged limits each drag to one
                // step until the mouse is released.
                if (mouseDragPos_2.x > mouseDragPos_1.x + 50)
                {
                    OnClickLeft();
                    isDragged = true;
                }
                else if (mouseDragPos_2.x < mouseDragPos_1.x - 50)
                {
                    OnClickRight();
                    isDragged = true;
                }
            }
        }
    }
}
