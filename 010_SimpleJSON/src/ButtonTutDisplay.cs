/*
 * Runs a first-launch tutorial overlay. It dims the screen, points a hand at one UI element per
 * step and pulls that element in front of the cover, with a caption for each step. Each click on
 * this object's collider moves to the next step. After totalSteps the cover fades out and a
 * PlayerPrefs flag stops the tutorial from showing again. The objectPositions and
 * highlightedObjects arrays are indexed by step.
 */
using System.Collections;
using UnityEngine;

public class ButtonTutDisplay : MonoBehaviour
{
    [Header("TUT Variables")]
    public GameObject tutCover;
    public GameObject handObject;
    public GameObject speechBubble;

    public TextMesh tut_Txt;
    public TextMesh tapContinue_Txt;

    public int totalSteps;

    [Header("Point to Object Positions")]
    public GameObject[] objectPositions;

    [Header("Objects to be Pushed Forward")]
    public Transform[] highlightedObjects;

    /// <summary>
    /// Fixed at seven entries, so highlightedObjects must not have more than seven. Step 7 reuses
    /// index 6.
    /// </summary>
    private Vector3[] highlightedObjPrevPos = new Vector3[7];
    private bool complete;
    /// <summary>
    /// The index of the next step to show. ShowTut increments it after drawing, so it also equals
    /// the number of steps shown.
    /// </summary>
    private int steps;
    private string language;

    // Start is called before the first frame update
    private void Start()
    {
        //Init

        language = Application.systemLanguage.ToString();
        tapContinue_Txt.text = SetTapText();

        for (int i = 0; i < highlightedObjects.Length; i++)
            highlightedObjPrevPos[i] = highlightedObjects[i].transform.position;

        // GetInt returns 0 for a missing key, so the tutorial runs on first launch.
        if (PlayerPrefs.GetInt("VisualTutFirstTime") == 0)
        {
            SetUpAndStart();
        }
        else
            this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the progress and can replay the tutorial from the first step.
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

    private void ShowTut()
    {
        speechBubble.GetComponent<Animation>().Play("SpeechBubbleBounce");
        // Collapses the touch indicator to zero scale before the new hand animation starts.
        handObject.transform.Find("Hand").transform.Find("TouchIndi").transform.localScale = new Vector3(0, 0, 0);

        // Returns the previous step's element to its saved position. Step 7 skips this and keeps
        // element 6 forward, and EndTut restores it.
        if (steps != 0 && steps != 7)
            highlightedObjects[steps - 1].transform.position = highlightedObjPrevPos[steps - 1];

        if (steps != 7)
        {
            handObject.transform.position = objectPositions[steps].transform.position;
            // z of -9 brings the element in front of the cover. Step 7 leaves the hand where step
            // 6 put it.
            highlightedObjects[steps].transform.position = new Vector3(highlightedObjects[steps].transform.position.x, highlightedObjects[steps].transform.position.y, -9);
        }

        // Steps 0 to 2 then tilt the hand by -120 degrees, and the later steps keep it upright.
        handObject.transform.eulerAngles = new Vector3(0, 0, 0);
        switch (steps)
        {
            case 0:
                tut_Txt.text = SetTutText("Credits");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120f);
                handObject.GetComponent<Animation>().Play("HandAnimIndi");
                break;

            case 1:
                tut_Txt.text = SetTutText("Payouts");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120f);
                handObject.GetComponent<Animation>().Play("HandAnimTap");
                break;

            case 2:
                tut_Txt.text = SetTutText("Settings");
                handObject.transform.eulerAngles = new Vector3(0, 0, -120f);
                handObject.GetComponent<Animation>().Play("HandAnimTap");
                break;

            case 3:
                tut_Txt.text = SetTutText("Win");
                handObject.GetComponent<Animation>().Play("HandAnimIndi");
                break;

            case 4:
                tut_Txt.text = SetTutText("Payline");
                handObject.GetComponent<Animation>().Play("HandAnimTap");
                break;

            case 5:
                tut_Txt.text = SetTutText("Bet");
                handObject.GetComponent<Animation>().Play("HandAnimTap");
                break;

            case 6:
                tut_Txt.text = SetTutText("Spin_1");
                handObject.GetComponent<Animation>().Play("HandAnimTap");
                break;

            case 7:
                tut_Txt.text = SetTutText("Spin_2");
                handObject.GetComponent<Animation>().Play("HandAnimTapHold");
                break;
        }

        steps++;
    }

    /// <summary>
    /// Fades the cover alpha from 0.6 in 0.05 decrements, about twelve iterations. Each wait lasts
    /// at least a frame, so the duration depends on frame rate.
    /// </summary>
    public IEnumerator EndTut()
    {
        float fadeValue = 0.6f;

        highlightedObjects[6].transform.position = highlightedObjPrevPos[6];
        handObject.SetActive(false);
        speechBubble.SetActive(false);

        // The flag is saved before the fade, so quitting mid-fade still counts the tutorial as
        // seen.
        PlayerPrefs.SetInt("VisualTutFirstTime", 1);

        while (fadeValue > 0)
        {
            fadeValue -= 0.05f;

            tutCover.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, fadeValue);
            yield return new WaitForSeconds(0.01f);
        }

        this.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        // The complete flag keeps extra clicks from starting EndTut twice. With totalSteps 8, the
        // click after step 7 is shown ends the tutorial.
        if (complete == false)
        {
            if (steps < totalSteps)
                ShowTut();
            else
            {
                complete = true;
                StartCoroutine(EndTut());
            }
        }
    }

    /// <summary>
    /// Maps a step key to its caption. An unknown key is returned unchanged.
    /// </summary>
    private string SetTutText(string str)
    {
        switch (str)
        {
            case "Credits":
                str = "Here are your\ntotal credits.";
                break;

            case "Payouts":
                str = "Tap here to see the\npay-out of this slot game.";
                break;

            case "Settings":
                str = "Tap here to change\nthe games settings.";
                break;

            case "Win":
                str = "This will show your\nwinnings.";
                break;

            case "Payline":
                str = "Tap here to change the\namount of paylines.";
                break;

            case "Bet":
                str = "Tap here to change\nthe coin size.";
                break;

            case "Spin_1":
                str = "Tap and release\nto spin.";
                break;

            case "Spin_2":
                str = "Tap and hold...\nto auto-spin.";
                break;
        }

        return str;
    }

    private string SetTapText()
    {
        string str = "";
        str = "(Tap to Continue)";
        return str;
    }
}
