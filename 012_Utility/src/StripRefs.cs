using UnityEngine;

/// <summary>
/// The symbols and RectTransform of one of a reel's three strips.
/// </summary>
public class StripRefs : MonoBehaviour {
	public Symbol[] StripSymbols;
	public RectTransform StripTransform;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
