/*
 * Enumerations shared by the game's scripts: action and effect kinds, ad trigger events,
 * error-panel button actions and network endpoint choices.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ActionTypes
{
    ColorSpriteRenderer = 0,
    ScaleSpriteRenderer = 1,
    MoveTransform = 2,
    MoveTransformLocal = 3,
    RotateTransform = 4,
    MoveRotateTransform = 5,
    ColorImage = 6,
    MoveImage = 7,
    ScaleImage = 8,
    ColorText = 9,
    ColorMaterial = 10,
}

public enum AdEventsType
{
    Default = 0,
    BigWin = 1,
    HugeWin = 2,
    MegaWin = 3,
    Spins10 = 4,
    Spins100 = 5,
    Spins500 = 6,
    Spins1000 = 7,
    CreditsX2 = 8,
    Time2MinPlay = 9,
    Time1DayInstall = 10,
    Time5DayInstall = 11,
    PurchaseReset = 12,
    DailyRepeatedVisit = 13,
}

/// <summary>
/// Values start at 1, so a field left at the default 0 matches no member and
/// ErrorObject.ButtonMethod then does nothing.
/// </summary>
public enum ButtonAction
{
    Exit = 1,
    Reload = 2,
    ReturnToGame = 3,
}

public enum EffectType
{
    Color = 0,
    Position = 1,
    Rotation = 2,
    PositionRotation = 3,
    Scale = 4,
}

public enum NetworkEndpoint
{
    BrarerexPC = 0,
    DalmetorPC = 1,
    TestSite = 2,
    Server = 3,
    AzureServer = 4,
    DevApiServer = 5,
    LiveServer = 6,
    EndpointConfigurationServer = 7,
    /// <summary>
    /// These two members reuse the values 0 and 1 as aliases, so ToString of those values may give
    /// either name.
    /// </summary>
    CornePC = BrarerexPC,
    HannesPC = DalmetorPC,
}
