using UnityEngine;

public class TutorialClick : MonoBehaviour {
	public TutorialSequence Sequence;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each mouse press on this object's collider moves the tutorial to its next step.
	/// </summary>
	public void OnMouseDown()
	{
		Sequence.NextSequence();
	}
}
