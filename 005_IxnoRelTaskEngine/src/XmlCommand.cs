/*
 * Serializable command with name and recipient written as XML attributes and an optional parameter
 * list. The parameterless constructor, which XmlSerializer needs, sets both attributes to Unknown,
 * and deserialization then replaces them with the values read from the XML. A null Parameters list
 * produces no element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxnoRel.TaskEngine
{
    [XmlRoot(ElementName = "XmlCommand")]
    [System.Serializable]
    public class XmlCommand
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "recipient")]
        public string Recipient { get; set; }

        public List<Parameter> Parameters { get; set; }

        public XmlCommand()
        {
            Recipient = "Unknown";
            Name = "Unknown";
            Parameters = null;
        }

        public XmlCommand(string name, string recipient)
        {
            Recipient = recipient;
            Name = name;
            Parameters = null;
        }

        public XmlCommand(string name, string recipient, List<Parameter> parameters)
        {
            Recipient = recipient;
            Name = name;
            Parameters = parameters;
        }
    }
}
