/*
 * Grows a bar's x scale from 0 to 1 and then starts auto spin once.
 */
using UnityEngine;

public class AutoSpinBar : MonoBehaviour
{
    public Buttons spinBtn;
    public Transform scrollBar;
    public float scrollAm;
    private float scrollBarScale;
    private bool scroll;

    void Update()
    {
        if(scroll)
        {
            if(scrollBarScale < 1)
            {
                // Fills at scrollAm per second, so filling takes about 1/scrollAm seconds, e.g. 2
                // seconds at 0.5.
                scrollBarScale += scrollAm * Time.deltaTime;
                scrollBar.localScale = new Vector2(scrollBarScale, 1);
            }
            else
            {
                // scroll is cleared before StartAutoSpin so that the spin starts only once per
                // fill.
                scroll = false;
                spinBtn.StartAutoSpin();
            }
        }
    }

    public void SetNewScroll()
    {
        scrollBarScale = 0;
        scroll = true;
    }

    public void StopScroll()
    {
        scroll = false;
        scrollBarScale = 0;
    }
}
