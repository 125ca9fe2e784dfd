using UnityEngine;

public class PirateGame : MonoBehaviour
{

    /// <summary>
    /// Ship count limits and current index; the start and next methods do nothing yet.
    /// </summary>
    public int MaxPirates = 6;
    public int MinPirates = 3;
    public int CurrentShip = 0;
    public PirateShip[] Pirates;


    public void StartPirateGame()
    {

    }

    public void NextShip()
    {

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
