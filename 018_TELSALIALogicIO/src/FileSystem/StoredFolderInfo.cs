using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GalretiaLog;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// A folder the user stored in the folder list; StoredNetwork marks a share whose login is kept
    /// in StoredConnections.
    /// </summary>
    public class Folder
    {
        public string Path { get; set; }

        public bool StoredNetwork { get; set; }
    }

    /// <summary>
    /// The list of stored folders, kept in an XML file and saved on every change.
    /// </summary>
    public class StoredFolderInfo
    {
        private string filename;

        private StoredFolderInfo()
        {
            FolderInfo = new List<Folder>();
        }

        public static StoredFolderInfo Instance { get; private set; }

        public List<Folder> FolderInfo { get; set; }

        /// <summary>
        /// Loads the list from the file; a missing or unreadable file gives an empty list, and
        /// later saves go to that file.
        /// </summary>
        public static void CreateInstance(string filename)
        {
            var info = new StoredFolderInfo();
            if (File.Exists(filename))
            {
                try
                {
                    using (var stream = File.OpenRead(filename))
                        info.FolderInfo = (List<Folder>)new XmlSerializer(typeof(List<Folder>)).Deserialize(stream);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Log.Level.Error, "Cannot read " + filename + ": " + ex.Message);
                }
            }
            info.filename = filename;
            Instance = info;
        }

        /// <summary>
        /// Adds the folder at the end of the list, or updates its StoredNetwork flag when it is
        /// already stored.
        /// </summary>
        public void Add(string path, bool storedNetwork)
        {
            var folder = FolderInfo.FirstOrDefault(x => string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase));
            if (folder == null)
                FolderInfo.Add(new Folder { Path = path, StoredNetwork = storedNetwork });
            else
                folder.StoredNetwork = storedNetwork;
            Save();
        }

        public void Remove(string path)
        {
            FolderInfo.RemoveAll(x => string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase));
            Save();
        }

        private void Save()
        {
            try
            {
                FileUtility.CreateFolder(System.IO.Path.GetDirectoryName(filename));
                using (var stream = File.Create(filename))
                    new XmlSerializer(typeof(List<Folder>)).Serialize(stream, FolderInfo);
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Error, "Cannot save " + filename + ": " + ex.Message);
            }
        }
    }
}
