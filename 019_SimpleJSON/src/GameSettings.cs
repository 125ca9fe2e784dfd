using UnityEngine;

/// <summary>
/// Both Awake and Start set Instance, so the last enabled copy wins.
/// </summary>
public class GameSettings : MonoBehaviour {
	public static GameSettings Instance;
	public string GameId;
	// Use this for initialization
	void Start ()
	{
		Instance = this;

	}
	void Awake()
	{
		Instance = this;

	}
	// Update is called once per frame
	void Update () {

	}
}
