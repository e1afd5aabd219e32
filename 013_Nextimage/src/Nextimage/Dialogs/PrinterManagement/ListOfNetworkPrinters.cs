/*
 * XML-serializable list of network printers, with a ListOfPrinters root and one Printer element
 * per entry; the engine's discovery and name-lookup replies are deserialized into it.
 */
namespace NEXTImage.Dialogs.PrinterManagement
{
    using IxnoRel.Primitives;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [XmlRoot("ListOfPrinters"), Serializable]
    public class ListOfNetworkPrinters
    {
        public ListOfNetworkPrinters()
        {
            this.Printers = new List<NetworkPrinter>();
        }

        public void Add(NetworkPrinter networkPrinter)
        {
            this.Printers.Add(networkPrinter);
        }

        public IEnumerator GetEnumerator()
        {
            // Enumeration stops at the first null entry, so [A, null, B] yields only A.
            return this.Printers.TakeWhile(networkPrinter => networkPrinter != null).GetEnumerator();
        }

        [XmlElement("Printer")]
        public List<NetworkPrinter> Printers { get; set; }
    }
}
