using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;
    public string GameId;

	// Use this for initialization
	void Start ()
    {
        // Instance is only set in Start, so anything reading it in another Awake or an earlier
        // Start gets null.
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
