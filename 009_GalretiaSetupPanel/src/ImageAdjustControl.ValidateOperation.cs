/*
 * Nests a public two-member enum, Save and Scan, inside the partial ImageAdjustControl user
 * control.
 */
using System.Windows.Forms;
using ZedGraph;
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.TaskEngine;
using IxnoRel.Settings;
using IxnoRel.StateMachine;
using TELSALIA.Logic;

namespace Galretia.SetupPanel
{
	public partial class ImageAdjustControl : UserControl
	{
		#region Embedded Classes
		/// <summary>
		/// Explicit values pin Save to 0 and Scan to 1, so integer casts keep working if members
		/// are reordered.
		/// </summary>
		public enum ValidateOperation { Save = 0, Scan = 1 }
		#endregion
	}
}
