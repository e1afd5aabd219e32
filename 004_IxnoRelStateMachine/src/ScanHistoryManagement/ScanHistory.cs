/*
 * Holds a mutable list of scan entries that starts empty, not null.
 */
using System.Collections.Generic;

namespace IxnoRel.StateMachine.ScanHistoryManagement {
    public class ScanHistory {
		public ScanHistory()
		{
			Items = new List<ScanEntry>();
		}

		public List<ScanEntry> Items { get; set; }

	}

}
