/*
 * Steps through tutorial objects and shows only the one at CurrentIndex. StartSequence goes back
 * to the first object. NextSequence advances, and past the last object it wraps to the first and
 * asks UIController to hide the tutorial canvas, so the next showing starts from the beginning.
 */
using UnityEngine;

public class TutorialSequence : MonoBehaviour {

    public GameObject[] SequenceObjects;

    public int CurrentIndex;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartSequence()
    {
        StatTracker.instance.AddIntStat("wsm_ViewTutorial", 1);
        CurrentIndex = 0;
        SetItems();
    }

    public void NextSequence()
    {
        CurrentIndex++;
        if (CurrentIndex >= SequenceObjects.Length)
        {
            CurrentIndex = 0;
            SetItems();
            UIController.Instance.HideTutorial();
        }
        else
            SetItems();
    }

    void SetItems()
    {
        for(int i = 0; i < SequenceObjects.Length; i++)
        {
            if(i == CurrentIndex)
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
