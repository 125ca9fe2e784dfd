/*
 * Advances the assigned TutorialSequence one step each time this object's collider is clicked.
 */
using UnityEngine;

public class TutorialClick : MonoBehaviour {
	
	public TutorialSequence Tutorial;

	void OnMouseDown() {
		Tutorial.NextSequence();	
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
