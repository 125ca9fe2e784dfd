/*
 * Fades a black sprite's alpha up or down in fixed steps on a timer. SetFade activates the object
 * and starts the coroutine. colorA carries over between calls, so a fade-out resumes from the
 * alpha the last fade-in reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeBackdrop : MonoBehaviour {

    public SpriteRenderer backdrop;
    public float fadeAmm;
    public float fadeTime;
    public float colorA = 0;


    public void SetFade(bool fadeInOrOut, bool start) {

        gameObject.SetActive(true);
        StartCoroutine(FadeObject(fadeInOrOut, start));

    }

    IEnumerator FadeObject(bool fadeInOrOut, bool start) {

        if (fadeInOrOut) {

            // Fading in stops at the first step that reaches 0.8 or more; with fadeAmm 0.1 that is
            // eight steps.
            while (colorA < 0.8f) {

                colorA += fadeAmm;
                backdrop.color = new Color(0, 0, 0, colorA);
             
                yield return new WaitForSeconds(fadeTime);


            }

        }
        else {

            while (colorA > 0) {

                colorA -= fadeAmm;
                backdrop.color = new Color(0, 0, 0, colorA);
                yield return new WaitForSeconds(fadeTime);
            }

            // Passing start as true leaves the object active after it has faded to transparent.
            if (!start) {
                gameObject.SetActive(false);
            }
        }

        
        
    }
}
