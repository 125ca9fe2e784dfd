/*
 * Drives automatic downloading of games that are not installed yet, one game per call of
 * AutoDownload. The first call builds a queue of uninstalled games, smallest first, and totals the
 * size already installed. Later calls drop games that have since been installed and recompute that
 * total. A game is handed to Downloader only when auto-download is on, the installed total is
 * under the reserve setting, and the measured free space is above 100.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;
using SimpleDiskUtils;

namespace ValnoTia
{
    public class Autodownloader : MonoBehaviour
    {
        public static Autodownloader Instance;

        public LocalCache LocalCache;
        public GameDownloaderController Downloader;
        public float TotalInstallSizeMB;

        private List<GameDetails> AutoDownloadGames;

        private void Awake()
        {
            Instance = this;
        }

        public void AutoDownload()
        {
            if (LocalCache.Settings.Autodownload)
            {
                // A null list means it was never built, and an empty list means the queue has run
                // out, so neither the queue nor the size is touched again.
                if (AutoDownloadGames == null || AutoDownloadGames.Count > 0)
                {
                    if(AutoDownloadGames == null)
                    {
                        CompileList();
                    } 
                    else
                    {
                        CalculateSize();
                    }

                    LocalCache.Settings.FreeSpaceMB = DiskUtils.CheckAvailableSpace(true);

                    // Each call starts at most one download, taking the head of the queue, which
                    // is the smallest remaining game.
                    if (AutoDownloadGames.Count > 0 && TotalInstallSizeMB < LocalCache.Settings.ReserveSpaceMB && LocalCache.Settings.FreeSpaceMB > 100)
                    {
                        Downloader.AddDownload(AutoDownloadGames[0]);
                        AutoDownloadGames.RemoveAt(0);
                    }
                }
            }
        }

        public void CompileList()
        {
            AutoDownloadGames = new List<GameDetails>();

            long Installed = 0;
            foreach (GameDetails Game in LocalCache.LocalGameDetails)
            {
                if (Game.Installed)
                {
                    Installed += Game.GameSize;
                }
                else
                {
                    AutoDownloadGames.Add(Game);
                }
            }
            // Sorting by size puts the smallest games first, so the most installs fit within the
            // reserve.
            AutoDownloadGames = AutoDownloadGames.OrderBy(x => x.GameSize).ToList();
            // GameSize is divided by 1024 twice, so 3221225472 gives 3072.
            TotalInstallSizeMB = Installed / 1024f / 1024f;
        }

        private void CalculateSize()
        {
            long Installed = 0;
            foreach (GameDetails Game in LocalCache.LocalGameDetails)
            {
                if (Game.Installed)
                {
                    Installed += Game.GameSize;
                    // Removing a game that is not in the queue does nothing, so games installed
                    // before the list was built are harmless here.
                    AutoDownloadGames.Remove(Game);
                }
            }
            TotalInstallSizeMB = Installed / 1024f / 1024f;
        }
    }
}
