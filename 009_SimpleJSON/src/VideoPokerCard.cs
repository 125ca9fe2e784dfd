using UnityEngine;

/// <summary>
/// Holds only an IsHeld flag; the hold state in play lives on FlipScript.
/// </summary>
public class VideoPokerCard : MonoBehaviour
{
	public bool IsHeld;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
