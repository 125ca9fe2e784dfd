using System;
using System.Collections.Generic;
using UnityEngine;
using Utility.SimpleJSON;

namespace ValnoTia
{
	/// <summary>
	/// Storage settings; sizes are in MB.
	/// </summary>
	[System.Serializable]
	public class SettingsContainer
	{
		public string Username;
		[NonSerialized]
		public string Password;
		public bool Autodownload;
		public int FreeSpaceMB;
		public int ReserveSpaceMB;
		public List<int> GameIds = new List<int> ();

		public const int GameReserveSizeMB = 100;

		public SettingsContainer (int FreeSpaceMB)
		{
			this.FreeSpaceMB = FreeSpaceMB;
			// Starts at half the free space, e.g. 1000 MB free gives 500 MB reserved.
			ReserveSpaceMB = Convert.ToInt32 (FreeSpaceMB * 0.5f);
		}

		public void AddGameId (int GameId)
		{
			GameIds.Add (GameId);
		}

		public void RemoveGameId (int GameId)
		{
			GameIds.Remove (GameId);
		}

		public float SizePercentage {
			get {
				// Maps the reserve from 100..FreeSpaceMB onto 0..1, e.g. 550 of 1000 gives 0.5.
				if (FreeSpaceMB > 0) {
					// Get the percentage from the MB values
					return Mathf.InverseLerp (GameReserveSizeMB, FreeSpaceMB, ReserveSpaceMB);
				}

				// Could not divide by zero
				return 0;
			}

			// 0.5 with 1000 MB free gives 550 MB.
			set {
				// Ensure there's enough room to reserve some MB for games
				if (FreeSpaceMB > GameReserveSizeMB) {
					// 0 = only GameReserveSizeMB, 1 = can use all available space
					ReserveSpaceMB = Convert.ToInt32 (Mathf.Lerp (GameReserveSizeMB, FreeSpaceMB, value));
				} else { // There's not enough room for reserved space
					ReserveSpaceMB = GameReserveSizeMB;
				}
			}
		}

		/// <summary>
		/// Loads a saved settings file from a JSONNode, called a saved within PlayerPrefs.
		/// Values not set will use current available settings
		/// </summary>
		/// <param name="Node">Node.</param>
		public void Load (JSONNode Node)
		{
			Autodownload = Node ["Autodownload"].AsBool;
			// FreeSpaceMB is not read here, so the value from the constructor is kept.
			ReserveSpaceMB = Node ["ReserveSpaceMB"].AsInt;
			Username = Node ["Username"];
			Password = Node ["Password"];

			JSONArray array = Node ["GameIds"].AsArray;
			// Adds to the existing list, so loading twice duplicates ids.
			foreach (JSONNode child in array) {
				GameIds.Add (child.AsInt);
			}
		}
	}
}
