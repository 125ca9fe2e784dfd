/*
 * Holds one game's catalogue data, parsed from a JSON node, together with its local install and
 * download state. SetDownloading opens two WWW requests built from Server plus a path, and the
 * Done and Error properties poll them. The SetQueued, SetPaused, SetResume, SetStopped and
 * DownloadComplete methods move the state flags between queued, downloading, paused and finished.
 * SaveLocal stores the object as JSON in AsyncPlayerPrefs under a LocalCache key. DeleteLocal and
 * UpdateInfo remove the cached icon and screenshot entries under keys derived from GameId.
 */
using UnityEngine;
using System;
using Utility.SimpleJSON;

namespace ValnoTia
{	
	[System.Serializable]
	public class GameDetails
	{
		public int GameId;
		public int CasinoId;
		public int GameType;
		public string Title;
		public string Description;
		public string Server;
		public float MinimumLobbyVersion;
		public string ScreenShotPath;
		public int ScreenShotCount;
		public string IconPath;
		public string GamePath;
		public int GameSize;
		public int GameOrientation;
		public string InfoHash;
		public string GameHash;
		public bool AssetBundleOutdated;
		public bool Installed;
		/// <summary>
		/// Stays at MinValue unless the node marks the game installed with a non-empty time, or
		/// DownloadComplete stamps it.
		/// </summary>
		public DateTime InstalledTimeDT = DateTime.MinValue;
		public string InstalledTime;
		public bool Favourite;
		public bool Queued;
		public bool Downloading;
		public bool Paused;
		public float DownloadProgress;
		public WWW GameDownloader;
		public WWW SettingsDownloader;
		public int DownloadQueuePosition;
		public int? DownloaderId;

		public GameDetails(JSONNode node)
		{
			GameId = node ["GameId"].AsInt;
			CasinoId = node ["CasinoId"].AsInt;
			GameType = node ["GameType"].AsInt;
			Title = node ["Title"];
			Description = node ["Description"];
			this.Server = node ["Server"];
			MinimumLobbyVersion = node ["MinimumLobbyVersion"].AsFloat;
			ScreenShotPath = node ["ScreenShotPath"];
			ScreenShotCount = node ["ScreenShotCount"].AsInt;
			IconPath = node ["IconPath"];
			GamePath = node ["GamePath"];
			GameSize = node ["GameSize"].AsInt;
			GameOrientation = node ["GameOrientation"].AsInt;
			InfoHash = node ["InfoHash"];
			GameHash = node ["GameHash"];

			Installed = node ["Installed"].AsBool;
			// The JSON key is "Outdated", not the field name.
			AssetBundleOutdated = node ["Outdated"].AsBool;

			InstalledTime = node ["InstalledTime"];
			// An uninstalled game or a missing time string leaves InstalledTimeDT at MinValue, so
			// no parse is attempted.
			if (Installed && !string.IsNullOrEmpty (InstalledTime)) {
				InstalledTimeDT = Common.StringToDateTIme (InstalledTime);
			}

			Favourite = node ["Favourite"].AsBool;
		}

		public void SetDownloading ()
		{
			Downloading = true;
			Paused = false;
			// Both requests start at once; the settings URL is built from PlatformPrefix, not
			// GamePath. Queued is left unchanged here.
			GameDownloader = new WWW (AbsoluteGameUrl);
			SettingsDownloader = new WWW (AbsoluteGameSettingsUrl);
		}

		public bool GameDownloaderDone {
			get {
				return DownloaderDone (ref GameDownloader);
			}
		}

		public bool SettingsDownloaderDone {
			get {
				return DownloaderDone (ref SettingsDownloader);
			}
		}

		/// <summary>
		/// Returns false both for a null request and for one still running, so a stopped download
		/// never reads as done.
		/// </summary>
		public bool DownloaderDone (ref WWW www)
		{
			if (www != null) {
				if (www.isDone) {
					return true;
				}
			}

			return false;
		}

		public bool GameDownloaderError {
			get {
				return DownloaderError (ref GameDownloader);
			}
		}

		public bool SettingsDownloaderError {
			get {
				return DownloaderError (ref SettingsDownloader);
			}
		}

		/// <summary>
		/// A request still in progress counts as an error, so a true result means failure only once
		/// the matching Done property is true.
		/// </summary>
		public bool DownloaderError (ref WWW www)
		{
			if (!www.isDone) {
				return true;
			} else {
				if (!string.IsNullOrEmpty (www.error)) {
					return true;
				}
			}

			return false;
		}

		public void SetQueued (int DownloadQueuePosition)
		{
			// The queue position is kept, and the Downloading and Paused flags are cleared.
			this.DownloadQueuePosition = DownloadQueuePosition;
			Queued = true;
			Downloading = false;
			Paused = false;
		}

