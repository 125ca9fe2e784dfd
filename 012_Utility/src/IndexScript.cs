using UnityEngine;

/// <summary>
/// Stores an integer index on the GameObject; this class only holds it.
/// </summary>
public class IndexScript : MonoBehaviour {
	public int Index;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
