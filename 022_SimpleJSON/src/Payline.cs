using UnityEngine;

public class Payline : MonoBehaviour {

    public GameObject[] PaylineObjects;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void TurnOn(int count)
    {
        // count must not exceed PaylineObjects.Length; this only turns lines on, so earlier ones
        // stay as they were.
        for(int i = 0; i < count; i++)
        {
            PaylineObjects[i].SetActive(true);
        }
    }

    public void TurnOff()
    {
        for(int i = 0; i < PaylineObjects.Length; i++)
        {
            PaylineObjects[i].SetActive(false);
        }
    }
}
