using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
    /// <summary>
    /// The game info panel: a game's title, description, icon and screenshots, and the buttons that download,
    /// pause, resume, delete, favourite and play it. Download events for the shown game refresh the buttons.
    /// </summary>
    public class GameInfoController : MonoBehaviour
    {
        public UIController UI;
        public ServerInteraction Server;
        public LocalCache LocalCache;
        public GameDownloaderController Downloader;
        public GamePlayerController Player;

        [Header("Details")]
        public Text TitleTxt;
        public Text DescriptionTxt;
        public Text SizeTxt;
        public Text StatusTxt;
        public Image IconImg;

        [Header("Screenshots")]
        public Image ScreenshotImg;
        public Text ScreenshotPositionTxt;
        public GameObject FullScreen;
        public Image FullScreenImg;

        [Header("Buttons")]
        public GameObject DownloadBtn;
        public GameObject PauseBtn;
        public GameObject ResumeBtn;
        public GameObject DeleteBtn;
        public GameObject PlayBtn;
        public GameObject FavouriteBtn;
        public GameObject UnfavouriteBtn;

        public GameDetails Details;
        public int ScreenshotIndex;

        public void Initialize(GameDetails Details)
        {
            this.Details = Details;
            this.TitleTxt.text = Details.Title;
            this.DescriptionTxt.text = Details.Description;
            this.SizeTxt.text = Details.SizeString;
            this.LocalCache.GetSprite(LocalCache.IconKey(Details.GameId), Details.AbsoluteIconUrl, this.IconImg);

            // A new game starts at its first screenshot with full screen closed, so nothing
            // carries over from the previous game.
            this.ScreenshotIndex = 0;
            this.FullScreen.SetActive(false);
            this.ShowScreenshot();
            this.Refresh();
        }

        void ShowScreenshot()
        {
            // With no screenshots the position text is cleared, and Left and Right do nothing.
            if (this.Details.ScreenShotCount <= 0)
            {
                this.ScreenshotPositionTxt.text = string.Empty;
                return;
            }
            this.LocalCache.GetSprite(LocalCache.ScreenshotKey(this.Details.GameId, this.ScreenshotIndex), this.Details.ScreenshotUrl(this.ScreenshotIndex), this.ScreenshotImg);
            // The position is 1-based, so index 0 of 5 shows "1 / 5".
            this.ScreenshotPositionTxt.text = string.Format("{0} / {1}", this.ScreenshotIndex + 1, this.Details.ScreenShotCount);
        }

        /// <summary>Previous screenshot, wrapping from the first to the last.</summary>
        public void Left()
        {
            if (this.Details.ScreenShotCount > 0)
            {
                // Adding the count before the modulo keeps the index non-negative, since C# %
                // keeps the sign of the left side. With 4 screenshots, index 0 becomes (0 + 3) % 4
                // = 3.
                this.ScreenshotIndex = (this.ScreenshotIndex + this.Details.ScreenShotCount - 1) % this.Details.ScreenShotCount;
                this.ShowScreenshot();
            }
        }

        /// <summary>Next screenshot, wrapping from the last to the first.</summary>
        public void Right()
        {
            if (this.Details.ScreenShotCount > 0)
            {
                this.ScreenshotIndex = (this.ScreenshotIndex + 1) % this.Details.ScreenShotCount;
                this.ShowScreenshot();
            }
        }

        public void ShowFullScreen()
        {
            // Copies the sprite shown now. Moving to another screenshot afterwards doesn't change
            // the full-screen image.
            this.FullScreenImg.sprite = this.ScreenshotImg.sprite;
            this.FullScreen.SetActive(true);
        }

        public void HideFullScreen()
        {
            this.FullScreen.SetActive(false);
        }

        public void Back()
        {
            this.FullScreen.SetActive(false);
            this.UI.SetPanel(Panels.Main);
        }

        public void Download()
        {
            // Refreshes at once so the buttons follow the state AddDownload leaves on Details,
            // without waiting for an event.
            this.Downloader.AddDownload(this.Details);
            this.Refresh();
        }

        /// <summary>
        /// Pause, Resume and Delete don't refresh. The buttons change when a download event for
        /// this game calls back.
        /// </summary>
        public void Pause()
        {
            this.Downloader.Pause(this.Details);
        }

        public void Resume()
        {
            this.Downloader.Resume(this.Details);
        }

        public void Delete()
        {
            this.Downloader.Delete(this.Details);
        }

        public void Favourite()
        {
            this.Details.Favourite = true;
            // Saved locally before the UI is told, then the buttons swap to Unfavourite.
            this.Details.SaveLocal();
            this.UI.Favourite(this.Details);
            this.Refresh();
        }

        public void Unfavourite()
        {
            this.Details.Favourite = false;
            this.Details.SaveLocal();
            this.UI.Unfavourite(this.Details);
            this.Refresh();
        }

        /// <summary>A logged-in player first gets a game token from the server; Freeplay starts at once.</summary>
        public void Play()
        {
            if (this.Server.LoggedInFreeplay)
            {
                this.Player.StartPlayGame(this.Details);
            }
            else
            {
                this.StatusTxt.text = "Starting...";
                // Only the status changes here; the game starts in GetTokenDone.
                this.Server.GetToken();
            }
        }

        /// <summary>
        /// Refresh runs first so the "Starting..." status is replaced before the game starts.
        /// </summary>
        public void GetTokenDone()
        {
            this.Refresh();
            this.Player.StartPlayGame(this.Details);
        }

        public void GetTokenFailed()
        {
            this.StatusTxt.text = "The game could not be started";
        }

        /// <summary>
        /// Shows the buttons that apply to the game's state; a game that needs a newer lobby can't be
        /// downloaded or played.
        /// </summary>
        void Refresh()
        {
            GameDetails d = this.Details;
            bool busy = d.Queued || d.Downloading || d.Paused;
            // Installed alone isn't enough, since either outdated flag blocks Play.
            bool playable = d.Installed && !d.AssetBundleOutdated && !d.ValnoTiaOutdated;

            // Download shows for a game that is neither busy nor playable. That includes an
            // installed game whose asset bundle is outdated, but never a game whose lobby is
            // outdated.
            this.DownloadBtn.SetActive(!busy && !playable && !d.ValnoTiaOutdated);
            // Pause is hidden once paused, even if Queued or Downloading is still set.
            this.PauseBtn.SetActive((d.Queued || d.Downloading) && !d.Paused);
            this.ResumeBtn.SetActive(d.Paused);
            this.DeleteBtn.SetActive(busy || d.Installed);
            this.PlayBtn.SetActive(playable && !busy);
            this.FavouriteBtn.SetActive(!d.Favourite);
            this.UnfavouriteBtn.SetActive(d.Favourite);

            // The order sets precedence: a game needing a newer lobby shows that over any download
            // state, and Paused wins over Downloading. A progress of 0.456 shows "Paused 46%".
            if (d.ValnoTiaOutdated)
            {
                this.StatusTxt.text = "Needs a newer lobby";
            }
            else if (d.Paused)
            {
                this.StatusTxt.text = string.Format("Paused {0}%", Mathf.RoundToInt(d.DownloadProgress * 100));
            }
            else if (d.Downloading)
            {
                this.StatusTxt.text = string.Format("Downloading {0}%", Mathf.RoundToInt(d.DownloadProgress * 100));
            }
            else if (d.Queued)
            {
                this.StatusTxt.text = "Queued";
            }
            else if (d.Installed && d.AssetBundleOutdated)
            {
                this.StatusTxt.text = "Update available";
            }
            else if (d.Installed)
            {
                this.StatusTxt.text = "Installed";
            }
            else
            {
                this.StatusTxt.text = string.Empty;
            }
        }

        bool Shown(GameDetails Details)
        {
            // Matches by GameId, not by reference, so an event carrying another GameDetails object
            // for the same game still refreshes. Before Initialize nothing matches.
            return this.Details != null && Details.GameId == this.Details.GameId;
        }

        /// <summary>
        /// Each download event refreshes the buttons only when it concerns the game on show. Events
        /// for other games are ignored.
        /// </summary>
        public void DownloadProgress(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void DownloadStarted(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void InstallComplete(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void InstallFailed(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void UpdateComplete(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void UpdateFailed(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void InstallPaused(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void InstallResumed(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void InstallSoftPaused(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
        public void PackageDeleted(GameDetails Details) { if (this.Shown(Details)) this.Refresh(); }
    }
}
