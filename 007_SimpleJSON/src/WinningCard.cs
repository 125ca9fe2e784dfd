/*
 * Shows a card's win marker and controls its hold label. SetWin only records the request; Update
 * shows WinObject on the first frame that GameController.cardsComplete is true and then clears the
 * request, so each SetWin shows the marker once.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinningCard : MonoBehaviour {

    public GameObject WinObject;
    public GameObject HoldObject;

    bool TriggerWin = false;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    if(TriggerWin && GameController.cardsComplete)
        {
            TriggerWin = false;
            RunWin();
        }
	}

    public void SetWin()
    {
        TriggerWin = true;
    }

    private void RunWin()
    {
        WinObject.SetActive(true);
    }

    public void HideHold()
    {
        HoldObject.GetComponent<Image>().enabled = false;
        HoldObject.GetComponentInChildren<Text>(true).enabled = false;
        HoldObject.SetActive(false);
    }

    public void UnhideHold()
    {
        HoldObject.GetComponent<Image>().enabled = true;
        HoldObject.GetComponentInChildren<Text>(true).enabled = true;
    }

    /// <summary>
    /// Hides the win marker at once, without waiting for cardsComplete.
    /// </summary>
    public void SetLose()
    {
        WinObject.SetActive(false);
    }
}
