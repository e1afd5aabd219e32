/*
 * Draws a flat button whose tab-separated text can be laid out in columns at percentage positions,
 * with grey divider lines between columns. Clicks are dropped while touch scrolling is in
 * progress, and a mouse release is reported as either an icon click or a text click. Setting
 * ColumnPosition fills the boundary list that OnPaint reads; while that list is empty, the control
 * paints like an ordinary button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{
    public class ButtonSimple : Button
    {
        private string text = "";
        /// <summary>
        /// While true, the Text getter returns an empty string, so base painting draws the
        /// background and image but no text; OnPaint then draws the text column by column.
        /// </summary>
        private bool hideTextForBasePaint = false;
        private IContainer components;

        public event EventHandler IconClicked;
        public event EventHandler TextClicked;

        public bool IgnoreSwipe { get; set; }

        /// <summary>
        /// Column boundaries in percent of the width left of any image, always starting at 0 and
        /// ending at 100 once filled.
        /// </summary>
        private readonly List<int> columnWidth = new List<int>();
        private string columnPosition = "";

        public ButtonSimple()
        {
            InitializeComponent();
            FlatAppearance.BorderSize = 0;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = GalretiaColors.BackColorControlInFrame;

            MouseUp += ButtonSimple_MouseUp;
        }

        protected override void OnClick(EventArgs e)
        {
            // Clicks are swallowed during a touch scroll unless IgnoreSwipe is set.
            if (!IgnoreSwipe && TouchScrollSupporter.ScrollingNow) return;
            base.OnClick(e);
        }

        private void ButtonSimple_MouseUp(object sender, MouseEventArgs e)
        {
            if (TouchScrollSupporter.ScrollingNow) return;
            // A release outside the bounds, for example after dragging off the button, raises
            // neither event.
            if ((e.Location.X < 0) || (e.Location.X > Size.Width) || (e.Location.Y < 0) || (e.Location.Y > Size.Height)) return;

            // The icon area is a square of side Height at the left edge; with Height 30, X from 0
            // to 30 counts as the icon.
            if (e.Location.X <= Height)
            {
                IconClicked?.Invoke(sender, e);
            }
            else
            {
                TextClicked?.Invoke(sender, e);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ColumnPosition
        {
            get { return columnPosition; }
            set
            {
                columnPosition = value;
                columnWidth.Clear();
                char[] numberSeparators = { ',', ' ' };
                // "30, 60" gives boundaries 0, 30, 60, 100; an empty string leaves the list empty.
                // Values outside 1 to 99 are dropped, order is kept as given, and non-numeric
                // entries make Convert.ToInt32 throw.
                var numbers = columnPosition.Split(numberSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (numbers.Length > 0)
                {
                    columnWidth.Add(0);
                    foreach (string number in numbers)
                    {
                        int break_position = Convert.ToInt32(number);
                        if ((break_position > 0) && (break_position < 100)) 
                        {
                            columnWidth.Add(break_position);
                        }
                    }
                    columnWidth.Add(100);
                }
            }
        }

        public bool Header { get; set; }

        public override string Text
        {
            get => hideTextForBasePaint ? "" : text;
            // A null value is stored as an empty string.
            set => text = value ?? "";
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            BackColor = Parent.BackColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (columnWidth.Count == 0)
            {
                base.OnPaint(e);
                return;
            }

            SuspendLayout();
            // Header rows fill the whole area with a solid colour instead of base painting and
            // draw no dividers.
            if (Header)
            {
                using (SolidBrush backBrush = new SolidBrush(ColorHelper.GetNonTransparentBackColor(this, BackColor)))
                {
                    e.Graphics.FillRectangle(backBrush, Rectangle.Inflate(ClientRectangle, 1, 1));
                }
            }
            else
            {
                hideTextForBasePaint = true;
                base.OnPaint(e);
                hideTextForBasePaint = false;
            }

            char[] Separator = { '\t' };
            string[] texts = text.Split(Separator);

            int width_image = Image?.Width ?? 0;
            using (Pen pen = new Pen(Color.DimGray))
            {
                // Percentages are rounded to pixels: with width 200, no image and 30%,
                // (200*30+50)/100 gives 60; checked turns overflow into an exception.
                int oldpos = checked(((ClientRectangle.Width - width_image) * columnWidth[0] + 50) / 100 + ClientRectangle.Left + width_image);
                for (int i = 1; i < columnWidth.Count; i++)
                {
                    int newpos = checked(((ClientRectangle.Width - width_image) * columnWidth[i] + 50) / 100 + ClientRectangle.Left + width_image);
                    // No divider is drawn at the 100% boundary, which is the right edge.
                    if ((columnWidth[i] < 100) && !Header)
                    {
                        e.Graphics.DrawLine(pen, newpos, ClientRectangle.Top + 1, newpos, ClientRectangle.Bottom - 2);
                    }
                    Rectangle rect = new Rectangle(oldpos, ClientRectangle.Top, newpos - oldpos, ClientRectangle.Height);
                    // Columns without a matching text segment stay blank; extra segments are not
                    // drawn.
                    if (i - 1 < texts.Length)
                    {
                        TextRenderer.DrawText(e.Graphics, texts[i - 1], Font, rect, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                    }
                    oldpos = newpos;
                }
            }
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor runs this first, then overwrites BackColor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(202)))));
            FlatStyle = FlatStyle.Flat;
            UseVisualStyleBackColor = false;
            ResumeLayout(false);
        }
    }
}
