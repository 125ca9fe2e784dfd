/*
 * Spawns ship prefabs as children of this object at SpawnLocation, sets each ship's Value to the
 * given amount and counts spawns in SpawnCount.
 */
using UnityEngine;

public class PirateSpawner : MonoBehaviour
{
    public GameObject PiratePrefab;
    public Vector3 SpawnLocation;
    public int SpawnCount;

    public GameObject SpawnPirate(double value)
    {
        GameObject NewPirate = (GameObject)Instantiate(PiratePrefab, SpawnLocation, new Quaternion(), transform);
        NewPirate.GetComponent<PirateShip>().Value = value;
        
        SpawnCount++;
        return NewPirate;
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
