using UnityEngine;

/// <summary>
/// Holds the last 2D hit and a single-touch flag; Update does no work.
/// </summary>
public class TapControls : MonoBehaviour {

    private Collider2D prevHit;
    private bool touchOnce;

	// Update is called once per frame
	void Update () {
		
	}
}
