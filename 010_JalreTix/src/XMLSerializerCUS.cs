/*
 * Writes and reads objects as XML by reflecting over their public fields. Serialize emits a
 * UsageStatistics root with one element per field and recurses into fields whose type carries
 * XmlRootAttribute. Deserialize creates an instance of the constructor's type and fills its fields
 * from elements with matching names. Both close the writer or reader they receive when they reach
 * their end, and both log exceptions instead of throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace JalreTix
{
    public class XMLSerializerCUS
    {
        /// <summary>
        /// Only Deserialize uses this, to create the target; Serialize works from the runtime type
        /// of obj.
        /// </summary>
        private readonly Type type;

        public XMLSerializerCUS(Type type)
        {
            this.type = type;
        }

        public void Serialize(XmlTextWriter writer, object obj)
        {
            try
            {
                writer.WriteStartDocument();
                // The root name is fixed whatever the type of obj, and the root sits in the XML
                // Schema instance namespace.
                writer.WriteStartElement("UsageStatistics", "http://www.w3.org/2001/XMLSchema-instance");

                this.WriteFields(writer, obj);

                writer.WriteEndElement();

                writer.WriteEndDocument();

                // Closing here means the caller cannot write further after Serialize; if an
                // exception occurs, Close is skipped.
                writer.Close();
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        public object Deserialize(XmlTextReader reader)
        {
            object obj = null;

            try
            {
                // Requires a public parameterless constructor. If creation throws, null is
                // returned; otherwise the instance is returned even when reading failed, with
                // unread fields keeping their constructed values.
                obj = Activator.CreateInstance(type);
                ReadFields(reader, obj);

                reader.Close();

            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }

            return obj;
        }

        private void WriteFields(XmlTextWriter writer, object obj)
        {
            try
            {
                var fields = obj.GetType().GetFields();
                foreach (var fi in fields)
                {
                    // A field whose type carries XmlRootAttribute becomes a wrapper element named
                    // after the field, holding that object's own fields.
                    var attributes = fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false);

                    if (attributes.Length == 1)
                    {
                        writer.WriteStartElement(fi.Name);

                        WriteFields(writer, fi.GetValue(obj));
                    }
                    else
                    {
                        // An XmlElementAttribute on the field supplies the element name; otherwise
                        // the field name is used.
                        if (fi.GetCustomAttributes(typeof(XmlElementAttribute), false).Length == 1)
                        {
                            var elementAttribute = (XmlElementAttribute)fi.GetCustomAttributes(typeof(XmlElementAttribute), false)[0];
                            writer.WriteStartElement(elementAttribute.ElementName);
                        }
                        else
                        {
                            writer.WriteStartElement(fi.Name);
                        }

                        if (fi.GetValue(obj) is DateTime)
                        {
                            // Universal sortable format, shaped as yyyy-MM-dd HH:mm:ssZ; this
                            // format performs no time zone conversion.
                            writer.WriteString(((DateTime)fi.GetValue(obj)).ToString("u"));
                        }
                        else if (fi.GetValue(obj) is double || fi.GetValue(obj) is float)
                        {
                            // Written with two decimals in the current culture, so 3.14159 becomes
                            // 3.14 and any further precision is lost.
                            writer.WriteString(String.Format("{0:F2}", fi.GetValue(obj)));
                        }
                        else
                        {
                            writer.WriteString(fi.GetValue(obj).ToString());
                        }
                    }

                    // Closes the element opened by whichever branch ran above.
                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }

        private void ReadFields(XElement element, object obj)
        {
            var fields = obj.GetType().GetFields();
            foreach (var fi in fields)
            {
                // Takes the first descendant at any depth whose local name equals the field name,
                // ignoring namespaces; with no match the field is left unchanged.
                var node = (from x in element.Descendants()
                            where x.Name.LocalName == fi.Name
                            select x).FirstOrDefault();

                if (node != null)
                {
                    if (fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false).Length == 1)
                    {
                        // Fills the existing nested object in place, so that field must already be
                        // non-null after construction.
                        ReadFields(node, fi.GetValue(obj));
                    }
                    else
                    {
                        if (fi.FieldType.Equals(typeof(Guid)))
                        {
                            fi.SetValue(obj, new Guid(node.Value));
                        }
                        else if (fi.FieldType.Equals(typeof(DateTime)))
                        {
                            // Parsed with the invariant culture and adjusted to UTC, matching the
                            // universal sortable text that Serialize writes.
                            fi.SetValue(obj, DateTime.Parse(node.Value, CultureInfo.InvariantCulture,
                                DateTimeStyles.AdjustToUniversal));
                        }
                        else
                        {
                            // An exception here stops the filling of all remaining fields; the
                            // catch in the reader overload logs it, and fields set earlier keep
                            // their values.
                            fi.SetValue(obj, Convert.ChangeType(node.Value, fi.FieldType));
                        }
                    }
                }
            }
        }

        private void ReadFields(XmlTextReader reader, object obj)
        {
            XDocument doc;

            try
            {
                // DTDs are prohibited before loading, so a document that contains one throws; the
                // exception is only logged and the object keeps its constructed values.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                doc = XDocument.Load(reader);
                ReadFields(doc.Root, obj);
            }
            catch (Exception e)
            {
                Helpers.LogError(e);
            }
        }
    }
}
