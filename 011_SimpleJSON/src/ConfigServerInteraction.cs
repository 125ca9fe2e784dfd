using UnityEngine;
using Utility.SimpleJSON;

/// <summary>
/// Empty Unity script with no behaviour.
/// </summary>
public class ConfigServerInteraction : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
