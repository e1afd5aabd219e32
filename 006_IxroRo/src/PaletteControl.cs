/*
 * Lays out Colors row by row in square cells, maps pointer positions back to list indices through
 * IndexAt, and paints the grid. CellSize, Columns and Rows are recomputed from Font, Width and the
 * list on every use, so painting, hit testing and GetPreferredSize agree. hoverIndex is shared by
 * the move and leave handlers so that ColorMouseOver fires once per change, and a click rewrites
 * every swatch's Selected flag and repaints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Grid of colour swatches. Cells are squares as high as the font, as many to a row as fit
    /// the width; at least MinRows rows are drawn, plus EmptyRows, and cells without a colour are
    /// filled with EmptyColor. Pointing at a swatch raises ColorMouseOver with its index (-1 off
    /// the swatches), clicking one selects it and raises ColorSelected.
    /// </summary>
    public class PaletteControl : Control
    {
        /// <summary>
        /// Last index reported through ColorMouseOver; -1 means off the swatches.
        /// </summary>
        private int hoverIndex = -1;

        public PaletteControl()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public event EventHandler<int> ColorMouseOver;
        public event EventHandler<int> ColorSelected;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ColorSwatch> Colors { get; } = new List<ColorSwatch>();

        public Color EmptyColor { get; set; } = Color.LightGray;

        [DefaultValue(0)]
        public int EmptyRows { get; set; }

        [DefaultValue(1)]
        public int MinRows { get; set; } = 1;

        /// <summary>
        /// Never below 8 pixels, even for a tiny font.
        /// </summary>
        private int CellSize => Math.Max(8, Font.Height);

        /// <summary>
        /// At least one column, so a control narrower than a cell still lays out and the divisions
        /// below never see zero.
        /// </summary>
        private int Columns => Math.Max(1, Width / CellSize);

        /// <summary>
        /// Ceiling division: 7 swatches in 6 columns need (7+5)/6 = 2 rows.
        /// </summary>
        private int Rows => Math.Max(MinRows, (Colors.Count + Columns - 1) / Columns) + EmptyRows;

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Only the height follows the content; the width stays as it is.
            return new Size(Width, Rows * CellSize);
        }

        /// <summary>
        /// The index of the swatch at a point, or -1.
        /// </summary>
        public int IndexAt(Point point)
        {
            // Without the right-edge check, a point in the strip left over past the last whole
            // cell would wrap into the next row.
            if (point.X < 0 || point.Y < 0 || point.X >= Columns * CellSize)
                return -1;
            // Example: CellSize 15, 6 columns, point (20,16) gives row 1, column 1, index 7; with
            // 7 colours that returns -1.
            int index = (point.Y / CellSize) * Columns + point.X / CellSize;
            return index < Colors.Count ? index : -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexAt(e.Location);
            if (index == hoverIndex)
                return;
            hoverIndex = index;
            ColorMouseOver?.Invoke(this, index);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverIndex == -1)
                return;
            hoverIndex = -1;
            ColorMouseOver?.Invoke(this, -1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexAt(e.Location);
            if (index < 0)
                return;
            // Exactly the clicked swatch ends up selected; all others are cleared.
            for (int i = 0; i < Colors.Count; i++)
                Colors[i].Selected = i == index;
            Invalidate();
            ColorSelected?.Invoke(this, index);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int size = CellSize, columns = Columns;
            for (int cell = 0; cell < Rows * columns; cell++)
            {
                // Width and height are one less than the cell, leaving a one-pixel gap between
                // swatches.
                var rect = new Rectangle((cell % columns) * size, (cell / columns) * size, size - 1, size - 1);
                Color color = cell < Colors.Count ? Colors[cell].Color : EmptyColor;
                using (var brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, rect);
                if (cell < Colors.Count && Colors[cell].Selected)
                {
                    // A 2-pixel frame in ForeColor, inset one pixel, marks a selected swatch.
                    using (var pen = new Pen(ForeColor, 2))
                        e.Graphics.DrawRectangle(pen, rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2);
                }
            }
        }
    }
}
