/*
 * Plays a downloaded game inside the lobby. StartPlayGame checks that a bundle is stored and fades
 * in. PlayGame then hides the lobby camera and event system, applies layer-collision rules from
 * the optional settings bundle, and additively loads the game bundle's first scene. ExitGame
 * reverses this: it unloads the scene and bundles, clears every ignored layer pair and, through
 * the Exiting flag, lets the scene-unloaded handler restore the lobby objects. GetParameters hands
 * the token, casino id and app id to a scene object by SendMessage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValnoTia;
public class GameLoader : MonoBehaviour
{
public void GetParameters()
{
}
}
namespace ValnoTia
{
public class GamePlayerController : MonoBehaviour
{
public LocalCache LocalCache;
public ServerInteraction Server;
public GameLoadingController GameLoading;
public GameObject MainCamera;
public GameObject EventSystem;
public GameObject InGameUI;
private AssetBundle GameBundle;
private AssetBundle SettingsBundle;
private GameDetails CurrentGame;
private string[] GameScenes;
private bool Exiting;
public bool InGame = false;
public void Start()
{
SceneManager.sceneLoaded += SceneManager_sceneLoaded;
SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
}
public void GetParameters()
{
var parameterObject = GameObject.Find("ParameterObject");
// Freeplay sessions send the literal token Freeplay instead of a login token.
if (!Server.LoggedInFreeplay)
{
parameterObject.SendMessage("SetToken", Server.LoginToken);
}
else
{
parameterObject.SendMessage("SetToken", "Freeplay");
}
parameterObject.SendMessage("SetCasinoId", Server.CasinoId);
parameterObject.SendMessage("SetAppId", Server.AppId);
}
public void StartPlayGame(GameDetails Details)
{
CurrentGame = Details;
string gameKey = LocalCache.GameKey(Details.GameId);
string settingsKey = LocalCache.GameSettingsKey(Details.GameId);
// Nothing happens when no game bundle is stored for this id.
if (AsyncPlayerPrefs.HasKey(gameKey))
{
GameLoading.FadeIn(PlayGame);
}
}
public void PlayGame(object obj)
{
string gameKey = LocalCache.GameKey(CurrentGame.GameId);
string settingsKey = LocalCache.GameSettingsKey(CurrentGame.GameId);
InGame = true;
MainCamera.SetActive(false);
EventSystem.SetActive(false);
Screen.orientation = (ScreenOrientation)CurrentGame.GameOrientation;
string gameBase64 = AsyncPlayerPrefs.GetString(gameKey);
if (AsyncPlayerPrefs.HasKey(settingsKey))
{
string settingsBase64 = AsyncPlayerPrefs.GetString(settingsKey);
SettingsBundle = AssetBundle.LoadFromMemory(Common.StringToByteArray(settingsBase64));
TextAsset tableJson = SettingsBundle.LoadAsset<TextAsset>("Physics.txt");
// Physics.txt holds entries split by '~', each shaped A-B|S; for example 8-9|1 calls
// IgnoreLayerCollision(8, 9, IntToBool(1)).
string[] lines = tableJson.text.Split('~');
for (int i = 0; i < lines.Length; i++)
{
string LayerSetting = lines[i];
int pos = LayerSetting.IndexOf("-");
int LayerMask1 = System.Convert.ToInt32(LayerSetting.Substring(0, pos));
LayerSetting = LayerSetting.Substring(pos + 1);
pos = LayerSetting.IndexOf("|");
int LayerMask2 = System.Convert.ToInt32(LayerSetting.Substring(0, pos));
LayerSetting = LayerSetting.Substring(pos + 1);
bool State = Common.IntToBool(System.Convert.ToInt32(LayerSetting));
Physics.IgnoreLayerCollision(LayerMask1, LayerMask2, State);
}
}
GameBundle = AssetBundle.LoadFromMemory(Common.StringToByteArray(gameBase64));
GameScenes = GameBundle.GetAllScenePaths();
// Additive loading keeps the lobby scene alive; ExitGame unloads this same first path.
SceneManager.LoadScene(GameScenes[0], LoadSceneMode.Additive);
}
public void ExitGame()
{
if (!Server.LoggedInFreeplay)
{
Server.Login(UIController.instance.Username, UIController.instance.Password, true);
}
Screen.orientation = ScreenOrientation.Portrait;
// Unload scene
InGame = false;
// Set before the unload so the unloaded handler, which also sees other scenes unloading, knows
// this unload is an exit.
Exiting = true;
SceneManager.UnloadSceneAsync(GameScenes[0]);
// Delete game asset bundle
GameBundle.Unload(true);
if (SettingsBundle != null)
{
SettingsBundle.Unload(true);
SettingsBundle = null;
}
// Hide transition fade
GameLoading.Hide();
// Every pair of the 32 layers is reset because the settings file may have changed any of them.
for (int LayerMask1 = 0; LayerMask1 < 32; LayerMask1++)
{
for (int LayerMask2 = 0; LayerMask2 < 32; LayerMask2++)
{
Physics.IgnoreLayerCollision(LayerMask1, LayerMask2, false);
}
}
AdController.OverrideAd(AdEventsType.Default);
}
private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
{
}
private void SceneManager_sceneUnloaded(Scene arg0)
{
if (Exiting)
{
Exiting = false;
MainCamera.SetActive(true);
EventSystem.SetActive(true);
}
}
}
}
