/*
 * Cycles the banner through three sprites and cross-fades it with the win text when
 * gameEngine.stopScroll changes. ScrollTextAnim sets the next sprite, yields the length of the
 * ScrollText clip and then starts itself again, so the order 0, 1, 2 repeats while the object
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollText : MonoBehaviour
{
    public Sprite mayYourDreams_Txt;
    public Sprite winUpTo_txt;
    public Sprite holdToAuto_txt;

    public SpriteRenderer scrollTxtRend;
    public Animation scrollTxtAnim;

    public TextMesh winTxt;

    int setText;

    /// <summary>
    /// Both move by 0.02 in opposite directions each frame, so their sum stays at 1 and a full
    /// cross-fade takes about 50 frames.
    /// </summary>
    float alpha = 1;
    float alpha2 = 0;

    public GameEngine gameEngine;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ScrollTextAnim());
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameEngine.stopScroll)
        {
            if (alpha < 1)
            {
                alpha += 0.02f;
                alpha2 -= 0.02f;

                scrollTxtRend.color = new Color(1, 1, 1, alpha);
                winTxt.color = new Color(0.5f, 0.75f, 0, alpha2);
            }
        }
        else
        {
            if (alpha > 0)
            {
                alpha -= 0.02f;
                alpha2 += 0.02f;
                scrollTxtRend.color = new Color(1, 1, 1, alpha);
                winTxt.color = new Color(0.5f, 0.75f, 0, alpha2);
            }
        }
    }

    IEnumerator ScrollTextAnim()
    {
        if (setText == 0)
        {
            scrollTxtRend.sprite = mayYourDreams_Txt;

            setText += 1;
        }
        else if (setText == 1)
        {
            scrollTxtRend.sprite = winUpTo_txt;

            setText += 1;
        }
        else if (setText == 2)
        {
            scrollTxtRend.sprite = holdToAuto_txt;

            setText = 0;
        }

        // The clip is not played here; only its length decides how long each sprite stays up.
        yield return GameEngine.Get(scrollTxtAnim["ScrollText"].length);

        StartCoroutine(ScrollTextAnim());
    }
}
