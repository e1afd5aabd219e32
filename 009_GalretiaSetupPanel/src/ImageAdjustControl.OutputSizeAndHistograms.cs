/*
 * Forwards output-size edits from the scale toggle and the scale, width and length boxes to the
 * view model, and collapses the colour or black-and-white histogram panel when that histogram is
 * clicked.
 */
using System;
using System.Windows.Forms;
using IxroRo;
using Galretia.SetupPanel;


namespace Galretia.SetupPanel
{
    public partial class ImageAdjustControl : UserControl
    {
        
        private void radioSMScale_CheckedChanged(object sender, EventArgs e)
        {
            ViewModel.UseScale.Value = radioSMScale.Checked;
        }
        private void ScaleNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ViewModel.SetScale((double)ScaleNumericUpDown.Value);
        }
        private void ScaleNumericUpDown_Enter(object sender, EventArgs e)
        {
            // On entry, replaces the box's text with the view model's scale at one decimal in the
            // current culture, so 2.54 shows as "2.5" or "2,5", then repaints the box.
            ScaleNumericUpDown.Text = ViewModel.Scale.Value.ToString("F1",
                System.Globalization.CultureInfo.CurrentCulture);
            ScaleNumericUpDown.Invalidate();
        }
        private void WidthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ViewModel.SetWidth((double)WidthNumericUpDown.Value);
        }
        private void LengthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ViewModel.SetLength((double)LengthNumericUpDown.Value);
        }
        private void ColorHistogram_Click(object sender, EventArgs e)
        {
            ColorHistogramFlowPanel.Collapse();

        }

        private void BWHistogram_Click(object sender, EventArgs e)
        {
            BWHistogramFlowPanel.Collapse();

        }
    }
}
