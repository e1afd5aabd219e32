using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IxnoRel.Primitives
{
    public static class GenericXmlSerializer
    {
        /// <summary>
        /// Deserializes an xml file into an object list
        /// </summary>
        /// <param name="fullFileName">Xml file to deserialize</param>
        public static T DeserializeFile<T>(string fullFileName)
        {
            // Create XmlReader and XmlSerializer objects
            // Call XmlSerializer.Deserialize and pass it the XmlTextReader object.

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // A null XmlResolver stops external entities and DTD references from being fetched
            // while the file is read.
            XmlTextReader textReader = new XmlTextReader(fullFileName);
            textReader.XmlResolver = null;
            // The reader is closed in the finally block, even if Deserialize throws.
            T myObject;
            try
            {
                myObject = (T)serializer.Deserialize(textReader);
            }
            finally
            {
                textReader.Close();
            }
            return myObject;
        }

        /// <summary>
        /// Deserializes an xml string into an object list
        /// </summary>
        /// <param name="xmlStub">XmlStub string</param>
        public static T DeserializeString<T>(string xmlStub)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (TextReader reader = new StringReader(xmlStub))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public static void SerializeToFile<T>(T objectToSave, string fullFileName)
        {
            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlWriterSettings { Indent = true };
            // The file is created or overwritten. It is only flushed at Close, so an exception in
            // Serialize leaves it open and incomplete.
            var writer = XmlWriter.Create(fullFileName, settings);
            serializer.Serialize(writer, objectToSave);
            writer.Close();
        }

        public static string SerializeToString<T>(T objectToSave)
        {
            var serializer = new XmlSerializer(typeof(T));
            var builder = new StringBuilder();
            // StringWriter writes UTF-16, so the XML declaration says utf-16 whatever encoding the
            // text is later stored in.
            using (TextWriter writer = new StringWriter(builder))
            {
                serializer.Serialize(writer, objectToSave);
            }
            return builder.ToString();
        }
    }
}
