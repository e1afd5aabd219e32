/*
 * Holds the ordered scan entries that ScanHistoryManager loads from XML, saves and trims.
 */
using System.Collections.Generic;

namespace IxnoRel.Features.ScanHistoryManagement
{
    public class ScanHistory
    {
        public ScanHistory()
        {
            Items = new List<ScanEntry>();
        }

        public List<ScanEntry> Items { get; set; }
    }
}
