using UnityEngine;

/// <summary>
/// Scene
/// </summary>
public enum Scene
{
    /// <summary>
    /// Order sets each scene's value.
    /// </summary>
    Splash, Game, BonusGame
}
