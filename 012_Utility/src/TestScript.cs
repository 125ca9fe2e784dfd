using UnityEngine;

/// <summary>
/// Opens the slide menu and applies default values at start.
/// </summary>
public class TestScript : MonoBehaviour {
	public SlideMenu Slide;

	// Use this for initialization
	void Start () {
		Slide.OpenMenu();
		SetValues.Instance.SetDefaults();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
