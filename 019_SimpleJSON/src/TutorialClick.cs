using UnityEngine;

public class TutorialClick : MonoBehaviour
{
    public TutorialSequence Sequence;
    private bool TouchClick = false;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Each click moves the tutorial forward by one step.
    /// </summary>
    public void OnMouseDownClick()
    {
        Sequence.NextSequence();
    }
}
