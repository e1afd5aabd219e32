/*
 * Event data for ParamChanged: the changed parameter's id and whether the notification was forced.
 * Both are fixed at construction.
 */
using System;

namespace IxnoRel.Settings.Item
{
    public class EventArgsSetting : EventArgs
    {
        #region METHODS-PUBLIC

        public EventArgsSetting(PARAMETER_ID paramId, bool bForced)
        {
            ID = paramId;
            Forced = bForced;
        }
        #endregion

        #region PROPERTIES

        public PARAMETER_ID ID { get; private set; }
        public bool Forced { get; private set; }

        #endregion
    }
}
