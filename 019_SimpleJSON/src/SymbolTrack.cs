using UnityEngine;

/// <summary>
/// Holds the symbol sprites; a display code parsed to an int selects the sprite by index.
/// </summary>
public class SymbolTrack : MonoBehaviour 
{
	public static SymbolTrack Instance;

	public Sprite[] GameSymbols;

	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