		public void SetPaused ()
		{
			Paused = true;
			Downloading = false;
			// StopDownload disposes and nulls only GameDownloader, after which GameDownloaderDone
			// returns false.
			StopDownload ();
		}

		/// <summary>
		/// Only Paused is cleared; Downloading stays false and no new request is opened here.
		/// </summary>
		public void SetResume ()
		{
			// We're just gonna flip this
			Paused = false;
		}

		public void SetStopped ()
		{
			Paused = false;
			Downloading = false;
			StopDownload ();
		}

		private void StopDownload ()
		{
			if (GameDownloader != null) {
				GameDownloader.Dispose ();
				GameDownloader = null;
			}
		}

		/// <summary>
		/// Clears every transfer flag, the progress and Favourite. On success the hash is replaced
		/// only when one is passed. On failure the time string is set from MinValue.
		/// </summary>
		public void DownloadComplete (bool installed, string gameHash = null)
		{
			Paused = false;
			Downloading = false;
			Queued = false;
			DownloadProgress = 0;
			Favourite = false;
			Installed = installed;
			if (installed) {
				GameHash = gameHash != null ? gameHash : GameHash;
				AssetBundleOutdated = false;
				InstalledTimeDT = DateTime.Now;
			} else {
				InstalledTimeDT = DateTime.MinValue;
			}

			InstalledTime = Common.DateTimeToString (InstalledTimeDT);
		}

		/// <summary>
		/// Server and the path are joined with no separator, so any slash must already be in one of
		/// them.
		/// </summary>
		public string AbsoluteIconUrl {
			get {
				return string.Format ("{0}{1}", Server, IconPath);
			}
		}

		public string AbsoluteGameUrl {
			get {
				return string.Format ("{0}{1}", Server, GamePath);
			}
		}

		public string AbsoluteGameSettingsUrl {
			get {
				return string.Format ("{0}{1}/settings", Server, PlatformPrefix);
			}
		}

		public string PlatformPrefix {
			get {
				return "Android";
			}
		}

		public string ScreenshotUrl (int index)
		{
			// For Server "S", ScreenShotPath "P" and index 2 this gives "SP2.jpg".
			return string.Format ("{0}{1}{2}.jpg", Server, ScreenShotPath, index.ToString ());
		}

		public string SizeString {
			get {
				return Common.BytesToString (GameSize);
			}
		}

		public bool ValnoTiaOutdated {
			get {
				// True when the game needs a higher version than Common.Version.
				return MinimumLobbyVersion > Common.Version;
			}
		}

		public void SaveLocal ()
		{
			string Key = LocalCache.GameDetailsKey (GameId);
			string jsonValue = JsonUtility.ToJson (this);
			AsyncPlayerPrefs.SetString (Key, jsonValue);
		}

		public void DeleteLocal ()
		{
			AsyncPlayerPrefs.DeleteKey (LocalCache.IconKey (GameId));

			// Uses the current ScreenShotCount, so it must run before that count changes.
			for (int i = 0; i < ScreenShotCount; i++) {
				AsyncPlayerPrefs.DeleteKey (LocalCache.ScreenshotKey (GameId, i));
			}

			AsyncPlayerPrefs.DeleteKey (LocalCache.GameDetailsKey (GameId));
			AsyncPlayerPrefs.DeleteKey (LocalCache.GameKey (GameId));
		}

		/// <summary>
		/// The icon and screenshot keys are deleted under the old ScreenShotCount before it is
		/// overwritten, so stale entries of the old set go. GameId, install state, favourite and
		/// download flags are kept, and the merged record is saved again.
		/// </summary>
		public void UpdateInfo (GameDetails serverDetails)
		{
			//Delete stored resources as they may have changed
			AsyncPlayerPrefs.DeleteKey (LocalCache.IconKey (GameId));

			for (int i = 0; i < ScreenShotCount; i++) {
				AsyncPlayerPrefs.DeleteKey (LocalCache.ScreenshotKey (GameId, i));
			}

			CasinoId = serverDetails.CasinoId;
			Title = serverDetails.Title;
			Description = serverDetails.Description;
			this.Server = serverDetails.Server;
			MinimumLobbyVersion = serverDetails.MinimumLobbyVersion;
			ScreenShotPath = serverDetails.ScreenShotPath;
			ScreenShotCount = serverDetails.ScreenShotCount;
			IconPath = serverDetails.IconPath;
			GamePath = serverDetails.GamePath;
			GameSize = serverDetails.GameSize;
			GameOrientation = serverDetails.GameOrientation;
			InfoHash = serverDetails.InfoHash;
			GameHash = serverDetails.GameHash;

			SaveLocal ();
		}
	}
}
