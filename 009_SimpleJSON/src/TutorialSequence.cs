/*
 * Steps through SequenceObjects one at a time. StartSequence counts a tutorial view and shows the
 * first object, each NextSequence shows the next, and stepping past the last asks the UIController
 * to hide the tutorial.
 */
using UnityEngine;

public class TutorialSequence : MonoBehaviour
{
    public UIController Uicontroller;
    public GameObject[] SequenceObjects;
    public int CurrentIndex;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartSequence()
    {
        StatTracker.instance.AddIntStat("lcvp_ViewTutorial", 1);
        CurrentIndex = 0;
        SetItems();
    }

    public void NextSequence()
    {
        CurrentIndex++;

        // With three objects, the third NextSequence after StartSequence reaches index 3 and hides
        // the tutorial without changing which object is active.
        if (CurrentIndex >= SequenceObjects.Length)
        {
            Uicontroller.HideTutorial();
        }
        else
        {
            SetItems();
        }
    }

    void SetItems()
    {
        for (int i = 0; i < SequenceObjects.Length; i++)
        {
            if (i == CurrentIndex)
            {
                SequenceObjects[i].SetActive(true);
            }
            else
            {
                SequenceObjects[i].SetActive(false);
            }
        }
    }
}
