/*
 * Shows a notice panel built from a '|'-separated string, picks a follow-up action from the third
 * field and the splash-screen state, and carries that action out when ButtonAction runs.
 * SetUpCloseNoticeMenu toggles on openClose: one call fades the panel in and hides the objects in
 * activeInactiveArr, and the next call fades it out and shows them again. The working flag stays
 * true while either fade runs, and noticeMenuOpen stays true while the panel is up. ButtonAction
 * does something only after an open call has stored an action.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NoticeMenu : MonoBehaviour
{
    public StartUp startUp;
    public Transform netSigIndi;
    public Animation noticeMenu;
    public TextMesh noticeText;
    public GameEngine gameEngine;
    public SpriteRenderer fadeDrop;
    public AnimateSymbol banner;
    public GameObject loadingEle;
    public bool working;
    public bool noticeMenuOpen;
    /// <summary>
    /// Set only once the fade-in has finished and cleared once the fade-out has, so it decides
    /// which branch the next call runs.
    /// </summary>
    bool openClose;
    /// <summary>
    /// Holds "Quit", "Back to game" or "Restart" from the last open; ButtonAction clears it.
    /// </summary>
    string action;

    /// <summary>
    /// Every slot must be assigned, because both branches call SetActive on each element.
    /// </summary>
    public GameObject[] activeInactiveArr = new GameObject[5];

    public IEnumerator SetUpCloseNoticeMenu(string errorNoticeType)
    {
        if (!openClose)
        {
            startUp.PlaySound(3, "NoticeUp", 1);

            if (ServerInteraction.isInSplashScreen)
            {
                netSigIndi.localPosition = new Vector2(-23, 4.65f);
            }

            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so the device vibrates
            // unless a non-zero value has been stored.
            if (PlayerPrefs.GetInt("Vibrate") == 0)
            {
                Handheld.Vibrate();
            }

            noticeMenuOpen = true;
            working = true;

            loadingEle.SetActive(false);

            // The argument needs at least three fields: the first is shown with a colon, the
            // second below it, and the third is the code that the checks below compare.
            string[] tempStr = errorNoticeType.Split('|');

            Debug.Log(tempStr[2]);

            // On the splash screen every notice ends in Quit, whatever its code.
            if (ServerInteraction.isInSplashScreen)
            {
                action = "Quit";
            }
            else
            {
                if (tempStr[2] == "Error #1000")
                {
                    action = "Quit";
                }
                else if (tempStr[2] == "Error #1001" || tempStr[2] == "Error #0004")
                {
                    action = "Back to game";
                }
                else
                {
                    action = "Restart";
                }
            }

            // For example "A|B|Error #1001" shows A, B and the code on lines separated by blank
            // lines, and ends with Action: 'Back to game'.
            noticeText.text = tempStr[0] + ":\n\n" + tempStr[1] + "\n\n" + tempStr[2] + "   Action: '" + action + "'";

            for (int i = 0; i < activeInactiveArr.Length; i++)
            {
                activeInactiveArr[i].SetActive(false);
            }
            noticeMenu.gameObject.SetActive(true);

            banner.StartAnimate();

            noticeMenu.Play("FadeNoticeIn");

            // openClose is set only after this yield, so the panel counts as open for the next
            // call once the fade-in has run its full length.
            yield return GameEngine.Get(noticeMenu["FadeNoticeIn"].length);

            openClose = true;
            working = false;
        }
        else
        {
            working = true;
            noticeMenu.Play("FadeNoticeOut");

            yield return GameEngine.Get(noticeMenu["FadeNoticeOut"].length);

            noticeMenu.gameObject.SetActive(false);

            for (int i = 0; i < activeInactiveArr.Length; i++)
            {
                activeInactiveArr[i].SetActive(true);
            }

            openClose = false;
            working = false;
            noticeMenuOpen = false;
        }
    }

    /// <summary>
    /// Quit and Restart first fade fadeDrop to opaque white; Back to game only closes the panel.
    /// </summary>
    public IEnumerator ButtonAction()
    {
        if (action == "Quit")
        {
            fadeDrop.gameObject.SetActive(true);

            float alpha = 0;
            // alpha rises by 0.05 per step, so the overlay is opaque after about 20 steps, with
            // GameEngine.Get(0.01f) yielded between steps.
            while (alpha < 1)
            {
                alpha += 0.05f;

                fadeDrop.color = new Color(1, 1, 1, alpha);

                yield return GameEngine.Get(0.01f);
            }

            // Convert.ToInt32 rounds Time.time to whole seconds, so 125.6 is added as 126 to the
            // stat named statsID + "_playtime".
            StatTracker.instance.AddIntStat(startUp.statsID + "_playtime", Convert.ToInt32(Time.time));

            StatTracker.instance.OverrideUpload();
        
            ParameterScript.Quit();

        }
        else if (action == "Restart")
        {
            fadeDrop.gameObject.SetActive(true);
            float alpha = 0;
            while (alpha < 1)
            {
                alpha += 0.05f;

                fadeDrop.color = new Color(1, 1, 1, alpha);

                yield return GameEngine.Get(0.01f);
            }


            Debug.Log("RestartGame");

            // Only the game's own scene is reloaded; the lobby that loaded it stays.
            SceneManager.UnloadSceneAsync(gameObject.scene);
            SceneManager.LoadScene("Game", LoadSceneMode.Additive);
        }
        else if (action == "Back to game")
        {
            // While the panel is open, openClose is true, so this call takes the closing branch
            // and never splits the empty string.
            StartCoroutine(SetUpCloseNoticeMenu(""));

        }

        // Cleared for every action, so another press does nothing until the next open picks an
        // action.
        action = "";
    }
}
