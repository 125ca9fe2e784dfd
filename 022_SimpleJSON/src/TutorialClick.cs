using UnityEngine;

public class TutorialClick : MonoBehaviour {

    public TutorialSequence Sequence;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnMouseDown()
    {
        // Each click on this collider advances the tutorial by one step.
        Sequence.NextSequence();
    }
}
