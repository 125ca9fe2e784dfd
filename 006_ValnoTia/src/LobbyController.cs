/*
 * Each frame, Escape runs the back action of the panel shown, and on any panel without a case it
 * quits the application.
 */
using UnityEngine;
namespace ValnoTia
{
public class LobbyController : MonoBehaviour
{
public UIController UIController;
public GameInfoController GameInfoController;
public RegisterController RegisterController;
public SettingsController SettingsController;
public ThanksController ThanksController;
public GamePlayerController Player;
private void Update()
{
// Close window when pressing escape
if (Input.GetKeyDown(KeyCode.Escape))
{
switch (UIController.CurrentPanel)
{
case Panels.GameInfo:
// While a game runs, Escape on this panel exits the game instead of leaving the panel.
if (Player.InGame)
{
Player.ExitGame();
}
else
{
GameInfoController.Back();
}
break;
case Panels.Register:
RegisterController.Back();
break;
case Panels.Settings:
SettingsController.Back();
break;
case Panels.Thanks:
ThanksController.TakeMeToLobby();
break;
default:
// Quit
Application.Quit();
break;
}
}
}
}
}
