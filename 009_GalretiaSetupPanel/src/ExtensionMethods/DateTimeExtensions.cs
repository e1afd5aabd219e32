using System;

namespace Galretia.SetupPanel.ExtensionMethods
{
    /// <summary>
    /// Day bounds for the accounting statistics period: a period "from" a date starts at its
    /// midnight, a period "to" a date ends at its last tick.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime StartOfDay(this DateTime date)
        {
            return date.Date;
        }

        public static DateTime EndOfDay(this DateTime date)
        {
            return date.Date.AddDays(1).AddTicks(-1);
        }
    }
}
