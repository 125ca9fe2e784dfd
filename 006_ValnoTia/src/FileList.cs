/*
 * Stores string values by key, with each value in its own file named p_<Id> under
 * AsyncPlayerPrefs.persistantDataPath. Files holds the key and file-name pairs that are
 * serialized, and FilesDict mirrors them for lookup. Set only queues an entry and starts a
 * background thread if none is running. That thread writes each queued value to a new or existing
 * file and then saves the index as JSON. SaveLock guards the lists, the dictionary and
 * SaveRunning, since the main thread and the save thread share them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Utility.SimpleJSON;

namespace ValnoTia
{
    [Serializable]
    public class FileList
    {
        public int Id;
        public List<Data> Files = new List<Data>();
        [NonSerialized]
        public Dictionary<string, string> FilesDict = new Dictionary<string, string>();
        private List<Data> Saving = new List<Data>();
        private Thread SaveQueueThread;
        private bool SaveRunning;
        // The save thread and the main thread share the lists, the dictionary and SaveRunning
        private readonly object SaveLock = new object();

        public FileList() { }
        /// <summary>
        /// Rebuilds both Files and FilesDict from a saved index. A repeated key throws from
        /// Dictionary.Add.
        /// </summary>
        public FileList(JSONNode fileListNode)
        {
            this.Id = fileListNode["Id"].AsInt;
            JSONArray Files = fileListNode["Files"].AsArray;
            foreach (JSONNode file in Files)
            {
                FilesDict.Add((string)file["Key"], (string)file["Value"]);
                this.Files.Add(new Data((string)file["Key"], (string)file["Value"]));
            }
        }

        public bool HasKey(string Key)
        {
            lock (SaveLock) return FilesDict.ContainsKey(Key);
        }

        public void DeleteKey(string Key)
        {
            lock (SaveLock)
            if (FilesDict.ContainsKey(Key))
            {
                string Value = FilesDict[Key];
                // A failed delete is ignored, and the key still leaves the index.
                try { File.Delete(GetFileNameWithPath(Value)); } catch { }
                for (int i = 0; i < Files.Count; i++)
                {
                    if (Files[i].Key == Key)
                    {
                        Files.RemoveAt(i);
                        break;
                    }
                }
                // Drops a queued write for the key, so the save thread does not bring the key
                // back, but it removes only the first match.
                for (int i = 0; i < Saving.Count; i++)
                {
                    if (Saving[i].Key == Key)
                    {
                        Saving.RemoveAt(i);
                        break;
                    }
                }
                FilesDict.Remove(Key);
            }
        }

        public void DeleteAll()
        {
            lock (SaveLock)
            {
            Id = 0;
            for (int i = 0; i < Files.Count; i++)
            {
                try { File.Delete(GetFileNameWithPath(Files[i].Value)); } catch { }
            }
            // Fresh collections replace the old ones, and Id goes back to 0, so file names restart
            // at p_1.
            FilesDict = new Dictionary<string, string>();
            Files = new List<Data>();
            Saving = new List<Data>();
            }
        }

        public void Set(string Key, string Value)
        {
            lock (SaveLock)
            {
            Saving.Add(new Data(Key, Value));
            // SaveRunning keeps at most one save thread alive, and a later Set only appends to its
            // queue.
            if (!SaveRunning)
            {
                SaveRunning = true;
                SaveQueueThread = new Thread(delegate ()
                {
                    SaveQueue();
                });
                SaveQueueThread.Priority = System.Threading.ThreadPriority.AboveNormal;
                SaveQueueThread.Start();
            }
            }
        }

        private void SaveQueue()
        {
            // Entries are applied in order, so repeated Sets of one key end with the last value on
            // disk. The queue is checked and SaveRunning cleared under the lock, so a Set arriving
            // as the queue empties is never left unwritten.
            while (true)
            {
                Data item;
                lock (SaveLock)
                {
                    if (Saving.Count == 0)
                    {
                        SaveRunning = false;
                        break;
                    }
                    item = Saving[0];
                }
                string Key = item.Key;
                string Value = item.Value;
                // The entry stays in Saving while it is written and is removed by reference
                // afterwards, so a Set made during the write queues behind it.
                if (HasKey(Key))
                {
                    ModifyFile(Key, Value);
                }
                else
                {
                    AddFile(Key, Value);
                }
                lock (SaveLock) Saving.Remove(item);
                Thread.Sleep(1);
            }
            // The index is written once, after the queue has drained, not after each entry.
            Save();
        }

        public void Save()
        {
            try
            {
                string Json;
                // FilesDict is NonSerialized, so the JSON carries Id and Files, which the JSONNode
                // constructor reads back.
                lock (SaveLock) Json = UnityEngine.JsonUtility.ToJson(this);
                File.WriteAllText(AsyncPlayerPrefs.FileListFileName, Json);
            }
            catch { }
        }

        private bool AddFile(string Key, string Value)
        {
            try
            {
                string FileName = GetFileName;
                File.WriteAllText(GetFileNameWithPath(FileName), Value);
                lock (SaveLock)
                {
                    // The index gains the key only after the file is written, so a failed write
                    // leaves no entry.
                    FilesDict.Add(Key, FileName);
                    Files.Add(new Data(Key, FileName));
                }
                return true;
            }
            catch { }
            return false;
        }

        private bool ModifyFile(string Key, string Value)
        {
            try
            {
                string FileName;
                lock (SaveLock) FileName = FilesDict[Key];
                File.WriteAllText(GetFileNameWithPath(FileName), Value);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Returns null when the key is unknown or the file cannot be read.
        /// </summary>
        public string Get(string Key)
        {
            try
            {
                string FileName;
                lock (SaveLock) FileName = FilesDict[Key];
                return File.ReadAllText(GetFileNameWithPath(FileName));
            }
            catch { }
            return null;
        }

        public string GetFileNameWithPath(string FileName)
        {
            return string.Format("{0}/{1}", AsyncPlayerPrefs.persistantDataPath, FileName);
        }

        public string GetFileName
        {
            get
            {
                // Each read advances Id, so with Id at 4 this returns p_5 and leaves Id at 5.
                Id++;
                return string.Format("p_{0}", Id);
            }
        }
    }

    /// <summary>
    /// A key and value pair. In Files the value is the file name, and in the save queue it is the
    /// content to write.
    /// </summary>
    [Serializable]
    public class Data
    {
        public string Key;
        public string Value;

        public Data(string Key, string Value)
        {
            this.Key = Key;
            this.Value = Value;
        }
    }
}
