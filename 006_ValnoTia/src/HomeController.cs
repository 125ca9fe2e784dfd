/*
 * Builds the home screen's three rows of game icons from the local cache and keeps them in step
 * with favourite and download events. The rows are recently installed games, favourites, and
 * suggested games that are not installed. Show fills the Recent, Favourites and Suggested lists,
 * placing each icon as a child of its row's placeholder, and the Sort methods make each row's
 * child order match its list order. Event handlers find icons by game id through GetGameIcons,
 * which searches all three lists, because one game can have a Favourites icon as well as a Recent
 * or Suggested one.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
    public class HomeController : MonoBehaviour
    {
        public GameObject GameIconPrefab;
        public GameObject AddGameIconPrefab;

        public LocalCache LocalCache;

        [Header("Text")]
        public Text FavouritesMessage;

        [Header("Game Icon Placeholders")]
        public RectTransform RecentDownloadPlaceholder;
        public RectTransform FavouritesPlaceholder;
        public RectTransform SuggestedPlaceholder;

        [Header("Game Icon Sliders")]
        public GameIconSlider RecentDownloadSlider;
        public GameIconSlider FavouritesSlider;
        public GameIconSlider SuggestedSlider;

        [Header("Settings")]
        public Int32 RecentShowAmount = 10;
        public Int32 SuggestedShowAmount = 10;

        /// <summary>
        /// Each list mirrors its row's icons, and the Sort methods use list order to set sibling
        /// order.
        /// </summary>
        List<GameIcon> Recent = new List<GameIcon>();
        List<GameIcon> Favourites = new List<GameIcon>();
        List<GameIcon> Suggested = new List<GameIcon>();

        /// <summary>
        /// Builds the rows once at load, so LocalCache must already hold its game details when this
        /// object wakes.
        /// </summary>
        void Awake()
        {
            this.Show();
        }

        public void Show()
        {
            Int32 currentRecentSuggested = 0;
            Int32 currentRecent = 0;

            // Each game goes to Suggested if not installed or to Recent if installed, in cache
            // order until that row's cap is reached, and separately to Favourites if flagged. With
            // a cap of 10, an 11th uninstalled game gets no Suggested icon but still gets a
            // Favourites icon if it is a favourite.
            foreach (GameDetails item in this.LocalCache.LocalGameDetails)
            {
                if (!item.Installed)
                {
                    if(currentRecentSuggested < SuggestedShowAmount)
                    {
                        currentRecentSuggested++;

                        GameIcon icon = this.AddGameIcon(item, SuggestedPlaceholder);
                        Suggested.Add(icon);
                    }
                }
                else 
                {

                    if(currentRecent < RecentShowAmount)
                    {
                        currentRecent++;

                        GameIcon icon = this.AddGameIcon(item, RecentDownloadPlaceholder);
                        Recent.Add(icon);
                    }
                }

                if(item.Favourite)
                {
                    GameIcon icon = this.AddGameIcon(item, FavouritesPlaceholder);
                    Favourites.Add(icon);
                }
            }

            // Sorting runs after every icon exists, because it rewrites sibling indices from 0
            // upward.
            this.SortRecent();
            this.SortFavourite();
            this.SortSuggested();

            // The add-game tile is created after SortRecent, so it starts as the last child of the
            // recent row.
            GameObject appIconPref = GameObject.Instantiate(AddGameIconPrefab) as GameObject;
            appIconPref.transform.SetParent(RecentDownloadPlaceholder);
            appIconPref.transform.localScale = Vector3.one;

            this.CheckFavouriteMessage();

            this.UpdateIcons();
        }

        /// <summary>
        /// Instantiates an icon under the given row and initializes it; the caller must also add it
        /// to the matching list, or GetGameIcons and the sorts will not see it.
        /// </summary>
        GameIcon AddGameIcon(GameDetails Detail, RectTransform Parent)
        {
            GameObject appIconPref = GameObject.Instantiate(GameIconPrefab) as GameObject;
            appIconPref.transform.SetParent(Parent);
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // afterward.
            appIconPref.transform.localScale = Vector3.one;

            GameIcon icon = appIconPref.GetComponent<GameIcon>();
            icon.Initialize(Detail, false);

            return icon;
        }

        /// <summary>
        /// Drops every icon for the game from all three lists and calls Remove on each one, leaving
        /// no icon for that game in any row.
        /// </summary>
        void RemoveGameIcon(GameDetails Detail)
        {
            List<GameIcon> GameIcons = this.GetGameIcons(Detail.GameId);

            foreach (GameIcon icon in GameIcons)
            {
                if (this.Recent.Contains(icon))
                {
                    this.Recent.Remove(icon);
                }

                if (this.Favourites.Contains(icon))
                {
                    this.Favourites.Remove(icon);
                }

                if (this.Suggested.Contains(icon))
                {
                    this.Suggested.Remove(icon);
                }

                if (icon != null)
                {
                    icon.Remove();
                }
            }
        }

        public void UpdateIcons()
        {
            foreach (GameIcon item in Recent)
            {
                item.UpdateIcon(true);
            }
            foreach (GameIcon item in Favourites)
            {
                item.UpdateIcon(true);
            }
            foreach (GameIcon item in Suggested)
            {
                item.UpdateIcon(true);
            }
        }

        public void Hide()
        {
            
        }

        /// <summary>
        /// Adds one more Favourites icon for the game, hides the empty message and re-sorts the row
        /// by title.
        /// </summary>
        public void Favourite(GameDetails Details)
        {
            GameIcon icon = this.AddGameIcon(Details, FavouritesPlaceholder);
            this.Favourites.Add(icon);

            this.CheckFavouriteMessage();
            icon.UpdateIcon(true);
            this.SortFavourite();
        }

        /// <summary>
        /// Removes only the game's Favourites icons; its Recent or Suggested icon stays.
        /// </summary>
        public void Unfavourite(GameDetails Details)
        {
            List<GameIcon> icons = this.GetGameIcons(Details.GameId);

            foreach (GameIcon icon in icons)
            {
                if (this.Favourites.Contains(icon))
                {
                    this.Favourites.Remove(icon);
                    icon.Remove();
                }
            }
            this.CheckFavouriteMessage();
        }

        /// <summary>
        /// The empty-favourites text shows only while the Favourites list is empty.
        /// </summary>
        void CheckFavouriteMessage()
        {
            if (this.Favourites.Count > 0)
            {
                this.FavouritesMessage.enabled = false;
            }
            else
            {
                this.FavouritesMessage.enabled = true;
            }
        }

        //Download event listeners
        public void DownloadStarted(GameDetails Details)
        {
            List<GameIcon> GameIcons = this.GetGameIcons(Details.GameId);

            foreach (GameIcon icon in GameIcons)
            {
                icon.UpdateIcon(true);
            }
        }

        /// <summary>
        /// Download start and progress only redraw the game's icons; no row or order changes.
        /// </summary>
        public void DownloadProgress(GameDetails Details)
        {
            List<GameIcon> GameIcons = this.GetGameIcons(Details.GameId);

            foreach (GameIcon icon in GameIcons)
            {
                icon.UpdateIcon(true);
            }
        }

        /// <summary>
        /// Replaces all of the game's icons with a single Recent icon, so a Favourites icon removed
        /// here is not added back.
        /// </summary>
        public void InstallComplete(GameDetails Details)
        {
            this.RemoveGameIcon(Details);

            GameIcon icon = this.AddGameIcon(Details, RecentDownloadPlaceholder);
            this.Recent.Add(icon);

            // The new icon was appended after the add-game tile. SortRecent sets the icons to
            // indices 0 to n-1, so with two older icons the tile moves from index 2 to 3 and stays
            // last.
            this.SortRecent();

            this.InstallDone(Details);
        }

        /// <summary>
        /// Reorders the existing Recent icons by install time, without adding or removing any, then
        /// refreshes the game's icons.
        /// </summary>
        public void UpdateComplete(GameDetails Details)
        {
            this.SortRecent();
            this.InstallDone(Details);
        }

        void SortRecent()
        {
            // Newest install first, by InstalledTimeDT.
            this.Recent = this.Recent.OrderByDescending(x => x.Details.InstalledTimeDT).ToList();

            for (int i = 0; i < Recent.Count; i++)
            {
                Recent[i].Me.SetSiblingIndex(i);
            }
        }

        void SortFavourite()
        {
            // Ordered by title; the loop then makes these icons the first children of the row, in
            // that order.
            this.Favourites = this.Favourites.OrderBy(x => x.Details.Title).ToList();

            for (int i = 0; i < Favourites.Count; i++)
            {
                Favourites[i].Me.SetSiblingIndex(i);
            }
        }

        void SortSuggested()
        {
            this.Suggested = this.Suggested.OrderBy(x => x.Details.Title).ToList();

            for (int i = 0; i < Suggested.Count; i++)
            {
                Suggested[i].Me.SetSiblingIndex(i);
            }
        }


        public void InstallFailed(GameDetails Details)
        {
            this.InstallDone(Details);
        }

        public void UpdateFailed(GameDetails Details)
        {
            this.InstallDone(Details);
        }

        /// <summary>
        /// This is the shared end step for install and update outcomes: it refreshes every icon of
        /// the game so each one shows its current state.
        /// </summary>
        void InstallDone(GameDetails Details)
        {
            List<GameIcon> GameIcons = this.GetGameIcons(Details.GameId);

            foreach (GameIcon icon in GameIcons)
            {
                icon.UpdateIcon(true);
            }
        }

        public void InstallPaused(GameDetails Details)
        {

        }
        public void InstallResumed(GameDetails Details)
        {

        }
        public void InstallSoftPaused(GameDetails Details)
        {

        }

        /// <summary>
        /// Turns the game back into a suggestion. All its icons, favourites included, are removed,
        /// then one Suggested icon is added without applying the SuggestedShowAmount cap.
        /// </summary>
        public void PackageDeleted(GameDetails Details)
        {
            this.RemoveGameIcon(Details);
            this.CheckFavouriteMessage();

            GameIcon icon = this.AddGameIcon(Details, SuggestedPlaceholder);
            this.Suggested.Add(icon);

            icon.UpdateIcon(true);
            this.SortSuggested();
        }

        /// <summary>
        /// Collects matching icons in Favourites, Recent, Suggested order; for a game with no icons
        /// it returns an empty list, and callers loop zero times.
        /// </summary>
        List<GameIcon> GetGameIcons(Int32 GameId)
        {
            List<GameIcon> icons = new List<GameIcon>();

            foreach (GameIcon icon in this.Favourites)
            {
                if (icon.GameId == GameId)
                {
                    icons.Add(icon);
                }
            }
            foreach (GameIcon icon in this.Recent)
            {
                if (icon.GameId == GameId)
                {
                    icons.Add(icon);
                }
            }
            foreach (GameIcon icon in this.Suggested)
            {
                if (icon.GameId == GameId)
                {
                    icons.Add(icon);
                }
            }

            return icons;
        }
    }
}
