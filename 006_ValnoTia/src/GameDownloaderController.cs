/*
 * Runs a queue of game downloads. Entries get a queue position when added. CheckQueue marks the
 * lowest-positioned entry that is neither downloading nor paused as downloading and starts a
 * polling coroutine for it. Pause, Resume and Delete change an entry's state and then call
 * CheckQueue again. The coroutine mirrors progress to the UI until both downloads finish, progress
 * stalls past the timeout, or the downloader is dropped. On success both payloads are stored as
 * base64 under the LocalCache keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace ValnoTia
{
public class GameDownloaderController : MonoBehaviour
{
public UIController UI;
public LocalCache LocalCache;
public ServerInteraction Server;
public List<GameDetails> DownloadQueue;
public float DownloadStandstillTimeout = 10f;
public void AddDownload (GameDetails Details)
{
if (GetDownloader (Details.GameId) == null)
{
// Position equals the count before adding, so with two entries queued the new one gets 2 and sorts
// last.
Details.SetQueued (DownloadQueue.Count);
DownloadQueue.Add (Details);
UI.DownloadStarted (Details);
}
// Runs even for an id already queued, so re-adding can start a waiting entry.
CheckQueue ();
}
public void Delete (GameDetails Details)
{
if (Details.Downloading || Details.Queued)
{
Details.SetStopped ();
}
else if (Details.Installed)
{
AsyncPlayerPrefs.DeleteKey (LocalCache.GameKey (Details.GameId));
}
Details.DownloadComplete (false, null);
Details.SaveLocal ();
DownloadQueue.Remove (Details);
UI.PackageDeleted (Details);
CheckQueue ();
}
public void Pause (GameDetails Details)
{
if (Details.Downloading || Details.Queued)
{
Details.SetPaused ();
}
UI.InstallPaused (Details);
CheckQueue ();
}
public void Resume (GameDetails Details)
{
if (!Details.Downloading)
{
Details.SetResume ();
}
UI.InstallResumed (Details);
CheckQueue ();
}
public void CheckQueue ()
{
// Get highest queue position from queue that isn't downloading or paused
List<GameDetails> tmpQueue = DownloadQueue.Where (x =>!x.Downloading && !x.Paused).OrderBy (x => x.DownloadQueuePosition).ToList ();
if (tmpQueue.Count > 0)
{
// Start download
tmpQueue[0].SetDownloading ();
StartCoroutine (CheckProgress (tmpQueue[0]));
}
}
private IEnumerator CheckProgress (GameDetails Details)
{
float lastChange = Time.time;
float lastChangeProgress = 0f;
// Check if game and settings are done downloading
while (!Details.GameDownloaderDone || !Details.SettingsDownloaderDone)
{
// Pause and Delete drop the downloader; a resume starts a new check
if (Details.GameDownloader == null)
yield break;
// Update progress bar
Details.DownloadProgress = Details.GameDownloader.progress;
UI.DownloadProgress (Details);
// Check if progress changed
if (Details.GameDownloader.progress != lastChangeProgress)
{
lastChange = Time.time;
lastChangeProgress = Details.GameDownloader.progress;
}
// Check if standstill timeout
if (Time.time - lastChange > DownloadStandstillTimeout)
{
// With the default 10 s, progress stuck at 0.4 from t=20 ends the loop at the first poll after
// t=30.
break;
}
yield return EnumeratorManager.Get (0.5f);
}
// Check if game done
if (!Details.GameDownloaderError && !Details.SettingsDownloaderError)
{
// Save game and settings
string gameKey = LocalCache.GameKey (Details.GameId);
string gameBase64 = Common.ByteArrayToString (Details.GameDownloader.bytes);
AsyncPlayerPrefs.SetString (gameKey, gameBase64);
string settingsKey = LocalCache.GameSettingsKey (Details.GameId);
string settingsBase64 = Common.ByteArrayToString (Details.SettingsDownloader.bytes);
AsyncPlayerPrefs.SetString (settingsKey, settingsBase64);
// The stored hash is what CompareLocalToServer compares to flag an outdated bundle.
Details.DownloadComplete (true, Server.GetServerGameDetails (Details.GameId).GameHash);
Details.SaveLocal ();
DownloadQueue.Remove (Details);
UI.InstallComplete (Details);
}
else if (!Details.Paused)
{
// Reached after an error or a stall; a paused entry is left in the queue for Resume.
Details.DownloadComplete (false, null);
Details.SaveLocal ();
DownloadQueue.Remove (Details);
UI.InstallFailed (Details);
}
}
public GameDetails GetDownloader (int GameId)
{
for (int i = 0; i < DownloadQueue.Count; i++)
{
if (DownloadQueue[i].GameId == GameId)
return DownloadQueue[i];
}
return null;
}
}
}
