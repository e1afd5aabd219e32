/*
 * Defines small event-argument types, numeric character filters, and the ImagePanel control, which
 * lays out ImagePanelItem controls on a master item inside a scrolling panel. Each item keeps an
 * unscaled ActualLocation and ActualSize. DoLayout saves the item size, margin and mode; ReLayout
 * then places items in a grid or a vertical list and sets the master's unscaled content size.
 * RefreshItems recomputes the scale factor through SetScaling and re-adds every item with scaled
 * bounds. ItemSelected raises ItemActionEvent and, for text-only items, fills the master's
 * Thumbnail info window, which is kept at the current scroll offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELSALIA.Logic.OS;
using System.IO;

namespace IxroRo
{
    /// <summary>
    /// Carries the index of the chosen menu entry; the value is fixed at construction and read-only
    /// afterwards.
    /// </summary>
    public class MenuItemSelectedEventArgs : EventArgs
    {
        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public MenuItemSelectedEventArgs(int index)
        {
            selectedIndex = index;
        }
    }

    /// <summary>
    /// ClickCount is a public field, so handlers can read or change it after the event is raised.
    /// </summary>
    public class RepeatClickEventArgs : EventArgs
    {
        public int ClickCount;
        public RepeatClickEventArgs(int clickCount)
        {
            ClickCount = clickCount;
        }
    }

    /// <summary>
    /// Per-character filters for numeric text input; a character is judged alone, so signs or
    /// separators in odd positions are not caught here.
    /// </summary>
    public static class InputCharHelper
    {
        /// <summary>
        /// Control characters such as backspace pass so editing keys are not blocked; the OS
        /// culture's positive sign is accepted, its negative sign is not.
        /// </summary>
        public static bool IsUnsignedIntegerChar(char ch)
        {
            if (char.IsDigit(ch) || char.IsControl(ch))
            {
                return true;
            }

            // The culture exposes signs as strings, so the character is turned into a
            // one-character string; a culture sign longer than one character can never match.
            string test = Convert.ToString(ch);
            if (test == Culture.OSCulture.NumberFormat.PositiveSign)
            {
                return true;
            }

            return false;
        }

        public static bool IsIntegerChar(char ch)
        {
            if (char.IsDigit(ch) || char.IsControl(ch))
            {
                return true;
            }

            string test = Convert.ToString(ch);

            if (test == Culture.OSCulture.NumberFormat.NegativeSign)
            {
                return true;
            }

            if (test == Culture.OSCulture.NumberFormat.PositiveSign)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds on IsIntegerChar, so digits, control characters and both signs pass, plus the
        /// culture's decimal separator.
        /// </summary>
        public static bool IsFloatChar(char ch)
        {
            if (IsIntegerChar(ch))
            {
                return true;
            }

            string test = Convert.ToString(ch);

            if (test == Culture.OSCulture.NumberFormat.NumberDecimalSeparator)
            {
                return true;
            }

            return false;
        }
    }

    public class ColorSwatchMouseMoveEventArgs : EventArgs
    {
        private int index;

        public ColorSwatchMouseMoveEventArgs(int index)
        {
            this.index = index;
        }

        public int SelectedIndex
        {
            get { return index; }
        }
    }

    /// <summary>
    /// Pairs a panel's index with its name for selection-change handlers.
    /// </summary>
    public class SelectedPanelChangedEventArgs : EventArgs
    {
        private int panelIndex;
        public int PanelIndex
        {
            get { return panelIndex; }
        }

        private string panelname;
        public string PanelName
        {
            get { return panelname; }
        }

        public SelectedPanelChangedEventArgs(int panelIndex, string panelname)
        {
            this.panelIndex = panelIndex;
            this.panelname = panelname;
        }
    }

    public class CollapseEventArgs : EventArgs
    {
        public CollapseEventArgs()
        {
        }
    }

    public class ExpandEventArgs : EventArgs
    {
        public ExpandEventArgs()
        {
        }
    }

    [DesignTimeVisible(true)]
    public partial class ImagePanel : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Tells ItemActionEvent subscribers which item's PropertyObject was acted on and whether
        /// it was selected or opened.
        /// </summary>
        public class PanelActionEventArgs : EventArgs
        {
            public object PropertyObject;
            public PanelItemAction Action;
            public PanelActionEventArgs(object propertyObject, PanelItemAction action)
            {
                PropertyObject = propertyObject;
                Action = action;
            }
        }

        public enum PanelFitting
        {
            Scroll,
            AutoFit
        }

        public enum PanelItemAction
        {
            Selected,
            ViewFile
        }

        public delegate void PanelItemActionDelgate(object sender, PanelActionEventArgs e);
        public event PanelItemActionDelgate ItemActionEvent;

        #region Instance variables
        /// <summary>
        /// Sole child of ScrollPanel.PanelMain; it hosts the Thumbnail info window and all item
        /// controls, and its ActualSize is the unscaled content size that SetScaling divides by.
        /// </summary>
        private ImagePanelItemMaster masterItem = new ImagePanelItemMaster();
        /// <summary>
        /// List order is layout order: ReLayout places items in this sequence and ArrangeAndLayout
        /// reorders it.
        /// </summary>
        private ImagePanelItemList imageItems = new ImagePanelItemList();
        private PanelFitting fitting;
        /// <summary>
        /// Displayed pixels per unscaled unit; SetScaling sets it to 0 when the master's ActualSize
        /// has no area.
        /// </summary>
        private float scaleFactor = 1.0F;
        /// <summary>
        /// Holds the item last passed through ItemSelected after its null fallback, or null when
        /// the list is empty.
        /// </summary>
        private ImagePanelItem currentItem;
        #endregion

        public ImagePanel()
        {
            InitializeImagePanel();
        }

        /// <summary>
        /// Registering with the container ties this control's disposal to the container's.
        /// </summary>
        public ImagePanel(IContainer container)
        {
            container.Add(this);

            InitializeImagePanel();
        }

        private void InitializeImagePanel()
        {
            //
            //  Required for WinForms Designer support
            //
            InitializeComponent();

            //
            //  Set Double buffering and allow user painting (ie: enable OnPaint events)
            //
            this.SetStyle(ControlStyles.UserPaint, true); //enable OnPaint events
            // Painting only in WM_PAINT with double buffering avoids flicker, and ResizeRedraw
            // repaints the whole control on each resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            //
            //  Register to respond to Scoll Events
            //
            ScrollPanel.ScrollEvent += new ScrollEventHandler(ScrollPanel_ScrollEvent);

            // Starts with no margin; SetScaling later replaces it with equal left and right
            // margins that centre the scaled content.
            masterItem.Margin = new Padding(0);
            ScrollPanel.PanelMain.Controls.Add(masterItem);
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
            /// NOTHING TO DO
        }

        /// <summary>
        /// Scaling waits until all designer-set properties are in place, so the factor uses the
        /// final sizes.
        /// </summary>
        public void EndInit()
        {
            SetScaling();
        }

        #endregion

        public SizeF ActualSize
        {
            get { return masterItem.ActualSize; }
            set { masterItem.ActualSize = value; }
        }

        public PanelFitting Fitting
        {
            get { return fitting; }
            set { fitting = value; }
        }

        public Color MasterItemBackColor
        {
            get { return masterItem.BackColor; }
            set { masterItem.BackColor = value; }
        }

        public BorderStyle MasterItemBorderStyle
        {
            get { return masterItem.BorderStyle; }
            set { masterItem.BorderStyle = value; }
        }

        public ImagePanelItemList ImageItems
        {
            get { return imageItems; }
        }

        public float ScaleFactor
        {
            get { return scaleFactor; }
        }

        /// <summary>
        /// Example in Scroll mode: PanelMain width 233 and ActualSize width 466 give scale 0.5 and
        /// hMargin = Padding.Left + (233 - 233) / 2. In AutoFit, ScrollPanel 250x200 and ActualSize
        /// 500x200 give min(0.5, 1.0) = 0.5, so the content fits both ways.
        /// </summary>
        private void SetScaling()
        {
            //Calculate new scale factor to set zoom to fit
            if ((masterItem.ActualSize.Width > 0) && (masterItem.ActualSize.Height > 0))
            {
                int hMargin;

                if (fitting == PanelFitting.Scroll)
                {
                    scaleFactor = (float)ScrollPanel.PanelMain.Width / (float)(masterItem.ActualSize.Width);
                    hMargin = Padding.Left + (ScrollPanel.PanelMain.Width - Convert.ToInt32(masterItem.ActualSize.Width * scaleFactor)) / 2;
                }
                else
                {
                    scaleFactor = Math.Min(ScrollPanel.Width / (float)(masterItem.ActualSize.Width), ScrollPanel.Height / (float)(masterItem.ActualSize.Height));
                    hMargin = Padding.Left + (ScrollPanel.Width - Convert.ToInt32(masterItem.ActualSize.Width * scaleFactor)) / 2;
                }

                masterItem.Margin = new Padding(hMargin, 0, hMargin, 0);

                // The master is at least the viewport height minus 2, so short content still fills
                // it, while taller scaled content makes it higher and scrollable.
                masterItem.Height = Math.Max(ScrollPanel.Height - 2, Convert.ToInt32(masterItem.ActualSize.Height * scaleFactor - Padding.Size.Height) - 2);
            }
            else
            {
                // With zero width or height no ratio exists, so scale 0 gives every item empty
                // bounds in AddItemToMaster.
                scaleFactor = 0.0F;
                masterItem.ActualSize = new SizeF(0, 0);
            }
        }

        public void RefreshItems()
        {
            SetScaling();

            // Clearing also removes the Thumbnail, so it is added back before the items are
            // re-added.
            masterItem.Controls.Clear();
            masterItem.Controls.Add(masterItem.Thumbnail);// Add Panel Info window to Master Panel.
            //Rerun through Image Items
            foreach (ImagePanelItem item in imageItems)
            {
                AddItemToMaster(item);
            }
        }

        private void AddItemToMaster(ImagePanelItem item)
        {
            // Example: ActualLocation (100, 40), ActualSize 200x80 and scale 0.5 give bounds (50,
            // 20, 100, 40); Convert.ToInt32 rounds to nearest, with halves going to even.
            item.Bounds = new Rectangle(Convert.ToInt32(item.ActualLocation.X * scaleFactor), Convert.ToInt32(item.ActualLocation.Y * scaleFactor), Convert.ToInt32(item.ActualSize.Width * scaleFactor), Convert.ToInt32(item.ActualSize.Height * scaleFactor));
            masterItem.Controls.Add(item);
            item.BringToFront();//Keeps border visible in case of overlap.
        }

        /// <summary>
        /// True only for an existing file whose extension is not one of the four listed; the
        /// comparison is case-sensitive, so ".PDF" is not excluded.
        /// </summary>
        public static bool IsLegalFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            return (File.Exists(fileName)
                    && extension != ".dwf"
                    && extension != ".pdf"
                    && extension != ".jpx"
                    && extension != ".cal");
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Passing null means no item keeps its position; every snapped item is placed again
            // for the new width.
            ReLayout(null);
        }

        /// <summary>
        /// Saved by DoLayout so that ReLayout, including the one triggered by resizing, reuses
        /// them; they stay zero or default until DoLayout runs.
        /// </summary>
        private SizeF layoutItemSize;
        private int layoutMargin;

        private ImagePanelItem.ImagePanelMode layoutPanelMode;

        /// <summary>
        /// Forces Scroll fitting and gives every item the same size and mode. Text-only width is
        /// min(350, master width - 260), leaving room for the 250-wide info window on the right.
        /// The first item is then selected.
        /// </summary>
        public void DoLayout(SizeF itemSize, int margin, ImagePanelItem.ImagePanelMode panelMode)
        {
            if (AppMode.InitalizingUI)
            {
                return;
            }

            fitting = PanelFitting.Scroll;
            masterItem.BorderStyle = BorderStyle.None;
            this.BackColor = Color.White;
            //
            //  Save parameters
            //
            this.layoutItemSize = itemSize;
            this.layoutMargin = margin;
            this.layoutPanelMode = panelMode;

            // Provisional content size; ReLayout overwrites it with the computed height.
            ActualSize = this.Size;
            foreach (ImagePanelItem item in ImageItems)
            {
                item.ParentPanel = this;
                if (panelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                {
                    item.ActualSize = new SizeF(Math.Min(350, this.masterItem.Width - 260), itemSize.Height);
                }
                else
                {
                    item.ActualSize = itemSize;
                }
                item.PanelMode = panelMode;
                item.SnapToGrid = true;
            }

            ReLayout(null);
            ItemSelected(null);
        }


        /// <summary>
        /// Example: width 100, margin 10, PanelMain width 233 puts the first item at x 10 and the
        /// second at x 120; the cursor then moves to 230, and 230 + 110 &gt; 233 wraps to x 10 on
        /// the next row. Text-only items stack downwards, one per row.
        /// </summary>
        public void ReLayout(ImagePanelItem curItem)
        {
            if (AppMode.InitalizingUI)
            {
                return;
            }

            if (fitting == ImagePanel.PanelFitting.AutoFit)
            {
                RefreshItems();
                return;
            }

            int xLocation = layoutMargin, yLocation = layoutMargin;
            int bottom = 0;

            foreach (ImagePanelItem item in ImageItems)
            {
                if (item.SnapToGrid && item.Visible)
                {
                    if (layoutPanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                    {
                        item.ActualSize = new SizeF(Math.Min(this.masterItem.Width - 260, 350), layoutItemSize.Height);
                    }
                    else
                    {
                        item.ActualSize = layoutItemSize;
                    }

                    // A dragged item keeps the location it was dropped at but still takes up a
                    // slot, so the others flow around its place in the list.
                    if (curItem != item)
                    {
                        item.ActualLocation = new PointF(xLocation, yLocation);
                        // Tracks the top of the last placed item; the item's height and the margin
                        // are added after the loop to get the content height.
                        bottom = yLocation;
                    }

                    if (item.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                    {
                        yLocation += Convert.ToInt32(layoutItemSize.Height) + layoutMargin;
                    }
                    else
                    {
                        xLocation += Convert.ToInt32(layoutItemSize.Width) + layoutMargin;
                        if (xLocation + Convert.ToInt32(layoutItemSize.Width) + layoutMargin > ScrollPanel.PanelMain.Width)
                        {
                            xLocation = layoutMargin;
                            yLocation += Convert.ToInt32(layoutItemSize.Height) + layoutMargin;
                        }
                    }
                }
            }

            //Calculate height of the panel if there are > 1 items per row.
            bottom = bottom + Convert.ToInt32(layoutItemSize.Height) + layoutMargin;
            // Content width is the viewport width, so only height can make the panel scroll.
            masterItem.ActualSize = new SizeF(ScrollPanel.PanelMain.Width, bottom);
            // Pins the info window 260 pixels in from the master's right edge and 5 pixels below
            // the visible top.
            masterItem.Thumbnail.Location = new Point(masterItem.Width - 260, ScrollPanel.ScrollValue + 5);//Position Panel Info window.
            RefreshItems();
        }

        /// <summary>
        /// Takes the dragged item's centre and finds the first other item whose bounds strictly
        /// contain it. Remove then Insert at that index puts the dragged item after the target when
        /// it came from earlier in the list, and before it otherwise. If no item contains the
        /// centre, nothing changes.
        /// </summary>
        public void ArrangeAndLayout(ImagePanelItem curItem)
        {
            Point dropLocation = new Point(curItem.Location.X + curItem.Width / 2,
                curItem.Location.Y + curItem.Height / 2);

            for (int i = 0; i < ImageItems.Count; ++i)
            {
                if (ImageItems[i] != curItem)
                {
                    if (dropLocation.X > ImageItems[i].Left
                        && dropLocation.X < ImageItems[i].Right
                        && dropLocation.Y > ImageItems[i].Top
                        && dropLocation.Y < ImageItems[i].Bottom)
                    {
                        ImageItems[i].Refresh();

                        ImageItems.Remove(curItem);
                        ImageItems.Insert(i, curItem);

                        ReLayout(curItem);
                        curItem.Focus();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Null selects the first item; an empty list gives no selection and hides the info window.
        /// </summary>
        public void ItemSelected(ImagePanelItem item)
        {
            if (item == null && ImageItems.Count > 0)
            {
                item = (ImagePanelItem)ImageItems[0];
            }
            else if (ImageItems.Count == 0)
            {
                item = null;
            }

            currentItem = item;
            if (item != null)
            {
                if (item.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                {
                    // Copies the item's image, a cloned property set and its owner objects into
                    // the shared info window, then raises it above the items.
                    masterItem.Thumbnail.BackgroundImage = item.BackgroundImage;
                    masterItem.Thumbnail.Properties = item.Properties.Clone();
                    masterItem.Thumbnail.Location = new Point(masterItem.Width - 260, ScrollPanel.ScrollValue + 5);//Position Panel Info window.
                    masterItem.Thumbnail.Size = new Size(250, 125);
                    masterItem.Thumbnail.PropertyObject = item.PropertyObject;
                    masterItem.Thumbnail.ParentPanel = item.ParentPanel;
                    masterItem.Thumbnail.BringToFront();
                }
                item.Focus();
                if (ItemActionEvent != null)
                {
                    ItemActionEvent(this, new PanelActionEventArgs(item.PropertyObject, PanelItemAction.Selected));
                }
            }
            // The info window shows only when a text-only item is selected.
            masterItem.Thumbnail.Visible = item != null && ImageItems.Count > 0 && item.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly;
            this.Refresh();
        }

        /// <summary>
        /// Moves the info window with the scroll offset so it stays at the same place in the
        /// visible area.
        /// </summary>
        void ScrollPanel_ScrollEvent(object sender, ScrollEventArgs e)
        {
            masterItem.Thumbnail.Location = new Point(masterItem.Width - 260, ScrollPanel.ScrollValue + 5);//Position Panel Info window.
        }

        /// <summary>
        /// Raises the ViewFile action for the item's PropertyObject; with no subscribers it does
        /// nothing.
        /// </summary>
        public void ViewFile(ImagePanelItem item)
        {
            if (ItemActionEvent != null)
            {
                ItemActionEvent(this, new PanelActionEventArgs(item.PropertyObject, PanelItemAction.ViewFile));
            }
        }

    }
}
