/*
 * Serializable printer record with a name and IP address; ToString returns just the name.
 */
using System;

namespace NEXTImage.Dialogs.PrinterManagement
{
    [Serializable]
    public class NetworkPrinter
    {
        public string Name { get; set; }

        public string IpAddress { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }
}
