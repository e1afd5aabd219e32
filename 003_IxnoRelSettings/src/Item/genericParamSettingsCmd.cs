using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    /// <summary>
    /// Command object to change the value of a settings object.
    /// </summary>
    public class genericParamSettingsCmd<T> : HistoryAction
    {
        #region FIELDS
        
        private readonly T m_before;
        private readonly T m_after;
        private readonly CTParameter<T> m_refVar;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Captures the previous value now, so undo restores the state at construction, not at
        /// execution.
        /// </summary>
        public genericParamSettingsCmd(T newValue, CTParameter<T> varRef)
            : base((int)varRef.ID)
        {
            m_after = newValue;
            // For an IndexedColorMap, Get returns a clone, so undo is not affected by later edits
            // to the live map.
            m_before = varRef.Get();
            m_refVar = varRef;
            HistoryType = HISTORY_TYPE.PARAMETER;
        }

        public genericParamSettingsCmd(T newValue, CTParameter<T> varRef, HISTORY_TYPE type)
            : base((int)varRef.ID)
        {
            m_after = newValue;
            m_before = varRef.Get();
            m_refVar = varRef;
            HistoryType = type;
        }

        #endregion

        #region OVERRIDES

        public override object ValueObject()
        {
            return m_after;
        }

        /// <summary>
        /// Changes property to <see cref="m_after"/>.
        /// </summary>
        /// <returns><c>true</c> in case of success otherwise <c>false</c></returns>
        public override bool DoCmd()
        {
            // Returns false when the value was already m_after; listeners are notified only on a
            // real change.
            return m_refVar.Set(m_after, ParameterNotifyType.IfChanged);
        }

        /// <summary>
        /// Restore property to <see cref="m_before"/>.
        /// </summary>
        public override void UndoCmd()
        {
            // May be corrected by CheckAndCorrectValue if the old value is no longer valid.
            m_refVar.Set(m_before, ParameterNotifyType.IfChanged);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return m_refVar.ToString();
        }

        #endregion
    }
}
