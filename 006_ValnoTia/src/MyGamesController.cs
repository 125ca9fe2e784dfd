using UnityEngine;

namespace ValnoTia
{
    /// <summary>
    /// Grid of installed games, with an add-game tile placed on the last page.
    /// </summary>
    public class MyGamesController : GridController
    {
        public GameObject AddGameIconPrefab;

        /// <summary>
        /// The filter is matched against the upper-cased title without being upper-cased itself, so
        /// it only matches when it is already upper case. An empty or null filter keeps every
        /// installed game.
        /// </summary>
        public override void FilterList(string Filter)
        {
            //Get all downloaded games
            foreach (GameDetails item in this.LocalCache.LocalGameDetails)
            {
                if(item.Installed) // if installed
                {
                    if (!string.IsNullOrEmpty(Filter))
                    {
                        if (item.Title.ToUpper().Contains(Filter))
                        {
                            MyGames.Add(item);
                        }
                    }
                    else
                    {
                        MyGames.Add(item);
                    }
                }
            }
        }
        public override void LastPage(RectTransform Grid)
        {
            //add game link on last page
            GameAddIconInstance = GameObject.Instantiate(AddGameIconPrefab) as GameObject;
            GameAddIconInstance.transform.SetParent(Grid);
            GameAddIconInstance.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Nine tiles per page, plus one slot for the add-game tile: 9 games need 10 slots, so 2
        /// pages; 8 games fit on 1.
        /// </summary>
        public override int GridPages()
        {
            //Get the amount of games a page will hold then get the amount of pages with all the games that will be needed, this page may need to hold a game, so we also add 1 and round up the result
            return Mathf.CeilToInt((MyGames.Count + 1) / 9f); //Convert to our int
        }
    }
}
