/*
 * Runs a one-time guided tour over a slot game's screen. A dark cover appears, a hand and a speech
 * bubble point at each control in turn, and the control being described is moved forward. Start
 * checks a PlayerPrefs flag to decide whether to run the tour. Each tap advances one step through
 * ShowTut until totalSteps is reached; then EndTut saves the flag, fades the cover and deactivates
 * the object. Taps are ignored while an advert is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonTutDisplay : MonoBehaviour
{

    [Header("TUT Variables")]
    public GameObject tutCover;
    public GameObject handObject;
    public GameObject speechBubble;
    public TextMesh tut_Txt;
    public TextMesh tapContinue_Txt;
    /// <summary>
    /// Compared with the internal step count in OnTapDown: with 7, taps show steps 1 to 6 after
    /// step 0, and the next tap ends the tour.
    /// </summary>
    public int totalSteps;

    [Header("Point to Object Positions")]
    public GameObject[] objectPositions;

    [Header("Objects to be Pushed Forward")]
    public Transform[] highlightedObjects; //push up the highlighted objects

    //other
    private bool complete;
    private int steps;
    private string language;

    //tut specific
    private Vector3[] highlightedObjPrevPos = new Vector3[7];

    void Start()
    {
        language = Application.systemLanguage.ToString();
        tapContinue_Txt.text = SetTapText();
        for (int i = 0; i < highlightedObjects.Length; i++)
        {
            highlightedObjPrevPos[i] = highlightedObjects[i].transform.position;
        }

        // GetInt returns 0 for a missing key, so a first run shows the tour; EndTut writes 1.
        if (PlayerPrefs.GetInt("VisualTutFirstTime") == 0)
        {
            SetUpAndStart();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets to step 0, shows the cover at 0.6 alpha and displays the first step.
    /// </summary>
    public void SetUpAndStart()
    {
        complete = false;
        steps = 0;
        tutCover.SetActive(true);
        tutCover.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.6f);
        handObject.SetActive(true);
        speechBubble.SetActive(true);
        ShowTut();
    }

    /// <summary>
    /// Reads steps and only increments it at the end, so each call shows the step it names and
    /// prepares the next.
    /// </summary>
    private void ShowTut()
    {
        //bounce bubble
        speechBubble.GetComponent<Animation>().Play("SpeechBubbleBounce");
        //hand animator
        handObject.transform.Find("Hand").transform.Find("TouchIndi").transform.localScale = new Vector3(0, 0, 0);
        //bring down previous object
        if (steps != 0 && steps != 6) highlightedObjects[steps - 1].transform.position = highlightedObjPrevPos[steps - 1];

        // Step 6 reuses step 5's target: the hand stays put and nothing is raised or lowered, so
        // step 5's object stays forward until EndTut restores the last highlighted entry.
        if (steps != 6)
        {
            //move hand object
            handObject.transform.position = objectPositions[steps].transform.position;
            //move up highlighted object
            highlightedObjects[steps].transform.position = new Vector3(highlightedObjects[steps].transform.position.x, highlightedObjects[steps].transform.position.y, -9f);
        }

        // Resets the hand to upright; steps 0 to 2 then tilt it by -120 degrees.
        handObject.transform.eulerAngles = new Vector3(0, 0, 0);

        switch (steps)
        {
            case 0:
                tut_Txt.text = SetTutText("Credits");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120);
                handObject.GetComponent<Animation>().Play("HandAnimIndi");         
                break;
            case 1:
                tut_Txt.text = SetTutText("Payouts");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120);
                handObject.GetComponent<Animation>().Play("HandAnimTap");                
                break;
            case 2:
                tut_Txt.text = SetTutText("Settings");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120);
                handObject.GetComponent<Animation>().Play("HandAnimTap");                   
                break;
            case 3:
                tut_Txt.text = SetTutText("Win");             
                handObject.GetComponent<Animation>().Play("HandAnimIndi");
                break;
            case 4:
                tut_Txt.text = SetTutText("Bet");                
                handObject.GetComponent<Animation>().Play("HandAnimTap");              
                break;
            case 5:
                tut_Txt.text = SetTutText("Spin_1");             
                handObject.GetComponent<Animation>().Play("HandAnimTap");              
                break;
            case 6:
                tut_Txt.text = SetTutText("Spin_2");                
                handObject.GetComponent<Animation>().Play("HandAnimTapHold");               
                break;
            default: break;       
        }
        steps++;
    }

    public IEnumerator EndTut()
    {
        float fadeImgAlpha = 0.6f;
        // Puts back the last highlighted object, which the final steps leave raised.
        highlightedObjects[highlightedObjects.Length - 1].transform.position = highlightedObjPrevPos[highlightedObjects.Length - 1];
        handObject.SetActive(false);
        speechBubble.SetActive(false);
        // Saved before the fade, so the tour is skipped on the next launch even if the object is
        // deactivated mid-fade.
        PlayerPrefs.SetInt("VisualTutFirstTime", 1);

        // Lowers alpha by 0.05 roughly every 0.01 s, about twelve steps from 0.6, then deactivates
        // the object.
        while (fadeImgAlpha > 0)
        {
            fadeImgAlpha -= 0.05f;
            tutCover.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, fadeImgAlpha);
            yield return new WaitForSeconds(0.01f);
        }
        this.gameObject.SetActive(false);
        yield return new WaitForSeconds(0);
    }


    /// <summary>
    /// Unity calls this only if the object has a collider; taps while an ad is showing are not
    /// counted.
    /// </summary>
    private void OnMouseDown()
    {
        if (!AdController.Showing)
            OnTapDown();
    }

    public void OnTapDown()
    {
        if (!complete)
        {
            if (steps < totalSteps)
            {
                ShowTut();
            }
            else
            {
                // complete blocks further taps while the fade coroutine runs.
                complete = true;
                StartCoroutine(EndTut());
                Debug.Log("End");
            }
        }
    }

    /// <summary>
    /// Maps a step key to its bubble text; an unknown key is returned unchanged.
    /// </summary>
    private string SetTutText(string str)
    {
        switch (str)
        {
            case "Credits": str = "Here are your\ntotal credits."; break;
            case "Payouts": str = "Tap here to see the\npay-out of this slot game."; break;
            case "Settings": str = "Tap here to change\nthe games settings."; break;
            case "Win": str = "This will show your\nwinnings."; break;
            case "Payline": str = "Tap here to change the\namount of paylines."; break;
            case "Bet": str = "Tap here to change\nthe bet amount."; break;
            case "Spin_1": str = "Tap and release\nto spin."; break;
            case "Spin_2": str = "Tap and hold...\nto auto-spin."; break;
            default: break;
        }
        return str;
    }

    private string SetTapText()
    {
        string returnStr = "";

        returnStr = "(Tap to Continue)";
        return returnStr;
    }

}
