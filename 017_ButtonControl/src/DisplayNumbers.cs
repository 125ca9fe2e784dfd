using UnityEngine;

/// <summary>
/// Placeholder component with empty Start and Update hooks.
/// </summary>
public class DisplayNumbers : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
