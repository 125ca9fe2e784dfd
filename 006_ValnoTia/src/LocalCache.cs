using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleDiskUtils;
using Utility.SimpleJSON;
namespace ValnoTia
{
/// <summary>
/// Holds settings, local game details and the sprite cache, all persisted through AsyncPlayerPrefs
/// under the keys built at the bottom.
/// </summary>
public class LocalCache : MonoBehaviour
{
public static LocalCache instance;
public SettingsContainer Settings;
public List<GameDetails> LocalGameDetails;
public GameDownloaderController Downloader;
public Dictionary<string, CachedSprite> SpriteCache;
public Texture2D LoadFailure;
// Item queues for downloading sprites
private List<QueueItem> WaitingToStartDownload = new List<QueueItem>();
private List<QueueItem> WaitingForDownloadComplete = new List<QueueItem>();
private const int SpriteConcurrentDownloads = 2;
// Save globals
private const string _settings = "settings";
// Awake
void Awake()
{
instance = this;
// Get settings
GetSettings();
}
public void GetSettings()
{
// Created with the current free disk space first; Load then fills in the stored fields.
Settings = new SettingsContainer(DiskUtils.CheckAvailableSpace(true));
if (AsyncPlayerPrefs.HasKey(_settings))
{
string settingsInfo = AsyncPlayerPrefs.GetString(_settings);
JSONNode settingsNode = JSON.Parse(settingsInfo);
Settings.Load(settingsNode);
}
// Get local game details
LocalGameDetails = new List<GameDetails>();
// Create sprite cache
SpriteCache = new Dictionary<string, CachedSprite>();
// Check for local data
foreach (int GameId in Settings.GameIds)
{
// Details
string detailsKey = GameDetailsKey(GameId);
if (AsyncPlayerPrefs.HasKey(detailsKey))
{
JSONNode gameDetailsNode = JSON.Parse(AsyncPlayerPrefs.GetString(detailsKey));
GameDetails gameDetails = new GameDetails(gameDetailsNode);
LocalGameDetails.Add(gameDetails);
// Screenshots
for (int i = 0; i < gameDetails.ScreenShotCount; i++)
{
// For game 7 the keys are: bundle "7", settings bundle "S_7", details "D_7", icon "I_7",
// screenshot 0 "S_7_0". The index suffix keeps screenshots apart from the settings bundle.
string screenShotKey = ScreenshotKey(GameId, i);
if (AsyncPlayerPrefs.HasKey(screenShotKey))
{
CachedSprite cachedSprite = new CachedSprite();
bool result = cachedSprite.Load(AsyncPlayerPrefs.GetString(screenShotKey));
if (result)
{
// Dictionary.Add throws on a duplicate key; the cache was just recreated above, so it starts
// empty.
SpriteCache.Add(screenShotKey, cachedSprite);
}
else
{
// Delete cached screenshot
AsyncPlayerPrefs.DeleteKey(screenShotKey);
}
}
}
}
// Icon
string iconKey = IconKey(GameId);
if (AsyncPlayerPrefs.HasKey(iconKey))
{
CachedSprite cachedSprite = new CachedSprite();
bool result = cachedSprite.Load(AsyncPlayerPrefs.GetString(iconKey));
if (result)
{
SpriteCache.Add(iconKey, cachedSprite);
}
else
{
// Delete cached icon
AsyncPlayerPrefs.DeleteKey(iconKey);
}
}
}
}
public GameDetails GetLocalGameDetails(int GameId)
{
foreach (GameDetails details in LocalGameDetails)
{
if (details.GameId == GameId)
return details;
}
return null;
}
public GameDetails GetLocalGameDetailsByDownloader(int DownloaderId)
{
foreach (GameDetails details in LocalGameDetails)
{
if (details.DownloaderId == DownloaderId)
return details;
}
return null;
}
public void AddGameDetailsToLocal(GameDetails GameDetails)
{
LocalGameDetails.Add(GameDetails);
Settings.AddGameId(GameDetails.GameId);
GameDetails.SaveLocal();
SaveSettings();
}
public void RemoveGameDetailsFromLocal(GameDetails GameDetails)
{
// Let game details remove the data
GameDetails.DeleteLocal();
// Remove from list
LocalGameDetails.Remove(GameDetails);
// Make the settings forget this game
Settings.RemoveGameId(GameDetails.GameId);
SaveSettings();
}
/// <summary>
/// Written with JsonUtility but read back through SimpleJSON in Settings.Load, so both must agree
/// on field names.
/// </summary>
private void SaveSettings()
{
string settingsJson = JsonUtility.ToJson(Settings);
AsyncPlayerPrefs.SetString(_settings, settingsJson);
}
/// <summary>
/// Toggles the flag. Only the on state starts downloads; off just saves the flag.
/// </summary>
public void Autodownload()
{
// Change settings
Settings.Autodownload = !Settings.Autodownload;
// Start / stop download if needed
if (Settings.Autodownload)
{
Autodownloader.Instance.AutoDownload();
}
SaveSettings();
}
public void SetAutodownloadSize(float Percentage)
{
Settings.SizePercentage = Percentage;
SaveSettings();
}
public void KeepLoggedIn(string Username, string Password)
{
Settings.Username = Username;
Settings.Password = Password;
SaveSettings();
}
/// <summary>
/// Prefs are written only when credentials were actually stored.
/// </summary>
public void RemoveLoggedIn()
{
if(!string.IsNullOrEmpty(Settings.Username) || !string.IsNullOrEmpty(Settings.Password))
{
Settings.Username = string.Empty;
Settings.Password = string.Empty;
SaveSettings();
}
}
// Getting sprites
//
// You should add a queue item for a key / URL combination, providing or not providing a target display
// if you provide a target display it will automatically be filled in once the texture is downloaded
public void GetSprite(string Key, string URL, Image TargetDisplay = null)
{
if (TargetDisplay != null)
{
// Remove queue item target displays in case the target display is already in another queue item
RemoveTargetDisplay(ref WaitingToStartDownload, TargetDisplay);
RemoveTargetDisplay(ref WaitingForDownloadComplete, TargetDisplay);
}
if (!SpriteCache.ContainsKey(Key))
{
// Check if item is already in the download queue..
// Check if item is already being downloaded..
QueueItem item = CheckForKeyInQueue(ref WaitingToStartDownload, Key);
if (item != null)
{
item.TargetDisplays.Add(TargetDisplay);
return;
}
item = CheckForKeyInQueue(ref WaitingForDownloadComplete, Key);
if (item != null)
{
item.TargetDisplays.Add(TargetDisplay);
return;
}
// Add to a queue
WaitingToStartDownload.Add(new QueueItem(Key, URL, TargetDisplay));
CheckSpriteDownloadQueue();
}
else
{
// It's been cached, return it
SetSprite(TargetDisplay, SpriteCache[Key]);
}
}
private void RemoveTargetDisplay(ref List<QueueItem> items, Image TargetDisplay)
{
foreach (QueueItem item in items)
{
item.TargetDisplays.Remove(TargetDisplay);
}
}
private QueueItem CheckForKeyInQueue(ref List<QueueItem> items, string key)
{
foreach (QueueItem item in items)
{
if (item.Key == key)
return item;
}
return null;
}
private void CheckSpriteDownloadQueue()
{
// Check if we can start a new download
// Get as many downloads as possible
for (int i = Mathf.Min(SpriteConcurrentDownloads - WaitingForDownloadComplete.Count, WaitingToStartDownload.Count); i > 0 && WaitingToStartDownload.Count > 0; i--)
{
QueueItem item = WaitingToStartDownload[0];
// Moved before the request starts, so the in-flight count already includes it when
// TextureDownloaded runs.
WaitingForDownloadComplete.Add(item);
WaitingToStartDownload.Remove(item);
// Start download
Server.instance.GetTexture(item.URL, TextureDownloaded, item);
}
}
/// <summary>
/// On failure the LoadFailure texture is shown but not cached, so a later GetSprite for the same
/// key downloads again.
/// </summary>
private void TextureDownloaded(Texture2D Texture, System.Object QueueItem)
{
QueueItem item = (QueueItem)QueueItem;
WaitingForDownloadComplete.Remove(item);
// Check if texture is null, if so it's either an invalid URL or loading it failed..
// Either way return something
bool success = Texture != null;
if (!success)
Texture = LoadFailure;
// Convert Texture2D into Spriter
Sprite sprite = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), new Vector2(0.5f, 0.5f));
// Create cached texture
CachedSprite cachedTexture = new CachedSprite(sprite);
// Add to cache if successful download, otherwise don't
if (success)
AddSpriteToCache(item.Key, cachedTexture);
// Check for target displays
foreach (Image target in item.TargetDisplays)
{
SetSprite(target, cachedTexture);
}
// Check if we can start a new download
CheckSpriteDownloadQueue();
}
/// <summary>
/// The pref key is the sprite key itself. Only keys made by IconKey or ScreenshotKey are found
/// again by GetSettings on the next start.
/// </summary>
private void AddSpriteToCache(string Key, CachedSprite CachedTexture)
{
// Add to caches
SpriteCache.Add(Key, CachedTexture);
// Save to prefs
AsyncPlayerPrefs.SetString(Key, CachedTexture.SaveData);
SaveSettings();
}
private void SetSprite(Image TargetDisplay, CachedSprite CachedTexture)
{
if (TargetDisplay != null)
TargetDisplay.sprite = CachedTexture.Texture;
}
// Keys
public static string GameKey(int GameId)
{
return string.Format("{0}", GameId);
}
public static string GameSettingsKey(int GameId)
{
return string.Format("S_{0}", GameId);
}
public static string GameDetailsKey(int GameId)
{
return string.Format("D_{0}", GameId);
}
public static string IconKey(int GameId)
{
return string.Format("I_{0}", GameId);
}
public static string ScreenshotKey(int GameId, int Index)
{
return string.Format("S_{0}_{1}", GameId, Index);
}
// Cached checkers
public static bool Downloaded(string Key)
{
return AsyncPlayerPrefs.HasKey(Key);
}
}
}
