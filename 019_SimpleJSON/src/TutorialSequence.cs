/*
 * Steps through tutorial pages by keeping only the page at CurrentIndex active.
 */
using UnityEngine;

public class TutorialSequence : MonoBehaviour
{
    public GameObject[] SequenceObjects;
    public int CurrentIndex;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void StartSequence()
    {
        StatTracker.instance.AddIntStat("gg_ViewTutorial", 1);
        CurrentIndex = 0;
        SetItems();
    }
    /// <summary>
    /// Stepping past the last page resets to the first page and then hides the tutorial. The next
    /// showing therefore starts at page 0.
    /// </summary>
    public void NextSequence()
    {
        CurrentIndex++;
        if (CurrentIndex >= SequenceObjects.Length)
        {
            CurrentIndex = 0;
            SetItems();
            UIController.Instance.HideTutorial();
        }
        else{
            SetItems();
        }
    }
    private void SetItems()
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
