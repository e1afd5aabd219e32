/*
 * Tool strip button that keeps separate enabled and disabled images, returns the one that matches
 * Enabled from Image, and tracks whether the pointer is over it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IxroRo
{
    public class EnhancedToolStripButton : ToolStripButton
    {
        public Image ImageEnabled { get; private set; }
        public Image ImageDisabled { get; private set; }

        public bool MouseOver { get; private set; }
        public bool UseBelmetorColors { get; set; }

        /// <summary>
        /// The final assignment goes through the overridden setter, so the base image becomes the
        /// one chosen for the current state.
        /// </summary>
        public void SetImages(Image enabled, Image disabled)
        {
            ImageEnabled = enabled;
            ImageDisabled = disabled;

            Image = GetImage();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MouseOver = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseOver = false;
            Invalidate();
        }

        /// <summary>
        /// The getter ignores the stored base image and chooses by Enabled each time it is read.
        /// </summary>
        public override Image Image
        {
            get { return GetImage(); }
            set { base.Image = value; }
        }

        private Image GetImage()
        {
            if (!Enabled)
                return ImageDisabled;

            return ImageEnabled;
        }
    }
}
