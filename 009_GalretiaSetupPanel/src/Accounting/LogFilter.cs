/*
 * Criteria for selecting accounting log entries; the constructor leaves the date range unbounded
 * and accepts any account.
 */
using System;

namespace Galretia.SetupPanel.Accounting
{
    public class LogFilter
    {
        public LogFilter()
        {
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MaxValue;
            Account = null;
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Account { get; set; }
    }
}
