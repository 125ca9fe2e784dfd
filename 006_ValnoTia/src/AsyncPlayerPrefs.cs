using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utility.SimpleJSON;

namespace ValnoTia
{
    /// <summary>
    /// PlayerPrefs for large values: each key is a file under the persistent data path, listed in a FileList
    /// that saves on a background thread. Values set in this run are answered from memory, so a read never
    /// waits for the save thread.
    /// </summary>
    public static class AsyncPlayerPrefs
    {
        static FileList fileList;
        static string fileListPath;
        static readonly Dictionary<string, string> written = new Dictionary<string, string>();

        public static string persistantDataPath
        {
            get { return Application.persistentDataPath; }
        }

        public static string FileListFileName
        {
            get { return string.Format("{0}/{1}", persistantDataPath, "filelist.json"); }
        }

        static FileList Files
        {
            get
            {
                // A new data folder (another player profile, or a test) starts from its own list
                if (fileList == null || fileListPath != FileListFileName)
                {
                    fileListPath = FileListFileName;
                    written.Clear();
                    fileList = new FileList();
                    if (File.Exists(FileListFileName))
                    {
                        JSONNode node = JSON.Parse(File.ReadAllText(FileListFileName));
                        if (node != null)
                        {
                            fileList = new FileList(node);
                        }
                    }
                }
                return fileList;
            }
        }

        /// <summary>The key is listed and its file can still be read; a listed key whose file is gone is dropped.</summary>
        public static bool HasKey(string Key)
        {
            if (written.ContainsKey(Key))
            {
                return true;
            }
            if (!Files.HasKey(Key))
            {
                return false;
            }
            if (Files.Get(Key) == null)
            {
                Files.DeleteKey(Key);
                return false;
            }
            return true;
        }

        /// <summary>Only looks at the list, without reading the file.</summary>
        public static bool HasKeyCheckOnly(string Key)
        {
            return written.ContainsKey(Key) || Files.HasKey(Key);
        }

        public static string GetString(string Key)
        {
            string value;
            if (written.TryGetValue(Key, out value))
            {
                return value;
            }
            return Files.Get(Key);
        }

        public static void SetString(string Key, string Value)
        {
            written[Key] = Value;
            Files.Set(Key, Value);
        }

        public static void DeleteKey(string Key)
        {
            written.Remove(Key);
            Files.DeleteKey(Key);
        }
    }
}
