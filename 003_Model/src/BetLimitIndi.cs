/*
 * Fades a max-bet notice in, holds it and fades it out, tinting the "MaxBet_Txt" text white and
 * the "Backdrop" image black with one shared alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BetLimitIndi : MonoBehaviour {

    /// <summary>
    /// Shared by both fade loops and kept between runs, so each run starts from wherever the last
    /// fade-out left it.
    /// </summary>
    private float alpha = 0f;

    private Text indiTxt;
    private Image backdrop;

    /// <summary>
    /// Makes a second FadeInAndOut started mid-sequence finish at once without touching the
    /// colours.
    /// </summary>
    private bool fading;

	// Use this for initialization
	void Start () {

        //get text component.
        indiTxt = this.transform.Find("MaxBet_Txt").GetComponent<Text>();
        backdrop = this.transform.Find("Backdrop").GetComponent<Image>();

        //set values at start.
        indiTxt.color = new Color(1, 1, 1, 0);
        backdrop.color = new Color(0, 0, 0, 0);
	}
	
    /// <summary>
    /// Only does anything when run as a coroutine, for example through StartCoroutine.
    /// </summary>
    public IEnumerator FadeInAndOut () {

        //if not already playing sequence.
        if (!fading) {
            fading = true;
            // Raises alpha by 0.05 every 0.01 s until it reaches 0.8, so the notice never becomes
            // fully opaque.
            while (alpha < 0.8f) {
                alpha += 0.05f;
                indiTxt.color = new Color(1, 1, 1, alpha);
                backdrop.color = new Color(0, 0, 0, alpha);
                yield return new WaitForSeconds(0.01f);
            }
            // Holds the notice at its peak alpha for one second before fading out.
            yield return new WaitForSeconds(1f);
            while (alpha > 0f) {
                alpha -= 0.05f;
                indiTxt.color = new Color(1, 1, 1, alpha);
                backdrop.color = new Color(0, 0, 0, alpha);
                yield return new WaitForSeconds(0.01f);
            }
            fading = false;
        }
    }
}
