// Part of the headless Unity engine stand-in. Stands in for the SimpleDiskUtils plugin: the free space of the
// drive that holds Application.persistentDataPath, read from the machine.
using System;
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
    public static class DiskUtils
    {
        /// <summary>Free megabytes on the drive of the persistent data folder (the external-storage flag changes nothing here).</summary>
        public static int CheckAvailableSpace(bool isExternalStorage = true)
        {
            string path = Path.GetFullPath(Application.persistentDataPath);
            DriveInfo best = null;
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                string root = d.RootDirectory.FullName;
                string prefix = root.EndsWith("/") || root.EndsWith("\\") ? root : root + Path.DirectorySeparatorChar;
                if (path != root && !path.StartsWith(prefix, StringComparison.Ordinal)) continue;
                if (best == null || root.Length > best.RootDirectory.FullName.Length) best = d;
            }
            try
            {
                if (best == null) best = new DriveInfo(path);
                return (int)Math.Min(int.MaxValue, best.AvailableFreeSpace / (1024L * 1024L));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return 0;
            }
        }
    }
}
