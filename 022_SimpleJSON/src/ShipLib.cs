using UnityEngine;

public class ShipLib : MonoBehaviour
{
    /// <summary>
    /// Holds ship meshes for selection by index.
    /// </summary>
    public Mesh[] Ships;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
