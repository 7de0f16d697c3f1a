using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace WhileAwayWpf
{
    /// <summary>
    /// Observable, so bound list boxes update on Add, RemoveAt and Clear.
    /// </summary>
    public class AwayMessageCollection : ObservableCollection<AwayMessage>
    {
        private static string saveFolder;
        private static string fn;
        /// <summary>
        /// One per-user file: roaming AppData\WhileAway\Messages.dat.
        /// </summary>
        static AwayMessageCollection()
        {
            saveFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"WhileAway");
            fn = Path.Combine(saveFolder, "Messages.dat");
        }

        /// <summary>
        /// Serializes itself to the app data\WhileAway
        /// folder under a file named Messages.dat
        /// </summary>
        /// <returns>True if the save succeeds.</returns>
        public bool Save()
        {
            // Outside the try, so a failure to create the folder throws rather than returning
            // false.
            Directory.CreateDirectory(saveFolder);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AwayMessageCollection));
                // The whole file is rewritten on each save.
                using (StreamWriter stm = new StreamWriter(fn))
                {
                    serializer.Serialize(stm, this);
                    stm.Close();
                }
                return true;
            }
            catch { }
            return false;

        }

        /// <summary>
        /// Attempts to load the message collection from the
        /// app data\WhileAway folder under the file name
        /// Messages.dat.
        /// </summary>
        public void LoadFromDisk()
        {
            // A missing file leaves the collection unchanged.
            if (!File.Exists(fn))
                return;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AwayMessageCollection));
                using (StreamReader stm = new StreamReader(fn))
                {
                    AwayMessageCollection savedMessages = (AwayMessageCollection)serializer.Deserialize(stm);
                    // Loaded items are appended, so calling this twice duplicates them. Unreadable
                    // files are silently ignored.
                    foreach (AwayMessage message in savedMessages)
                        this.Add(message);
                }
            }
            catch { }
        }
    }
}
