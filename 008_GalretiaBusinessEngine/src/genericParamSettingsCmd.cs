/*
 * Undoable history command that applies a value to a CTParameter. DoCmd stores the new value and
 * UndoCmd restores the value captured when the command was built, both with change notification.
 * The parameter id, cast to int, is passed to the base.
 */
using GalretiaLog;
using Microsoft.VisualBasic;

namespace Galretia.BusinessEngine
{
	public class genericParamSettingsCmd<T> : HistoryAction
	{
		private T m_before;
		private T m_after;
		private readonly CTParameter<T> m_refVar;

		public genericParamSettingsCmd(T newValue, CTParameter<T> varRef)
			: base((int) varRef._id)
		{
			m_after = newValue;
			// The "before" value is captured at construction, so changes made between building the
			// command and running DoCmd are overwritten by an undo.
			m_before = varRef.Get();
			m_refVar = varRef;
			m_type = HISTORY_TYPE.PARAMETER;
		}

		/// <summary>
		/// Same as the first constructor, except the caller chooses the history type instead of
		/// PARAMETER.
		/// </summary>
		public genericParamSettingsCmd(T newValue, CTParameter<T> varRef, HISTORY_TYPE type)
			: base((int) varRef._id)
		{
			m_after = newValue;
			m_before = varRef.Get();
			m_refVar = varRef;
			m_type = type;
		}

		internal override object ValueObject()
		{
			return m_after;
		}

		/// <summary>
		/// Returns false when Set finds the value unchanged.
		/// </summary>
		public override bool DoCmd()
		{
			return m_refVar.Set(m_after, true);
		}

		public override void UndoCmd()
		{
			m_refVar.Set(m_before, true);
		}

		public override string ToString()
		{
			return m_refVar.ToString();
		}
	}
}
