/*
 * Serializable container for the list of permanent connections. It is loaded from and saved to an
 * XML file whose name is kept in memory but never written into the file.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace TELSALIA.Logic.IO.FileSystem
{
    public class StoredConnectionInfo
    {
        public StoredConnectionInfo()
        {
            Permanent = new List<ConnectionInfo>();
            Filename = null;
        }

        public List<ConnectionInfo> Permanent
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Filename
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the whole file and remembers its name, so a later Save writes back to the same
        /// place. XML and file errors propagate to the caller.
        /// </summary>
        public static StoredConnectionInfo Create(string filename)
        {
            using (var reader = XmlReader.Create(filename))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(StoredConnectionInfo));
                StoredConnectionInfo info = serializer.Deserialize(reader) as StoredConnectionInfo;
                info.Filename = filename;
                return info;
            }
        }

        /// <summary>
        /// Filename must be set first. The file is overwritten with the indented XML of the whole
        /// list.
        /// </summary>
        public void Save()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(Filename, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(StoredConnectionInfo));
                serializer.Serialize(writer, this);
            }
        }
    }
}
