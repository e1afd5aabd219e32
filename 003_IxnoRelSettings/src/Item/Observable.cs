/*
 * Base for objects that raise ParamChanged with an EventArgsSetting. Every instance shares one
 * static lock and one static depth counter. As a result, notifications from all objects are
 * serialized, and once more than ten are nested across all objects, deeper ones are silently
 * dropped.
 */
using System;

namespace IxnoRel.Settings.Item
{
    public abstract class Observable
    {
        #region METHODS-PROTECTED

        protected virtual void FireParamChanged(PARAMETER_ID paramId, bool bForced)
        {
            lock (thisLock)
            {
                if (nestedCallsCount > 10)
                    return;
                try
                {
                    // The counter is decremented in finally, so a throwing handler cannot leave
                    // the depth raised.
                    nestedCallsCount++;
                    ParamChanged?.Invoke(this, new EventArgsSetting(paramId, bForced));
                }
                finally
                {
                    nestedCallsCount--;
                }
            }
        }

        #endregion

        private static int nestedCallsCount;

        protected static object thisLock = new object();
        #region EVENTS

        public event EventHandler<EventArgsSetting> ParamChanged;

        #endregion
    }
}
