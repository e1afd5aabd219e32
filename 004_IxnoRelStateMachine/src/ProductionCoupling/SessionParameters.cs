/*
 * Serializable pair of flags describing scan history mode for a session.
 */
using System;

namespace IxnoRel.StateMachine.ProductionCoupling
{
    [Serializable]
    public class SessionParameters
    {
        public bool ScanHistoryMode { get; set; }

        public bool SavingHistoryScan { get; set; }
    }
}
