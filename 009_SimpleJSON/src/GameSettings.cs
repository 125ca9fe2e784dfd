/*
 * Publishes the configured GameId through a static Instance that Start assigns.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
	public static GameSettings Instance; 

	public string GameId;

	void Start() {
		Instance = this; 
	}

	void Update() {

	}
}
