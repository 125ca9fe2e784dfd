using UnityEngine;

public class ClickableCard : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void OnMouseDown()
    {
        // Holding is only allowed in the draw state. DoubleCard is notified on every click
        // regardless.
        if (CurrentState.CanDraw)
        {
            GetComponent<FlipableCard>().ToggleHold();
        }


        GetComponent<DoubleCard>().OnClickCard();
    }
}
