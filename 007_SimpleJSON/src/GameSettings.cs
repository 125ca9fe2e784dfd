/*
 * Exposes the scene's game id through a static instance set in Start.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;

    public string GameId;
    void Start()
    {
        Instance = this;
    }

    void Update()
    {

    }
}
