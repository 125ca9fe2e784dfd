using UnityEngine;

namespace ValnoTia
{
	public class AllGamesController : GridController {
		public override void FilterList (string Filter)
		{
			foreach (GameDetails game in LocalCache.LocalGameDetails) {
				if (!string.IsNullOrEmpty (Filter)) {
					// The filter is only matched as given, so callers must pass it in upper case.
					if (game.Title.ToUpper ().Contains (Filter)) {
						MyGames.Add (game);
					}
				} else {
					MyGames.Add (game);
				}
			}
		}

		public override bool ShowInstalledIcon ()
		{
			return true; // Show the installed marker for all games
		}

		public override int GridPages ()
		{
			//Add all pages if the games spilt over multiple pages
			return Mathf.CeilToInt (MyGames.Count / 9f);
		}
	}
}
