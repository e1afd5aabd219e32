using System;

namespace Galretia.BusinessEngine
{
	/// <summary>
	/// Event arguments carrying the changed parameter and whether the change is forced.
	/// </summary>
	public class ParamEventArgs : EventArgs
	{
		/// <summary>
		/// The bForced flag is carried along unchanged so that handlers can tell a forced change
		/// from an ordinary one.
		/// </summary>
		public ParamEventArgs(PARAMETER_ID paramId, bool bForced)
		{
			this.paramId = paramId;
			this.bForced = bForced;
		}

		public PARAMETER_ID paramId { get; private set; }

		public bool bForced { get; private set; }
	}
}
