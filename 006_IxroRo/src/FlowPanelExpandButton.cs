/*
 * A flat, non-focusable square button that draws a plus when collapsed and a minus when expanded.
 * ButtonSize sets a fixed pixel size, OnSizeChanged turns the width into stroke endpoints, and
 * OnPaint draws with them. OnFontChanged resizes again: in touch mode it looks the side length up
 * in the tables by how far the font has grown; otherwise it forces the button square.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo {
    public class FlowPanelExpandButton : Button {
        /// <summary>
        /// Starts Collapsed, so a new button paints a plus until ButtonSimple is changed.
        /// </summary>
        private ExpandButtonState expandButtonSimple = ExpandButtonState.Collapsed;
        private ExpandButtonSize buttonSize;
        private int left;
        private int right;
        private int middle;

        /// <summary>
        /// Captured once in the constructor; touch mode compares later font sizes against it.
        /// </summary>
        private readonly float defaultFontSize;
        /// <summary>
        /// Each table holds side lengths indexed by font growth: index 0 for a ratio up to 1.8, 1
        /// up to 2.2, and 2 above that. The medium and large tables hold identical values.
        /// </summary>
        private readonly int[] verySmallSizes = new[] { 21, 31, 39 };
        private readonly int[] smallSizes = new[] { 27, 35, 45 };
        private readonly int[] mediumSizes = new[] { 39, 49, 53 };
        private readonly int[] largeSizes = new[] { 39, 49, 53 };


        public FlowPanelExpandButton() {
            // optimize performance
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);

            Text = string.Empty;
            FlatStyle = FlatStyle.Flat;
            TabStop = false;
            ForeColor = Color.Black;

            defaultFontSize = Font.Size;
        }


        [System.ComponentModel.Browsable(true)]
        public ExpandButtonState ButtonSimple {
            get { return expandButtonSimple; }
            set {
                expandButtonSimple = value;
                Invalidate();
            }
        }


        [System.ComponentModel.Browsable(true)]
        public ExpandButtonSize ButtonSize {
            get { return buttonSize; }
            set {
                buttonSize = value;
                // Every size here is odd, which lets the strokes sit on a single centre pixel. In
                // touch mode, a later font change replaces this size.
                switch (ButtonSize) {
                    case ExpandButtonSize.VerySmall: {
                        Size = new Size(9, 9);
                        break;
                    }
                    case ExpandButtonSize.Small: {
                        Size = new Size(11, 11);
                        break;
                    }
                    case ExpandButtonSize.Medium: {
                        Size = new Size(13, 13);
                        break;
                    }
                    case ExpandButtonSize.Large: {
                        Size = new Size(15, 15);
                        break;
                    }
                }
            }
        }


        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);

            // The strokes are inset one fifth plus one pixel from each edge. Width 9 gives left 2,
            // right 6 and middle 4. Width 15 gives left 4, right 10 and middle 7. Both strokes are
            // centred on the middle pixel.
            left = (Width / 5) + 1;
            right = Width - left - 1;
            middle = (Width / 2);
        }


        protected override void OnFontChanged(EventArgs e) {
            if (AppMode.TouchMode) {
                // Find what multplier should be used based on size of font
                int sizeIDX = 2;
                // For example, a font twice the default gives ratio 2.0, which selects index 1; a
                // Small button then becomes 35 by 35.
                float ratio = (Font.Size / defaultFontSize);

                if (ratio <= 1.8f) {
                    sizeIDX = 0;
                }
                else if (ratio <= 2.2f) {
                    sizeIDX = 1;
                }

                // Stays 21 only if buttonSize matches none of the cases.
                int size = 21;
                switch (buttonSize) {
                    case ExpandButtonSize.VerySmall:
                        size = verySmallSizes[sizeIDX];
                        break;
                    case ExpandButtonSize.Small:
                        size = smallSizes[sizeIDX];
                        break;
                    case ExpandButtonSize.Medium:
                        size = mediumSizes[sizeIDX];
                        break;
                    case ExpandButtonSize.Large:
                        size = largeSizes[sizeIDX];
                        break;
                }

                Size = new Size(size, size);
                // Here the base handler runs after the resize, while the non-touch branch calls it
                // before inspecting the size.
                base.OnFontChanged(e);
            }
            else {
                base.OnFontChanged(e);

                // Make the size square unless it is already square with an odd width
                int remainder;
                // A remainder of 1 means the width is odd.
                Math.DivRem(Width, 2, out remainder);

                // An even width becomes Height by Height, for example 10x12 to 12x12. An odd width
                // that isn't square becomes Width by Width, for example 11x13 to 11x11. An odd
                // square is left alone.
                if (Width != Height || remainder != 1) {
                    if (remainder != 1) {
                        Size = new Size(Height, Height);
                    }
                    else {
                        Size = new Size(Width, Width);
                    }
                }
            }
        }


        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            using (Pen p = new Pen(ForeColor)) {
                // The horizontal stroke always draws, giving a minus. The vertical stroke is added
                // only when Collapsed, turning it into a plus. The pen uses ForeColor and is
                // disposed after each paint.
                e.Graphics.DrawLine(p, left, middle, right, middle);
                if (expandButtonSimple == ExpandButtonState.Collapsed) {
                    e.Graphics.DrawLine(p, middle, left, middle, right);
                }
            }
        }
    }
}
