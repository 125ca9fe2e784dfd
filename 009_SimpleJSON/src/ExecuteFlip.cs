using UnityEngine;

/// <summary>
/// On click, flips every target to match this object's FloatButton state.
/// </summary>
public class ExecuteFlip : MonoBehaviour
{
	
	public FlipScript[] target;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnMouseDown ()
	{
		for (int i = 0; i < target.Length; i++)
		{
			// Uses Clicked as it is at click time; held cards are skipped inside Flip.
			target[i].Flip (GetComponent<FloatButton>().Clicked);
		}
	}
}
