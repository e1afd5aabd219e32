/*
 * Shows one image entry of an ImagePanel as a self-painted panel whose look depends on
 * ImagePanelMode. Setting Properties or resizing rebuilds shortened display strings, which OnPaint
 * draws, while OnPaintBackground fills the back color and draws the scaled image through
 * DrawImage. The mouse handlers report selection to the parent panel and drag the control by
 * moving Location. They keep a zoom-independent ActualLocation by dividing by the parent's
 * ScaleFactor, and ask the parent to lay out again. The mouse handlers use ParentPanel without a
 * null check, so it has to be set before a selectable item gets clicks.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using IxroRo.Properties;

#endregion Using Directives

namespace IxroRo
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public class ImagePanelItem : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Plain data for one image: the raw values, plus Compressed* strings that OnSizeChanged
        /// derives from them to fit the current width.
        /// </summary>
        public class ItemProperties
        {
            public string FileName;
            public DateTime CreationDate;
            public int     Resolution;
            public Size    SizePixels;
            public long    TotalBytes;

            public string CompressedFileName;
            public string CompressedCreationDate;
            public string CompressedResolution;
            public string CompressedSizePixels;
            public string CompressedTotalBytes;

            /// <summary>
            /// The copy is shallow, but every field is a string, DateTime, int, long or Size, so
            /// the copy shares no mutable state with the original.
            /// </summary>
            public ItemProperties Clone()
            {
                return (ItemProperties)this.MemberwiseClone();
            }
        }

        /// <summary>
        /// Chooses what OnPaint and OnPaintBackground draw; None falls back to ordinary Panel
        /// painting.
        /// </summary>
        public enum ImagePanelMode
        {
            None,
            TextOnly,
            Thumbnail,
            ThumbnailWithText,
            Tile,
            Nesting
        }

        #region members

        protected ImagePanel parentPanel;
        protected object propertyObject;

        protected ItemProperties properties = new ItemProperties();

        protected ImagePanelMode panelMode;

        protected bool mouseOver;
        /// <summary>
        /// Press point in this control's own coordinates, used by OnMouseMove as the drag anchor.
        /// </summary>
        private Point mouseDown;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Position and size independent of the parent's zoom; the mouse handlers refresh
        /// actualLocation from Location divided by ScaleFactor.
        /// </summary>
        protected PointF actualLocation = new PointF(0, 0);
        protected SizeF actualSize = new SizeF(20, 30);

        protected bool snapToGrid = true;
        protected bool selectable = true;

        protected ContextMenuStrip rightClickMenu = new System.Windows.Forms.ContextMenuStrip();

        #endregion members

        #region constructor

        #region public members

        public ImagePanelItem()
        {
            InitializeImagePanelItem();
        }

        /// <summary>
        /// Required for Windows.Forms Class Composition Designer support
        /// </summary>
        public ImagePanelItem(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeImagePanelItem();
        }

        #endregion

        #region private members

        private void InitializeImagePanelItem()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The control paints itself through a double buffer, so the Refresh on every mouse
            // enter and leave doesn't flicker; ResizeRedraw repaints fully because the layout
            // depends on size.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            //// Right click menu items

            ToolStripMenuItem remove = new System.Windows.Forms.ToolStripMenuItem(Resources.ImagePanelItem_Remove);
            // Menu order is Remove first, then View.
            remove.Click += new System.EventHandler(this.deleteItem_Click);
            rightClickMenu.Items.Add(remove);

            ToolStripMenuItem view = new System.Windows.Forms.ToolStripMenuItem(Resources.ImagePanelItem_ViewFile);
            view.Click += new System.EventHandler(this.viewItem_Click);
            rightClickMenu.Items.Add(view);

        this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BackColor = Color.White;

            // Hover state feeds the highlight drawn in DrawImage.
            this.MouseEnter += new EventHandler(ImagePanelItem_MouseEnter);
            this.MouseLeave += new EventHandler(ImagePanelItem_MouseLeave);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        #endregion private members

        #endregion constructor

        #region properties

        public ImagePanel ParentPanel
        {
            get
            {
                return parentPanel;
            }

            set
            {
                parentPanel = value;
            }
        }

        public object PropertyObject
        {
            get
            {
                return propertyObject;
            }

            set
            {
                propertyObject = value;
            }
        }

        public ImagePanelMode PanelMode
        {
            get
            {
                return panelMode;
            }

            set
            {
                panelMode = value;
            }
        }

        public PointF ActualLocation
        {
            get
            {
                return actualLocation;
            }

            set
            {
                actualLocation = value;
            }
        }

        public SizeF ActualSize
        {
            get
            {
                return actualSize;
            }

            set
            {
                actualSize = value;
            }
        }

        public ItemProperties Properties
        {
            get
            {
                return properties;
            }

            set
            {
                properties = value;
                // Rebuilds the Compressed* strings for the new data; with a null value
                // OnSizeChanged returns early and nothing is rebuilt.
                OnSizeChanged(null);
            }
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                if (value == null)
                {
                    base.BackgroundImage = null;
                    return;
                }
                // Only a thumbnail is kept, its longer side 250 pixels with the aspect ratio kept:
                // 1000x500 gives 250x125, 400x800 gives 125x250, and a square image takes the else
                // branch and becomes 250x250.
                int width = 250;
                int height = 250;
                if (value.Width > value.Height)
                {
                    height = Convert.ToInt32(((float)value.Height / value.Width) * 250);
                }
                else
                {
                    width = Convert.ToInt32(((float)value.Width / value.Height) * 250);
                }
                base.BackgroundImage = value.GetThumbnailImage(width, height, null, IntPtr.Zero);
            }
        }

        public bool SnapToGrid
        {
            get 
            {
                return snapToGrid;
            }
            set
            {
                snapToGrid = value;
            }
        }

        public bool Selectable
        {
            get
            {
                return selectable;
            }
            set
            {
                selectable = value;
            }
        }

        #endregion properties

        #region methods

        protected override void OnPaint(PaintEventArgs e)
        {
            // In None mode the plain Panel painting is used and no text or focus rectangle is
            // drawn.
            if (PanelMode == ImagePanelMode.None)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle displayRect = DisplayRectangle;

            using (Brush brush = new SolidBrush(Color.Black))
            {
                switch (PanelMode)
                {
                    case ImagePanelMode.TextOnly:
                        // The name sits right of the 16-pixel icon that OnPaintBackground draws at
                        // (2,2), vertically centred.
                        e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, 25, (displayRect.Height - this.Font.Height) / 2);
                        break;
                    case ImagePanelMode.ThumbnailWithText:
                        // The name goes into the 20-pixel strip that OnPaintBackground leaves
                        // below the image.
                        e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, new Point(displayRect.Left + 4, displayRect.Bottom - 20));
                        break;
                    case ImagePanelMode.Tile:
                        {
                            // Five detail lines, 20 pixels apart, fill the right half; the image
                            // occupies the left half.
                            e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, new Point(displayRect.Width / 2, displayRect.Top + 5));
                            e.Graphics.DrawString(Properties.CompressedCreationDate, Font, brush, new Point(displayRect.Width / 2, displayRect.Top + 25));
                            e.Graphics.DrawString(Properties.CompressedTotalBytes, Font, brush, new Point(displayRect.Width / 2, displayRect.Top + 45));
                            e.Graphics.DrawString(Properties.CompressedSizePixels, Font, brush, new Point(displayRect.Width / 2, displayRect.Top + 65));
                            e.Graphics.DrawString(Properties.CompressedResolution, Font, brush, new Point(displayRect.Width / 2, displayRect.Top + 85));
                        }
                        break;
                    // These modes show only the image drawn in the background.
                    case ImagePanelMode.Thumbnail:
                    case ImagePanelMode.Nesting:
                        break;
                }
            }
            // Drawn last so it lies over the text.
            if (this.Focused && selectable)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
            }

        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (PanelMode == ImagePanelMode.None)
            {
                base.OnPaintBackground(e);
                return;
            }
            Rectangle displayRect = DisplayRectangle;

            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                // The whole area is cleared to BackColor before any image is drawn.
                e.Graphics.FillRectangle(brush, this.DisplayRectangle);
            }

            switch (PanelMode)
            {
                // Every defined mode other than None has its own case, so this only catches values
                // outside the enum.
                default:
                    return;
                case ImagePanelMode.TextOnly:
                    {
                        displayRect = new Rectangle(2, 2, 16, 16);
                        DrawImage(e.Graphics, displayRect, false);
                    }
                    break;
                case ImagePanelMode.Thumbnail:
                    {
                        DrawImage(e.Graphics, displayRect, true);
                    }
                    break;
                case ImagePanelMode.ThumbnailWithText:
                    {
                        // Leaves room for the name line drawn by OnPaint.
                        displayRect.Height -= 20;
                        DrawImage(e.Graphics, displayRect, true);
                    }
                    break;
                case ImagePanelMode.Tile:
                    {
                        displayRect.Width /= 2;
                        DrawImage(e.Graphics, displayRect, true);
                    }
                    break;
                case ImagePanelMode.Nesting:
                    {
                        DrawImage(e.Graphics, displayRect, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws the focus or hover highlight over the whole DisplayRectangle, then fits
        /// BackgroundImage into rect, keeping its aspect ratio and centring it on the axis with
        /// spare room. For a 250x125 image in a 100x100 rect, the width is 100, the height is 50
        /// and y moves down by 25.
        /// </summary>
        private void DrawImage(Graphics graphics, Rectangle rect, bool drawShadowBorder)
        {
            if (selectable && this.Focused)
            {
                // Focus wins over hover; hover uses a lightened AliceBlue.
                GraphicsHelper.FillRoundShadedRect(graphics, DisplayRectangle, 3, Color.AliceBlue, true);
            }
            else if (selectable && mouseOver)
            {
                GraphicsHelper.FillRoundShadedRect(graphics, DisplayRectangle, 3, ColorHelper.Lighten(Color.AliceBlue, 50), true);
            }

            if (BackgroundImage != null)
            {
                int x = rect.X;
                int y = rect.Y;
                int width;
                int height;
                // Compares aspect ratios: a wider image fills the width, a taller one fills the
                // height, for example 125x250 in 100x100 gives 50x100 with x moved right by 25.
                if ((float)BackgroundImage.Width / BackgroundImage.Height > (float)rect.Width / rect.Height)
                {
                    width = rect.Width;
                    height = Convert.ToInt32(((float)BackgroundImage.Height / BackgroundImage.Width) * rect.Width);
                    y = y + (rect.Height - height) / 2;
                }
                else
                {
                    width = Convert.ToInt32(((float)BackgroundImage.Width / BackgroundImage.Height) * rect.Height);
                    height = rect.Height;
                    x = x + (rect.Width - width) / 2;
                }
                if (drawShadowBorder)
                {
                    // Insets the fitted box by 4 and shrinks it by 9, then draws the shadow and
                    // uses the rectangle DrawRoundShadedRect returns as the image area.
                    rect = new Rectangle(x + 4, y + 4, width - 9, height - 9);
                    rect = GraphicsHelper.DrawRoundShadedRect(graphics, rect, 3);
                }
                // Without the shadow border rect is still the one passed in, so the fitted x, y,
                // width and height are not used and the image fills rect.
                graphics.DrawImage(BackgroundImage, rect);
            }
        }

        protected void ImagePanelItem_MouseEnter(object sender, EventArgs e)
        {
            mouseOver = true;
            // Repaints at once so the hover highlight follows the pointer.
            Refresh();
        }

        protected void ImagePanelItem_MouseLeave(object sender, EventArgs e)
        {
            mouseOver = false;
            Refresh();
        }

        /// <summary>
        /// Recomputes the shortened strings for the current width, skipped while
        /// AppMode.InitalizingUI is set or when Properties is null.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (AppMode.InitalizingUI)
            {
                return;
            }
            if (Properties == null)
            {
                return;
            }
            int width = 0;
            // Text width per mode: TextOnly subtracts 30 for the icon and margin, and Tile uses
            // half the width minus 6 (a 200-pixel Tile gives 94). Every other mode uses the width
            // minus 6.
            switch (PanelMode)
            {
                case ImagePanelMode.TextOnly:
                    width = DisplayRectangle.Width - 30;
                    break;
                case ImagePanelMode.Tile:
                    width = DisplayRectangle.Width / 2 - 6;
                    break;
                default:
                    width = DisplayRectangle.Width - 6;
                    break;
            }

            // The results are written into the current properties object in place, so OnPaint
            // reads them on the next repaint.
            properties.CompressedFileName      = ControlHelper.GetCompressedString(Path.GetFileName(Properties.FileName), this.Font, width);
            properties.CompressedCreationDate  = ControlHelper.GetCompressedString(Properties.CreationDate.ToString(), this.Font, width);
            properties.CompressedTotalBytes    = ControlHelper.GetCompressedString(ControlHelper.GetFileSizeString(Properties.TotalBytes), this.Font, width);
            // Formats as, for example, "640 x 480" and "96 dpi" before shortening.
            properties.CompressedSizePixels    = ControlHelper.GetCompressedString(string.Format("{0} x {1}", Properties.SizePixels.Width, Properties.SizePixels.Height), this.Font, width);
            properties.CompressedResolution    = ControlHelper.GetCompressedString(string.Format("{0} dpi", Properties.Resolution), this.Font, width);
        }

        /// <summary>
        /// Non-selectable items ignore clicks. Any button stores the drag anchor and selects this
        /// item in the parent; a right click also opens the menu at the press point.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!selectable)
            {
                return;
            }

            mouseDown = new Point(e.X, e.Y);
            parentPanel.ItemSelected(this);

            if (e.Button == MouseButtons.Right)
            {
                rightClickMenu.Show(this, mouseDown);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!selectable)
            {
                return;
            }

            // Resetting the cursor and storing the final position happen only while the
            // application has an active form.
            if (Form.ActiveForm != null)
            {
                Form.ActiveForm.Cursor = Cursors.Default;
                // The check keeps the division away from a zero ScaleFactor.
                if (this.parentPanel.ScaleFactor > 0)
                {
                    // For example, Location (200, 120) with ScaleFactor 2 gives ActualLocation
                    // (100, 60).
                    ActualLocation = new PointF(Location.X / parentPanel.ScaleFactor, Location.Y / parentPanel.ScaleFactor);
                }
                parentPanel.ReLayout(null);
            }
            // Bringing the item forward and focusing it makes the next paint draw the focus
            // highlight and rectangle.
            this.BringToFront();
            this.Focus();
            this.Refresh();
        }

        /// <summary>
        /// Drags while the left button is held. Mouse coordinates are relative to this control,
        /// which moves along, so adding the offset from the anchor keeps the grab point under the
        /// pointer. With anchor (10,10), Location (100,50) and the pointer at (15,12), Location
        /// becomes (105,52).
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!selectable)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                if (Form.ActiveForm != null)
                {
                    // The move cursor appears only once the pointer has left the anchor point.
                    if (e.X != mouseDown.X ||
                        e.Y != mouseDown.Y)
                    {
                        Form.ActiveForm.Cursor = Cursors.NoMove2D;
                    }
                }
                var x = (Location.X + e.X - mouseDown.X);
                var y = (Location.Y + e.Y - mouseDown.Y);
                Location = new Point(x, y);

                if (this.parentPanel.ScaleFactor > 0)
                {
                    ActualLocation = new PointF(x / parentPanel.ScaleFactor, y / parentPanel.ScaleFactor);
                }

                // The parent rearranges the other items on every move step while the drag lasts.
                parentPanel.ArrangeAndLayout(this);

                this.BringToFront();
            }
        }

        /// <summary>
        /// The item is removed from the parent's collection, the parent lays out again, and then
        /// the selection is cleared.
        /// </summary>
        private void deleteItem_Click(Object sender, EventArgs e)
        {
            parentPanel.ImageItems.Remove(this);
            parentPanel.ReLayout(null);
            parentPanel.ItemSelected(null);
        }
        private void viewItem_Click(Object sender, EventArgs e)
        {
            parentPanel.ViewFile(this);
        }

        /// <summary>
        /// Releases this class's own components and then lets the base Panel dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion methods
    }
}
