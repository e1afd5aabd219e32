/*
 * Shows the business engine's image list in an image panel. The Open handler lets the user pick
 * files, refills the engine's list, mirrors each entry into a panel item with its properties and a
 * background image, then switches to the thumbnail layout. The other layout handlers only re-lay
 * out the panel's items. The nesting handler is the exception: it asks the engine to lay the list
 * out and copies the resulting offsets and sizes onto the items. Item actions from the panel are
 * re-raised as ImageActionEvent. Engine must be set before any handler that reads it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galretia.BusinessEngine;
using IxroRo;
using NEXTImage.Properties;

namespace NEXTImage.Viewers
{
    public partial class ViewerImageList : UserControl
    {
        public ViewerImageList()
        {
            InitializeComponent();

            // Custom, double-buffered painting that is redrawn on every resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Every panel item action reaches outside listeners only through this forwarding
            // handler.
            ImageListPanel.ItemActionEvent += ImageListPanel_ItemActionEvent;
        }
        
        public SizeF PaperSize
        {
            get { return paperSize; }
            set
            {
                paperSize = value;
                // Passed straight on to the panel; the field only keeps the value for the getter.
                ImageListPanel.ActualSize = paperSize;
            }
        }

        public CtxBusinessEngine Engine
        {
            get { return engine; }
            set { engine = value; }
        }

        public void MenuItemList_Click(object sender, EventArgs e)
        {
            // The four layout handlers differ only in item size, a second number (5 here, 10 in
            // the others) and the display mode.
            ImageListPanel.DoLayout(new SizeF(350, 20), 5, ImagePanelItem.ImagePanelMode.Normal);
        }
        public void MenuItemThumbnail_Click(object sender, EventArgs e)
        {
            ImageListPanel.DoLayout(new SizeF(125, 125), 10, ImagePanelItem.ImagePanelMode.NormalWithProperties);
        }
        public void MenuItemThumbnailsText_Click(object sender, EventArgs e)
        {
            ImageListPanel.DoLayout(new SizeF(125, 145), 10, ImagePanelItem.ImagePanelMode.NormalWithPropertiesText);
        }
        public void MenuItemTiles_Click(object sender, EventArgs e)
        {
            ImageListPanel.DoLayout(new SizeF(250, 125), 10, ImagePanelItem.ImagePanelMode.TilePresentation);
        }

        public void MenuItemNesting_Click(object sender, EventArgs e)
        {
            // Switches the panel to a scaled left-top fit on a grey background, over an area of
            // 50000 by 100000. The engine is then given the same width of 50000 for its layout.
            ImageListPanel.Fitting = ImagePanel.PanelFitting.LeftTopScale;
            ImageListPanel.BackColor = Color.FromArgb(0x9f, 0x9f, 0x9f);
            ImageListPanel.ActualSize = new SizeF(500 * 100, 100 * 1000);
            engine.TheImageList.DoLayout(50000, 100);
            foreach (ImagePanelItem item in ImageListPanel.ImageItems)
            {
                // Items whose property object is not an ImageListItem are left untouched.
                ImageListItem imageListItem = item.PropertyObject as ImageListItem;
                if (imageListItem != null)
                {
                    // Snapping is turned off so the item keeps the engine's offset exactly.
                    item.SnapToGrid = false;
                    item.ActualSize = new SizeF(imageListItem.Width, imageListItem.Height);

                    item.ActualLocation = new PointF(imageListItem.OffsetX, imageListItem.OffsetY);
                    item.PanelMode = ImagePanelItem.ImagePanelMode.NestingPresentation;

                    // Only files with a name the panel accepts and a size under 1,000,000 bytes
                    // are loaded as the background; every other item shows the splash resource
                    // instead.
                    if (ImagePanel.IsLegalFileName(imageListItem.Filename) && new FileInfo(imageListItem.Filename).Length < 1000000)
                    {
                        item.BackgroundImage = Image.FromFile(imageListItem.Filename);
                    }
                    else
                    {
                        item.BackgroundImage = Resources.SplashWheel1;
                    }
               }
            }

            ImageListPanel.RefreshItems();
            // Show the Border.
            ImageListPanel.MasterItemBorderStyle = BorderStyle.FixedSingle;
        }

        private void SetImageList()
        {
            // Rebuilds from scratch: old items are dropped, then one item is added per engine
            // entry in enumeration order.
            ImageListPanel.ImageItems.Clear();

            ImagePanelItem panelItem;

            foreach (ImageListItem imageListItem in engine.TheImageList)
            {
                ImageListPanel.ImageItems.Add(imageListItem,
                    new PointF(imageListItem.OffsetX, imageListItem.OffsetY),
                    new SizeF(imageListItem.Width, imageListItem.Height));

                // The item just added is read back as the last element of the collection.
                panelItem = ImageListPanel.ImageItems[ImageListPanel.ImageItems.Count-1];
                panelItem.Properties.FileName = imageListItem.Filename;
                panelItem.Properties.CreationDate = File.GetCreationTime(imageListItem.Filename);
                panelItem.Properties.SizePixels = new Size(imageListItem.Width, imageListItem.Height);
                // Estimated uncompressed size: width times height times the value from
                // GetBitsPerPixel, divided by 8. For example, 1000 by 800 with a value of 24 gives
                // 2,400,000 bytes.
                panelItem.Properties.TotalBytes = imageListItem.Width * imageListItem.Height * NEXTImageForm.GetBitsPerPixel(imageListItem.ColorDepth) / 8;
                panelItem.Properties.Resolution = imageListItem.Resolution;

                if (ImagePanel.IsLegalFileName(imageListItem.Filename) && new FileInfo(imageListItem.Filename).Length < 1000000)
                {
                    panelItem.BackgroundImage = Image.FromFile(imageListItem.Filename);
                }
                else
                {
                    panelItem.BackgroundImage = Resources.SplashWheel1;
                }
            }

            ImageListPanel.RefreshItems();
        }
        
        public void MenuItemOpen_Click(object sender, EventArgs e)
        {
            // Builds the filter from the engine's input extensions, sorted, keeping only those the
            // panel accepts as a file name ending. For example, bmp and tif give "*.bmp;*.tif".
            List<string> extensions = new List<string>(engine.InputFileSpecs.Extensions);
            extensions.Sort();
            string filter = "";

            foreach (string e1 in extensions)
            {
                if (ImagePanel.IsLegalFileName("." + e1))
                {
                    filter += "*." + e1 + ";";
                }
            }
            // Drops the trailing separator. With no accepted extensions, the pattern is empty.
            filter = filter.TrimEnd(';');

            OpenFileDialog fileDialog = new OpenFileDialog();
            // The filter holds two entries: image files, whose pattern is shown in the label and
            // also used as the match, then all files.
            fileDialog.Filter = Resources.ImageFiles + "(" +
                filter + ")|" + filter + "|" +
                Resources.AllFiles + " (*.*)|*.*";
            fileDialog.Title = Resources.SelectAImageFile;
            fileDialog.Multiselect = true;
            
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The engine list is replaced, not appended to, and only when the user confirms
                // the dialog.
                engine.TheImageList.Clear();

                foreach (string fileName in fileDialog.FileNames)
                {
                    engine.TheImageList.Add(new ImageListItem(fileName));
                }

                SetImageList();
                // Applies the thumbnail layout once the items exist. That handler ignores its
                // sender and arguments, so nulls are passed.
                MenuItemThumbnail_Click(null, null);
            }
        }
        
        /// <summary>
        /// Values are cast directly from the panel's action number, so 0 and 1 here correspond to
        /// the panel's 0 and 1.
        /// </summary>
        public enum ImageAction : int
        {
            Selected = 0,
            ViewFile
        }
        
        public class ActionEventArgs : EventArgs
        {
            public ImageListItem Item;
            public ImageAction Action;
            
            public ActionEventArgs(ImageListItem item, ImageAction action)
            {
                Item = item;
                Action = action;
            }
        }
        
        public delegate void ImageActionDelgate(ActionEventArgs e);
        public event ImageActionDelgate ImageActionEvent;

        private void ImageListPanel_ItemActionEvent(ImagePanel.PanelActionEventArgs e)
        {
            // The handler is copied before the null test so the same delegate is both checked and
            // called. The cast assumes each panel item carries an ImageListItem, as SetImageList
            // adds them.
            ImageActionDelgate handler = ImageActionEvent;
            if (handler != null) handler(new ActionEventArgs((ImageListItem) e.PropertyObject, (ImageAction) e.Action));
        }

        private SizeF paperSize;
        private CtxBusinessEngine engine;
    }
}
