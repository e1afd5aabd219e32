/*
 * Asks which part of a multipage job to cancel: the current page, the whole document, or nothing.
 * The choice is reported through Result. The caller sets DocumentOpen, PageOpen, PageCount and
 * IsBookScanning before showing the form, because OnShown reads them to enable and label the
 * buttons. Each button click stores its choice and closes the form.
 */
using IxroRo;
using System;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class CancelMultipageDialog : Form
    {
        public enum ResultType
        {
            Page,
            Document,
            Nothing
        }

        /// <summary>
        /// Stays Nothing if the form closes without a button click.
        /// </summary>
        public ResultType Result { get; set; } = ResultType.Nothing;
        internal bool IsBookScanning { get; set; }

        public CancelMultipageDialog()
        {
            InitializeComponent();

            ControlHelper.ScaleFont(this);
        }

        protected override void OnShown(EventArgs e)
        {
            buttonDocument.Enabled = DocumentOpen || IsBookScanning;

            buttonPage.Text = IsBookScanning ? Properties.Resources.CancelMultipageDialog_Cancel_Pages : Properties.Resources.CancelMultipageDialog_Cancel_Page;
            // Example: with PageCount 1 outside book scanning, the page button stays disabled even
            // if a page is open.
            buttonPage.Enabled = PageOpen && (PageCount > 1 || IsBookScanning);

            // With PageCount 3, the plural resource is formatted with 3. During book scanning, the
            // text below replaces either label.
            buttonDocument.Text = PageCount == 1 ? Properties.Resources.CancelMultipageDialog_CancelDocument_Page : string.Format(Properties.Resources.CancelMultipageDialog_CancelDocument_Pages, PageCount);
            if (IsBookScanning)
            {
                buttonDocument.Text = Properties.Resources.CancelBookSession;
            }

            base.OnShown(e);
        }

        public bool DocumentOpen { get; set; }

        public bool PageOpen { get; set; }

        public int PageCount { get; set; }

        private void buttonPage_Click(object sender, EventArgs e)
        {
            Result = ResultType.Page;
            Close();
        }

        private void buttonDocument_Click(object sender, EventArgs e)
        {
            Result = ResultType.Document;
            Close();
        }

        private void buttonNothing_Click(object sender, EventArgs e)
        {
            Result = ResultType.Nothing;
            Close();
        }

        private void CancelMultipageDialog_Load(object sender, EventArgs e)
        {
            // Overrides the darker background the designer assigns to these buttons.
            buttonPage.BackColor = System.Drawing.Color.DimGray;
            buttonDocument.BackColor = System.Drawing.Color.DimGray;
            buttonNothing.BackColor = System.Drawing.Color.DimGray;
        }
    }
}
