using UnityEngine;

/// <summary>
/// The visual tutorial: a cover over the machine with one explanation per tap. It opens by itself
/// until it has been seen once (the VisualTutFirstTime pref, which SlotsEngineControl reads), and
/// again from the settings menu through SetUpAndStart.
/// </summary>
public class ButtonTutDisplay : MonoBehaviour
{
    [Header("TUT Variables")]
    public GameObject tutCover;
    public TextMesh tut_Txt;
    public TextMesh tapContinue_Txt;

    private static readonly string[] tutTexts = new string[] {
        "Here are your\ntotal credits.",
        "This will show\nyour winnings.",
        "Tap + or - to change\nthe coins per line.",
        "Bet One and Bet Max\nset the bet and spin.",
        "Tap SPIN to spin.",
        "Or pull the lever\ndown to spin.",
        "Tap here to see\nthe pay-outs.",
        "Tap here to change\nthe game's settings."
    };

    private bool complete;
    private int steps;

    void Start()
    {
        tapContinue_Txt.text = GameObject.Find("TextFile").GetComponent<TextFile>().GetText("Tap To Continue");

        if (PlayerPrefs.GetInt("VisualTutFirstTime") == 0)
        {
            SetUpAndStart();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetUpAndStart()
    {
        complete = false;
        steps = 0;
        tutCover.SetActive(true);
        ShowTut();
    }

    private void ShowTut()
    {
        tut_Txt.text = tutTexts[steps];
        steps++;
    }

    /// <summary>
    /// Taps behind an ad do not advance the tutorial.
    /// </summary>
    void OnMouseDown()
    {
        if (!AdController.Showing) OnTapDown();
    }

    /// <summary>
    /// Each tap shows the next explanation; the tap after the last one closes the tutorial and
    /// records that it has been seen.
    /// </summary>
    public void OnTapDown()
    {
        if (!complete)
        {
            if (steps < tutTexts.Length)
            {
                ShowTut();
            }
            else
            {
                complete = true;
                PlayerPrefs.SetInt("VisualTutFirstTime", 1);
                gameObject.SetActive(false);
            }
        }
    }
}
