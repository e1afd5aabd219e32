/*
 * A modal dialog that wraps a FileBrowserControl. Its FileName, Filter, FilterIndex,
 * InitialDirectory and DefaultExt properties pass reads and writes straight through to that
 * control, so values set before showing the dialog land in the control itself. The dialog closes
 * with DialogResult.OK either when OK is clicked or when the control raises its file double-click
 * event; Cancel is handled through the form's CancelButton.
 */
using System;
using System.Windows.Forms;

namespace IxroRo.FileBrowser
{
	public partial class FileBrowser : Form
	{
		public FileBrowser()
		{
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the form paint
			// through an off-screen buffer, and ResizeRedraw repaints the whole form on every
			// resize.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);


			fileBrowserControl1.FileDoubleClickEvent += fileBrowserControl1_FileDoubleClickEvent;
		}

		public string FileName
		{
			get { return fileBrowserControl1.FileName; }
			set { fileBrowserControl1.FileName = value; }
		}

		public string Filter
		{
			get { return fileBrowserControl1.Filter; }
			set { fileBrowserControl1.Filter = value; }
		}

		public int FilterIndex
		{
			get { return fileBrowserControl1.FilterIndex; }
			set { fileBrowserControl1.FilterIndex = value; }
		}

		public string InitialDirectory
		{
			get { return fileBrowserControl1.InitialDirectory; }
			set { fileBrowserControl1.InitialDirectory = value; }
		}

		public string DefaultExt
		{
			get { return fileBrowserControl1.DefaultExt; }
			set { fileBrowserControl1.DefaultExt = value; }
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// A double-click on a file has the same effect as pressing OK.
		/// </summary>
		void fileBrowserControl1_FileDoubleClickEvent(EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

	}
}
