using System.Drawing;
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxroRo
{
    /// <summary>
    /// MyPictureBox class, provides features that PictuireBox does not have, such
    /// as context menu etc.
    /// </summary>
    class MyPictureBox : PictureBox
    {
        private Color restoreBackColor;
        private ContextMenuStrip pictureBoxContextMenuStrip;
        private IContainer components;
        private ToolStripMenuItem selectToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;

        // Event syntax may look odd compared to VB.NET in that you add a method
        // like so: popupPictureBox.Selected += selected;
        
        /// <summary>
        /// Occurs when the control is selected
        /// 
        /// N.B. **REMEMBER TO DISPOSE OF THE CONTROL IN THE HOST FORM CLOSING EVENT**
        /// </summary>
        public event EventHandler Selected;
        /// <summary>
        /// Occurs when the control is deleted
        /// 
        /// N.B. **REMEMBER TO DISPOSE OF THE CONTROL IN THE HOST FORM CLOSING EVENT**
        /// </summary>
        public event EventHandler Deleted;

        /// <summary>
        /// Constructor
        /// </summary>
        public MyPictureBox()
        {
            // Same paint styles as the viewer; double buffering keeps the hover colour change from
            // flickering.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            components = new System.ComponentModel.Container();
            pictureBoxContextMenuStrip = new ContextMenuStrip(components);
            selectToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            pictureBoxContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // PictureBoxContextMenuStrip
            pictureBoxContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            selectToolStripMenuItem,
            deleteToolStripMenuItem});
            // Tooltips are off, so the tooltip texts set here and through the properties are
            // stored but not shown.
            pictureBoxContextMenuStrip.ShowItemToolTips = false;
            pictureBoxContextMenuStrip.Name = "PictureBoxContextMenuStrip";
            pictureBoxContextMenuStrip.Size = new System.Drawing.Size(157, 26);
            // SelectToolStripMenuItem
            selectToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            selectToolStripMenuItem.Name = "SelectToolStripMenuItem";
            selectToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            // Resource defaults. ThumbnailViewer overwrites all four texts through the properties
            // below on every rebuild.
            selectToolStripMenuItem.Text = Properties.Resources.SelectThumbnail;
            selectToolStripMenuItem.ToolTipText = Properties.Resources.SelectTheThumbnail;
            // DeleteToolStripMenuItem
            deleteToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            deleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            deleteToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            deleteToolStripMenuItem.Text = Properties.Resources.DeleteThumbnail;
            deleteToolStripMenuItem.ToolTipText = Properties.Resources.DeleteTheThumbnail;
            pictureBoxContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            // Right-clicking the box shows this menu; each box gets its own strip and items.
            this.ContextMenuStrip = pictureBoxContextMenuStrip;
            // Attach event handlers for the select and delete context menu items
            selectToolStripMenuItem.Click += SelectToolStripMenuItem_Click;
            deleteToolStripMenuItem.Click += DeleteToolStripMenuItem_Click;
        }

        /// <summary>
        /// Texts for context menu's items
        /// </summary>
        public string MenuItemSelectText
        {
            // These properties forward to the menu items, so there is no separate state to keep in
            // sync.
            get { return selectToolStripMenuItem.Text; }
            set { selectToolStripMenuItem.Text = value; }
        }
        public string MenuItemSelectToolTipText
        {
            get { return selectToolStripMenuItem.ToolTipText; }
            set { selectToolStripMenuItem.ToolTipText = value; }
        }
        public string MenuItemDeleteText
        {
            get { return deleteToolStripMenuItem.Text; }
            set { deleteToolStripMenuItem.Text = value; }
        }
        public string MenuItemDeleteToolTipText
        {
            get { return deleteToolStripMenuItem.ToolTipText; }
            set { deleteToolStripMenuItem.ToolTipText = value; }
        }

        /// <summary>
        /// Event handler for context menu item 'Select'
        /// </summary>
        private void SelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EventHandler s = Selected;
            // Raised with null EventArgs, so handlers must not read e.
            if (s != null) s(this, null);
        }

        /// <summary>
        /// Event handler for context menu item 'Delete'
        /// </summary>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EventHandler s = Deleted;
            if (s != null) s(this, null);
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.OnMouseEnter"/>
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Saves the colour set by the viewer so OnMouseLeave can restore it. A BackColor
            // change made while the pointer is over the box is lost on leave.
            restoreBackColor = BackColor;
            BackColor = SystemColors.Highlight;
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.Control.OnMouseLeave"/>
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            BackColor = restoreBackColor;
        }
    }
}
