using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace IxroRo
{
    /// <summary>
    /// A control to show a viewer of thumbnails
    /// </summary>
    public class ThumbnailViewer : Control
    {
        // Events
        // Event syntax may look odd compared to VB.NET in that you add a method
        // like so: thumbnailViewer.ImagesModified += imagesModified;
        // Read more at: http://www.codeproject.com/KB/cs/events.aspx
        /// <summary>
        /// Occurs when a thumbnail image is changed
        /// </summary>
        public event EventHandler<EventArgs> ImagesModified;
        /// <summary>
        /// Occurs when a thumbnail is selected
        /// </summary>
        public event EventHandler<ThumbnailEventArgs> ThumbnailSelected;
        /// <summary>
        /// Occurs when a thumbnail image is deleted
        /// </summary>
        public event EventHandler<ThumbnailEventArgs> ThumbnailDeleted;
        /// <summary>
        /// Occurs when the mouse enters a thumbnail
        /// </summary>
        public event EventHandler<ThumbnailEventArgs> ThumbnailMouseEnter;
        /// <summary>
        /// Occurs when the mouse leaves a thumbnail
        /// </summary>
        public event EventHandler<ThumbnailEventArgs> ThumbnailMouseLeave;
        /// <summary>
        /// Occurs when the mouse hovers over a thumbnail
        /// </summary>
        public event EventHandler<ThumbnailEventArgs> ThumbnailMouseHover;
        // Images class that is underneath this control
        private Images images = new Images();
        // Size of the image
        private Size imageSize = new Size(50, 50);
        // Margin around the images that will be shown
        private Padding imageMargin = new Padding(10, 10, 10, 10);
        // Background color the thumbnail panel
        private Color imageBackColor = SystemColors.ControlLight;
        private DashStyle highlightLineStyle;
        // The selected thumbnail index
        private int selectedIndex = -1;
        // Thumbnail index that is being highlighted by a mouse hover
        private int highLightIndex = -1;
        // Color of the highlighted line around a thumbnail
        private Color highlightColor = Color.FromArgb(51, 153, 255);
        // Width of highlight line
        private int highlightLineWidth = 1;
        // Pen for highlighting
        private Pen highLightPen = null;
        /// <summary>
        /// Collection index of the first visible thumbnail. Child control i always shows image i +
        /// startIndex, and every mouse and menu handler relies on this.
        /// </summary>
        private int startIndex = 0;
        /// <summary>
        /// Last collection index shown by the latest rebuild. It is startIndex - 1 when nothing is
        /// shown.
        /// </summary>
        private int endIndex;
        /// <summary>
        /// Number of thumbnails that fit across the control. It is only recomputed in
        /// OnSizeChanged, so it stays 0 until the first resize.
        /// </summary>
        private int thumbnailCount = 0;
        // Menu item texts etc
        private string menuItemSelectText = Properties.Resources.SelectThumbnail;
        private string menuItemSelectToolTipText = Properties.Resources.SelectTheThumbnail;
        private string menuItemDeleteText = Properties.Resources.DeleteThumbnail;
        private string menuItemDeleteToolTipText = Properties.Resources.DeleteTheThumbnail;
        // Indicates if highlight pen needs recreating
        private bool highLightPenDirty = true;
        // Delegate for cross-threaded call.
        private delegate void AddControlDelegate(List<MyPictureBox> pictures);
        // Delegate for cross-threaded display update.
        private delegate void UpdateDisplayDelegate();

        // Creates a new thumbnail viewer
        public ThumbnailViewer()
        {
            // These styles necessary to avoid painting issues
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Wire up handler for Images collection changes;
            Images.Changed += ChangedHandler;
            // The selection already starts at -1, so this assignment raises no event and only
            // invalidates.
            SelectedIndex = -1;
        }

        /// <summary>
        /// Style of the highlight line around the selected thumbnail
        /// </summary>
        /// <value>A DashStyle</value>
        public DashStyle HighlightLineStyle
        {
            get { return highlightLineStyle; }
            set
            {
                // Custom needs a DashPattern, which the pen never gets.
                if (value == DashStyle.Custom)
                    throw new ArgumentException("Custom is not a valid setting", "HighlightLineStyle");
                highlightLineStyle = value;
            }
        }

        /// <summary>
        /// Getter or setter for the first index of the thumbnail array to show
        /// </summary>
        public int StartIndex
        {
            get { return startIndex; }
            set
            {
                // Clamps to 0..Count-1, and an empty collection gives 0. The display is rebuilt
                // only when the value changes.
                if (value < 0)
                    value = 0;
                else if (value >= Images.Count)
                    value = Math.Max(0, Images.Count - 1);

                if (startIndex != value)
                {
                    startIndex = value;
                    UpdateDisplay();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The end index of the thumbnail array shown
        /// </summary>
        public int EndIndex { get { return endIndex; } }

        /// <summary>
        /// Amount of thumbnails shown
        /// </summary>
        public int ThumbnailCount { get { return thumbnailCount; } }

        /// <summary>
        /// Getter and setter for highlight color
        /// </summary>
        public Color HighlightColor
        {
            get { return highlightColor; }
            set
            {
                highLightPenDirty = true;
                highlightColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Getter and setter for highlight line width
        /// </summary>
        public int HighlightLineWidth
        {
            get { return highlightLineWidth; }
            set
            {
                highLightPenDirty = true;
                highlightLineWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Getter and setter for image background
        /// </summary>
        public Color ImageBackColor
        {
            get { return imageBackColor; }
            set { imageBackColor = value; }
        }

        /// <summary>
        /// Getter and setter for image size
        /// </summary>
        public Size ImageSize
        {
            get { return imageSize; }
            set
            {
                // thumbnailCount is not recomputed here; a new width applies after the next
                // resize.
                imageSize = value;
            }
        }

        /// <summary>
        /// Margin around a thumbnail when it's drawn
        /// </summary>
        public Padding ImageMargin
        {
            get { return imageMargin; }
            set
            {
                imageMargin = value;
            }
        }

        /// <summary>
        /// The Images collection of images to display
        /// </summary>
        public Images Images
        {
            get { return images; }
            set
            {
                if (images != null)
                    images.Changed -= ChangedHandler;
                images = value;
                if (images != null)
                    images.Changed += ChangedHandler;
                // Clears the selection and rebuilds for the new collection. With null the display
                // is only emptied.
                SelectedIndex = -1;
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Gets or sets text for menu item to select thumbnail
        /// </summary>
        [Localizable(true)]
        public string MenuItemSelectText
        {
            get { return menuItemSelectText; }
            set { menuItemSelectText = value; }
        }

        /// <summary>
        /// Gets or sets text for select menu item tool tips
        /// </summary>
        [Localizable(true)]
        public string MenuItemSelectToolTipText
        {
            get { return menuItemSelectToolTipText; }
            set { menuItemSelectToolTipText = value; }
        }

        /// <summary>
        /// Gets or sets text for menu item to delete thumbnail
        /// </summary>
        [Localizable(true)]
        public string MenuItemDeleteText
        {
            get { return menuItemDeleteText; }
            set { menuItemDeleteText = value; }
        }

        /// <summary>
        /// Gets or sets text for delete menu item tool tips
        /// </summary>
        [Localizable(true)]
        public string MenuItemDeleteToolTipText
        {
            get { return menuItemDeleteToolTipText; }
            set { menuItemDeleteToolTipText = value; }
        }

        /// <summary>
        /// Gets or sets the index of the thumbnail that's selected
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // With no collection the selection is forced to -1 and no event is raised.
                if (images == null)
                    selectedIndex = -1;
                else if (selectedIndex != value)
                {
                    // Clamps to -1..Count-1, so an empty collection yields -1.
                    if (value < -1)
                        value = -1;
                    else if (value >= Images.Count)
                        value = Images.Count - 1;
                    selectedIndex = value;

                    EventHandler<ThumbnailEventArgs> ss = ThumbnailSelected;
                    if (ss != null)
                        ss(this, new ThumbnailEventArgs(selectedIndex));
                }
                // Repaints on every assignment so the highlight follows.
                this.Invalidate();
            }
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.Dispose(bool)"/>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && highLightPen != null)
                highLightPen.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Event handler for the "MouseDown" event
        /// </summary>
        public void Images_MouseDownEventHandler(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
				for( int i = 0 ; i < Controls.Count ; i++ )
				{
					// Finds the clicked box's slot; the collection index is the slot plus
					// startIndex.
					if( Controls[i] == (MyPictureBox)sender )
                	{
                    	SelectedIndex = i + startIndex;
                    	break;
                	}
				}
            }
            Invalidate();
        }
        
        /// <summary>
        /// Respond to the Thumbnail Selected event
        /// </summary>
        public void ThumbnailViewer_Selected(object sender, EventArgs e)
        {
            MyPictureBox picBox = (MyPictureBox)sender;
            int index = Controls.IndexOf(picBox);
            SelectedIndex = index + startIndex;
            Invalidate();
        }

        /// <summary>
        /// Respond to the Thumbnail Deleted event
        /// </summary>
        public void ThumbnailViewer_Deleted(object sender, EventArgs e)
        {
            // The slot plus startIndex gives the collection index to remove.
            MyPictureBox picBox = (MyPictureBox)sender;
            int index = Controls.IndexOf(picBox);
            index += startIndex;
            Images.RemoveAt(index);
            EventHandler<ThumbnailEventArgs> s = ThumbnailDeleted;
            if (s != null)
                s(this, new ThumbnailEventArgs(index));
            // Raised here with the adjusted selection, since ChangedHandler updates the field
            // without raising it.
            EventHandler<ThumbnailEventArgs> ss = ThumbnailSelected;
            if (ss != null)
                ss(this, new ThumbnailEventArgs(selectedIndex));
            Invalidate();
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.Paint"/>
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.PaintEventArgs"/></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The pen is built lazily on paint, after HighlightColor or HighlightLineWidth marks
            // it dirty.
            if (highLightPenDirty)
            {
                highLightPenDirty = false;
                highLightPen = new Pen(highlightColor, highlightLineWidth);
                highLightPen.DashStyle = highlightLineStyle;
            }

            base.OnPaint(e);

            if (Controls.Count == 0)
                return;

            // Draw highlight around selected thumbnails or one being hovered over
            if (selectedIndex >= 0)
            {
                // selectedIndex is a collection index; subtracting startIndex gives the child
                // control. A selection scrolled out of view draws nothing.
                if (selectedIndex - startIndex >= 0 && selectedIndex - startIndex < Controls.Count)
                {
                    Rectangle r = Controls[selectedIndex - startIndex].Bounds;
                    // Grows the box 3 px on each side so the line falls in the margin around the
                    // child, which would otherwise cover it.
                    r.Inflate(3, 3);
                    e.Graphics.DrawRectangle(highLightPen, r);
                }
            }
            else if (highLightIndex >= 0 && highLightIndex < Controls.Count)
            {
                // highLightIndex is already a control index. Hover only highlights when nothing is
                // selected.
                Rectangle r = Controls[highLightIndex].Bounds;
                r.Inflate(3, 3);
                e.Graphics.DrawRectangle(highLightPen, r);
            }
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.OnSizeChanged"/>
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Padding.Size.Width is Left + Right. Example: Width 400, ImageSize.Width 50 and
            // margins of 10 and 10 give 400 / 70 = 5 thumbnails. A zero step would divide by zero.
            if ((ImageSize.Width + ImageMargin.Size.Width) > 0)
                thumbnailCount = (this.Width / (ImageSize.Width + ImageMargin.Size.Width));
            else
                thumbnailCount = 0;

            UpdateDisplay();
        }

        /// <summary>
        /// Event handler for the Images collection changed event.
        /// </summary>
        private void ChangedHandler(object source, ChangedEventArgs<Thumbnail> e)
        {
            // Adding selects the new last item, which raises ThumbnailSelected before the rebuild.
            if (e.ChangeType == ChangeType.Added)
            {
                SelectedIndex = Images.Count - 1;
                UpdateDisplay();
            }
            if (e.ChangeType == ChangeType.Cleared)
            {
                SelectedIndex = -1;
                UpdateDisplay();
            }
            // Selection is shifted against the positions before the removal. The field is written
            // directly, so no ThumbnailSelected is raised here.
            if (e.ChangeType == ChangeType.BeforeRemoved)
            {
                int ix = Images.IndexOf(e.ChangedItem);
                if (ix <= selectedIndex)
                {
                    // Removing the selected item: with one item left the selection clears. If it
                    // was the last item it moves to the new last one, e.g. 5 items with index 4
                    // selected gives 3. Otherwise the index stays and now names the item that
                    // followed.
                    if (ix == selectedIndex)
                    {
                        if (Images.Count == 1)
                            selectedIndex = -1;
                        else if (SelectedIndex == Images.Count - 1)
                        {
                            selectedIndex = Images.Count - 2;
                            // Pulls the window back one place so the new last item stays in view.
                            if( startIndex > 0 )
                                startIndex--;
                        }
                    }
                    else
                        selectedIndex = SelectedIndex - 1;
                }
            }
            if (e.ChangeType == ChangeType.Removed)
                UpdateDisplay();
        }

        /// <summary>
        /// Add new thumbnails into a panel control
        /// </summary>
        private void AddControls(List<MyPictureBox> pictures)
        {
            this.Controls.AddRange(pictures.ToArray());
        }

        /// <summary>
        /// <remarks>
        /// Removes all the thumbnails in the panel, updates and adds new thumbnails
        /// to the panel
        /// </remarks>
        /// </summary>
        private void UpdateDisplay()
        {
            // Use delegate to call this method on the Control's thread if necessary
            if (this.InvokeRequired == true)
            {
                // Invoke runs the rebuild on the control's thread and blocks until it finishes;
                // child controls may only be touched there.
                UpdateDisplayDelegate ds = UpdateDisplay;
                this.Invoke(ds);
                return;
            }

            this.SuspendLayout();
            // The old boxes are dropped and the visible range is rebuilt from scratch on every
            // change, scroll or resize.
            Control[] oldBoxes = new Control[this.Controls.Count];
            this.Controls.CopyTo(oldBoxes, 0);
            this.Controls.Clear();
            foreach (Control oldBox in oldBoxes)
                oldBox.Dispose();
            if (images != null)
            {
                // Determine the first thumbnail's location
                int x = DisplayRectangle.Left + ImageMargin.Left;
                int y = DisplayRectangle.Top + ImageMargin.Top;

                // Create thumbnail pictures
                List<MyPictureBox> pictures = new List<MyPictureBox>();
                Thumbnail[] thumbnails = Images.ToArray();

                // Create and position thumbnails
                int register;
                // Shows the window [startIndex, startIndex + thumbnailCount), cut at the end of
                // the collection. Example: startIndex 3, thumbnailCount 5 and 6 images show
                // indices 3 to 5, leaving endIndex at 5.
                for (register = startIndex; register < thumbnailCount + startIndex && register < thumbnails.GetLength(0); register++)
                {
                    MyPictureBox pictureBoxThumbnail = new MyPictureBox();
                    pictureBoxThumbnail.MouseDown += Images_MouseDownEventHandler;
                    pictureBoxThumbnail.MouseEnter += ThumbnailViewer_MouseEnter;
                    pictureBoxThumbnail.MouseHover += ThumbnailViewer_MouseHover;
                    pictureBoxThumbnail.MouseLeave += ThumbnailViewer_MouseLeave;
                    pictureBoxThumbnail.Selected += ThumbnailViewer_Selected;
                    pictureBoxThumbnail.Deleted += ThumbnailViewer_Deleted;
                    // Each box is a square whose side is the client height less the top and bottom
                    // margins, e.g. 70 - 20 = 50. ImageSize is not used for the box.
                    int vert = DisplayRectangle.Height - ImageMargin.Size.Height;

                    pictureBoxThumbnail.BackColor = ImageBackColor;
                    pictureBoxThumbnail.Size = new Size(vert, vert);
                    pictureBoxThumbnail.Location = new Point(x, y);
                    pictureBoxThumbnail.BorderStyle = BorderStyle.None;
                    pictureBoxThumbnail.SizeMode = PictureBoxSizeMode.Zoom;
                    pictureBoxThumbnail.Image = thumbnails[register].Image;
                    pictureBoxThumbnail.MenuItemSelectText = MenuItemSelectText;
                    pictureBoxThumbnail.MenuItemSelectToolTipText = MenuItemSelectToolTipText;
                    pictureBoxThumbnail.MenuItemDeleteText = MenuItemDeleteText;
                    pictureBoxThumbnail.MenuItemDeleteToolTipText = MenuItemDeleteToolTipText;

                    // Position the next thumbnail
                    x += pictureBoxThumbnail.Size.Width + ImageMargin.Size.Width;
                    pictures.Add(pictureBoxThumbnail);
                }
                endIndex = register - 1;

                // Pace thumnbnails in viewer
                this.Controls.AddRange(pictures.ToArray());
                this.ResumeLayout();

                // Raise event
                EventHandler<EventArgs> s = ImagesModified;
                // Raised after every rebuild, including those caused by resizing or scrolling, not
                // only by collection edits.
                if (s != null)
                    s(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event handler for the Panel.MouseLeave event
        /// </summary>
        private void ThumbnailViewer_MouseLeave(object sender, EventArgs e)
        {
            // Handlers get a collection index, while highLightIndex holds a control index.
            int index = Controls.IndexOf((Control)sender);
            highLightIndex = -1;
            EventHandler<ThumbnailEventArgs> s = ThumbnailMouseLeave;
            if (s != null) s(this, new ThumbnailEventArgs(index + startIndex));
            Invalidate();
        }

        /// <summary>
        /// Event handler for the Panel.MouseHover event
        /// </summary>
        private void ThumbnailViewer_MouseHover(object sender, EventArgs e)
        {
            int index = Controls.IndexOf((Control)sender);
            EventHandler<ThumbnailEventArgs> s = ThumbnailMouseHover;
            if (s != null) s(this, new ThumbnailEventArgs(index + startIndex));
        }

        /// <summary>
        /// Event handler for the Panel.MouseEnter event
        /// </summary>
        private void ThumbnailViewer_MouseEnter(object sender, EventArgs e)
        {
            int index = Controls.IndexOf((Control)sender);
            // Stored as a control index, matching how OnPaint reads it.
            highLightIndex = index;
            EventHandler<ThumbnailEventArgs> s = ThumbnailMouseEnter;
            if (s != null) s(this, new ThumbnailEventArgs(index + startIndex));
            Invalidate();
        }
    }
}
