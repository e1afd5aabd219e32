/*
 * Shows a yes/no choice and exposes it as ParticipateInProgram; OK closes with DialogResult.OK,
 * while Cancel relies on the designer's DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace NEXTImage.Dialogs
{
    public partial class CustomerImprovementProgramDialog : Form
    {
        public CustomerImprovementProgramDialog()
        {
            InitializeComponent();
        }

        public bool ParticipateInProgram
        {
            get { return RadioButtonYes.Checked; }
            // Setting false checks the No button, and the getter reads only the Yes button, so it
            // returns false whenever Yes is unchecked.
            set 
            {
                if (value)
                {
                    RadioButtonYes.Checked = true;
                }
                else
                {
                    RadioButtonNo.Checked = true;
                }
            }
        }
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
