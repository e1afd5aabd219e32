/*
 * A non-selectable ImagePanelItem that carries a second, hidden ImagePanelItem, exposed as
 * Thumbnail and set to Tile mode with snapping and selection off. It is not added to any control
 * collection here; the code that reads Thumbnail decides where it is shown. Overriding OnGotFocus
 * without calling the base keeps GotFocus handlers from running for the master.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

#endregion Using Directives

namespace IxroRo
{
    public class ImagePanelItemMaster : ImagePanelItem
    {
        #region members

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each master creates its own thumbnail; assigning Thumbnail replaces it without applying
        /// the defaults set in InitializeImagePanelItemMaster.
        /// </summary>
        private ImagePanelItem thumbnail = new ImagePanelItem();
        #endregion members

        #region constructor

        #region public members

        public ImagePanelItemMaster()
        {
            InitializeImagePanelItemMaster();
        }

        /// <summary>
        /// Required for Windows.Forms Class Composition Designer support
        /// </summary>
        public ImagePanelItemMaster(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeImagePanelItemMaster();
        }

        #endregion

        #region private members

        private void InitializeImagePanelItemMaster()
        {
            InitializeComponent();

            this.BackColor = Color.White;

            // With Selectable false the inherited mouse handlers return early, so the master can't
            // be selected, dragged or given the context menu.
            this.Selectable = false;

            thumbnail.Name = "ThumbnailPanel";

            thumbnail.PanelMode = ImagePanelMode.Tile;

            thumbnail.SnapToGrid = false;

            thumbnail.Visible = false;
            thumbnail.Selectable = false;
        }


        #endregion private members

        #endregion constructor

        #region properties

        public ImagePanelItem Thumbnail
        {
            get
            {
                return this.thumbnail;
            }
            set
            {
                this.thumbnail = value;
            }
        }

        #endregion properties

        #region methods

        protected override void OnGotFocus(EventArgs e)
        {
            //prevent fire onGotFocus event
        }

        /// <summary>
        /// Disposes this class's own components field and then the base, which releases its own
        /// separate field.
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
