/*
 * Shows a text in a small bordered box with an expand/collapse button, pinned near the
 * bottom-right corner of a rectangle the owner supplies. Callers push the text with SetText and
 * the parent area with SetParentClientRectangle. Each call, like a button click, runs
 * UpdateLayout, which sets visibility and then resizes and moves the control through
 * FitToChildrenSizes. The button's ButtonSimple value is the only expand state: when expanded the
 * box fits the measured text, and when collapsed it shrinks to the button alone.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;

namespace Nextimage.Controls
{
    public partial class InfoLabelControl : UserControl
    {
        #region Member Variables
        /// <summary>
        /// Last text passed to SetText; null or empty hides the whole control.
        /// </summary>
        string text = "";
        /// <summary>
        /// Area the control is positioned against. While it is Rectangle.Empty, Right and Bottom
        /// are 0, so the control is placed at negative coordinates.
        /// </summary>
        Rectangle parentClientRectangle = Rectangle.Empty;
        #endregion

        #region Constructors and Destructors
        public InfoLabelControl()
        {
            InitializeComponent();
            label.Margin = new Padding(2, 2, 2, 4);
            buttonExpand.Margin = new Padding(2, 2, 4, 4);
            buttonExpand.Click += ButtonExpand_Click;
        }   // end of method //public <<Constructor>> InfoLabelControl()
        #endregion

        #region Public Methods
        public void SetText(string text)
        {
            this.text = text;
            UpdateLayout();
        }   // end of method //public void SetText(string text)

        public void SetParentClientRectangle(Rectangle clientRectangle)
        {
            this.parentClientRectangle = clientRectangle;
            UpdateLayout();
        }   // end of method //public void SetParentClientRectangle(Rectangle clientRectangle)
        #endregion

        #region Private Methods
        void UpdateLayout()
        {
            this.SuspendLayout();
            // Empty or null text hides the control and skips resizing, so the last size and
            // position stay until text returns.
            Visible = !string.IsNullOrEmpty(text);
            label.Visible = buttonExpand.ButtonSimple == ExpandButtonState.Expanded;
            if (!string.IsNullOrEmpty(text))
            {
                if (buttonExpand.ButtonSimple == ExpandButtonState.Expanded)
                {
                    Size textSize = TextRenderer.MeasureText(text, label.Font);
                    label.Visible = true;
                    label.Text = text;
                    FitToChildrenSizes(textSize);
                }
                else
                {
                    // Collapsed case: Size.Empty lets the button plus its margins alone decide the
                    // box size.
                    FitToChildrenSizes(Size.Empty);
                }
            }
            this.ResumeLayout();
        }   // end of method //private void UpdateLayout()

        void FitToChildrenSizes(Size textSize)
        {
            // Each axis takes the larger of text-plus-label-margins and
            // button-plus-button-margins. Example: 100x13 text and a 20x20 button give width
            // max(100+2+2, 20+2+4) = 104 and height max(13+2+4, 20+2+4) = 26.
            Size controlSize = new Size(Math.Max(textSize.Width + label.Margin.Left + label.Margin.Right, buttonExpand.Width + buttonExpand.Margin.Left + buttonExpand.Margin.Right),
                                        Math.Max(textSize.Height + label.Margin.Top + label.Margin.Bottom, buttonExpand.Height + buttonExpand.Margin.Top + buttonExpand.Margin.Bottom));
            Width = controlSize.Width;
            Height = controlSize.Height;

            // Reposition
            Left = parentClientRectangle.Right - Width - 4;
            // Leaves a 4-pixel gap from the parent rectangle's right and bottom edges, so the box
            // stays in that corner as it grows or shrinks.
            Top = parentClientRectangle.Bottom - Height - 4;

            label.Width = textSize.Width;
            label.Height = textSize.Height;

            // Keeps the button in the top-right corner, inside its right and top margins, whatever
            // the new width is.
            buttonExpand.Left = Width - buttonExpand.Width - buttonExpand.Margin.Right;
            buttonExpand.Top = buttonExpand.Margin.Top;
        }   // end of method //private void FitToChildrenSizes(Size textSize)

        #region Button Events
        private void ButtonExpand_Click(object sender, EventArgs e)
        {
            ToggleExpandButton();
            UpdateLayout();
        }   // end of method //private void ButtonExpand_Click(object sender, EventArgs e)

        private void ToggleExpandButton()
        {
            // Any value other than Collapsed, including an unlisted one, falls to the default
            // branch and becomes Collapsed.
            switch (buttonExpand.ButtonSimple)
            {
                case ExpandButtonState.Collapsed:
                    buttonExpand.ButtonSimple = ExpandButtonState.Expanded;
                    break;

                case ExpandButtonState.Expanded:
                default:
                    buttonExpand.ButtonSimple = ExpandButtonState.Collapsed;
                    break;
            }
        }   // end of method //private void ToggleExpandButton()
        #endregion
        #endregion
    }
}
