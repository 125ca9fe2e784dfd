/*
 * Shows a timed notice banner. ShowSliderNotice is a coroutine that looks up the message through
 * TextFile, plays the drop-down animation, optionally vibrates and plays an error sound, and waits
 * three seconds. It then plays the retract animation and clears isShowing once that ends. Start
 * must run first to find Roulette_Control, TextFile and the Notice_Txt child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeSlider : MonoBehaviour
{
    #region Fields

    public bool isShowing;

    private Roulette_Control rouletteControl; // RouletteControl
    private TextMesh noticeTxt;
    private Animation anim;

    private TextFile textFile;
    #endregion Fields

    #region Methods
    void Start()
    {
        rouletteControl = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
        textFile = GameObject.Find("TextFile").GetComponent<TextFile>();
        noticeTxt = transform.Find("Notice_Txt").GetComponent<TextMesh>();
        anim = GetComponent<Animation>();
    }

    public IEnumerator ShowSliderNotice(string noticeType)
    {
        // A stored 0 enables the effect. GetInt returns 0 for a missing key, so a preference that
        // was never saved also vibrates.
        if (PlayerPrefs.GetInt("Vibrate") == 0)
        {
            Handheld.Vibrate();
        }

        isShowing = true;

        SetText(noticeType);

        anim.Play("NoticeDown");

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            rouletteControl.audioSource2.clip = rouletteControl.error;
            rouletteControl.audioSource2.Play();
        }

        yield return new WaitForSeconds(3f);

        anim.Play("NoticeUp");

        // Waiting for the clip's own length keeps isShowing true until the banner is fully back
        // up.
        yield return new WaitForSeconds(anim["NoticeUp"].length);

        isShowing = false;
    }

    public void SetText(string noticeType)
    {
        noticeTxt.text = textFile.GetText(noticeType);
    }
    #endregion // Methods
}
